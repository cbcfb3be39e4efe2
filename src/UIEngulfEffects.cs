/*
 * Flies an effect toward a target. SetCurrentEffectsAction stores the target, and after 1.5
 * seconds Update moves localPosition toward it by at most MoveSpeed units per frame. Once within
 * GapDistance, the effect snaps to the target and notifies a smithy controller chosen by
 * ActionType. If scaleState is set, it first sets the particle start size to 1 and waits 0.4
 * seconds. Then it destroys itself.
 */
using UnityEngine;

public class UIEngulfEffects : MonoBehaviour {
    public int ActionType;

    bool moveStation;
    public bool scaleState = true;

    public float MoveSpeed = 5f;
    public float GapDistance = 0.5f;
    
    private Vector3 targetPosition = Vector3.zero;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (moveStation)
        {
            if (Vector3.Distance(transform.localPosition, targetPosition) > GapDistance)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPosition, MoveSpeed);
            }
            else
            {
                transform.localPosition = targetPosition;
                moveStation = false;

                if (scaleState)
                {
                    gameObject.GetComponent<ParticleSystem>().startSize = 1f;
                    Invoke("destorySelf", 0.4f);
                }
                else { destorySelf(); }
            }
        }
	}

    public void SetCurrentEffectsAction(Vector3 target) {
        SysFunctionClass.TORVEFEN(transform.localPosition.ToString());
        SysFunctionClass.TORVEFEN(target.ToString());
        targetPosition = target;
        Invoke("activeMoveStation", 1.5f);
    }

    void activeMoveStation() {
        moveStation = true;
    }

    void destorySelf()
    {
        // ActionType values other than 0, 1 or 2 notify no controller; the object is only
        // destroyed.
        if (ActionType == 0)
        {
            UISmithyRechargeController.UISmityRechargeControllerInstant.ChargeEquipmentEffection();
        }
        else if (ActionType == 1)
        {
            UISmithyEngulfController.UISmithyEngulfControllerInstant.EngulfEquipmentEffection();
        }
        else if (ActionType == 2)
        {
            UISmithyEvolutionController.UISmithyEvolutionControllerInstant.EvolutionEquipmentEffection();
        }
        
        Destroy(gameObject);
    }
}

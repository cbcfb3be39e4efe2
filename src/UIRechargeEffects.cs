/*
 * Runs a timed recharge animation through chained Invoke calls. It waits 0.1 seconds, then spins
 * about z for 0.6 seconds by subtracting RotationSpeed each frame. Next it resets the rotation,
 * drops 45 units, waits MoveGap seconds and glides toward the stored target. On arrival it sets
 * the child particle size, then after 0.4 seconds notifies the recharge controller and destroys
 * itself.
 */
using UnityEngine;

public class UIRechargeEffects : MonoBehaviour {
    public bool CycleRotation;
    public bool Clockwise;

    bool rotationStation;
    bool movingStatoin;

    public float RotationSpeed = 6f;
    public float GapDistance = 0.001f;
    public float MoveSpeed = 0.05f;
    public float MoveGap = 0.3f;

    private Vector3 targetPosition = Vector3.zero;
    private bool scaleState = true;

    void Update() {
        if (rotationStation)
        {
            if (Vector3.Distance(transform.localEulerAngles, new Vector3(0, 0, -360)) > 5f)
            {
                transform.localEulerAngles -= new Vector3(0, 0, RotationSpeed);
            }
        }

        if (movingStatoin)
        {
            if (Vector3.Distance(transform.localPosition, targetPosition) > GapDistance)
            {
                // Lerp with MoveSpeed 0.05 covers 5 percent of the remaining distance each frame,
                // so 100 units becomes 95 after one frame. The approach keeps slowing, and the
                // GapDistance check is what ends it.
                transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, MoveSpeed );
            }
            else
            {
                movingStatoin = false;
                transform.localPosition = targetPosition;
                if (scaleState)
                {
                    transform.FindChild("Effect_MidStar").gameObject.GetComponent<ParticleSystem>().startSize = 1f;
                    Invoke("destorySelf", 0.4f);
                }
                else { destorySelf(); }
            }
        }
    }

    public void SetCurrentRechargeEffections(Vector3 target) {
        // The target is lowered by the same 45 units the object drops when its spin ends.
        targetPosition = target - new Vector3(0, 45f, 0);
        Invoke("activeRotationStation", 0.1f);
    }

    void activeRotationStation() {
        rotationStation = true;
        Invoke("_disactiveRotationStation", 0.6f);
    }

    void _disactiveRotationStation() {
        rotationStation = false;
        transform.localEulerAngles = new Vector3(0, 0, 0);
        transform.localPosition -= new Vector3(0, 45f, 0);

        Invoke("activeMovingStation", MoveGap);
    }

    void activeMovingStation() {
        movingStatoin = true;
    }

    void destorySelf() {
        UISmithyRechargeController.UISmityRechargeControllerInstant.ChargeEquipmentEffection();
        Destroy(gameObject);
    }
}

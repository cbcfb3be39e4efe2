/*
 * While TurnLarge is set, the x and y scale grow by Speed every frame. Once TurnNormal is set,
 * they shrink by five times Speed until within 0.05 of NormalScale, then snap to it; that return
 * runs only once.
 */
using UnityEngine;

public class UIMySpecialScale : MonoBehaviour {

    public bool TurnLarge = false;
    public bool TurnNormal = false;

    public Vector3 NormalScale;
    public Vector3 LargeScale;

    public float Speed ;

    bool turnToNomalDone = false;
    bool turnToNormal = true;
    float normaSpeed = 0f;

    void Start()
    {
        // Read once here, so changing Speed after Start does not change the shrink rate; for
        // example, Speed 0.02 shrinks by 0.1 per frame.
        normaSpeed = Speed * 5f;
    }
    void Update()
    {
        if (TurnLarge)
        {
            transform.localScale += new Vector3(Speed,Speed,0f);
        }

        if (TurnNormal && turnToNormal && !turnToNomalDone)
        {
            if (Vector3.Distance(transform.localScale, NormalScale) > 0.05f)
            {
                transform.localScale-=new Vector3(normaSpeed, normaSpeed, 0f);
            }
            else
            {
                if (!turnToNomalDone)
                {
                    transform.localScale = NormalScale;
                    turnToNormal = false;
                    turnToNomalDone = true;
                }

            }
        }

        
    }

    public void TurnToNormalStation()
    {
        TurnNormal = true;
        TurnLarge = false;
    }
}

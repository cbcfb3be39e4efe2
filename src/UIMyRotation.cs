/*
 * Rotates the object about its z axis by RotationSpeed degrees every frame, subtracting when
 * Clockwise is set and adding otherwise, while its local Euler angles are more than 0.5 from (0,
 * 0, -360). When that test fails, it sets its done flag, which stops all further rotation for the
 * life of the component; if CycleRotation is set, it also snaps the angle back to zero.
 */
using UnityEngine;

public class UIMyRotation : MonoBehaviour {

    bool turnToLargeDone = false;

    bool turnToLarge = true;
    public float RotationSpeed=1f;

    public bool CycleRotation = false;

    public bool Clockwise;

    void Update()
    {
        if (Clockwise)
        {
            if (turnToLarge && !turnToLargeDone)
            {
                // Distance compares the whole Euler vector, so nonzero x or y angles also count
                // against the 0.5 tolerance.
                if (Vector3.Distance(transform.localEulerAngles, new Vector3(0f, 0f, -360f)) > 0.5f)
                {
                    transform.localEulerAngles -= new Vector3(0f, 0f, RotationSpeed);
                }
                else
                {
                    if (!turnToLargeDone)
                    {
                        turnToLarge = false;
                        turnToLargeDone = true;
                        if (CycleRotation)
                        {
                            transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                        }
                    }

                }

            }
        }
        else
        {
            if (turnToLarge && !turnToLargeDone)
            {
                if (Vector3.Distance(transform.localEulerAngles, new Vector3(0f, 0f, -360f)) > 0.5f)
                {
                    transform.localEulerAngles += new Vector3(0f, 0f, RotationSpeed);
                }
                else
                {
                    if (!turnToLargeDone)
                    {
                        turnToLarge = false;
                        turnToLargeDone = true;
                        if (CycleRotation)
                        {
                            transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                        }
                    }

                }

            }
        }
 
        

    }
}

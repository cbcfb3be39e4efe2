/*
 * Plays a one-time swing: the z angle drops by RotationSpeed per frame until it reads about 330,
 * is snapped to -30, then rises by RotationSpeed until it wraps back to about 0. With
 * RotationSpeed 1 and a start at 0, each leg takes roughly 30 frames.
 */
using UnityEngine;

public class UIMySpecialRotation : MonoBehaviour {

    bool turnToSmall = false;
    bool turnToSmallDone = false;

    bool turnToLargeDone = false;
   

    bool turnToLarge = true;
    public float RotationSpeed = 1f;
  
    void Update()
    {
        if (turnToLarge && !turnToLargeDone)
        {
            // Reported angles are in 0 to 360, so -30 is compared as 330.
            if (Vector3.Distance(transform.localEulerAngles, new Vector3(0f, 0f, 330f)) > 0.5f)
            {
                transform.localEulerAngles -= new Vector3(0f, 0f, RotationSpeed);
            }
            else
            {
                if (!turnToLargeDone)
                {
                    turnToLarge = false;
                    turnToLargeDone = true;
                    turnToSmall = true;
                    turnToSmallDone = false;
                    transform.localEulerAngles = new Vector3(0f, 0f, -30f);
                }

            }
        }
        // Starts in the same frame that phase one finishes, because the flags are flipped just
        // above.
        if (turnToSmall && !turnToSmallDone)
        {
            if (Vector3.Distance(transform.localEulerAngles, new Vector3(0f, 0f, 0f)) > 0.5f && !turnToLarge)
            {
                transform.localEulerAngles += new Vector3(0f, 0f, RotationSpeed);
            }
            else
            {
                if (!turnToSmallDone)
                {
                    turnToSmall = false;
                    turnToSmallDone = true;

                }

            }
        }
 
        

    }
}

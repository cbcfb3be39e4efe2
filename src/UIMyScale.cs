/*
 * Grows the x and y scale by 0.1 each frame until the scale is within 0.05 of (1, 1, 1), then
 * stops for good; starting from 0.6 this takes four growth frames.
 */
using UnityEngine;

public class UIMyScale : MonoBehaviour {

    bool turnToLargeDone = false;

    bool turnToLarge = true;
  
    void Update()
    {
        if (turnToLarge && !turnToLargeDone)
        {
            if (Vector3.Distance(transform.localScale, new Vector3(1f, 1f, 1f)) > 0.05f )
            {
                transform.localScale += new Vector3(0.1f, 0.1f, 0f);
            }
            else
            {
                if (!turnToLargeDone)
                {
                    turnToLarge = false;
                    turnToLargeDone = true;
                }
              
            }

        }
                

    }
}

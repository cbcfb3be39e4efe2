/*
 * Spins the object about its local y axis at 180 degrees per second, keeping the angle below 360.
 */
using UnityEngine;

public class StarScript : MonoBehaviour {

    void Update()
    {
        float zAngle = this.transform.localRotation.eulerAngles.y;
        zAngle += 180 * Time.deltaTime;
        if (zAngle > 360)
        {
            zAngle -= 360;
        }
        this.transform.localRotation = Quaternion.Euler(0, zAngle, 0);
    }
}

/*
 * Raises the material's _Deg shader value by one each frame, wrapping past 360.
 */
using UnityEngine;
public class GrassTest : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
		float angle = this.renderer.material.GetFloat("_Deg");
		angle += 1f;
		if (angle > 360)
		{
			angle -= 360;
		}
		this.renderer.material.SetFloat("_Deg", angle);
	}
}

/*
 * Loses one HP per collision of any kind and is destroyed at zero or below, so with HP left at 0
 * the first collision destroys it.
 */
using UnityEngine;

public class SpecialWall : MonoBehaviour {

	public float HP  = 0;

	void Start () 
	{
		Debug.Log("hp:" + HP);
	}
	
	void Update () 
	{
	
	}

	void OnCollisionEnter(Collision c)
	{
		HP--;
		if(HP <= 0)
		{
			Destroy(this.gameObject);
		}
	}
}

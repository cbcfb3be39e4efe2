/*
 * Spins its object about its local z axis at 900 degrees per second.
 */
using UnityEngine;

public class rotations_doorwai1 : MonoBehaviour {
	
	private Transform myTrans;
	
	void Start ()
	{
		myTrans = gameObject.transform;
	}
	
	void Update ()
	{
	
		myTrans.Rotate(0,0,Time.deltaTime*900);
	}
}

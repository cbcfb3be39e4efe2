/*
 * Moves the object around an ellipse centred on the world origin in the XY plane, with half-widths
 * 2 along X and 3 along Y, advancing one degree per frame, so speed follows frame rate.
 */
using UnityEngine;

public class EllipseMove : MonoBehaviour {
	
	const float a = 2f;
	const float b = 3f;
	
	float theta;
	
	// Use this for initialization
	void Start () {
	
	
	}
	
	// Update is called once per frame
	void Update () {
		ellipseMove();
	}
	
	void expression(){
	       /* 	
		*	eclipse movement
		*/
		
		float x = 0 ;
		float z = 0 ;
		
		float temp = x * x / 2 * 2 + z * z / 3 * 3;
		
	}
	
	void ellipseMove(){
		// theta is in degrees and only grows; at 0 the object sits at (2, 0, 0) and at 90 at (0,
		// 3, 0).
		theta ++;
		
		transform.position = new Vector3(getX(), getY(), 0);
			
	}
	
	float getX(){
		float xPosition = a * Mathf.Cos(theta * Mathf.Deg2Rad);
		return xPosition;
	}	
	float getY(){
		float yPosition = b * Mathf.Sin(theta * Mathf.Deg2Rad);
		return yPosition;
	}
}

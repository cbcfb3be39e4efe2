/*
 * Counter-rotates this child against its parent's yaw each frame, keeping local X and Z while
 * setting local Y to 180 minus the parent's Y.
 */
using UnityEngine;

public class WorldRotation : MonoBehaviour {
	
	private WorldParentRotate rc;
	// Use this for initialization
	void Start () {
		if(transform.parent){
			rc = transform.parent.GetComponent<WorldParentRotate>();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		if(!transform.parent) return;
		if(!rc){
			rc = transform.parent.GetComponent<WorldParentRotate>();	
		}
		
		Vector3 worldRotation = rc.WorldParentRotation;
		// Example: parent yaw 30 gives local yaw 150.
		float temp = 180 - worldRotation.y;
		
		Vector3 v3 = transform.localRotation.eulerAngles;
		
		transform.localRotation = Quaternion.Euler(v3 + new Vector3(0,-v3.y + temp ,0));
	}
}

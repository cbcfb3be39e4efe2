using UnityEngine;

/// <summary>
/// Scales and lowers each world by its angle from the -z axis, biggest in front.
/// </summary>
public class WorldScale : MonoBehaviour {
	const float SCALESmall = 0.75f;
	const float SCALEBig = 1.25f;
	
	const float POSYMin = -40;
	const float POSYMax = 20;
	
	private WorldParentRotate rc;
	private float previousRotationY = 180;
	
	private TouchAnalysis touchAnalysis = new TouchAnalysis();

	private Vector3 previousPosition = Vector3.zero;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		Vector3 scenePosition = transform.localPosition;
		Vector3 worldPosition = transform.position;
		
		
		float tempAngleXZ = Vector3.Angle(new Vector3(0,0,-1), new Vector3(scenePosition.x,0,scenePosition.z));		
		
		if(transform.parent == null){
			return;	
		}
		
		if(rc == null){
			rc = transform.parent.GetComponent<WorldParentRotate>();
		}
		float worldRotationY = rc.WorldParentRotation.y ;
		
		
		
		
		//get the radian of two vectors
		float tempAngle = worldRotationY + tempAngleXZ ;
		
		
		// Overwrites the angle above; only world-space position is used.
		tempAngle = Vector3.Angle(new Vector3(0,0,-1), new Vector3(worldPosition.x,0,worldPosition.z));
		
		// Angle lies in 0 to 180, so factor runs 0 in front to 1 behind; example: 90 degrees gives
		// 0.5.
		float factor = tempAngle % 180 / 180;
		
		
		//multiply 5 time because small scale cannot be used
		transform.localScale = Vector3.one * 5f * (SCALESmall + 0.5f * (1-factor) );
		
		// Height goes from -40 in front to 20 behind.
		float posY = POSYMin + 60 * factor;
		
		
		//scale bigger             when it is moving away
		//scale down				when the world is moving towards 
		
		transform.localPosition = new Vector3(scenePosition.x,posY,scenePosition.z);
		
	}
	
	float factor(){
		float range = 0.5f;
		float maxY = POSYMax;
		
		
		
		
		
		return range / maxY;
	}
}

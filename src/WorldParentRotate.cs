using UnityEngine;

/// <summary>
/// Spins this parent about Y at 100 degrees per second, right swipes positive and left negative,
/// and publishes its Euler angles in WorldParentRotation for child scripts to read.
/// </summary>
public class WorldParentRotate : MonoBehaviour {
	
	const int rotateSpeed = 100;
	
	public Vector3 WorldParentRotation = Vector3.one;
	
	private TouchAnalysis touchInfo = new TouchAnalysis();
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		int touchState = touchInfo.TouchState();
		switch(touchState){
			case (int)TouchState.MoveRight:
				selfRotate(new Vector3(0,(Time.deltaTime * rotateSpeed),0));
				break;
			case (int)TouchState.MoveLeft:
				selfRotate(new Vector3(0,(-Time.deltaTime * rotateSpeed),0));
				break;
		}
		

		
	}
	
	void selfRotate(Vector3 rotation){
		transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles + rotation);
		// Stores the angles after each rotation so children read the current parent yaw.
		WorldParentRotation = transform.localRotation.eulerAngles;
	
	
		
	}
	
}

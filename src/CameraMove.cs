using UnityEngine;

public class CameraMove : MonoBehaviour {
	private const int TYPE3DMove = 1;
	private const int TYPEEllipseMove = 2;
	private const int moveType = 1;
	// Use this for initialization
	void Start () {
		
		initCamera();
		
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void initCamera(){
		
	// Fixed camera pose: 250 up, 480 back, pitched down 28 degrees.
	transform.localPosition = new Vector3(0,250,-480);
	transform.localRotation = Quaternion.Euler(new Vector3(28,0,0));
	transform.localScale = Vector3.one;
		
	}
	
}

using UnityEngine;

/// <summary>
/// Award screen controller with no behaviour yet.
/// </summary>
public class UIAwardController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

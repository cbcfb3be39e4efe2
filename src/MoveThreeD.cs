using UnityEngine;

/// <summary>
/// Empty behaviour with no movement.
/// </summary>
public class MoveThreeD : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

using UnityEngine;

/// <summary>
/// Holds a title and an info label for another script to fill in.
/// </summary>
public class infolabelitem : MonoBehaviour {

	public UILabel labeltitle;
	
	
	public UILabel labelinfo;
	
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
}

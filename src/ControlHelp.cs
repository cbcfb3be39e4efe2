using UnityEngine;

public class ControlHelp : MonoBehaviour {

	public UIEventListener buttonHelp;

	private UILabel labelTitle;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Returns at once and does nothing.
	/// </summary>
	private void setDataSource(){
		return;
	}
}

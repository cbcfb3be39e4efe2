using UnityEngine;

/// <summary>
/// Centre menu buttons; these only log so far.
/// </summary>
public class UICenterController : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ButtonPrincessClick()
	{
		Debug.Log("ButtonPrincessClick");
	}	
	
	public void ButtonSoldierClick()
	{
		Debug.Log("ButtonSoldierClick");
	}
	public void ButtonTeamClick()
	{
	}
	
}

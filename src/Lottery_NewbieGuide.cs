using UnityEngine;

/// <summary>
/// Keeps only a static handle to itself, set in Start.
/// </summary>
public class Lottery_NewbieGuide : MonoBehaviour {

	public static Lottery_NewbieGuide instance ;
	public Transform GuideParent;

	private GameObject setButton;
	private GameObject HandObj;
	// Use this for initialization
	void Start () {
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}

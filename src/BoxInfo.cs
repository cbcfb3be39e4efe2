using UnityEngine;

public class BoxInfo : MonoBehaviour {

	public UILabel level;
	public UILabel awardStr;
	public UILabel monsterName;

	public Transform monsterParent;

	public UIEventListener fightBox;

	public GameObject UIParent;

	public int type;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Removes the whole box object, not just this component.
	/// </summary>
	void DestroyBox()
	{
		Destroy(this.gameObject);
	}
}

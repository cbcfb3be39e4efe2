/*
 * Prefixes this field's star total, read once from the InitMian2D on the "Anchor" object, to the
 * label's existing text. Fields 1 to 4 are supported, and any other number adds nothing.
 */
using UnityEngine;

public class MainStar : MonoBehaviour {

	public UILabel uiLabel;

	private InitMian2D init;

	public int nowFeildNum;

	// Use this for initialization
	void Start () {
		GameObject obj = GameObject.Find("Anchor");
		init = obj.GetComponent<InitMian2D>();
		Refresh();
	}

	// Update is called once per frame
	void Update () {
	
	}

	void Refresh()
	{
		string str = string.Empty;
		switch(nowFeildNum)
		{
			case 1:
				str = init.F1Star.ToString();
				break;
			case 2:
				str = init.F2Star.ToString();
				break;
			case 3:
				str = init.F3Star.ToString();
				break;
			case 4:
				str = init.F4Star.ToString();
				break;
		}
		// Prepends rather than replaces, so calling Refresh twice would show the number twice.
		uiLabel.text = str + uiLabel.text;
	}
}

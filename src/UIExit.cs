using UnityEngine;

public class UIExit : MonoBehaviour {

	public UIEventListener buttonYES;
	public UIEventListener buttonNO;
	// Use this for initialization
	void Start () {
		buttonYES.onClick=buttonOnClick;
		buttonNO.onClick=buttonOnClick;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Buttons are told apart by GameObject name, so renaming btnYES or btnNO breaks them.
	/// </summary>
	private void buttonOnClick(GameObject sender){
		switch(sender.name){
		case "btnYES":
			Application.LoadLevel("MainMap");
			break;
		case "btnNO":
			NGUITools.Destroy(gameObject);
			//回到游戏
			break;
		}
	}
}

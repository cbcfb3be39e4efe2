/*
 * Gold-level result screen. On start it shows the crowns earned multiplied by the conversion rate.
 * Exiting posts the stage, crowns and MountainHID to the server, reloads the basic player data
 * from the reply and loads the main map scene. Network errors show a retry popup, and server
 * errors show the server message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// UI gold settle.
/// </summary>
public class UIGoldSettle : MonoBehaviour {

	public UILabel GoldAmount;
	private string allCoinsValue = string.Empty;
	// Use this for initialization
	void Start () {
		// Example: 12 crowns at a proportion of 50 shows "600".
		allCoinsValue = (FeedbackClass.Global_Coin*FeedbackClass.Global_CrownToCoinProportion).ToString();

		GoldAmount.text = allCoinsValue;
		//Screen Adaptation

		if(Screen.width != 1024 && Screen.width != 2048) {
			transform.localScale = new Vector3(1.2f , 1.2f , 1f);
		}
	}

	/// <summary>
	/// Exit goes through the server post, so the scene changes only after a reply with error 0.
	/// </summary>
	private void ExitGoldEvent()
	{
		StartCoroutine("UpdateChangeToService");
	}
	private void EXIT()
	{
		UIClass.NextSceneName = "Mainmap2D-iphone";
		// Loads the main map directly, without the Transition scene.
		Application.LoadLevel(UIClass.NextSceneName);
	}
	IEnumerator UpdateChangeToService() {
		string postString = "userid=" + PlayerClass.Global_UserId + "&stage="
			+ FeedbackClass.CurrentStageID.ToString()  +
			"&crown=" + FeedbackClass.Global_Coin.ToString() +
			"&hid=" + UIClass.MountainHID;
		WWW http = Http.FilterPostData("http://game-server.example/stage/coinmountain" , postString);
		yield return http;
		// On a network failure, the retry key is recorded and the error popup's click reruns the
		// coroutine through ErrorBtn.
		if(http.error != null) {
			UIClass.CurrentNetworkConnection = "UpdateChangeToService";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		Boomlagoon.JSON.JSONObject getBackJson = Boomlagoon.JSON.JSONObject.Parse(http.text);
		// Error 0 loads the basic data and leaves the screen. Any other value keeps the screen
		// open and shows the message.
		if(getBackJson["error"].Number == 0) {
			
			LoadData.LoadBasic(getBackJson["basic"].Array);
			EXIT();
		} else {
			_showPopUp(getBackJson["msg"].Str);
		}
	}
	private void ErrorBtn(GameObject go) {
		Http.CloseErrorPop();
		switch(UIClass.CurrentNetworkConnection) {
			case "UpdateChangeToService":
				StartCoroutine("UpdateChangeToService");
				break;
			default:
				break;
		}
	}
	/// <summary>
	/// Single-button system popup with ActionType 0, centred on this screen.
	/// </summary>
	void _showPopUp(string contentInfo) {
		GameObject _popObj = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/Common/SystemPopUp"));
		_popObj.transform.parent = transform;
		_popObj.transform.localScale = new Vector3(1f , 1f , 1f);
		_popObj.transform.localPosition = new Vector3(0f , 0f , 0f);
		string _content = contentInfo;
		_popObj.GetComponent<UISystemPopUp>().Content.text = _content;
		_popObj.GetComponent<UISystemPopUp>().ResetSingleType();
		_popObj.GetComponent<UISystemPopUp>().ActionType = 0;
	}
}

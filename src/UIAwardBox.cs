/*
 * One claimable reward box in the daily activity panel. A click posts the box's AwardBoxValue to
 * the server. On success the box reloads player data, refreshes the user panel, plays the item
 * effect on UIDailyActivityController and marks itself claimed. actionEvent is set false on the
 * first click and is not reset in this class, so clicks send at most one request; network errors
 * are retried through the error popup.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

public class UIAwardBox : MonoBehaviour {
	
	public UISprite Icon;
	public UILabel Times;
	public GameObject AwardButton;
	public string AwardBoxValue;
	public UIEventListener EventAction;
	
	private bool actionEvent = true;
	
	// Use this for initialization
	void Start () {
		EventAction.onClick = EventActionHandle;
	}
	
	void EventActionHandle(GameObject pt)
	{
		
		if(actionEvent){
			actionEvent = false;
			
			StartCoroutine("DailyActivityBoxReceiveConnection");
		}
	}
	
	public void SetCurrentAwardPassed(){
		// Records the claimed box by its threshold value so the daily controller can tell which
		// boxes are taken.
		UIDailyActivityController.Instant.AwardBoxRecieved.Add(AwardBoxValue);
		
		AwardButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong105";
		AwardButton.transform.FindChild("Label").GetComponent<UILabel>().text = ChineseConfig.MailVar[1];
		
		AwardButton.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(0.78431372f,0.78431372f,0.78431372f);
		AwardButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0.27450980f,0.27450980f,0.27450980f);
	}
	
	IEnumerator DailyActivityBoxReceiveConnection(){
		
		string postString = "userid=" + PlayerClass.Global_UserId + "&award=" + AwardBoxValue;
		WWW http = Http.FilterPostData("http://game-server.example/activity/monthaward", postString);
		yield return http;
		SysFunctionClass.NORNETRO("receiveDailyBoxActivity : " + http.text);
		if(http.error != null){
			UIClass.CurrentNetworkConnection = "DailyActivityBoxReceiveConnection";
			UIEventListener.Get(Http.ErrorPop(UIDailyActivityController.Instant.transform)).onClick = ErrorBtn;
			yield break;
		}
		
		JSONObject getBackJson = JSONObject.Parse (http.text);
		// An error number of 0 means success; any other value shows the server's msg text in a
		// popup.
		if(getBackJson["error"].Number == 0){
			
			LoadData.LoadBasic(getBackJson["basic"].Array);
			
			
			// Expects a scene object named UIPanelUser, which receives RefreshPlayerMsg after the
			// basic data is reloaded.
			GameObject temp = GameObject.Find("UIPanelUser");
			temp.SendMessage("RefreshPlayerMsg");
			
			// The list array is optional in the reply and is added to the activity bag only when
			// present.
			if(getBackJson.ContainsKey("list")){
				LoadData.AddActivityBag(getBackJson["list"].Array);
			}
			UIDailyActivityController.Instant.ShowAwardItemEffection(Icon.spriteName);
			SetCurrentAwardPassed();
		}else{
			Http.ShowMsgPop(getBackJson["msg"].Str,UIDailyActivityController.Instant.transform);
		}
		
	}
	
	void ErrorBtn(GameObject go)
	{
		Http.CloseErrorPop ();
		switch(UIClass.CurrentNetworkConnection)
		{
			case "DailyActivityBoxReceiveConnection":		
				StartCoroutine ("DailyActivityBoxReceiveConnection");
				break;
				
			default:
				break;
		}
	}
	
}

/*
 * Fetches the player's daily activity info from the server shortly after start, stores the
 * returned status and condition as integers in shared UI fields, and then sets DataLoadDone. Start
 * puts the instance in a static field and delays the request by 0.1 seconds. On a network error,
 * the error popup's button reruns the same coroutine, selected through
 * UIClass.CurrentNetworkConnection.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

public class MainActivityClass : MonoBehaviour {

	public static  MainActivityClass ActivityController;
	public bool DataLoadDone = false;
	
	// Use this for initialization
	void Start () {
		ActivityController = this;
		Invoke("ShowMainActivityInfo",0.1f);
	}
	
	void ShowMainActivityInfo(){
		StartCoroutine("MainActivityConnection");
	}
	
	IEnumerator MainActivityConnection(){
		
		string postString = "userid=" + PlayerClass.Global_UserId;
		WWW http = Http.FilterPostData("http://game-server.example/activity/dailyinfo", postString);
		yield return http;
		
		if (http.error != null) {
			UIClass.CurrentNetworkConnection = "MainActivityConnection";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject getBackJson = JSONObject.Parse (http.text);
		SysFunctionClass.NORNETRO("MainActivityConnection : " + getBackJson.ToString());
		// Both values are strings parsed with int.Parse, so a non-numeric value throws and ends
		// the coroutine before DataLoadDone is set.
		UIClass.TodayMainActivityReceivedStatus = int.Parse(getBackJson["status"].Str);
		UIClass.TodayMainActivityCurrentCondition = int.Parse(getBackJson["condition"].Str);
		DataLoadDone = true;
	}
	
	public void ErrorBtn(GameObject go){
		Http.CloseErrorPop();
		// Only a failure tagged with this class's request is retried; any other tag sets the next
		// scene name to the main map instead.
		switch(UIClass.CurrentNetworkConnection)
		{
		case "MainActivityConnection":
			StartCoroutine("MainActivityConnection");
			break;
			
		default:
			UIClass.NextSceneName = "Mainmap2D-iphone";
			break;
		}
	}
}

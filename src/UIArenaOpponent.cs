/*
 * Handles one row of the opponent list. A click, when fights remain and no cooldown blocks it,
 * requests that opponent's team with mode 0. The response is loaded through LoadData, the shared
 * battle globals are set, and the Transition scene is loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UIArenaOpponent : MonoBehaviour {

	public string UserID;
	public UILabel Name,Level,Rank;
	public UISprite Icon;
	private UIArenaCenterController ArenaController;

#region Default Methods

	void Start () {
		// The row must sit three levels below the object carrying UIArenaCenterController, and it
		// must have a UIEventListener component.
		ArenaController = transform.parent.parent.parent.GetComponent<UIArenaCenterController>();
		GetComponent<UIEventListener>().onClick = EventHandleActionl;
	}
	
#endregion

	private void EventHandleActionl(GameObject pt){
		// Remaining fights are checked first, then the cooldown flag, and each failure shows its
		// own message.
		if(ArenaController.RestArenaTime > 0){
			if(UIClass.ArenaAction){
				StartCoroutine("RefreshBasicData");
			}else{
				Http.ShowMsgPop(ChineseConfig.ArenaVar[5],UIArenaCenterController.ArenaCenterInstance.transform);
			}
		}else{
			Http.ShowMsgPop(ChineseConfig.ArenaVar[6],UIArenaCenterController.ArenaCenterInstance.transform);
		}
	}

	private IEnumerator RefreshBasicData(){
		// UserID must already hold the opponent's id; mode=0 here, while revenge rows in
		// UIArenaResult send mode=1.
		string postString = "userid="+PlayerPrefs.GetString("userid")+"&opponentid="+UserID+"&mode=0";
		WWW http = Http.FilterPostData("http://game-server.example/arena/opponent",postString);
		yield return http;
		if(http.error != null){
			UIClass.CurrentNetworkConnection = "RefreshBasicData";
			UIEventListener.Get(Http.ErrorPop(UIArenaCenterController.ArenaCenterInstance.transform)).onClick = ErrorBtn;
		}else{
			JSONObject jsonData = JSONObject.Parse(http.text);
			if(jsonData.ContainsKey("error") && jsonData["error"].Number > 0){
				Http.ShowMsgPop(jsonData["msg"].Str,UIArenaCenterController.ArenaCenterInstance.transform);
			}else{
				LoadData.LoadSystemRoleLevelProperty(jsonData["property"].Array);
				LoadData.LoadSystemRoleAdded(jsonData["added"].Array,false);
				LoadData.LoadOpponentTeamProperty(jsonData["basic"].Array,jsonData["equipment"].Array,jsonData["role"].Array);
				
				// These globals are written only after all team data has loaded, and just before
				// the scene change.
				UIClass.CurrentAreanID = jsonData["arena_id"].Str;
				FeedbackClass.Global_GameMode = FeedbackClass.PK;
				UIClass.ArenaOpponentID = UserID;
				UIClass.ArenaModle = "0";
				UIClass.BackToMeNum = "Mainmap2D-iphone";
				UIClass.NextSceneName = "Main";
				Application.LoadLevelAsync("Transition");
			}
		}
	}
	
	private void ErrorBtn(GameObject go){
		Http.CloseErrorPop();
		switch(UIClass.CurrentNetworkConnection){
			case "RefreshBasicData":
			StartCoroutine("RefreshBasicData");
			break;
			default:
			break ;
		}
	}
}

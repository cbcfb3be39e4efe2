/*
 * Handles one row of the battle history. SetCurrentArenaResult lays out the names, the result text
 * and the icon, and keeps the revenge button only for failures. Revenge repeats the opponent-row
 * flow: it checks fights and cooldown, requests the opponent's team with mode 1, sets the battle
 * globals and loads Transition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UIArenaResult : MonoBehaviour {
	
	public GameObject RevengeButton;
	public UILabel ArenaResult,OpponentName,UserName;
	public UISprite ArenaResultIcon;
	/// <summary>
	/// This stays "0" until SetCurrentArenaResult stores the row's opponent id.
	/// </summary>
	private string opponentID = "0";
#region EventHandle
	
	/// <summary>
	/// A cooldown refusal uses this row's own popup, while having no fights left uses
	/// Http.ShowMsgPop under the controller.
	/// </summary>
	public void RevengeEvent(){
		if(UIArenaCenterController.ArenaCenterInstance.RestArenaTime > 0){
			if(UIClass.ArenaAction){
				StartCoroutine("RefreshBasicData");
			}else{
				_showPopUp(ChineseConfig.ArenaVar[5]);
			}
		}else{
			Http.ShowMsgPop(ChineseConfig.ArenaVar[6],UIArenaCenterController.ArenaCenterInstance.transform);
		}
	}
	
	public void SetCurrentArenaResult(string id,string name,bool failure,int arenaIndex){
		OpponentName.text = name;
		// With arenaIndex 0, the opponent name starts at x -170, and each following label starts
		// at the previous label's position plus its localSize.x width. For example, a 120-wide
		// name puts UserName at -50. In the other branch, UserName gets ArenaVar[0] and comes
		// first.
		if(arenaIndex == 0){
			OpponentName.transform.localPosition = new Vector3(-170f,OpponentName.transform.localPosition.y,0);
			float offset = OpponentName.localSize.x;
			UserName.transform.localPosition = OpponentName.transform.localPosition + new Vector3(offset,0,0);
			float _offset = UserName.localSize.x;
			ArenaResult.transform.localPosition = UserName.transform.localPosition + new Vector3(_offset,0,0); 
		}else{
			//if current attacker is self 
			UserName.transform.localPosition = new Vector3(-170f,UserName.transform.localPosition.y,0);
			UserName.text = ChineseConfig.ArenaVar[0];
			float offset = UserName.localSize.x;
			OpponentName.transform.localPosition = UserName.transform.localPosition + new Vector3(offset,0,0);
			float _offset = OpponentName.localSize.x;
			ArenaResult.transform.localPosition = OpponentName.transform.localPosition + new Vector3(_offset,0,0);  
		}
		opponentID = id;
		if(failure){
			// The outcome is appended to the label's existing text after a comma.
			ArenaResult.text += ","+ChineseConfig.ArenaVar[3];
			ArenaResultIcon.spriteName = "jingjichang018";
			ArenaResultIcon.MakePixelPerfect();
		}else{
			// The revenge button is hidden only for wins, so failure rows keep whatever state the
			// prefab gives it.
			if(RevengeButton.gameObject.activeSelf){
				RevengeButton.gameObject.SetActive(false);
			}
			ArenaResult.text += ","+ChineseConfig.ArenaVar[2];
			ArenaResultIcon.spriteName = "jingjichang019";
			ArenaResultIcon.MakePixelPerfect();
		}
	}
#endregion
#region BasicMethods

	private void _showPopUp(string popInfo){
		GameObject PopUp = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/Common/SystemPopUp"));
		// The popup is parented three levels up, at z -2000, and ActionType is reset to 0 after
		// switching to single-button mode.
		PopUp.transform.parent = transform.parent.parent.parent.transform;
		PopUp.transform.localScale = new Vector3(1,1,1);
		PopUp.transform.localPosition = new Vector3(0,0,-2000f);
		PopUp.GetComponent<UISystemPopUp>().Content.text = popInfo;
		PopUp.GetComponent<UISystemPopUp>().ResetSingleType();
		PopUp.GetComponent<UISystemPopUp>().ActionType = 0;
	}
	
#endregion
#region  NetWorkFunction

	private IEnumerator RefreshBasicData(){
			// This is the same request as the opponent row's, but with mode=1 and the id stored by
			// SetCurrentArenaResult.
			string postString = "userid="+PlayerPrefs.GetString("userid")+"&opponentid="+opponentID+"&mode=1";
			WWW http = Http.FilterPostData("http://game-server.example/arena/opponent",postString);
			yield return http;
			if(http.error != null){
				UIClass.CurrentNetworkConnection = "RefreshBasicData";
				UIEventListener.Get(Http.ErrorPop(UIArenaCenterController.ArenaCenterInstance.transform)).onClick = ErrorBtn;
			}else{
				JSONObject jsonData = JSONObject.Parse(http.text);
				if(jsonData.ContainsKey("error") && jsonData["error"].Number > 0){
					_showPopUp(jsonData["msg"].Str);
				}else{
					LoadData.LoadSystemRoleLevelProperty(jsonData["property"].Array);
					LoadData.LoadSystemRoleAdded(jsonData["added"].Array,false);
					LoadData.LoadOpponentTeamProperty(jsonData["basic"].Array,jsonData["equipment"].Array,jsonData["role"].Array);
					
					UIClass.CurrentAreanID = jsonData["arena_id"].Str;
					FeedbackClass.Global_GameMode = FeedbackClass.PK;
					UIClass.ArenaOpponentID = opponentID;
					UIClass.ArenaModle = "1";
					// BackToMeNum is "Mainmap2D" here, while the opponent row sets
					// "Mainmap2D-iphone".
					UIClass.BackToMeNum = "Mainmap2D";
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

#endregion
}

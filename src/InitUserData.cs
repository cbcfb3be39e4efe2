/*
 * Downloads the signed-in player's data from the game server at startup as a chain of coroutines.
 * Each step waits for one request, hands the parsed JSON to LoadData or PlayerClass, advances the
 * loading bar and then starts the next step by name. The chain runs from SimpleLogin through
 * mountain history, mail, items, equipment, roles, system role properties, friends, activity bag,
 * team friends, news, activity count and duplicates to DownPlayerStageHistoryList. On a transport
 * error a step stores its own method name in UIClass.CurrentNetworkConnection and shows a retry
 * popup whose click goes to ErrorBtn, which restarts that same step, so loading resumes where it
 * failed. When the bar reports completion, _showButtonSet picks the next scene and loads the
 * transition scene.
 */
using UnityEngine;
using Boomlagoon.JSON;
using System.Collections;
using System.Collections.Generic;

public class InitUserData : MonoBehaviour
{
	
	/// <summary>
	/// Optional loading bar; when it is left unset, _showProgress does nothing, so _showButtonSet
	/// is never scheduled and the last step raises UIClass.LoadOver instead.
	/// </summary>
	public UISlider Progress;
	public UILabel ProgressValue;
	public GameObject ProgressSets;
	public GameObject ButtonSet;
	public UISprite ProgressFront;
	/// <summary>
	/// Passed along with the slider and label to UIClass.ShowLoadingProgress on every progress
	/// update.
	/// </summary>
	public GameObject LoadingEffects;

	
	
	/// <summary>
	/// The whole download chain begins here; every later step is started from the end of the
	/// previous one, not from Start.
	/// </summary>
	private void Start ()
	{
		StartCoroutine("SimpleLogin");
	}
	
	/// <summary>
	/// First step: logs in with the userid saved in PlayerPrefs and the platform, then fills the
	/// charge amount, client key and VIP counters in PlayerClass before loading basic, first-charge
	/// and invite data.
	/// </summary>
	public IEnumerator SimpleLogin()
	{
		string token = string.Empty;
		Debug.Log("token: " + token);
		SysFunctionClass.TORVEFEN("http://game-server.example/user/simplelogin/userid/" + PlayerPrefs.GetString("userid") + "/d/" + PlayerClass.Global_Platform);
		
		WWW http = new WWW("http://game-server.example/user/simplelogin/userid/" + PlayerPrefs.GetString("userid") + "/d/" + PlayerClass.Global_Platform + "/t/" + token);
		// yield return on a WWW suspends the coroutine until the request completes, so http.error
		// and http.text are only read once the response is in.
		yield return http;
		// A transport failure records this step's name for ErrorBtn and stops; the chain resumes
		// only when the popup is clicked.
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "SimpleLogin";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject json = JSONObject.Parse(http.text);
		if(json.GetNumber("error") == 0)
		{
			// These fields arrive as strings and go through int.Parse, which throws on non-numeric
			// text and ends the coroutine before the next step is started.
			PlayerClass.Global_ChargeAmount = int.Parse(json["charge"].Str);
			PlayerClass.Global_ClientKey = json["key"].Str;
			PlayerClass.Global_VIP_ResurrectionViews = int.Parse(json["relive_free_times"].Str);
			SysFunctionClass.TORVEFEN("Global_VIP_ResurrectionViews<<<<<<<<" + json["relive_free_times"].Str);
			
			PlayerClass.Global_VIP_First_Charge_Get = int.Parse(json["first_charge_get"].Str);
			SysFunctionClass.TORVEFEN("Global_VIP_First_Charge_Get<<<<<<<<" + json["first_charge_get"].Str);
			
			
			LoadData.LoadBasic(json.GetArray("basic"));
			LoadData.LoadFirstChargeBonus(json["first_charge_bonus"].Array);
			
			// invite is optional in the response; basic and first_charge_bonus are read without a
			// check.
			if(json.ContainsKey("invite"))
			{
				LoadData.LoadInviteShare(json.GetArray("invite"));
			}
					
			// Every step reports the same value, UIClass.progressSpeed * UIClass.progressIndex;
			// how the bar moves from it is decided inside UIClass.ShowLoadingProgress.
			_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
			MainBG();
			StartCoroutine("DownPlayerMountainHistory");
		}
		else
		{
			Debug.Log(json.GetString("msg"));
			// DeleteAll wipes every saved preference, including the userid this method reads,
			// before DataError reloads the init scene.
			PlayerPrefs.DeleteAll();
			DataError(json["msg"].Str);
		}
	}
	
	public IEnumerator DownPlayerMountainHistory()
	{
		// Posts the user id as a form string; a server error goes to DataError and ends the chain
		// here, while success moves on to mail.
		string postString = "userid=" + PlayerClass.Global_UserId;
		WWW http = Http.FilterPostData("http://game-server.example/user/coinmountain", postString);
		yield return http;
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownPlayerMountainHistory";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject json = JSONObject.Parse(http.text);
		if(json.GetNumber("error") == 0)
		{
			
			LoadData.LoadMountainHistory(json["list"].Array);
			
			_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
			
			StartCoroutine("DownPlayerMail");
			
		}
		else
		{
			DataError(json["msg"].Str);
		}
	
	}

	/// <summary>
	/// A server error is not fatal here: the mail list is emptied and the chain still continues to
	/// items.
	/// </summary>
	public IEnumerator DownPlayerMail()
	{
		WWW http = Http.FilterPostData("http://game-server.example/user/mail/act/list/userid/" + PlayerClass.Global_UserId, null);
		yield return http;
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownPlayerMail";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject json = JSONObject.Parse(http.text);
		if(json.GetNumber("error") == 0)
		{
			LoadData.LoadMail(json.GetArray("list"));
		}
		else
		{
			PlayerClass.Global_MailList.Clear();
		}
	
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
	
		StartCoroutine("DownPlayerItemList");
	}
	
	/// <summary>
	/// Same pattern as DownPlayerMail: a server error empties the item list and loading goes on to
	/// equipment.
	/// </summary>
	public IEnumerator DownPlayerItemList()
	{
		WWW http = Http.FilterPostData("http://game-server.example/user/item/act/list/userid/" + PlayerClass.Global_UserId, null);
		yield return http;
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownPlayerItemList";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject json = JSONObject.Parse(http.text);
		if(json.GetNumber("error") == 0)
		{
			LoadData.LoadItem(json.GetArray("list"));
		}
		else
		{
			PlayerClass.Global_ItemList.Clear();
		}
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		StartCoroutine("DownPlayerEquipment");
	}
	
	public IEnumerator DownPlayerEquipment()
	{
		WWW http = Http.FilterPostData("http://game-server.example/user/equipment/userid/" + PlayerClass.Global_UserId, null);
		yield return http;
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownPlayerEquipment";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject json = JSONObject.Parse(http.text);
		if(json.GetNumber("error") == 0)
		{
			LoadData.LoadEquipment(json.GetArray("list"), 0);
		}
		else
		{
			DataError(json["msg"].Str);
		}
		
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		StartCoroutine("DownPlayerRoleList");
	}
	
	/// <summary>
	/// Fetched with a plain GET through WWW instead of Http.FilterPostData, as are friends, team
	/// friends and stage history.
	/// </summary>
	public IEnumerator DownPlayerRoleList()
	{
		WWW http = new WWW("http://game-server.example/user/role/userid/" + PlayerClass.Global_UserId);

		yield return http;
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownPlayerRoleList";
			
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject json = JSONObject.Parse(http.text);
		if(json.GetNumber("error") == 0)
		{
			LoadData.LoadRole(json.GetArray("list"), false);
		}
		else
		{
			DataError(json["msg"].Str);
		}
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		StartCoroutine("DownSystemRoleProperty");
	}
	
	/// <summary>
	/// No error field is checked; the response must hold both a property and an added array.
	/// InitTeamProperty runs only after both are loaded, and the chain then goes on to
	/// DownPlayerFriends.
	/// </summary>
	public IEnumerator DownSystemRoleProperty()
	{
		WWW http = Http.FilterPostData("http://game-server.example/user/sysrole/act/property/userid/" + PlayerClass.Global_UserId, null);
		yield return http;
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemRoleProperty";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}


SysFunctionClass.TORVEFEN("http://game-server.example/user/sysrole/act/property/userid/" + PlayerClass.Global_UserId);
SysFunctionClass.TORVEFEN(http.text);
		if(http.text != null)
		{
			JSONObject getBackJson = JSONObject.Parse(http.text);
			LoadData.LoadSystemRoleLevelProperty(getBackJson["property"].Array);
			LoadData.LoadSystemRoleAdded(getBackJson["added"].Array, true);
			LoadData.InitTeamProperty();
		}

		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		StartCoroutine("DownPlayerFriends");
	}
	
	/// <summary>
	/// Reads the added data as a bare JSON array rather than an object, then continues to
	/// DownPlayerFriends just as DownSystemRoleProperty does.
	/// </summary>
	public IEnumerator DownSystemRoleAdded()
	{
		WWW http = Http.FilterPostData("http://game-server.example/user/sysrole/act/added/userid/" + PlayerClass.Global_UserId, null);
		yield return http;
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemRoleAdded";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		
		SysFunctionClass.TORVEFEN(http.text);
		if(http.text != null)
		{
			JSONArray json = JSONArray.Parse(http.text);
			LoadData.LoadSystemRoleAdded(json, true);
			
			
			LoadData.InitTeamProperty();
		}
		
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		StartCoroutine("DownPlayerFriends");
	}
	
	/// <summary>
	/// On a server error both the friend list and the friend rank list are emptied, and the chain
	/// still goes on.
	/// </summary>
	public IEnumerator DownPlayerFriends()
	{
		WWW http = new WWW("http://game-server.example/user/friends/act/list/userid/" + PlayerClass.Global_UserId);
		yield return http;
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownPlayerFriends";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject json = JSONObject.Parse(http.text);
		if(json.GetNumber("error") == 0)
		{
			LoadData.LoadFriend(json.GetArray("list"));
		}
		else
		{
			PlayerClass.Global_FriendList.Clear();
			PlayerClass.Global_FriendRankList.Clear();
		}

		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		StartCoroutine("DownPlayerBonse");
	}	
	
	/// <summary>
	/// Loads the activity bag without checking an error field, so the response must contain a list
	/// member.
	/// </summary>
	public IEnumerator DownPlayerBonse()
	{
		string postString = "userid=" + PlayerClass.Global_UserId;
		WWW http = Http.FilterPostData("http://game-server.example/activity/bag", postString);

		yield return http;
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownPlayerBonse";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		
		SysFunctionClass.NORNETRO("bonuse@@@@@@@@@@@@@@@@@@ : " + http.text);
		JSONObject json = JSONObject.Parse(http.text);
		LoadData.LoadActivityBag(json["list"].Array);
		
		
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		StartCoroutine("_LoadSixFriend");
	}
	
	public IEnumerator _LoadSixFriend()
	{
		// Time.time is appended so the URL differs between requests made at different times.
		WWW http = new WWW("http://game-server.example/user/teamfriend/act/list/userid/"+ PlayerClass.Global_UserId + "/t/" + Time.time.ToString());
		yield return http;
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "_LoadSixFriend";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject getBackJson = JSONObject.Parse(http.text);
SysFunctionClass.TORVEFEN("_LoadSixFriend   " + http.text);
		// UIClass.HasSixFriend is only set to true here; a server error leaves it as it was and
		// the chain continues.
		if(getBackJson["error"].Number == 0)
		{
			LoadData.LoadTheSix(getBackJson["list"].Array);
			
			UIClass.HasSixFriend = true;
		}
		
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		StartCoroutine("DownNews");
	}
	
	public IEnumerator DownNews()
	{
		string postString = "userid=" + PlayerClass.Global_UserId;
		WWW http = Http.FilterPostData("http://game-server.example/activity/news", postString);
		
		yield return http;
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownNews";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		
		JSONObject getBackJson = JSONObject.Parse(http.text);
		LoadData.LoadNews(getBackJson["list"].Array,false);
		
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		StartCoroutine("UpgradeActivityConnection");
	}
	
	public IEnumerator UpgradeActivityConnection()
	{
		string postString = "userid=" + PlayerClass.Global_UserId + "&act=amount";
		WWW http = Http.FilterPostData("http://game-server.example/activity/list", postString);
		
		yield return http;
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "UpgradeActivityConnection";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		
		JSONObject getBackJson = JSONObject.Parse(http.text);
		// A missing num gives 0; a present one is parsed from its string form, so a num of "3"
		// sets the gift count to 3.
		PlayerClass.Global_UserActivityGiftCount = getBackJson["num"] == null ? 0 : int.Parse(getBackJson["num"].Str);
		
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		StartCoroutine("DownDuplicate");
	}
	
	/// <summary>
	/// Loads the duplicate list without checking an error field, then moves to the final step.
	/// </summary>
	public IEnumerator DownDuplicate()
	{
		string postString = "userid=" + PlayerClass.Global_UserId;
		WWW http = Http.FilterPostData("http://game-server.example/duplicate/list", postString);
		
		yield return http;
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownDuplicate";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;			
			yield break;
		}
		
		SysFunctionClass.TORVEFEN(http.text);
		
		JSONObject getBackJson = JSONObject.Parse(http.text);
		LoadData.LoadDuplicate(getBackJson["list"].Array);
		
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		StartCoroutine("DownPlayerStageHistoryList");
	}

	/// <summary>
	/// Last step of the chain: it starts no further coroutine. The tutorial state is set after the
	/// freshly loaded stage history and after EntroyByLogin is cleared.
	/// </summary>
	public IEnumerator DownPlayerStageHistoryList()
	{
		WWW http = new WWW("http://game-server.example/user/stage/act/history/userid/" + PlayerClass.Global_UserId);
		yield return http;
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownPlayerStageHistoryList";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject json = JSONObject.Parse(http.text);
		if(json.GetNumber("error") == 0)
		{
			LoadData.LoadStageHistory(json.GetArray("list"));
			
			if(UIClass.EntroyByLogin)
			{
				UIClass.EntroyByLogin = false;
			}
			
			PlayerFunctionClass.SetPlayerTutorialState();
			
			
SysFunctionClass.TORVEFEN("SetPlayerTutorialState");
		}
		else
		{
			PlayerClass.Global_StageHistory.Clear();
		}
		
		// Without a slider this step raises UIClass.LoadOver and copies the VIP level, leaving the
		// scene change to whatever reads that flag. With a slider it passes 1 so that
		// ShowLoadingProgress can report completion.
		if(Progress == null)
		{
			UIClass.VipLevel = PlayerClass.Global_UserVipLevel;
			UIClass.LoadOver = true;
		}
		else
		{
			_showProgress(1);
		}
	}

	/// <summary>
	/// Shows the server message in a popup under the parent transform and, one second later,
	/// reloads the init scene through ErrorBack.
	/// </summary>
	public void DataError(string msg)
	{
		Debug.Log(msg);
		Debug.Log("Download data error!!!!! Plese try again!!!");
		Http.ShowMsgPop(msg, transform.parent.transform);
		Invoke("ErrorBack", 1);
	}
	
	public void ErrorBack()
	{
		Application.LoadLevel("InitData-iphone");
	}

	
	/// <summary>
	/// Whenever ShowLoadingProgress returns true, _showButtonSet is scheduled half a second later.
	/// </summary>
	private void _showProgress(float progressinfo)
	{
		if(Progress != null)
		{
			bool jian =  UIClass.ShowLoadingProgress(Progress, progressinfo, ProgressValue, LoadingEffects);
			if(jian)
			{			
				Invoke("_showButtonSet", 0.5f);           
			}
		}
	}

	/// <summary>
	/// A PlayerPrefs key made of the user id plus "H2" decides the route: if it exists the main map
	/// comes next, otherwise the comic scene with stage 1001. The choice goes into
	/// UIClass.NextSceneName before the Transition scene is loaded asynchronously.
	/// </summary>
	private void _showButtonSet()
	{
		UIClass.BackToMeNum = "Mainmap2D-iphone";
		if(PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H2"))
		{
			UIClass.NextSceneName = "Mainmap2D-iphone";
		}else
		{
			UIClass.NextSceneName = "Comic-iphone";
			FeedbackClass.CurrentStageID = 1001;
		}
		Application.LoadLevelAsync("Transition");
		
	}
		
	private enum TimeState{Morning, Noon, Night}
	/// <summary>
	/// Keeps its default, Morning, because nothing in this class assigns it.
	/// </summary>
	private TimeState timeState;
	/// <summary>
	/// Writes a background prefab path to UIClass.MainBG_Str based on timeState; only Morning sets
	/// a path.
	/// </summary>
	private void MainBG()
	{
		string MainBG = string.Empty;
		switch(timeState)
		{
			case TimeState.Morning:
				MainBG = "Prefabs/Mainmap2D/BG_Morning";
				break;
			case TimeState.Noon:
				break;
			case TimeState.Night:
				break;
		}
		UIClass.MainBG_Str = MainBG;
	}
	
	/// <summary>
	/// Retry handler for the error popup: it closes the popup first, then restarts the step named
	/// in UIClass.CurrentNetworkConnection. Each case string must match a coroutine method name
	/// exactly, because StartCoroutine looks the method up by that name; an unknown name falls to
	/// default and nothing restarts.
	/// </summary>
	public void ErrorBtn(GameObject go)
	{
		Http.CloseErrorPop();
		switch(UIClass.CurrentNetworkConnection)
		{
			case "SimpleLogin":
				StartCoroutine("SimpleLogin");
				break;
			case "DownPlayerConfig":
				StartCoroutine("DownPlayerConfig");
				break;
			case "DownPlayerMountainHistory":
				StartCoroutine("DownPlayerMountainHistory");
				break;
			case "DownPlayerMail":
				StartCoroutine("DownPlayerMail");
				break;
			case "DownPlayerItemList":
				StartCoroutine("DownPlayerItemList");
				break;
			case "DownPlayerEquipment":
				StartCoroutine("DownPlayerEquipment");
				break;
			case "DownPlayerRoleList":
				StartCoroutine("DownPlayerRoleList");
				break;
			case "DownSystemRoleProperty":
				StartCoroutine("DownSystemRoleProperty");
				break;
			case "DownSystemRoleAdded":
				StartCoroutine("DownSystemRoleAdded");
				break;
			case "DownPlayerFriends":
				StartCoroutine("DownPlayerFriends");
				break;
			case "DownPlayerBonse":
				StartCoroutine("DownPlayerBonse");
				break;
			case "_LoadSixFriend":
				StartCoroutine("_LoadSixFriend");
				break;
			case "DownDuplicate":
				StartCoroutine("DownDuplicate");
				break;
			case "DownPlayerStageHistoryList":
				StartCoroutine("DownPlayerStageHistoryList");
				break;
			case "DownNews":
				StartCoroutine("DownNews");
				break;
			case "UpgradeActivityConnection":
				StartCoroutine("UpgradeActivityConnection");
				break;
			default:
				break;
		}
	}	
	
	private static Dictionary<string, int> jk;
	
}

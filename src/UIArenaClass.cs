/*
 * Downloads the current user's arena state and stores it in static fields that the center
 * controller and panels read: the player's standing, the opponent list, the award tiers with the
 * tier matching the player's rank, and the battle history. Start begins DownLoadBasicData, and
 * parsing ends in LoadArenaHistory raising UIClass.DownArenaDataFinished, which the center
 * controller polls. The server's cooldown seconds become an absolute Time.time deadline in
 * UIClass.ArenaCDSconds. On network failure, the shared error popup's button restarts the failed
 * coroutine by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UIArenaClass : MonoBehaviour{
	
	/// <summary>
	/// These statics outlive the component. Each Load method clears its list before refilling it.
	/// </summary>
	public static List<ArenaOpponent> ArenaCurrentOpponent = new List<ArenaOpponent>();
	public static ArenaBasic PlayerCurrentArenaStation;
	public static List<ArenaHistory> ArenaCurrentHistory = new List<ArenaHistory>();
	public static List<ArenaAward> ArenaAwardList = new List<ArenaAward>();
	public static ArenaAward CurrentArenaAward;
	public static UIArenaClass instant;
	
	
	void Start(){
		instant = this;
		StartCoroutine("DownLoadBasicData");
	}

	public IEnumerator DownLoadBasicData(){
		string postString = "userid="+PlayerPrefs.GetString("userid");
		WWW http = Http.FilterPostData("http://game-server.example/arena/opponents",postString);
		yield return http;
		if(http.error != null){
			SysFunctionClass.NORNETRO("http:error");
			UIClass.CurrentNetworkConnection = "DownLoadBasicData";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
		}else{
			SysFunctionClass.NORNETRO("%%%%%%%%%%%%%%arenaCD%%%%%%%%%%%%%%%% : " + http.text);
			JSONObject jsonData = JSONObject.Parse(http.text);
			
			// When the server reports an error, parsing stops here and DownArenaDataFinished is
			// not raised, so the center screen's setup does not run.
			if(jsonData.ContainsKey("error") && jsonData["error"].Number > 0){
				yield break;
			}
			
			// Counts and rank are kept as strings and parsed later by the controller and by
			// LoadAwardList.
			PlayerCurrentArenaStation = new ArenaBasic();
			PlayerCurrentArenaStation.JoinTimes = jsonData["join_times"].Str;
			PlayerCurrentArenaStation.BuyChanceTimes = jsonData["buy_chance_times"].Str;
			PlayerCurrentArenaStation.RemainTimes = jsonData["remain_times"].Str;
			PlayerCurrentArenaStation.SelfRank = jsonData["self_rank"].Str;

			//CD Update
			PlayerCurrentArenaStation.CDRestTime = int.Parse(jsonData["battle_cd_time"].Str);
			// Zero means no cooldown. Otherwise the deadline is the remaining seconds plus the
			// rounded-up current time; for example, 90 s at Time.time 12.3 gives 103.
			if(PlayerCurrentArenaStation.CDRestTime == 0){
				UIClass.ArenaCDCount = false;
			}else{
				UIClass.ArenaCDCount = true;
				UIClass.ArenaCDSconds = PlayerCurrentArenaStation.CDRestTime + Mathf.CeilToInt(Time.time);
			}

			// The order matters: LoadAwardList reads SelfRank set above, and LoadArenaHistory runs
			// last because it raises the finished flag.
			LoadOpponentList(jsonData["rank_list"].Array);
			LoadAwardList(jsonData["awards"].Array);
			LoadArenaHistory(jsonData["history"].Array);
		}
	}
	
	/// <summary>
	/// Each entry is an array of id, role id, level, name and rank, re-parsed from its string form.
	/// A null array leaves the list empty.
	/// </summary>
	public void LoadOpponentList(JSONArray outterData){
		ArenaCurrentOpponent.Clear();
		if(outterData != null){
			foreach (JSONValue inner in outterData){
				JSONArray innerData = JSONArray.Parse(inner.ToString());
				ArenaOpponent opponent = new ArenaOpponent();
				opponent.OpponentID = innerData[0].Str;
				opponent.OpponentRoleID = innerData[1].Str;
				opponent.OpponentLevel = innerData[2].Str;
				opponent.OpponentName = innerData[3].Str;
				opponent.OpponentRank = innerData[4].Str;
				ArenaCurrentOpponent.Add(opponent);
			}
		}
	} 
	
	/// <summary>
	/// A tier matches when the player's rank lies between min_rank and max_rank inclusive; rank 7
	/// matches a 1–10 tier. If several tiers match, the last one wins. If none match,
	/// CurrentArenaAward keeps null fields.
	/// </summary>
	public void LoadAwardList(JSONArray outterData){
		ArenaAwardList.Clear();
		CurrentArenaAward = new ArenaAward();
		if(outterData != null){
			foreach (JSONValue inner in outterData){
				ArenaAward award = new ArenaAward();
				JSONObject innerData = JSONObject.Parse(inner.ToString());
				int minRank = int.Parse(innerData["min_rank"].Str);
				int maxRank = int.Parse(innerData["max_rank"].Str);
				int selfRank = int.Parse(PlayerCurrentArenaStation.SelfRank);
				award.MinRank = minRank;
				award.MaxRank = maxRank ;
				award.AwardNum1 =  innerData["coins"].Str;
				award.AwardNum2 =  innerData["soul"].Str;
				award.AwardNum3 =  innerData["other_num"].Str;
				award.Type =  innerData["other_type"].Str;
				if(selfRank >= minRank && selfRank <= maxRank){
					CurrentArenaAward.AwardNum1 = award.AwardNum1;
					CurrentArenaAward.AwardNum2 = award.AwardNum2;
					CurrentArenaAward.AwardNum3 = award.AwardNum3;
					CurrentArenaAward.Type = award.Type;
				}
				ArenaAwardList.Add(award);
			}
		}
	} 

	public IEnumerator DownArenaHistoryData(){
		string postString = "userid="+PlayerPrefs.GetString("userid");
		WWW http = Http.FilterPostData("http://game-server.example/arena/history",postString);
		yield return http;
		if(http.error != null){
			UIClass.CurrentNetworkConnection = "DownArenaHistoryData";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
		}else{
			JSONObject jsonData = JSONObject.Parse(http.text);
			if(jsonData.ContainsKey("error") && jsonData["error"].Number > 0){
				// A server error ends the coroutine without touching the stored history.
				yield return false;
			}else{
				LoadArenaHistory(jsonData["list"].Array);
			}
		}
	}

	/// <summary>
	/// Element 0 is compared with the player's id. When it matches, ArenaIndex is 1 and the
	/// opponent id comes from element 1; otherwise ArenaIndex is 0 and the id is element 0 itself.
	/// Elements 2 and 3 are the name and result.
	/// </summary>
	public void LoadArenaHistory(JSONArray outterData){
		ArenaCurrentHistory.Clear();
		if(outterData != null){
			foreach (JSONValue inner in outterData){
				JSONArray innerData = JSONArray.Parse(inner.ToString());
				//adjust info according your id 
				ArenaHistory history = new ArenaHistory();
				history.ArenaIndex = innerData[0].Str == PlayerClass.Global_UserId?1:0 ;
				history.OpponentID = innerData[history.ArenaIndex].Str;
				history.OpponentName = innerData[2].Str;
				history.Result = innerData[3].Str;
				ArenaCurrentHistory.Add(history);
			}
			// The flag is raised whether or not a history array arrived, so a null history still
			// completes the load.
			UIClass.DownArenaDataFinished = true;
		}else{
			UIClass.DownArenaDataFinished = true;
		}
	}
	
	/// <summary>
	/// Restarts the failed coroutine by the name stored in UIClass.CurrentNetworkConnection.
	/// </summary>
	private void ErrorBtn(GameObject go){
		Http.CloseErrorPop();
		switch(UIClass.CurrentNetworkConnection){
			case "DownLoadBasicData":
			StartCoroutine("DownLoadBasicData");
			break;
			case "DownArenaHistoryData":
			StartCoroutine("DownArenaHistoryData");
			break;
			default:
			break;
		}
	}
}

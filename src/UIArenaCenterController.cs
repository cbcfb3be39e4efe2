/*
 * Drives the arena screen. Start attaches a UIArenaClass component, which downloads arena data
 * into static fields and then raises UIClass.DownArenaDataFinished. Update polls that flag once
 * per download, fills the labels, builds the captain model and refreshes the opponent and history
 * panels. A battle cooldown is counted down against an absolute deadline in Time.time seconds.
 * UIClass.ArenaAction is the shared flag that opponent and result rows check before starting a
 * fight. Buying entries and clearing the cooldown show a two-choice popup tagged with an action
 * type, and the network coroutines are started by name so the error popup's retry button can
 * restart them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UIArenaCenterController : MonoBehaviour {

	public GameObject LeaderPanel;
	public UILabel JiFenValue,RankValue,RedDimond,BingHun,ArenaRestTimes,ArenaCountTime,CDCountTime;
	public GameObject CDCountOBJ;
	public List<UISprite> AwardSets;
	public List<UILabel> AwardNumSets;
	public UIArenaTeamPanel ArenaOpponentController;
	public UIArenaResultPanel ArenaResultController;
	/// <summary>
	/// LoadingOBJ stays visible until the first completed download is applied in Update.
	/// </summary>
	public GameObject LoadingOBJ,DimondRefresh,FreeRefresh,PlusChance;
	/// <summary>
	/// Remaining fights, parsed from the server's RemainTimes. Opponent and result rows require it
	/// to be above zero before starting a battle, and each purchase adds 5.
	/// </summary>
	public int RestArenaTime;
	public bool UpdateCountTime = false;
	/// <summary>
	/// Set in Start and cleared in GameCenterEntry. Other components reach this controller through
	/// it and parent their popups to its transform.
	/// </summary>
	public static UIArenaCenterController ArenaCenterInstance;
	public bool updateCDCountTime;
	/// <summary>
	/// Absolute deadline in Time.time seconds, copied from UIClass.ArenaCDSconds, not a duration.
	/// </summary>
	public float cdRefreshTime ;
	/// <summary>
	/// restPlustTime counts purchases already made, starting from the server's BuyChanceTimes. At
	/// 3, buying is refused and the plus button is disabled.
	/// </summary>
	int cdCountTime,restPlustTime;

#region Default Methods

	void Awake(){
		// The background is placed under this object's parent, beside the panel rather than inside
		// it, so this object must have a parent when Awake runs.
		_generateBG();
	}

	void Start () {
		ArenaCenterInstance = this;
		Resources.UnloadUnusedAssets();
		// The added component's Start begins the download whose completion Update waits for.
		gameObject.AddComponent<UIArenaClass>();
	}

	void Update(){
		// UIArenaClass.LoadArenaHistory raises this flag at the end of a download. It is reset
		// first so the setup below runs once per download.
		if(UIClass.DownArenaDataFinished){
			UIClass.DownArenaDataFinished = false;
			_initialAreanInfo();
			ArenaOpponentController.RefreshOpponentList();
			ArenaResultController.RefreshHistoryList();
			LoadingOBJ.gameObject.SetActive(false);
		}

		//CD Action
		if(updateCDCountTime){
			// While the countdown runs, ArenaAction is forced back to false every frame, so
			// battles stay blocked until _updateCDCountTime or a cleared cooldown sets it true.
			if(UIClass.ArenaAction){
				UIClass.ArenaAction = false;
			}
			_updateCDCountTime();
		}
	}

#endregion

#region MenuEvents

	public void PluseAreanTimeService(){
		StartCoroutine("BuyArenaTimeData");
	}

	public void ClearCDService(){
		StartCoroutine("UpdateArenaResultData");
	}

	public void CDClearAction(){
		string content = string.Format(ChineseConfig.ArenaVar[12],PlayerClass.Global_Config_Arena_Clear_Cd_Require.ToString());
		// With too few red coins a single-button message appears. Otherwise the two-choice popup
		// is tagged with action type 16.
		if(PlayerClass.Global_RedCoins < PlayerClass.Global_Config_Arena_Clear_Cd_Require){
			_showSystemPop(ChineseConfig.Stengthening[2]);
		}else{
			_showDoubleSystemPop(content,16);
		}
	}
		
	public void PlusArenaEntryTime(){
		// The limit of 3 matches the check in _updatArenaChanceData that disables the plus button.
		if(restPlustTime < 3){
			string content = string.Format(ChineseConfig.ArenaVar[13],PlayerClass.Global_Config_Arena_Buy_Chance_Price.ToString());
			if(PlayerClass.Global_RedCoins < PlayerClass.Global_Config_Arena_Buy_Chance_Price){
				_showSystemPop(ChineseConfig.Stengthening[2]);
			}else{
				_showDoubleSystemPop(content,17);
			}
		}else{
			_showSystemPop(ChineseConfig.ArenaVar[7]);
		}
	}
	
	//Award
	public void ShowArenaRankAward(){
		// Award and help panels sit at z -1000 under this object; system popups use -1500.
		GameObject AwardObj = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/ArenaCenter/ArenaAwardPanel"));
		AwardObj.transform.parent = transform;
		AwardObj.transform.localPosition = new Vector3(0,0,-1000f);
		AwardObj.transform.localScale = Vector3.one;
	}
	
	//Help
	public void ShowArenaHelpPanel(){
		GameObject HelpObj = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/ArenaCenter/ArenaHelpPanel"));
		HelpObj.transform.parent = transform;
		HelpObj.transform.localPosition = new Vector3(0,0,-1000f);
		HelpObj.transform.localScale = Vector3.one;
	}

	public void GameCenterEntry(){
		ArenaCenterInstance = null ;
		MusicCtrl.PlayEffect( "close" );
		UIClass.NextSceneName = "Mainmap2D-iphone";
		Application.LoadLevelAsync(UIClass.NextSceneName);
	}
#endregion

#region BasicMethods
	public void UpdatePlayerRedDimond(){
		RedDimond.text = PlayerClass.Global_RedCoins.ToString();
	}

	private void _initialAreanInfo(){
		// This must follow the download, because _initialPlayerInfo parses fields of
		// UIArenaClass.PlayerCurrentArenaStation.
		_initialPlayerInfo();
		_generateLeaderModle();
		// The download sets ArenaCDCount when the server reports a nonzero cooldown. ArenaCDSconds
		// is already a deadline, so it is copied as is.
		if(UIClass.ArenaCDCount){
			cdRefreshTime = UIClass.ArenaCDSconds ;
			updateCDCountTime = true;
			UIClass.ArenaAction = false;
			CDCountOBJ.gameObject.SetActive(true);
		}else{
			UIClass.ArenaAction  = true;
			updateCDCountTime = false;
			CDCountOBJ.gameObject.SetActive(false);
		}
		
		//Current Help Panel
		if(!PlayerPrefs.HasKey("ArenaHelp")){
			PlayerPrefs.SetInt("ArenaHelp",1);
			ShowArenaHelpPanel();
		}

		// UpdateCountTime is raised half a second after setup.
		Invoke("_activeCountTime",0.5f);
	}
	
	/// <summary>
	/// Builds the same popup as _showSystemPop, but sets an ActionType instead of switching it to
	/// single-button mode.
	/// </summary>
	private void _showDoubleSystemPop(string content,int type){
		GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/common/SystemPopUp"));
		obj.transform.parent = transform;
		obj.transform.localPosition = new Vector3(0,0,-1500);
		obj.transform.localScale = new Vector3(1,1,1);
		obj.transform.GetComponent<UISystemPopUp>().Content.text = content;
		obj.transform.GetComponent<UISystemPopUp>().ActionType = type;
	}
	
	private void _generateBG(){
		GameObject bg = Instantiate(Resources.Load(UIClass.MainBG_Str)) as GameObject;
		bg.transform.parent = transform.parent.transform;
		bg.transform.localPosition = Vector3.zero;
		bg.transform.localScale = Vector3.one;
	}
	
	private void _generateLeaderModle(){
		// The prefab path is the captain id plus "_l". For example, captain 12 loads
		// "Prefabs/UIModel/12_l".
		GameObject modle = (GameObject)Instantiate(Resources.Load("Prefabs/UIModel/"+PlayerClass.Global_CaptainId.ToString()+"_l"));
		modle.transform.parent = LeaderPanel.transform;
		modle.transform.localPosition = new Vector3(0f,0f,0f);
		modle.transform.localScale = new Vector3(80,80,80);
		modle.transform.localEulerAngles = new Vector3(0f,-180f,0f);
		modle.name = "Modle";
		modle.AddComponent<UIModleTurnAround>().SetLeaerColliderArea();
		
		//Modle Property
		modelselfItem roleInfo = modle.GetComponent<modelselfItem>();
		// The loaded prefab must carry a modelselfItem component.
		roleInfo.roleid=PlayerClass.Global_CaptainId.ToString();
		roleInfo.weaponid=PlayerClass.Global_CurrentWeaponId.ToString();
	} 

	private void _initialPlayerInfo(){
		// The server sends these counts as strings; int.Parse throws FormatException on
		// non-numeric text.
		restPlustTime = int.Parse(UIArenaClass.PlayerCurrentArenaStation.BuyChanceTimes);
		RestArenaTime = int.Parse(UIArenaClass.PlayerCurrentArenaStation.RemainTimes);
		_showCurrentAward();
		_updatArenaChanceData();
		UpdatePlayerRedDimond();
		_updatePlayerBH();
		_updatePlayerJiFen();
		_updatePlayerRank();
	}

	private void _updatArenaChanceData(){
		ArenaRestTimes.text = RestArenaTime.ToString();
		// This only ever disables the plus button; nothing here re-enables it.
		if(restPlustTime >= 3){
			PlusChance.GetComponent<BoxCollider>().enabled = false;
			PlusChance.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "jingjichang013";
		}
	}

	private void _updatePlayerBH(){
		BingHun.text = PlayerClass.Global_SoldierSoul.ToString();
	}

	private void _updatePlayerJiFen(){
		JiFenValue.text = PlayerClass.Global_ArenaScore.ToString();
	}

	private void _updatePlayerRank(){
		RankValue.text = UIArenaClass.PlayerCurrentArenaStation.SelfRank;
	}

	/// <summary>
	/// Remaining seconds = deadline - Time.time. For example, 125 seconds shows "02:05". Minutes
	/// get a leading "0" only under 10, as the seconds do, so 600 seconds shows "10:00".
	/// </summary>
	private void _updateCDCountTime(){
		cdCountTime = (int)(cdRefreshTime - Time.time);
		int m = cdCountTime/60;
		int s = cdCountTime%60;
		string minutes = "0";
		string seconds = "0";
		minutes = (m<10 ? "0" : "")+m.ToString();
		if(s<10){
			seconds = "0"+ s.ToString();
		}else{
			seconds = ""+ s.ToString();
		}
		CDCountTime.text = minutes+":"+seconds;
		// Once the deadline is reached or passed, battles are allowed again and Update stops
		// calling this method.
		if(cdCountTime <= 0){
			UIClass.ArenaAction  = true;
			updateCDCountTime = false;
			CDCountOBJ.gameObject.SetActive(false);
		}
	}

	private void _updateBasicData(){
		_updatArenaChanceData();
		ArenaOpponentController.RefreshOpponentList();
		UpdatePlayerRedDimond();
	}

	private void _activeCountTime(){
		UpdateCountTime = true;
	}

	/// <summary>
	/// AwardNumSets and AwardSets need at least three entries. Only the third sprite depends on
	/// Type: "1" and "2" pick their own sprites, and any other value, including null, falls to the
	/// last branch.
	/// </summary>
	private void _showCurrentAward(){
		AwardNumSets[0].text = UIArenaClass.CurrentArenaAward.AwardNum1;
		AwardNumSets[1].text = UIArenaClass.CurrentArenaAward.AwardNum2;
		AwardNumSets[2].text = UIArenaClass.CurrentArenaAward.AwardNum3;
		if(UIArenaClass.CurrentArenaAward.Type == "1"){
			AwardSets[2].spriteName = "jingjichang028";
			AwardSets[2].MakePixelPerfect();
		}else if(UIArenaClass.CurrentArenaAward.Type == "2"){
			AwardSets[2].spriteName = "jingjichang027";
			AwardSets[2].MakePixelPerfect();
		}else{
			AwardSets[2].spriteName = "jingjichang026";
			AwardSets[2].MakePixelPerfect();
		}


	}

	/// <summary>
	/// ResetSingleType turns the shared popup prefab into a one-button message.
	/// </summary>
	private void _showSystemPop(string content){
		GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/common/SystemPopUp"));
		obj.transform.parent = transform;
		obj.transform.localPosition = new Vector3(0,0,-1500);
		obj.transform.localScale = new Vector3(1,1,1);
		obj.transform.GetComponent<UISystemPopUp>().Content.text = content;
		obj.transform.GetComponent<UISystemPopUp>().ResetSingleType();
	}

#endregion
	
#region NetWorkFunction
	/// <summary>
	/// On success, the remaining fights and the purchase count are updated locally (+5 fights, +1
	/// purchase) rather than re-read from the server. The "basic" array goes to LoadData.LoadBasic
	/// before the labels are redrawn.
	/// </summary>
	private IEnumerator BuyArenaTimeData(){
		string postString = "userid="+PlayerPrefs.GetString("userid");
		WWW http = Http.FilterPostData("http://game-server.example/arena/buy",postString);
		yield return http;
		SysFunctionClass.NORNETRO("buyArenaTimes : " + http.text);
		// The coroutine's name is recorded so ErrorBtn can start this same request again.
		if(http.error != null){
			UIClass.CurrentNetworkConnection = "BuyArenaTimeData";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
		}else{
			JSONObject jsonData = JSONObject.Parse(http.text);
			// An error value of 0 means success; any other value shows the server's msg text.
			if(jsonData.GetNumber("error") == 0){
				RestArenaTime+=5;
				restPlustTime++;
				LoadData.LoadBasic(jsonData.GetArray("basic"));
				_updatArenaChanceData();
				UpdatePlayerRedDimond();
				_showSystemPop(ChineseConfig.ArenaVar[11]);
			}else{
				_showSystemPop(jsonData["msg"].Str);
			}
		}
	}

	/// <summary>
	/// A successful clear stops the countdown, hides it and sets ArenaAction true, so rows can
	/// start battles immediately.
	/// </summary>
	private IEnumerator UpdateArenaResultData(){
		string postString = "userid=" + PlayerPrefs.GetString("userid");
		WWW http = Http.FilterPostData("http://game-server.example/arena/clearcd",postString);
		yield return http;
		SysFunctionClass.NORNETRO("clearCD : " + http.text);
		if(http.error != null){
			UIClass.CurrentNetworkConnection = "UpdateArenaResultData";	
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
		}else{
			JSONObject jsonData = JSONObject.Parse(http.text);
			if(jsonData.GetNumber("error") == 0){
				LoadData.LoadBasic(jsonData.GetArray("basic"));
				updateCDCountTime = false;
				CDCountTime.text = "00 : 00";
				CDCountOBJ.gameObject.SetActive(false);
				UIClass.ArenaAction = true;
				UpdatePlayerRedDimond();
			}else{
				_showSystemPop(jsonData["msg"].Str);
			}
		}
	}

	/// <summary>
	/// Retries work only because the coroutines are started by string name. Any other stored name
	/// is ignored after the error popup closes.
	/// </summary>
	private void ErrorBtn(GameObject go){
		Http.CloseErrorPop();
		switch(UIClass.CurrentNetworkConnection){
			case "BuyArenaTimeData":
			StartCoroutine("BuyArenaTimeData");
			break;
			case "UpdateArenaResultData":
			StartCoroutine("UpdateArenaResultData");
			break;
			default:
			break;
		}
	}
#endregion
}

/*
 * Shows a loading screen while preparing whatever scene is named in UIClass.NextSceneName, then
 * loads that scene asynchronously. Start shows a random animated model and a cycling dot label,
 * then picks, from the target scene and several global flags, one piece of preparatory work: user
 * data setup, a friend-list fetch, stage and asset-bundle downloads, or saving changed equipment.
 * Every successful path ends in _loadingStart, which sets process to 1, cancels all pending Invoke
 * calls and calls Application.LoadLevelAsync. The coroutines report progress through the process
 * field for "Main", or the load operation reports it for other scenes, and Update resizes the bar
 * widget from whichever applies. A network failure stores the failing coroutine's name in
 * UIClass.CurrentNetworkConnection, and the popup's confirm button calls ErrorBtn, which restarts
 * that coroutine by name; the static allowDownload flag lets a confirmed retry skip the download
 * prompt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UILoadingController : MonoBehaviour {

	public UILabel Points;
	public UISprite LoadPrecent;
	/// <summary>
	/// Widget on the LoadPrecent sprite whose width is set as the progress bar; fetched in Start,
	/// so Update depends on Start having run.
	/// </summary>
	private UIWidget loadPrecentwidget;
	/// <summary>
	/// Set by loadScene and null until the scene load starts, so Update only draws async progress
	/// after that.
	/// </summary>
	AsyncOperation async;
	GameObject modle;
	
	/// <summary>
	/// Bar width in pixels when process is 1; for example, process 0.5 gives a width of 293.
	/// </summary>
	float loadPrecentLength = 586f;
	/// <summary>
	/// Filled in Start with 16 prefab names, from which _generateModle picks one at random.
	/// </summary>
	List<string> modleName = new List<string>();
	bool updateSeverData = false;
	/// <summary>
	/// Delay in seconds used whenever _loadingStart is scheduled with Invoke.
	/// </summary>
	float runSpeed=0.5f;
	/// <summary>
	/// Progress from 0 to 1, written by the download coroutines and read by Update and the dot
	/// label when the target scene is "Main".
	/// </summary>
	public float process=0;
	
	/// <summary>
	/// Static, so once set to true by a confirmed download prompt it stays true for later loading
	/// screens as well, and the prompt is skipped.
	/// </summary>
	static bool allowDownload = false;
	
	/// <summary>
	/// The inspector values are overwritten in Start with the versions held in PlayerClass.
	/// </summary>
	public int MusicVersion=1;
	public int MonsterVersion = 1;
	public int StageVersion = 1;
	public int XMLVersion=1;
	public int EquipmentVersion = 1;
	
	static Dictionary<string,int> lo;

	
	// Use this for initialization
	void Start () {
		
		// Asset bundle versions are copied first because every download coroutine passes them to
		// the resource loader.
		MusicVersion=PlayerClass.Global_Config_Assetboundle_Version_Music;
		MonsterVersion = PlayerClass.Global_Config_Assetboundle_Version_Moster;
		StageVersion = PlayerClass.Global_Config_Assetboundle_Version_Background;
		XMLVersion=PlayerClass.Global_Config_Assetboundle_Version_Xml;
		EquipmentVersion = PlayerClass.Global_Config_Assetboundle_Version_Equipment;
		// Background music plays only when the target is not "Main"; the stage music is downloaded
		// for that target instead.
		if(UIClass.NextSceneName!="Main")
		MusicManage.Instance.Play("BGM_0");
		// For i from 1 to 8 this adds "1001", "1001_l", up to "1008", "1008_l", giving 16 names
		// that match the range 0 to 15 used in _generateModle.
		for(int i =1;i<9;i++)
		{
			int st = 1000+i;
			string modle = st.ToString();
			string modlenameOne = modle+"_l";
			modleName.Add(modle);
			modleName.Add(modlenameOne);
		}
		_generateModle();
		_pointEffection1();
		Debug.Log("XMLVersion:"+XMLVersion);
		loadPrecentwidget = LoadPrecent.GetComponent<UIWidget>();
		// The branches are checked in order, so only the first match runs; the toSendMessegeFlg
		// branch is reached only when the target scene matched none of the earlier names.
		if(UIClass.BackToMeNum =="InitData-iphone" && (UIClass.NextSceneName == "Comic-iphone"||UIClass.NextSceneName=="Mainmap2D-iphone"))
		{
			FeedbackClass.Global_GameMode = FeedbackClass.ADVENTURES;
			if(PlayerPrefs.HasKey(PlayerClass.Global_UserId + "level"))
			{
				// The stored per-user "level" preference is removed before InitUserData is added
				// to this object.
				PlayerPrefs.DeleteKey(PlayerClass.Global_UserId + "level"); 
			}
			gameObject.AddComponent<InitUserData>();
		}else if("Bag-iphone" == UIClass.NextSceneName||"MemberInfo-iphone" == UIClass.NextSceneName)
		{
			_loadingStart();
		}else if(UIClass.NextSceneName =="Mainmap2D-iphone")
		{
			// The friend list is fetched only once; UIClass.HasSixFriend is set by _LoadSixFriend
			// on success, and later visits go straight to the scene load.
			if(!UIClass.HasSixFriend)
			{
				StartCoroutine(_LoadSixFriend());
			}else
			{
				Invoke("_loadingStart",runSpeed);
			}
		}else if (UIClass.NextSceneName =="Main")
		{
			if(PlayerClass.Global_FriendInTeam)
			{
				if(FeedbackClass.Global_GameMode == FeedbackClass.GOLD_MOUNTAIN||FeedbackClass.Global_GameMode == FeedbackClass.PK)
				{
					// In gold mountain and PK modes the team entry at index 1 is dropped and the
					// flag cleared, so the removal cannot happen twice.
					PlayerClass.Global_TeamProperty.RemoveAt(1);
					PlayerClass.Global_FriendInTeam = false;
				}
			}
			// Adventure, gold mountain and activity modes need stage data from the server before
			// downloads; other modes go straight to downloading resources.
			if(FeedbackClass.Global_GameMode == FeedbackClass.ADVENTURES||FeedbackClass.Global_GameMode == FeedbackClass.GOLD_MOUNTAIN||FeedbackClass.Global_GameMode == FeedbackClass.ACTIVITY){
				StartCoroutine("LoadStageInfo");
			}
			else
			{
				StartCoroutine("_loadData");
			}
		}else if (UIClass.NextSceneName == "MemberInfo-iphone"){
			_loadingStart();
		}else if (UIClass.toSendMessegeFlg){
			// The flag is cleared before the save starts, so the save runs once per request.
			UIClass.toSendMessegeFlg = false;
			StartCoroutine("SaveToWeb");
		}else{
			Invoke("_loadingStart",runSpeed);
		}
	}
	
	
	/// <summary>
	/// Checks that every owned equipment bundle is cached at EquipmentVersion; if one is missing,
	/// the network state is nonzero and downloads were not yet confirmed, it shows the two-button
	/// prompt and stops. It then posts the team roles and levels, loads role level and added data
	/// from the reply and builds the team properties before the scene load.
	/// </summary>
	IEnumerator _loadBagEquipment()
	{
		if(!allowDownload)
		{
			if(Http.CheckNetworkState()!=0)
			{
				Debug.Log("gaga");
				for(int i=0;i<PlayerClass.Global_EquipmentList.Count;i++)
				{
					string modelID = PlayerClass.Global_EquipmentList[i].model_id;
					// The cache key is the download path plus "Equip/", the model id and
					// ".assetbundle", checked against the equipment version.
					if(!Caching.IsVersionCached(NetworkRes.NetworkResources.GetInstance().downloadPath+"Equip/"+modelID+".assetbundle",EquipmentVersion))
					{
						UIClass.CurrentNetworkConnection = "_loadBagEquipment";
						HttpErrorTwoBtn go = Http.ErrorTwoBtn(transform.parent.transform,ChineseConfig.Tips[0]);
						UIEventListener.Get(go.btn_confirm).onClick = this.ErrorBtn;
						UIEventListener.Get(go.btn_cancel).onClick = this.DownloadCancelBtn;
						yield break;
					}
				}
			}
		}
		string postString = "userid="+(PlayerClass.Global_UserId)+"&roles="+PlayerClass.Global_TeamToString+
			"&level="+PlayerClass.Global_TeamLevelToString;
		WWW http = Http.FilterPostData("http://api.example/user/sysrole/act/addition",postString);
		yield return http;
		if(http.error!=null)
		{
			UIClass.CurrentNetworkConnection = "LoadRoleLevelInfo";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = this.ErrorBtn;
			yield break;
		}
		Boomlagoon.JSON.JSONObject getBackJson = Boomlagoon.JSON.JSONObject.Parse(http.text);
		
		if(getBackJson.ContainsKey("error"))
		{
			if(getBackJson["error"].Number!=0)
			{
				Http.ShowMsgPop(getBackJson["msg"].Str,transform.parent.transform); 
			}
		}
		if(!getBackJson.ContainsKey("error"))
		{
			LoadData.LoadSystemRoleLevelProperty(getBackJson["property"].Array);
			LoadData.LoadSystemRoleAdded(getBackJson["added"].Array,true);
			// Yielding the returned enumerator makes this coroutine wait until the team properties
			// are built before scheduling the load.
			yield return LoadData.InitTeamProperty();
			Invoke("_loadingStart",runSpeed);
		}
		_loadingStart();
	}
	
	/// <summary>
	/// Downloads, in order, the stage music, stage background, stage XML, the current cloth, each
	/// team member's equipment and the opponents' equipment, pushing each into the shared resource
	/// store. Any failed request records "_loadData" and shows an error popup, and a retry runs the
	/// whole coroutine again from the top.
	/// </summary>
	IEnumerator _loadData(){
		NetworkRes.NetworkResources.Clear();
		WWW music = NetworkRes.NetworkResources.GetInstance().LoadMusic(FeedbackClass.CurrentStageID,MusicVersion);
		yield return music;
		if(music.error!=null)
		{
			UIClass.CurrentNetworkConnection = "_loadData";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = this.ErrorBtn;
			yield break;
		}
		NetworkRes.NetworkResources.GetInstance().PushMusic(music);
		// Fixed milestones: music 0.1, background 0.2, XML 0.3, cloth 0.4; the team then fills 0.4
		// to 0.7 and opponents 0.7 to 1.
		process = 0.1f;
		WWW background = NetworkRes.NetworkResources.GetInstance().LoadStage(FeedbackClass.CurrentStageID,StageVersion);
		yield return background;
		if(background.error!=null)
		{
			UIClass.CurrentNetworkConnection = "_loadData";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = this.ErrorBtn;
			yield break;
		}
		NetworkRes.NetworkResources.GetInstance().PushStage(background);
		process = 0.2f;
		WWW xml = NetworkRes.NetworkResources.GetInstance().LoadXML(FeedbackClass.CurrentStageID,XMLVersion);
		yield return xml;
		
		if(xml.error!=null)
		{
			UIClass.CurrentNetworkConnection = "_loadData";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = this.ErrorBtn;
			yield break;
		}
		NetworkRes.NetworkResources.GetInstance().PushXML(xml);
		process = 0.3f;
		// Equipment already in the store is skipped, so a retry does not download the cloth or
		// team items pushed on an earlier attempt.
		if(!NetworkRes.NetworkResources.GetInstance().Equipments.ContainsKey(PlayerClass.Global_CurrentClothModelId.ToString()))
		{
			WWW princess = NetworkRes.NetworkResources.GetInstance().LoadEquipment(PlayerClass.Global_CurrentClothModelId.ToString(),EquipmentVersion);
			yield return princess;
			if(princess.error!=null)
			{
				UIClass.CurrentNetworkConnection = "_loadData";
				UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = this.ErrorBtn;
				yield break;
			}
			NetworkRes.NetworkResources.GetInstance().PushEquipment(princess,PlayerClass.Global_CurrentClothModelId.ToString());
			process = 0.4f;
		}
		for(int i=0;i<PlayerClass.Global_TeamProperty.Count;i++)
		{
			StructPlayerTeamMember s = PlayerClass.Global_TeamProperty[i];
			if(!NetworkRes.NetworkResources.GetInstance().Equipments.ContainsKey(s.equip_model_id)){
				WWW equip = NetworkRes.NetworkResources.GetInstance().LoadEquipment(s.equip_model_id,EquipmentVersion);
				yield return equip;
				if(equip.error!=null)
				{
					UIClass.CurrentNetworkConnection = "_loadData";
					UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = this.ErrorBtn;
					Debug.Log(equip.error);
					yield break;
				}
				NetworkRes.NetworkResources.GetInstance().PushEquipment(equip,s.equip_model_id);
				// Moved only when a member's item had to be downloaded; for 3 members, after the
				// second one the value is 0.4 + 0.3 × 2 / 3 = 0.6.
				process = 0.4f+0.3f*(i+1)/PlayerClass.Global_TeamProperty.Count;
				Debug.Log(s.equip_model_id);
				Debug.Log(equip.progress);
				Debug.Log(equip.assetBundle);
				}
		}
		process = 0.7f;
		// In escort mode opponents come as a list of teams, and progress moves once per team
		// rather than once per member.
		if(FeedbackClass.Global_GameMode == FeedbackClass.Escort)
		{
			for(int k=0;k<PlayerClass.Global_OpponentTeamPropertyList.Count;k++)
			{
				for(int p=0;p<PlayerClass.Global_OpponentTeamPropertyList[k].Count;p++)
				{
					StructPlayerTeamMember s = PlayerClass.Global_OpponentTeamPropertyList[k][p];
					if(!NetworkRes.NetworkResources.GetInstance().Equipments.ContainsKey(s.equip_model_id)){
						WWW equip = NetworkRes.NetworkResources.GetInstance().LoadEquipment(s.equip_model_id,EquipmentVersion);
						yield return equip;
						if(equip.error!=null)
						{
							UIClass.CurrentNetworkConnection = "_loadData";
							UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = this.ErrorBtn;
							Debug.Log(equip.error);
							yield break;
						}
						NetworkRes.NetworkResources.GetInstance().PushEquipment(equip,s.equip_model_id);
						Debug.Log(s.equip_model_id);
						Debug.Log(equip.progress);
						Debug.Log(equip.assetBundle);
					}
				}
				// With 2 opponent teams, after the first the value is 0.7 + 0.3 × 1 / 2 = 0.85.
				process = 0.7f+0.3f*(k+1)/PlayerClass.Global_OpponentTeamPropertyList.Count;
			}
			process = 1f;
		}else{	
			for(int i=0;i<PlayerClass.Global_OpponentTeamProperty.Count;i++)
			{
				StructPlayerTeamMember s = PlayerClass.Global_OpponentTeamProperty[i];
				if(!NetworkRes.NetworkResources.GetInstance().Equipments.ContainsKey(s.equip_model_id)){
					WWW equip = NetworkRes.NetworkResources.GetInstance().LoadEquipment(s.equip_model_id,EquipmentVersion);
					yield return equip;
					if(equip.error!=null)
					{
						UIClass.CurrentNetworkConnection = "_loadData";
						UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = this.ErrorBtn;
						Debug.Log(equip.error);
						yield break;
					}
					NetworkRes.NetworkResources.GetInstance().PushEquipment(equip,s.equip_model_id);
					process = 0.7f+0.3f*(i+1)/PlayerClass.Global_OpponentTeamProperty.Count;
					Debug.Log(s.equip_model_id);
					Debug.Log(equip.progress);
					Debug.Log(equip.assetBundle);
					
				}
				
			}
			process = 1f;
		}
		SysFunctionClass.TORVEFEN("process >>>>>>>>  "+process.ToString());
		Invoke("_loadingStart",runSpeed);
	}
	
	/// <summary>
	/// Polls for an external finish signal and redraws the progress bar every frame.
	/// </summary>
	void Update () {
		// UIClass.LoadOver is cleared before the load starts, so one signal starts one load.
		if(UIClass.LoadOver)
		{
			UIClass.LoadOver=false;
			_loadingStart();
		}
		if(updateSeverData){
			updateSeverData = false;
			_loadingStart();
		}
		if("Main" == UIClass.NextSceneName){
			// For "Main" the bar follows process, and stays at its previous width while process is
			// 0.
			if(process>0)
			loadPrecentwidget.width =(int)(process*loadPrecentLength);
		}else{
			if(async!=null)
			{
				// The load progress is scaled by 651.1; for example, a progress of 0.9 gives a
				// width of 585.
				loadPrecentwidget.width =(int)(async.progress*651.1f);
				SysFunctionClass.TORVEFEN("async.progress  <<<<<<<<<  "+async.progress);
			}
		}
	}
	
	/// <summary>
	/// The single way out of this screen: it marks progress complete, cancels every pending Invoke
	/// on this component (including the queued _loadingStart calls and the dot animation loop) and
	/// starts loading the next scene.
	/// </summary>
	void _loadingStart()
	{
		process = 1f;
		CancelInvoke();
		loadScene();
	}
	
	void loadScene(){
		async = Application.LoadLevelAsync(UIClass.NextSceneName);
	}

	/// <summary>
	/// Same request and handling as the second half of _loadBagEquipment, used when ErrorBtn
	/// retries under the name "LoadRoleLevelInfo".
	/// </summary>
	IEnumerator LoadRoleLevelInfo()
	{
		string postString = "userid="+(PlayerClass.Global_UserId)+"&roles="+PlayerClass.Global_TeamToString+
			"&level="+PlayerClass.Global_TeamLevelToString;
		WWW http = Http.FilterPostData("http://api.example/user/sysrole/act/addition",postString);
		yield return http;
		if(http.error!=null)
		{
			UIClass.CurrentNetworkConnection = "LoadRoleLevelInfo";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = this.ErrorBtn;
			yield break;
		}
		Boomlagoon.JSON.JSONObject getBackJson = Boomlagoon.JSON.JSONObject.Parse(http.text);
		
		// A reply that contains an "error" key, even with value 0, is not loaded and does not
		// schedule the scene load.
		if(getBackJson.ContainsKey("error"))
		{
			if(getBackJson["error"].Number!=0)
			{
				Http.ShowMsgPop(getBackJson["msg"].Str,transform.parent.transform); 
			}
		}
		if(!getBackJson.ContainsKey("error"))
		{
			LoadData.LoadSystemRoleLevelProperty(getBackJson["property"].Array);
			LoadData.LoadSystemRoleAdded(getBackJson["added"].Array,true);
			yield return LoadData.InitTeamProperty();
			Invoke("_loadingStart",runSpeed);
		}
	}
	
	/// <summary>
	/// Cancel on the download prompt closes the popup and loads the map scene directly, without
	/// this screen's loading path.
	/// </summary>
	public void DownloadCancelBtn(GameObject go)
	{
		Http.CloseErrorPop();
		Application.LoadLevel("Mainmap2D-iphone");
	}
	
	/// <summary>
	/// Sends the stage entry request, loads stage, monster and drop data from the reply, asks
	/// before downloading when bundles are missing, then downloads music, background, XML, the
	/// cloth, team equipment and monster bundles. If the server reports an error, it shows the
	/// message and does not load the next scene.
	/// </summary>
	IEnumerator LoadStageInfo(){
		string buffList = string.Empty;
		foreach(int buffid in FeedbackClass.Global_BuffIDList)
		{
			// Buff ids become a pipe-separated list, so ids 3, 7 and 12 give "3|7|12|" and the
			// trailing pipe is removed next; an empty list sends an empty buff value.
			buffList+= (buffid.ToString()+"|");
		}
		if(buffList.Length>0)
		{buffList=buffList.Remove (buffList.Length-1);}
		string postString = "userid="+(PlayerClass.Global_UserId)+"&stage="+
			FeedbackClass.CurrentStageID+"&buff="+buffList;
		if(FeedbackClass.Global_GameMode == FeedbackClass.GOLD_MOUNTAIN)
		{
			postString += "&coinmountain=1";
		}
		if(FeedbackClass.Global_GameMode == FeedbackClass.ACTIVITY)
		{
			postString += "&duplicateid="+FeedbackClass.Global_ActivityID;
		}//get each stage initialization information
		WWW http = Http.FilterPostData("http://api.example/stage/entry",postString);
		yield return http;
		if(http.error!=null)
		{
			UIClass.CurrentNetworkConnection = "LoadStageInfo";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = this.ErrorBtn;
			yield break;
		}
		Boomlagoon.JSON.JSONObject getBackJson = Boomlagoon.JSON.JSONObject.Parse(http.text);
		
		if(getBackJson["error"].Number == 0)
		{
			LoadData.LoadSystemStage(getBackJson["stage_info"].Array);//getStageInf
			LoadData.LoadSystemMonster(getBackJson["monsters"].Array);//getMonsterInf  monster model will be in the form of array
			LoadData.LoadSystemDroppingProperty(getBackJson["dropping_property"].Array);//getItemInf
					
			int[] monsters = null;
			if(getBackJson.ContainsKey("hid"))
			{
				UIClass.MountainHID = getBackJson["hid"].Str;
				SysFunctionClass.TORVEFEN("hid::"+UIClass.MountainHID);
			}
			// The world id is the map_id of the current stage, parsed as an integer; it selects
			// which world's monsters are checked.
			int world = int.Parse(SysFunctionClass.GetStageById(FeedbackClass.CurrentStageID.ToString()).map_id);
			monsters = NetworkRes.NetworkResources.GetInstance().CheckCurrentWorldMonster(world);
			// The prompt appears when downloads are unconfirmed, the network state is nonzero, and
			// there is a monster list to fetch, or the stage music or background is not already
			// available. Confirm goes through ErrorBtn, which sets allowDownload and restarts this
			// coroutine.
			if(!allowDownload)
			{
				if(Http.CheckNetworkState()!=0)
				{
					if(monsters != null){
						UIClass.CurrentNetworkConnection = "LoadStageInfo";
						HttpErrorTwoBtn go = Http.ErrorTwoBtn(transform.parent.transform,ChineseConfig.Tips[0]);
						UIEventListener.Get(go.btn_confirm).onClick = this.ErrorBtn;
						UIEventListener.Get(go.btn_cancel).onClick = this.DownloadCancelBtn;
						yield break;
					}
					if(!NetworkRes.NetworkResources.GetInstance().CheckCurrentStageMusic(FeedbackClass.CurrentStageID))
					{
						UIClass.CurrentNetworkConnection = "LoadStageInfo";
						HttpErrorTwoBtn go = Http.ErrorTwoBtn(transform.parent.transform,ChineseConfig.Tips[0]);
						UIEventListener.Get(go.btn_confirm).onClick = this.ErrorBtn;
						UIEventListener.Get(go.btn_cancel).onClick = this.DownloadCancelBtn;
						yield break;
					}
					if(!NetworkRes.NetworkResources.GetInstance().CheckCurrentStageBackGround(FeedbackClass.CurrentStageID))//Check if there is Assetbundle that need download
					{
						UIClass.CurrentNetworkConnection = "LoadStageInfo";
						HttpErrorTwoBtn go = Http.ErrorTwoBtn(transform.parent.transform,ChineseConfig.Tips[0]);
						UIEventListener.Get(go.btn_confirm).onClick = this.ErrorBtn;
						UIEventListener.Get(go.btn_cancel).onClick = this.DownloadCancelBtn;
						yield break;
					}
				}
			}
			
			
			NetworkRes.NetworkResources.Clear();
			WWW music = NetworkRes.NetworkResources.GetInstance().LoadMusic(FeedbackClass.CurrentStageID,MusicVersion);//Download music assetbundle
			yield return music;
			if(music.error!=null)
			{
				UIClass.CurrentNetworkConnection = "LoadStageInfo";
				UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = this.ErrorBtn;
				Debug.Log(music.error);
				yield break;
			}
			NetworkRes.NetworkResources.GetInstance().PushMusic(music);
			process = 0.1f;
			Debug.Log(StageVersion);
			WWW background = NetworkRes.NetworkResources.GetInstance().LoadStage(FeedbackClass.CurrentStageID,StageVersion);//Download stage
			yield return background;
			if(background.error!=null)
			{
				UIClass.CurrentNetworkConnection = "LoadStageInfo";
				UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = this.ErrorBtn;
				Debug.Log(background.error);
				yield break;
			}
			NetworkRes.NetworkResources.GetInstance().PushStage(background);
			process = 0.2f;
			WWW xml = NetworkRes.NetworkResources.GetInstance().LoadXML(FeedbackClass.CurrentStageID,XMLVersion);
			yield return xml;
			if(xml.error!=null)
			{
				UIClass.CurrentNetworkConnection = "LoadStageInfo";
				UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = this.ErrorBtn;
				Debug.Log(xml.error);
				yield break;
			}//Download XML files
			NetworkRes.NetworkResources.GetInstance().PushXML(xml);
			process = 0.3f;
			if(!NetworkRes.NetworkResources.GetInstance().Equipments.ContainsKey(PlayerClass.Global_CurrentClothModelId.ToString()))
			{
				WWW princess = NetworkRes.NetworkResources.GetInstance().LoadEquipment(PlayerClass.Global_CurrentClothModelId.ToString(),EquipmentVersion);
				yield return princess;
				if(princess.error!=null)
				{
					UIClass.CurrentNetworkConnection = "LoadStageInfo";
					UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = this.ErrorBtn;
					Debug.Log(princess.error);
					yield break;
				}
				NetworkRes.NetworkResources.GetInstance().PushEquipment(princess,PlayerClass.Global_CurrentClothModelId.ToString());
				process = 0.4f;
			}
			for(int i=0;i<PlayerClass.Global_TeamProperty.Count;i++)
			{
				StructPlayerTeamMember s = PlayerClass.Global_TeamProperty[i];
				Debug.Log(s.equip_model_id);
				if(!NetworkRes.NetworkResources.GetInstance().Equipments.ContainsKey(s.equip_model_id)){
					WWW equip = NetworkRes.NetworkResources.GetInstance().LoadEquipment(s.equip_model_id,EquipmentVersion);
					yield return equip;
					if(equip.error!=null)
					{
						UIClass.CurrentNetworkConnection = "LoadStageInfo";
						UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = this.ErrorBtn;
						Debug.Log(equip.error);
						yield break;
					}
					NetworkRes.NetworkResources.GetInstance().PushEquipment(equip,s.equip_model_id);
					Debug.Log(s.equip_model_id);
					Debug.Log(equip.progress);
					Debug.Log(equip.assetBundle);
				}
				// Unlike _loadData, progress moves for every member, even when the item is already
				// in the store.
				process = 0.4f+0.3f*(i+1)/PlayerClass.Global_TeamProperty.Count;
			}
			process = 0.7f;
			// Monsters fill 0.7 to 0.95; with 4 monsters, after the second the value is 0.7 + 0.25
			// × 2 / 4 = 0.825.
			if(monsters!=null)
			{
				for(int i=0;i<monsters.Length;i++)//Each stage has different combination of monsters
				{
					string monster_modelid = monsters[i].ToString();
					if(!NetworkRes.NetworkResources.GetInstance().Monsters.ContainsKey(monster_modelid)){
						Debug.Log("monsterID:"+monster_modelid);
						WWW monsterRes = NetworkRes.NetworkResources.GetInstance().LoadMonster(monster_modelid,MonsterVersion);
						yield return monsterRes;
						if(monsterRes.error!=null)
						{
							UIClass.CurrentNetworkConnection = "LoadStageInfo";
							UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = this.ErrorBtn;
							Debug.Log(monsterRes.error);
							yield break;
						}
						NetworkRes.NetworkResources.GetInstance().PushMonster(monsterRes,monster_modelid);
					}
					process = 0.7f+0.25f*(i+1)/monsters.Length;
				}
			}
			process = 0.95f;
			// Every monster in the config list loaded from this reply is also fetched if missing,
			// filling the last 0.95 to 1 of the bar.
			for(int i=0;i<SysConfigClass.Global_Monster.Count;i++)
			{
				StructMonsterList monster = (StructMonsterList)SysConfigClass.Global_Monster[i];
				Debug.Log("monsterID:"+monster.monster_model);
				if(!NetworkRes.NetworkResources.GetInstance().Monsters.ContainsKey(monster.monster_model)){
					Debug.Log("monsterID:"+monster.monster_model);
					WWW monsterRes = NetworkRes.NetworkResources.GetInstance().LoadMonster(monster.monster_model,MonsterVersion);
					yield return monsterRes;
					if(monsterRes.error!=null)
					{
						UIClass.CurrentNetworkConnection = "LoadStageInfo";
						UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = this.ErrorBtn;
						Debug.Log(monsterRes.error);
						yield break;
					}
					NetworkRes.NetworkResources.GetInstance().PushMonster(monsterRes,monster.monster_model);
				}
				process = 0.95f + 0.05f*(i+1)/SysConfigClass.Global_Monster.Count;
			}
			process = 1f;
			// Gold mountain runs also refresh basic data when the reply has it, and record the
			// current mountain level in the history list before loading.
			if(FeedbackClass.Global_GameMode == FeedbackClass.GOLD_MOUNTAIN)
			{
				if(getBackJson.ContainsKey("basic"))
				{
					LoadData.LoadBasic(getBackJson["basic"].Array);
				}
				PlayerClass.Global_Mountain_History.Add(UIClass.MountaiLevel);
			}
			Invoke("_loadingStart",runSpeed);
		}else{
			Http.ShowPromptionPop(getBackJson["msg"].Str, this.transform.parent.transform,15);
		}
	}
	
	/// <summary>
	/// Compares the equipment ids chosen in UIClass.SendEquipID (index 0 weapon, 1 ring, 2 dress)
	/// with the current ones and posts only the changes. With no changes it goes straight to the
	/// scene load; on success it reloads basic and equipment data first.
	/// </summary>
	IEnumerator SaveToWeb()
	{
		int curArmsID = UIClass.SendEquipID[0];
		int curRingID = UIClass.SendEquipID[1];
		int curDressID = UIClass.SendEquipID[2];
		
		string sequenceValue = string.Empty;
		// Each change is "old|new", with pairs joined by ";" in the order cloth, weapon, ring; for
		// example, a cloth change 10→12 and a ring change 5→6 give "10|12;5|6".
		if(PlayerClass.Global_CurrentClothId.ToString() != curDressID.ToString()){
			sequenceValue += PlayerClass.Global_CurrentClothId.ToString()+"|"+curDressID.ToString();
		}
		if(PlayerClass.Global_CurrentWeaponId.ToString() != curArmsID.ToString()){
			if(sequenceValue!=string.Empty)
			{
				sequenceValue+=";";
			}
			sequenceValue += PlayerClass.Global_CurrentWeaponId.ToString()+"|"+curArmsID.ToString();
		}
		if(PlayerClass.Global_CurrentRingId.ToString() != curRingID.ToString()){
			if(sequenceValue!=string.Empty)
			{
				sequenceValue+=";";
			}
			sequenceValue += PlayerClass.Global_CurrentRingId.ToString()+"|"+curRingID.ToString();
		}
		if(sequenceValue == string.Empty)
		{
			Invoke("_loadingStart",runSpeed);
		}else{
			string postString = "userid="+(PlayerClass.Global_UserId)+"&sequence="+sequenceValue;
			WWW http = Http.FilterPostData("http://api.example/change/change",postString);
			yield return http;
			if(http.error!=null)
			{
				UIClass.CurrentNetworkConnection = "SaveToWeb";
				UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = this.ErrorBtn;
				yield break;
			}
			Boomlagoon.JSON.JSONObject getBackJson = Boomlagoon.JSON.JSONObject.Parse (http.text);
			if(getBackJson["error"].Number==0)
			{
				LoadData.LoadBasic(getBackJson["basic"].Array);//basic info
				LoadData.LoadEquipment(getBackJson["equipment"].Array);//equipment info
				Invoke("_loadingStart",runSpeed);
			}else{
				// On a server error only the message is shown and the scene load is not started.
				Http.ShowMsgPop(getBackJson["msg"].Str,transform.parent.transform); 
			}
		}
	}
	
	/// <summary>
	/// Confirm handler for every error popup and download prompt here. It closes the popup and
	/// restarts the coroutine named in UIClass.CurrentNetworkConnection; StartCoroutine by string
	/// needs these names to match the method names exactly. Any other name sends the player to the
	/// map scene instead.
	/// </summary>
	public void ErrorBtn(GameObject go)
	{
		Http.CloseErrorPop();
		switch (UIClass.CurrentNetworkConnection)
		{
			case "LoadStageInfo":
			// Only the two download-prompt paths set allowDownload, so the restarted coroutine
			// skips the prompt and downloads.
			allowDownload = true;
			StartCoroutine("LoadStageInfo");
			break;
			case "SaveToWeb":
			StartCoroutine("SaveToWeb");
			break;
			case "LoadRoleLevelInfo":
			StartCoroutine("LoadRoleLevelInfo");
			break;
			case "_loadData":
			StartCoroutine("_loadData");
			break;
			case "_loadBagEquipment":
			allowDownload = true;
			StartCoroutine("_loadBagEquipment");
			break;
			case "_LoadSixFriend":
			StartCoroutine("_LoadSixFriend");
			break;
			default:
			UIClass.NextSceneName = "Mainmap2D-iphone";
			_loadingStart();
			break;
		}
	}
	
	/// <summary>
	/// Instantiates a randomly chosen prefab from Resources as a child of this object, placed,
	/// scaled and turned for display. It hides every descendant named "weaponParent" and starts the
	/// model's animation through modelSkillController, so each prefab must have that component at
	/// its root.
	/// </summary>
	void _generateModle()
	{
		// The integer Random.Range excludes its upper bound, so the index is 0 to 15, matching the
		// 16 names.
		int i = Random.Range(0,16);
		modle=Instantiate(Resources.Load("Prefabs/UIModel/"+modleName[i]))as GameObject;
		modle.transform.parent = this.transform;
		
		modle.transform.localPosition = new Vector3(0,0,-1000);
		modle.transform.localScale = new Vector3(60,60,60);
		modle.transform.eulerAngles = new Vector3(0,-90,0);
		Transform[] ts = modle.GetComponentsInChildren<Transform>();
		foreach (Transform t in ts)
		{
			if(t.name == "weaponParent")
			{
				t.gameObject.SetActive(false);
			}
		}
		modle.GetComponent<modelSkillController>().run();
		return;
	}
	
	/// <summary>
	/// The three _pointEffection methods call each other every 0.1 seconds, cycling one, two and
	/// three dots. For "Main" they prefix the rounded-up percentage, so a process of 0.825 shows
	/// "83%.". The cycle stops only when _loadingStart cancels all invokes.
	/// </summary>
	void _pointEffection1()
	{
		Points.text = ".";
		if("Main" == UIClass.NextSceneName){
			Points.text = Mathf.CeilToInt(process*100).ToString()+"%.";
			SysFunctionClass.TORVEFEN("_pointEffection1");
		}
		Invoke("_pointEffection2",0.1f);
	}
	
	/// <summary>
	/// Second step of the dot cycle; it shows two dots and schedules the third step.
	/// </summary>
	void _pointEffection2()
	{
		Points.text="..";
		if("Main" == UIClass.NextSceneName){
			Points.text = Mathf.CeilToInt(process*100).ToString()+"%..";
			SysFunctionClass.TORVEFEN("_pointEffection2");
		}
		Invoke("_pointEffection3",0.1f);
	}
	
	/// <summary>
	/// Third step; it shows three dots and schedules the first step again, closing the loop.
	/// </summary>
	void _pointEffection3()
	{
		Points.text="...";
		if("Main" == UIClass.NextSceneName){
			Points.text = Mathf.CeilToInt(process*100).ToString()+"%...";
			SysFunctionClass.TORVEFEN("_pointEffection3");
		}
		Invoke("_pointEffection1",0.1f);
	}
	
	/// <summary>
	/// Fetches the team friend list with no post data, adding Time.time to the path so each call
	/// uses a different path. A transport error shows the retry popup. A server error value other
	/// than 0 skips the list but still loads the scene, and HasSixFriend stays false.
	/// </summary>
	IEnumerator _LoadSixFriend()
	{
		WWW http = Http.FilterPostData("http://api.example/user/teamfriend/act/list/userid/"+PlayerClass.Global_UserId+"/t/"+Time.time,null);
		yield return http;
		SysFunctionClass.TORVEFEN("_LoadSixFriend  <<< "+http.text);
		if(http.error!=null)
		{
			UIClass.CurrentNetworkConnection = "_LoadSixFriend";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = this.ErrorBtn;
			yield break;
		}
		SysFunctionClass.TORVEFEN("http team friend22 "+http.text);
		Boomlagoon.JSON.JSONObject getBackJson = Boomlagoon.JSON.JSONObject.Parse(http.text);
		if(getBackJson["error"].Number==0)
		{
			LoadData.LoadTheSix(getBackJson["list"].Array);
			UIClass.HasSixFriend = true;
		}
		_loadingStart();
	}
	
}

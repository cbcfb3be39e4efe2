using UnityEngine;
using System;
using System.Collections;
using System.Text;
using Boomlagoon.JSON;

public class UISystemPopUp : MonoBehaviour {
	
	public UILabel Content;
	/// <summary>
	/// Mode code read by Start, ConfirmAction and CancleAction. Handlers rewrite it, for example to
	/// 0 after a server error or to 26 or 34 when the player lacks coins, so the same popup changes
	/// what its next tap does.
	/// </summary>
	public int ActionType;
	/// <summary>
	/// Index 0 is the button kept by ResetSingleType; index 1 is shown only in the double layout.
	/// Both entries must exist, since the layout methods index them without checks.
	/// </summary>
	public GameObject[] ActionButton;
	/// <summary>
	/// Start sets this true. In mode 0, ConfirmAction clears it and raises UIClass.UpdateRedDimond
	/// once before closing.
	/// </summary>
	public bool RedDimondUpdate;
	public int[] saleInfoNum;
	public GameObject saleObj;
	/// <summary>
	/// Set by _showBuffBuyPopUp and read in mode 0, where it raises UIClass.BuffInfoUpdate.
	/// </summary>
	private bool buffUpdate;
	/// <summary>
	/// Message staged by the buff request coroutines before _showBuffBuyPopUp copies it into
	/// Content.
	/// </summary>
	private string popInfo = " ";
	/// <summary>
	/// Coin thresholds that BuyEnergy and BuyBag compare against PlayerClass.Global_RedCoins.
	/// </summary>
	private int needJewel = 30,needBagJewel = 500;
	/// <summary>
	/// Last Recharge panel created by BuyDimondAction, kept so mode 34 can move it after this popup
	/// has been queued for destruction.
	/// </summary>
	private GameObject tempRecharge;


	/// <summary>
	/// Vector3.back is (0,0,-1), so mode 25 lowers z by one and modes 33, 35 and 38 lower it by
	/// 500, e.g. from 0 to -500. ActionType is read for this offset only once, so changing it later
	/// does not move the popup.
	/// </summary>
	void Start () {
		MusicCtrl.PlayEffect("pop");
		RedDimondUpdate = true;
		if(ActionType == 25)
			transform.localPosition += Vector3.back;
		if(ActionType == 33 || ActionType == 35 || ActionType == 38)
			transform.localPosition += Vector3.back * 500;
	}
	
	/// <summary>
	/// Network modes start their coroutine by name, which lets ErrorBtn restart the same one later.
	/// Modes 7, 9, 13, 14 and 18 do nothing and leave the popup open, and codes without a case just
	/// close it.
	/// </summary>
	void ConfirmAction()
	{
		switch(ActionType)
		{
		// Mode 0 is the plain close that most results fall back to; it raises any pending refresh
		// flags before destroying the popup.
		case 0:
			if(buffUpdate)
			{
				buffUpdate = false;
				UIClass.BuffInfoUpdate = true;
			}
			
			if(RedDimondUpdate){
				RedDimondUpdate = false;
				UIClass.UpdateRedDimond = true;
			}
			Destroy(gameObject);
			break;
		case 1:
			StartCoroutine("UpdateBuffInfoToService");
			break;
		case 2:
			StartCoroutine("UpdateEnergyBuyToService");
			break;
		case 3:
			_showBindPanel();
			break;
		case 4:
			_turnToMainMap();
			break;
		case 5:
			_retrunPk();
			break;
		case 6:
			_failureTransition();
			break;
		case 7:
			break;
		case 8:
			StartCoroutine("DimondRefreshOpponentsData");
			break;
		case 9:
			break;
		case 10:
			StartCoroutine("UpdateCurrentGameDataChangeToService");
			break;
		case 11:
			StartCoroutine("UpdateBuffBuyToService");
			break;
		case 12:
			// The static settlement instance is cleared and all UIClass fields are set before
			// LoadLevel, so they are in place when the next scene starts.
			if(SettlementController.SettlementControllerInstant){
				SettlementController.SettlementControllerInstant=null;
			}

			MusicCtrl.PlayEffect("open");		
			UIClass.BackToMeNum = "Mainmap2D-iphone";
			UIClass.lotteryRedFlg = true;
			UIClass.LotteryMethod = 1;
			UIClass.NextSceneName = "Lottery-iphone";
			Application.LoadLevel("Transition");
			break;
		case 13:
			break;
		case 14:
			break;
		case 15:
			UIClass.NextSceneName = "Mainmap2D-iphone";
			// Loads the main map directly, without the Transition scene that other modes go
			// through.
			Application.LoadLevel(UIClass.NextSceneName);
			break;
		case 16:
			UIArenaCenterController.ArenaCenterInstance.ClearCDService();
			Destroy(gameObject);
			break;
		case 17:
			UIArenaCenterController.ArenaCenterInstance.PluseAreanTimeService();
			Destroy(gameObject);
			break;
		case 18:
			break;
		case 19:
			Destroy(gameObject);
			break;
		case 20:
			UIMainActivityController.MainActivityInstance.ExitCurrentPanel();
			Destroy(gameObject);
			break;
		case 21:
			turnGoldMountainScene();
			break;
		case 22:
			RedTicketFuHuoCurrentGame();
			break;
		case 23:
			BuyDimondAction();
			break;
		case 24:
			StartCoroutine("UpdatePauseChangeToService");
			break;
		case 25:
			BuyEnergy();
			break;
		case 26:
			UIMainButtons.instance._showRechargePopUp();
			Destroy(gameObject);
			break;
		case 27:
			LevelCanMove();
			Destroy(gameObject);
			break;
		case 28:
			Destroy(gameObject);
			break;
		case 29:
			StartCoroutine("UpdateGameCenterChangeToService");
			break;
		case 30:
			StartCoroutine("UpdateSmithyChargeToService");
			break;
		case 31:
			StartCoroutine("UpdateSmithyEngulfToService");
			break;
		case 32:
			StartCoroutine("UpdateSmithyEvolutionToService");
			break;
		case 33:
			BuyBag();
			break;
		case 34:
			// BuyDimondAction queues this popup for destruction, but Destroy takes effect only
			// after the current update, so tempRecharge is still readable. The new panel gets the
			// same 500 back offset that Start gave this popup as mode 33, before BuyBag switched
			// it to 34.
			BuyDimondAction();
			tempRecharge.transform.localPosition += Vector3.back * 500;
			break;
		case 35:
			// Sells the item currently selected in equipItemBox.instance.
			UIBagController.instant.sellUserEquipment(equipItemBox.instance.curID);
			Destroy(gameObject);
			break;
		case 36:
			UIRobbotController.UIRobbotControllerInstant.RefreshCurrentRobbotThiefList();
			Destroy(gameObject);
			break;
		case 37:
			UIHaoyoupanelController.Instance.CurrentFrined.DeleteCurrentFrined();
			Destroy(gameObject);
			break;
		case 38:
			UIBagController.instant.SellMoreFunction();
			Destroy(gameObject);
			break;
		case 39:
			Lottery.Instance.PlayAnimation();
			Destroy(gameObject);
			break;
		default:
			Destroy(gameObject);
			break;
		}
		

	}
	
	/// <summary>
	/// Posts the user id and the SpecialID of the equipment chosen for evolution. On success basic
	/// data is reloaded and equipment lists are updated, then the controller plays its effect and
	/// the popup closes.
	/// </summary>
	IEnumerator UpdateSmithyEvolutionToService()
	{
		string postString = "userid="+PlayerClass.Global_UserId+"&id="+UISmithyEvolutionController.UISmithyEvolutionControllerInstant.CurrentEvolutionEquip.SpecialID.ToString();
		WWW http = Http.FilterPostData("http://game-server.example/Intensify/evolution",postString);
		
		yield return http;
		SysFunctionClass.NORNETRO("postString<<<<<<<<<< : "+postString);
		SysFunctionClass.NORNETRO("http.text<<<<<<<<<< : "+http.text);
		
		// Transport failure: the coroutine records its own name for ErrorBtn and attaches the
		// retry to an error popup under this popup's parent. The popup stays alive as the host for
		// that retry.
		if(http.error!=null){
			UIClass.CurrentNetworkConnection = "UpdateSmithyEvolutionToService";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break ;
		}
		
		JSONObject getBackJson = JSONObject.Parse(http.text);
		// An error value of 0 means success. Any other value comes with a msg, which is shown
		// while the popup falls back to mode 0 with a single button.
		if(getBackJson["error"].Number == 0)
		{
			LoadData.LoadBasic(getBackJson["basic"].Array);
			// Equipment entries are loaded and equipment_resume entries removed, each only when
			// its key is present in the reply.
			if(getBackJson.ContainsKey("equipment"))
				LoadData.LoadEquipment(getBackJson["equipment"].Array);
			if(getBackJson.ContainsKey("equipment_resume"))
				LoadData.RemoveEquipment(getBackJson["equipment_resume"].Array);
			
			UISmithyEvolutionController.UISmithyEvolutionControllerInstant.ShowEvolutionEffection();
			Destroy(gameObject);
		}else{
			popInfo = getBackJson["msg"].Str;
			Content.text = popInfo;
			ActionType = 0;
			ResetSingleType();
		}
		
	}
	
	IEnumerator UpdateSmithyEngulfToService()
	{
		string matID = string.Empty;
		// Joins the selected materials' SpecialIDs with '|': 5 and 9 give '5|9|', which is trimmed
		// to '5|9'. The Length check keeps an empty selection as an empty string, since Remove(-1)
		// would throw.
		foreach(UISmithyEquip mate in UISmithyEngulfController.UISmithyEngulfControllerInstant.SelectedEngulfMaterial){
			matID = matID + mate.SpecialID.ToString()+"|";	
		}
		if(matID.Length > 0)
			matID = matID.Remove(matID.Length-1);
		
		string itemList = string.Empty;
		// Each selected item becomes EquipID plus '|1;': 3 and 7 give '3|1;7|1;'. The trim drops
		// only the final ';', leaving '3|1;7|1'.
		foreach(UISmithyEquip item in UISmithyEngulfController.UISmithyEngulfControllerInstant.SelectedEngulfItem){
			itemList = itemList + item.EquipID.ToString()+"|1;";
		}
		if(itemList.Length > 0)
			itemList = itemList.Remove(itemList.Length-1);
		
		// method is fixed at 1; mat and item are sent even when empty.
		string postString = "userid="+PlayerClass.Global_UserId+"&method=1&id="+UISmithyEngulfController.UISmithyEngulfControllerInstant.CurrentEngulfEquip.SpecialID.ToString()+"&mat="+matID+"&item="+itemList;
		WWW http = Http.FilterPostData("http://game-server.example/Intensify/engulf",postString);
		
		yield return http;
		SysFunctionClass.NORNETRO("http.text????????????? : "+http.text);
		if(http.error!=null){
			UIClass.CurrentNetworkConnection = "UpdateSmithyEngulfToService";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break ;
		}
		JSONObject getBackJson = JSONObject.Parse(http.text);
		if(getBackJson["error"].Number == 0)
		{
			LoadData.LoadBasic(getBackJson["basic"].Array);
			if(getBackJson.ContainsKey("equipment"))
				LoadData.LoadEquipment(getBackJson["equipment"].Array);
			if(getBackJson.ContainsKey("equipment_resume"))
				LoadData.RemoveEquipment(getBackJson["equipment_resume"].Array);
			
			// Items are reloaded only when the reply carries an item key.
			if(getBackJson.ContainsKey("item"))
				LoadData.LoadItem(getBackJson["item"].Array);
			
			UISmithyEngulfController.UISmithyEngulfControllerInstant.ShowEngulfEffection();
			Destroy(gameObject);
		}else{
			popInfo = getBackJson["msg"].Str;
			Content.text = popInfo;
			ActionType = 0;
			ResetSingleType();
		}
		
	}
	
	/// <summary>
	/// Unlike the evolution and engulf replies, basic and equipment are read without a key check
	/// here, so the reply must contain both.
	/// </summary>
	IEnumerator UpdateSmithyChargeToService()
	{
		string postString = "userid="+PlayerClass.Global_UserId+"&id="+UISmithyRechargeController.UISmityRechargeControllerInstant.CurrentChargedEquip.SpecialID.ToString();
		WWW http = Http.FilterPostData("http://game-server.example/Intensify/charged",postString);
		
		yield return http;
		SysFunctionClass.NORNETRO("charged : "+http.text);
		if(http.error!=null){
			UIClass.CurrentNetworkConnection = "UpdateSmithyChargeToService";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break ;
		}
		
		JSONObject getBackJson = JSONObject.Parse(http.text);
		if(getBackJson["error"].Number == 0)
		{
			LoadData.LoadBasic(getBackJson["basic"].Array);
			LoadData.LoadEquipment(getBackJson["equipment"].Array);
			UISmithyRechargeController.UISmityRechargeControllerInstant.ShowCurrentChargeEffection();
			Destroy(gameObject);
		}else{
			popInfo = getBackJson["msg"].Str;
			Content.text = popInfo;
			ActionType = 0;
			ResetSingleType();
		}
		
	}
	
	/// <summary>
	/// Reports the stage as failed and sends buffs, selected teammate, hide, goldmonster, stage,
	/// clear time and, when present, ftimes. Success reloads basic data and items, then loads the
	/// main map asynchronously without the Transition scene.
	/// </summary>
	IEnumerator UpdatePauseChangeToService()
	{
		// These presets run before the request, so they run again on every retry from ErrorBtn;
		// with the same history they set the same values.
		if(PlayerClass.Global_StageHistory.Count == 0){//无胜利经历的情况
			UIClass.willShowMission[0] =0;
			UIClass.willShowMission[1] =2;
			UIClass.needShowInfo[0] = 0;
			UISelectWorld.currentFieldNum = 1;
		}
		
		string buffList = string.Empty;
		// Same trailing-separator join as the engulf lists: ids 4 and 11 give '4|11', and no buffs
		// give an empty buff field.
		foreach(int buffid in FeedbackClass.Global_BuffIDList){
			buffList = buffList + buffid.ToString()+"|";	
		}
		if(buffList.Length > 0)
			buffList = buffList.Remove(buffList.Length-1);
		
		string ftimeString = string.Empty;
		// Adds '|' only between entries instead of trimming afterwards: [12,30,7] gives '12|30|7'.
		for(int i=0;i<FeedbackClass.ftimes.Count;i++){
			ftimeString += FeedbackClass.ftimes[i];
			if((i+1) < FeedbackClass.ftimes.Count)
				ftimeString += "|";
		}

		// The cast truncates the clear time, so 45.8 becomes 45. An empty ftimeString drops the
		// whole &ftimes parameter, while &buff is always sent, even when empty.
		string postString = "userid="+PlayerClass.Global_UserId+"&buff=" +buffList+"&fid="+TeamManagerClass.SelectedTeammater.UserID+
                            "&hide="+FeedbackClass.Global_Hide.ToString()+"&goldmonster="+FeedbackClass.Global_GoldMonster.ToString()+"&stage="+FeedbackClass.CurrentStageID.ToString()+
                            "&cleartime="+((int)FeedbackClass.Global_ClearTime).ToString()+(ftimeString != string.Empty ? ("&ftimes="+ftimeString) : string.Empty)+"&hid="+UIClass.MountainHID;
		WWW http = Http.FilterPostData("http://game-server.example/stage/failure",postString);
		
		yield return http;
		if(http.error!=null){
			UIClass.CurrentNetworkConnection = "UpdatePauseChangeToService";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break ;
		}
		
		JSONObject getBackJson = JSONObject.Parse(http.text);
		if(getBackJson["error"].Number == 0)
		{
			LoadData.LoadBasic(getBackJson["basic"].Array);
			LoadData.LoadItem(getBackJson["item"].Array);
			UIClass.NextSceneName = "Mainmap2D-iphone";
			Application.LoadLevelAsync(UIClass.NextSceneName);
			Destroy(gameObject);
		}else{
			popInfo = getBackJson["msg"].Str;
			Content.text = popInfo;
			ActionType = 0;
			ResetSingleType();
		}
	}
	
	/// <summary>
	/// Opens the Recharge prefab as a sibling of this popup and closes the popup. Setting
	/// Transform.parent keeps the world position, so the local position and scale are reset
	/// afterwards to centre the panel at unit scale.
	/// </summary>
	void BuyDimondAction()
	{
		GameObject _tempc = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/MainMap/Recharge"));
		tempRecharge = _tempc;
		_tempc.transform.parent = transform.parent.transform;
		_tempc.transform.localPosition = Vector3.zero;
		_tempc.transform.localScale = Vector3.one;
		Destroy(gameObject);
	}
	
	/// <summary>
	/// A balance below Global_Config_Relive_Price, e.g. 3 against 5, swaps in a config message and
	/// turns the popup into a single close button. An equal balance is enough to send the request.
	/// </summary>
	void RedTicketFuHuoCurrentGame()
	{
		if(PlayerClass.Global_RedCoins < PlayerClass.Global_Config_Relive_Price)
		{
			Content.text = ChineseConfig.BuffSelectVar[2];
			ActionType = 0;
			ResetSingleType();
		}else{
			StartCoroutine("UpdateRedTicketFuhuoToService");
		}
	}
	
	/// <summary>
	/// On success the relive counter grows by one, NowIsUIDragFlg is cleared and UICheckpointsFail
	/// resumes the stage. This coroutine does not close the popup itself.
	/// </summary>
	IEnumerator UpdateRedTicketFuhuoToService()
	{
		string postString = "userid="+PlayerClass.Global_UserId+"&stage=" + FeedbackClass.CurrentStageID.ToString()
			+ "&hide="+FeedbackClass.Global_Hide.ToString()+"&goldmonster="+FeedbackClass.Global_GoldMonster.ToString()
				+ "&cleartime="+((int)FeedbackClass.Global_ClearTime).ToString()+"&hid="+UIClass.MountainHID;
		WWW http = Http.FilterPostData("http://game-server.example/stage/relive",postString);
		
		yield return http;
		if(http.error!=null){
			UIClass.CurrentNetworkConnection = "UpdateRedTicketFuhuoToService";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break ;
		}
			
		JSONObject getBackJson = JSONObject.Parse(http.text);
		if(getBackJson["error"].Number == 0)
		{
			UIClass.RelifeTimes = UIClass.RelifeTimes + 1;
			GameUIController.instant.NowIsUIDragFlg  =false;
			LoadData.LoadBasic(getBackJson["basic"].Array);
			UICheckpointsFail.CheckFailInstant.resurrection();
		}else{
			popInfo = getBackJson["msg"].Str;
			Content.text = popInfo;
			ActionType = 0;
			ResetSingleType();
		}
	}
	
	/// <summary>
	/// Switches FeedbackClass to the GOLD_MOUNTAIN mode before loading Transition with Main as the
	/// next scene.
	/// </summary>
	void turnGoldMountainScene()
	{
		FeedbackClass.Global_GameMode = FeedbackClass.GOLD_MOUNTAIN;
		UIClass.NextSceneName = "Main";
		Application.LoadLevel("Transition");
	}
	
	/// <summary>
	/// Handles the negative choice. Modes 29 to 32 close only when their tutorial flag is off, and
	/// a null smithy instance leaves the popup open. Every other mode runs its side effect, then
	/// closes.
	/// </summary>
	void CancleAction()
	{
		if(ActionType == 30)
		{
			if(UISmithyController.UISmithyControllerInstant!=null){
				if(!UISmithyController.UISmithyControllerInstant.ChargeTutorial){
					Destroy(this.gameObject);
				}
			}
		}else if(ActionType == 31){//退出熔炼
			if(UISmithyController.UISmithyControllerInstant!=null){//如果是引导过程不能被关闭
				if(!UISmithyController.UISmithyControllerInstant.EngulfTutorial){
					Destroy(this.gameObject);
				}
			}
		}else if(ActionType == 32){//退出进化
			if(UISmithyController.UISmithyControllerInstant!=null){//如果是引导过程不能被关闭
				if(!UISmithyController.UISmithyControllerInstant.EvolutionTutorial){
					Destroy(this.gameObject);
				}
			}
		}else if(ActionType == 29){
			if(!UICheckpointsFail.CheckFailInstant.TutorialShow){
				Destroy(this.gameObject);
			}
		}else{
			// _showRegisterPanel does not close the popup; the Destroy below does.
			if(ActionType == 3)
			{
				_showRegisterPanel();
			}else if(ActionType == 12 || ActionType == 14){
				SettlementController.SettlementControllerInstant.BackToMainMap();
			}else if(ActionType == 15 || ActionType == 5){
				// Modes 15 and 5 clear the game UI's NowIsUIDragFlg before closing.
				GameUIController.instant.NowIsUIDragFlg  =false;
			}else if(ActionType == 25 || ActionType == 26 || ActionType == 27){
				// Modes 25, 26 and 27 unlock LeveLMouse movement through LevelCanMove.
				LevelCanMove();
			}
			Destroy(gameObject);
		}
	}
	
	void _failureTransition(){
		UIClass.NextSceneName = "Mainmap2D-iphone";
		Application.LoadLevel("Transition");
	}
	
	/// <summary>
	/// Turns the popup into a single-button notice showing popInfo, so popInfo must be set first.
	/// Mode 0 with buffUpdate set makes the next confirm raise UIClass.BuffInfoUpdate.
	/// </summary>
	void _showBuffBuyPopUp()
	{
		ResetSingleType();
		Content.text = popInfo;
		buffUpdate= true;
		ActionType = 0;
	}
	
	/// <summary>
	/// Buys the good in UIClass.CurrentGoodId. Success reloads basic data and shows config message
	/// 1; failure shows the server msg. Both end in mode 0 with one button.
	/// </summary>
	IEnumerator UpdateEnergyBuyToService()
	{
		string postString = "userid="+PlayerClass.Global_UserId+"&bagid="+UIClass.CurrentGoodId.ToString();
		WWW http = Http.FilterPostData("http://game-server.example/shop/buff",postString);
		
		yield return http;
		if(http.error!=null){
			UIClass.CurrentNetworkConnection = "UpdateEnergyBuyToService";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break ;
		}
		
		JSONObject getBackJson = JSONObject.Parse(http.text);
		if(getBackJson["error"].Number == 0)
		{
			LoadData.LoadBasic(getBackJson["basic"].Array);
			popInfo = ChineseConfig.BuffSelectVar[1];
			Content.text = popInfo;
			ActionType = 0;
			RedDimondUpdate = true;
			ResetSingleType();
		}else{
			popInfo = getBackJson["msg"].Str;
			Content.text = popInfo;
			ActionType = 0;
			ResetSingleType();
		}
	}
	
	/// <summary>
	/// Same request as UpdateEnergyBuyToService, but success also reloads items when present and
	/// shows config message 3.
	/// </summary>
	IEnumerator UpdateBuffBuyToService()
	{
		string postString = "userid="+PlayerClass.Global_UserId+"&bagid="+UIClass.CurrentGoodId.ToString();
		WWW http = Http.FilterPostData("http://game-server.example/shop/buff",postString);
		
		yield return http;
		if(http.error!=null){
			UIClass.CurrentNetworkConnection = "UpdateBuffBuyToService";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break ;
		}
		
		JSONObject getBackJson = JSONObject.Parse(http.text);
		if(getBackJson["error"].Number == 0)
		{
			LoadData.LoadBasic(getBackJson["basic"].Array);
			if(getBackJson.ContainsKey("item"))
				LoadData.LoadItem(getBackJson["item"].Array);
			
			popInfo = ChineseConfig.BuffSelectVar[3];
			Content.text = popInfo;
			ActionType = 0;
			RedDimondUpdate = true;
			ResetSingleType();
		}else{
			popInfo = getBackJson["msg"].Str;
			Content.text = popInfo;
			ActionType = 0;
			ResetSingleType();
		}
	}
	
	/// <summary>
	/// Same request again, but this variant goes through _showBuffBuyPopUp, so closing in mode 0
	/// also raises BuffInfoUpdate. On success it also tells the user panel to refresh.
	/// </summary>
	IEnumerator UpdateBuffInfoToService()
	{
		string postString = "userid="+PlayerClass.Global_UserId+"&bagid="+UIClass.CurrentGoodId.ToString();
		WWW http = Http.FilterPostData("http://game-server.example/shop/buff",postString);
		
		yield return http;
		if(http.error!=null){
			UIClass.CurrentNetworkConnection = "UpdateBuffInfoToService";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break ;
		}
		
		JSONObject getBackJson = JSONObject.Parse(http.text);
		if(getBackJson["error"].Number == 0)
		{
			LoadData.LoadBasic(getBackJson["basic"].Array);
			if(getBackJson.ContainsKey("item"))
				LoadData.LoadItem(getBackJson["item"].Array);
			popInfo = ChineseConfig.BuffSelectVar[3];
			_showBuffBuyPopUp();
			// GameObject.Find sees only active objects, so an active UIPanelUser must exist here.
			// SendMessage calls RefreshPlayerMsg on each of its components that defines it.
			GameObject _temp = GameObject.Find("UIPanelUser");
			_temp.SendMessage("RefreshPlayerMsg");
		}else{
			popInfo = getBackJson["msg"].Str;
			_showBuffBuyPopUp();
			buffUpdate = false; // nothing bought: the slot stays to buy
		}
	}
	
	/// <summary>
	/// Single-button layout used after every result: button 1 is hidden, and button 0 is centred at
	/// x 0 with z set to 0 while its y is kept.
	/// </summary>
	public void ResetSingleType()
	{
		if(ActionButton[1].gameObject.activeSelf)
			ActionButton[1].gameObject.SetActive(false);
		
		if(!ActionButton[0].gameObject.activeSelf)
			ActionButton[0].gameObject.SetActive(true);
		
		ActionButton[0].transform.localPosition = new Vector3(0,ActionButton[0].transform.localPosition.y,0);
	}
	
	/// <summary>
	/// Two-button layout at x -120 and 120; both take button 0's y so they stay on one row.
	/// </summary>
	public void ResetDoubleType()
	{
		if(!ActionButton[1].gameObject.activeSelf)
			ActionButton[1].gameObject.SetActive(true);
		
		if(!ActionButton[0].gameObject.activeSelf)
			ActionButton[0].gameObject.SetActive(true);
		
		ActionButton[0].transform.localPosition = new Vector3(-120,ActionButton[0].transform.localPosition.y,0);
		ActionButton[1].transform.localPosition = new Vector3(120,ActionButton[0].transform.localPosition.y,0);
	}
	
	/// <summary>
	/// Relabels button 0 and sets mode 4, so confirm goes through _turnToMainMap. Button 0 needs a
	/// child named Label that carries a UILabel.
	/// </summary>
	public void EntryGameCenter()
	{
		ActionButton[0].transform.FindChild("Label").GetComponent<UILabel>().text = ChineseConfig.ButtonText[0];
		ActionType = 4;
	}
	
	/// <summary>
	/// Confirm path of mode 3: opens BindPanel under this popup's parent, names it, and closes the
	/// popup.
	/// </summary>
	void _showBindPanel()
	{
		GameObject _tempc = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/DengLuCenter/BindPanel"));
		_tempc.transform.parent = transform.parent.transform;
		_tempc.transform.localScale = Vector3.one;
		_tempc.transform.localPosition = Vector3.zero;
		_tempc.name = "BindPanel";
		Destroy(gameObject);
	}
	
	void _showRegisterPanel()
	{
		GameObject _tempc = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/DengLuCenter/RegisterPanel"));
		_tempc.transform.parent = transform.parent.transform;
		_tempc.transform.localScale = Vector3.one;
		_tempc.transform.localPosition = Vector3.zero;
		_tempc.name = "RegisterPanel";
	}
	
	/// <summary>
	/// Relabels both buttons and sets mode 3, so confirm opens BindPanel and cancel opens
	/// RegisterPanel.
	/// </summary>
	public void ShowBindPopInfo()
	{
		ActionButton[0].transform.FindChild("Label").GetComponent<UILabel>().text = ChineseConfig.ButtonText[1];
		ActionButton[1].transform.FindChild("Label").GetComponent<UILabel>().text = ChineseConfig.ButtonText[2];
		ActionType = 3;
	}
	
	/// <summary>
	/// Sets InitData-iphone as the return target and the main map as the next scene before loading
	/// Transition asynchronously.
	/// </summary>
	void _turnToMainMap()
	{
		UIClass.BackToMeNum = "InitData-iphone";
		UIClass.NextSceneName = "Mainmap2D-iphone";
		Application.LoadLevelAsync("Transition");
	}
	
	/// <summary>
	/// Mode 5 confirm; the request is started by name so ErrorBtn can retry it.
	/// </summary>
	void _retrunPk()
	{
		StartCoroutine("UpdateArenaResultData");
	}
	
	/// <summary>
	/// Sends the arena result with rlt fixed at "1". When the server reports an error, its message
	/// is shown and the popup drops to mode 0, so the next tap only closes it.
	/// </summary>
	IEnumerator UpdateArenaResultData()
	{
		// This request takes the user id from PlayerPrefs rather than from
		// PlayerClass.Global_UserId.
		string addtype = "1";
		string postString = "userid="+PlayerPrefs.GetString("userid")+"&opponent="+
			UIClass.ArenaOpponentID + "&arenaid=" +UIClass.CurrentAreanID+"&rlt="+addtype;
		WWW http = Http.FilterPostData("http://game-server.example/arena/count",postString);
		
		yield return http;
		if(http.error!=null){
			UIClass.CurrentNetworkConnection = "UpdateArenaResultData";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break ;
		}
		
		JSONObject json = JSONObject.Parse(http.text);
		// On success, arena data reload is flagged, and the arena scene becomes both the return
		// target and the scene loaded directly.
		if(json.GetNumber("error") == 0)
		{
			LoadData.LoadBasic(json.GetArray("basic"));
			UIClass.LoadArenaData = true;
			UIClass.BackToMeNum = "Arena-iphone";
			UIClass.NextSceneName = "Arena-iphone";
			Application.LoadLevelAsync(UIClass.NextSceneName);
		}else{
			Content.text = json.GetString("msg");
			ActionType = 0;
			ResetSingleType();
		}
	}
	

	/// <summary>
	/// Sends the same failure report as UpdatePauseChangeToService. On success it goes through
	/// Transition to the main map without destroying the popup; on failure it also sets
	/// RedDimondUpdate.
	/// </summary>
	IEnumerator UpdateCurrentGameDataChangeToService()
	{
		string buffList = string.Empty;
		foreach(int buffid in FeedbackClass.Global_BuffIDList){
			buffList = buffList + buffid.ToString()+"|";	
		}
		if(buffList.Length > 0)
			buffList = buffList.Remove(buffList.Length-1);
		
		string ftimeString = string.Empty;
		for(int i=0;i<FeedbackClass.ftimes.Count;i++){
			ftimeString += FeedbackClass.ftimes[i];
			if((i+1) < FeedbackClass.ftimes.Count)
				ftimeString += "|";
		}
		string postString = "userid="+PlayerClass.Global_UserId+"&buff=" +buffList+"&fid="+TeamManagerClass.SelectedTeammater.UserID+
                           "&hide="+FeedbackClass.Global_Hide.ToString()+"&goldmonster="+FeedbackClass.Global_GoldMonster.ToString()+"&stage="+FeedbackClass.CurrentStageID.ToString()+
                            "&cleartime="+((int)FeedbackClass.Global_ClearTime).ToString()+(ftimeString != string.Empty ? ("&ftimes="+ftimeString) : string.Empty)+"&hid="+UIClass.MountainHID;
		WWW http = Http.FilterPostData("http://game-server.example/stage/failure",postString);
		
		yield return http;
		if(http.error!=null){
			UIClass.CurrentNetworkConnection = "UpdateCurrentGameDataChangeToService";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break ;
		}
		
		JSONObject getBackJson = JSONObject.Parse(http.text);
		if(getBackJson["error"].Number == 0)
		{
			LoadData.LoadBasic(getBackJson["basic"].Array);
			LoadData.LoadItem(getBackJson["item"].Array);
			
			UIClass.NextSceneName = "Mainmap2D-iphone";
			Application.LoadLevelAsync("Transition");
		}else{
			Content.text = getBackJson["msg"].Str;
			ActionType = 0;
			RedDimondUpdate = true;
			ResetSingleType();
		}
	}
	
	/// <summary>
	/// Closes the error popup first, then restarts the coroutine whose name the failed request
	/// stored, which rebuilds its post data from current state. A name with no case restarts
	/// nothing and only closes the error popup.
	/// </summary>
	void ErrorBtn(GameObject go)
	{
		Http.CloseErrorPop();
		switch(UIClass.CurrentNetworkConnection)
		{
			case "UpdateRedTicketFuhuoToService":
				StartCoroutine("UpdateRedTicketFuhuoToService");
				break;
			case "UpdateAddNewEscortToService":
				StartCoroutine("UpdateAddNewEscortToService");
				break;
			case "UpdateFailEscortToServer":
				StartCoroutine("UpdateFailEscortToServer");
				break;
			case "UpdateEnergyBuyToService":
				StartCoroutine("UpdateEnergyBuyToService");
				break;
			case "UpdateBuffBuyToService":
				StartCoroutine("UpdateBuffBuyToService");
				break;
			case "UpdateBuffInfoToService":
				StartCoroutine("UpdateBuffInfoToService");
				break;
			case "UpdateArenaResultData":
				StartCoroutine("UpdateArenaResultData");
				break;
			case "UpdateCurrentGameDataChangeToService":
				StartCoroutine("UpdateCurrentGameDataChangeToService");
				break;
			case "UpdateUseRedDimondEscortToServer":
				StartCoroutine("UpdateUseRedDimondEscortToServer");
				break;
			case "UpdatePauseChangeToService":
				StartCoroutine("UpdatePauseChangeToService");
				break;
			case "UpdateGameCenterChangeToService":
				StartCoroutine("UpdateGameCenterChangeToService");
				break;
			case "UpdateSmithyChargeToService":
				StartCoroutine("UpdateSmithyChargeToService");
				break;
			case "UpdateSmithyEvolutionToService":
				StartCoroutine("UpdateSmithyEvolutionToService");
				break;
			case "UpdateSmithyEngulfToService":
				StartCoroutine("UpdateSmithyEngulfToService");
				break;
			case "UpdateChangeToServiceBuyBag":
				StartCoroutine("UpdateChangeToServiceBuyBag");
				break;
			case "UpdateChangeToService":
				StartCoroutine("UpdateChangeToService");
				break;
		}
	}

	/// <summary>
	/// Same failure report; success loads Transition with UIClass.GameCenterTurnToScene as the next
	/// scene.
	/// </summary>
	IEnumerator UpdateGameCenterChangeToService()
	{
		string buffList = string.Empty;
		foreach(int buffid in FeedbackClass.Global_BuffIDList){
			buffList = buffList + buffid.ToString()+"|";	
		}
		if(buffList.Length > 0)
			buffList = buffList.Remove(buffList.Length-1);
		
		string ftimeString = string.Empty;
		for(int i=0;i<FeedbackClass.ftimes.Count;i++){
			ftimeString += FeedbackClass.ftimes[i];
			if((i+1) < FeedbackClass.ftimes.Count)
				ftimeString += "|";
		}
		
		string postString = "userid="+PlayerClass.Global_UserId+"&buff=" +buffList+"&fid="+TeamManagerClass.SelectedTeammater.UserID+
                            "&hide="+FeedbackClass.Global_Hide.ToString()+"&goldmonster="+FeedbackClass.Global_GoldMonster.ToString()+"&stage="+FeedbackClass.CurrentStageID.ToString()+
                            "&cleartime="+((int)FeedbackClass.Global_ClearTime).ToString()+(ftimeString != string.Empty ? ("&ftimes="+ftimeString) : string.Empty)+"&hid="+UIClass.MountainHID;
		WWW http = Http.FilterPostData("http://game-server.example/stage/failure",postString);
		
		yield return http;
		if(http.error!=null){
			UIClass.CurrentNetworkConnection = "UpdateGameCenterChangeToService";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break ;
		}
		
		JSONObject getBackJson = JSONObject.Parse(http.text);
		if(getBackJson["error"].Number == 0)
		{
			LoadData.LoadBasic(getBackJson["basic"].Array);
			LoadData.LoadItem(getBackJson["item"].Array);
			
			UIClass.NextSceneName = UIClass.GameCenterTurnToScene;
			Application.LoadLevelAsync("Transition");
		}else{
			Content.text = getBackJson["msg"].Str;
			ActionType = 0;
			RedDimondUpdate = true;
			ResetSingleType();
		}
	}
	
	/// <summary>
	/// Unity's null check on the found object makes a missing PageLiest a no-op.
	/// </summary>
	void LevelCanMove()
	{
		GameObject _obj = GameObject.Find("PageLiest");
		if (_obj)
		{
			_obj.GetComponent<LeveLMouse>().canMove = true;
		}
	}
	
	/// <summary>
	/// With the 30-coin threshold, 29 coins switches the popup to mode 26 with a shortfall message,
	/// so the next confirm opens the recharge popup. With 30 or more, the colliders are locked,
	/// level movement is unlocked and the request is sent.
	/// </summary>
	void BuyEnergy()
	{
		if(PlayerClass.Global_RedCoins < needJewel)
		{
			Content.text = ChineseConfig.ShowEngText[1];
			ActionType = 26;
		}else{
			CheckOver();
			LevelCanMove();
			StartCoroutine("UpdateChangeToService");
		}
	}
	
	/// <summary>
	/// Buys bag id 20. Success and server error both hide and then destroy the popup. A transport
	/// error leaves the popup active, which StartCoroutine needs when ErrorBtn retries on it.
	/// </summary>
	IEnumerator UpdateChangeToService()
	{
		string postString = "userid="+PlayerClass.Global_UserId+"&bagid=20";
		WWW http = Http.FilterPostData("http://game-server.example/shop/buff",postString);
		
		yield return http;
		if(http.error!=null){
			UIClass.CurrentNetworkConnection = "UpdateChangeToService";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break ;
		}
		
		JSONObject getBackJson = JSONObject.Parse(http.text);
		if(getBackJson["error"].Number == 0)
		{
			LoadData.LoadBasic(getBackJson["basic"].Array);
			GameObject _temp = GameObject.Find("UIPanelUser");
			_temp.SendMessage("RefreshPlayerMsg");
			GameObject _obj = GameObject.Find("PageLiest");
			if (_obj)
			{
				_obj.GetComponent<LeveLMouse>().canMove = true;
			}
			// Deactivating hides the popup at once; the rest of this step still runs, and Destroy
			// frees the popup at the end of the frame.
			gameObject.SetActive(false);
		}else{
			// Server errors are shown through a message popup under Anchor, because this popup is
			// about to be destroyed.
			GameObject fatherObj = GameObject.Find("Anchor");
			Http.ShowMsgPop(getBackJson["msg"].Str,fatherObj.transform);
			gameObject.SetActive(false);
		}
		
		Destroy(gameObject);
	}
	

	/// <summary>
	/// Buys bag id 21. The bag loading indicator is shown for the request and turned off again when
	/// the transport fails.
	/// </summary>
	IEnumerator UpdateChangeToServiceBuyBag()
	{
		UIBagController.instant.ShowLoading(true);
		string postString = "userid="+PlayerClass.Global_UserId+"&bagid=21";
		WWW http = Http.FilterPostData("http://game-server.example/shop/buff",postString);
		
		yield return http;
		if(http.error!=null){
			UIClass.CurrentNetworkConnection = "UpdateChangeToServiceBuyBag";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			UIBagController.instant.ShowLoading(false);
			yield break ;
		}
		
		JSONObject getBackJson = JSONObject.Parse(http.text);
		if(getBackJson["error"].Number == 0)
		{
			LoadData.LoadBasic(getBackJson["basic"].Array);
			// Notifies the smithy equipment controller only if its instance exists; otherwise it
			// logs an error and carries on.
			if(UISmithyEquipmentController.UISmithyEquipmentControllerInstant){
				UISmithyEquipmentController.UISmithyEquipmentControllerInstant.BagBuyFinish();
			}else{
				Debug.LogError("No_UISmithyEquipmentController.ins~~");
			}
			gameObject.SetActive(false);
		}else{
			GameObject fatherObj = GameObject.Find("Anchor");
			Http.ShowMsgPop(getBackJson["msg"].Str,fatherObj.transform);
			gameObject.SetActive(false);
		}
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Below the 500-coin threshold, e.g. 499, the text changes and mode 34 makes the next confirm
	/// open Recharge at this popup's depth. Otherwise the colliders are locked and the request
	/// starts.
	/// </summary>
	void BuyBag()
	{
		if(PlayerClass.Global_RedCoins < needBagJewel)
		{
			Content.text = ChineseConfig.BuyBag[1];
			ActionType = 34;
		}else{
			CheckOver();
			StartCoroutine("UpdateChangeToServiceBuyBag");
		}
	}
	
	/// <summary>
	/// Disables the box colliders of this object and its children, except those on objects named
	/// "changebg", so repeated taps cannot send the request twice while it is in flight.
	/// </summary>
	void CheckOver()
	{
		// This overload skips inactive objects, so a hidden button's collider is left enabled.
		BoxCollider[] _boxCol = transform.GetComponentsInChildren<BoxCollider>();
		foreach(BoxCollider obj in _boxCol){
			if(obj.transform.name!="changebg"){
				obj.enabled=false;
			}
		}			
	}
}

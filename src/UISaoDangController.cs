/*
 * Drives the raid panel, where the player picks one round, ten rounds or as many rounds as stamina
 * allows and then starts or stops a repeated raid loop. RaidsEvent toggles raidsStart. Each step
 * in _showCurrentRaidsResult checks the round count, stamina and the stop toggles, then starts the
 * DownRaidsRsult coroutine. On success the coroutine appends a result row to UIGrid and schedules
 * the next step 0.5 seconds later with Invoke. Clearing raidsStart at any point makes the next
 * scheduled step do nothing. Pop-ups are named "SysPop" so the loop can tell when one is already
 * showing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;


public class UISaoDangController : MonoBehaviour {
	public List<UIToggle> RaidsStopCondition;
	public GameObject UIGrid;
	public GameObject SaoDangUIPanel;
	public UIPanel SaoDangResultPanel;
	public List<GameObject> Shinee;
	public List<GameObject> Circle;
	public List<UISprite> CircleBG;
	public List<UISprite> EventBG;
	public GameObject LoadingGm;
	public UISprite RaidsButtonBG;
	public UILabel RaidsButtonLabel;
	
	public static UISaoDangController SaoDangInstance;
	private bool raidsStart;
	private bool raidsRequesting;
	private int currentRaidsResultIndex;
	private int raidsTimesStatic;
	private int raidsAmount;
	private UISprite lastCircleBG;
	private UISprite lastEventBG;
	/// <summary>
	/// Stamina cost of one round; stays 5 until Start reads the stage's value.
	/// </summary>
	private int energy = 5;
	private string currentEquipName = string.Empty;
	private string currentEquipBGName = string.Empty;
	private float uigridGap = 230f;
	
	private Vector3 lastResultPosition = new Vector3(-170f,160f,0f);
	private float lastResultDetailHeigth = 100f;
	
	private GameObject lastCicle;
	private GameObject lastShinee;
	private bool lastSelet;
	/// <summary>
	/// Per-instance copy of the result that DownRaidsRsult fills and hands to each new result row;
	/// unrelated to the static field of the same name in UISaoDangClass.
	/// </summary>
	private RaidsResult CurrentRaidsResult;
	private bool Max1;
	private bool Max2;
	private bool Max3;
	private int currentLevel;
	private int currentEquipStars;
	
	// Use this for initialization
	void Start () {
		SaoDangInstance = this;
		this.currentLevel = PlayerClass.Global_Level;
		// Any width other than 1024 or 2048 gets the panel and grid scaled by 1.2 and the result
		// clip area moved and resized to match.
		if(Screen.width != 1024 && Screen.width != 2048){
			SaoDangUIPanel.transform.localScale = new Vector3(1.2f,1.2f,1f);
			this.UIGrid.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
			this.SaoDangResultPanel.transform.localPosition = new Vector3(-285f,30f,0f);
			this.SaoDangResultPanel.clipRange = new Vector4(0f,-7f,410f,445f);
		}
		energy = StageClass.GetCurrentStageSimpleInfo(FeedbackClass.CurrentStageID.ToString()).energy;
		_setMaxInitial();
	}
	
	/// <summary>
	/// Closing is refused while the loop is running. When a "PageLiest" object exists, its
	/// LeveLMouse is reset and re-enabled before this panel is destroyed.
	/// </summary>
	public void CloseEventHandle(){
		if(raidsStart == false){
			MusicCtrl.PlayEffect("close");
			GameObject pagelist = GameObject.Find("PageLiest");
			if(pagelist){
				LeveLMouse LM = pagelist.GetComponent<LeveLMouse>();
				LM.InitMouseState();
				LM.canMove = true;
			}
			Destroy(gameObject);
		}
	}
	
	public void OneRoundEvent(){
		_showCurrentSelectCondition(0);
		raidsAmount = 1;
	}
	
	public void TenRoundEvent(){
		_showCurrentSelectCondition(1);
		raidsAmount = 10;
	}
	
	public void ClearEnergyEvent(){
		_showCurrentSelectCondition(2);
		// Integer division; for example, stamina 23 with energy 5 gives 4 rounds.
		raidsAmount = PlayerClass.Global_Stamina/energy;
	}
	
	/// <summary>
	/// Starting resets the round counter, so each press runs raidsAmount fresh rounds. CancelInvoke
	/// drops a step still pending from an earlier run so two loops cannot overlap. While a request
	/// is still in flight, only the button changes; the step that request schedules continues the
	/// loop.
	/// </summary>
	public void RaidsEvent(){
		if(raidsStart == false){
			currentRaidsResultIndex = 0;
			raidsStart = true;
			CancelInvoke("_showCurrentRaidsResult");
			if(!raidsRequesting){
				_showCurrentRaidsResult();
			}else{
				_exchageRaidsStation(false);
			}
		}else{
			raidsStart = false;
			_exchageRaidsStation(true);
		}
	}
	
	private void _showCurrentRaidsResult(){
		if(raidsStart == true){
			// Both limits are checked every step: rounds done in this run, and enough stamina for
			// one more round.
			if((currentRaidsResultIndex < raidsAmount)&&(PlayerClass.Global_Stamina >= energy)){
				if(!_checkPlayerExpStatin()){
					_exchageRaidsStation(false);
					StartCoroutine("DownRaidsRsult");
				}
			}else{
				// The stamina pop-up is skipped if another SysPop is already a child, which avoids
				// stacking pop-ups.
				if((PlayerClass.Global_Stamina < energy)&&(!this.transform.FindChild("SysPop"))){
					_showSysPop(ChineseConfig.SaoDangVar[9]);
				}
				raidsStart = false;
				_exchageRaidsStation(true);
			}
		}
	}
	
	/// <summary>
	/// Checks the three stop toggles in order and reports true on the first one whose Max flag is
	/// set. The loop is halted and a message shown only when no SysPop is open; otherwise it just
	/// returns true, which still keeps the caller from sending a request.
	/// </summary>
	private bool _checkPlayerExpStatin(){
		bool temp = false;
		if(RaidsStopCondition[0].value == true && Max1 == true){
			temp = true;
			if(!this.transform.FindChild("SysPop")){
				raidsStart = false;
				_exchageRaidsStation(true);
				Http.ShowMsgPop(ChineseConfig.SaoDangVar[6],this.transform.parent.transform);
			}
		}else if(RaidsStopCondition[1].value == true && Max2 == true){
			temp = true;
			if(!this.transform.FindChild("SysPop")){
				raidsStart = false;
				_exchageRaidsStation(true);
				Http.ShowMsgPop(ChineseConfig.SaoDangVar[7],this.transform.parent.transform);
			}
		}else if(RaidsStopCondition[2].value == true && Max3 == true){
			temp = true;
			if(!this.transform.FindChild("SysPop")){
				raidsStart = false;
				_exchageRaidsStation(true);
				Http.ShowMsgPop(ChineseConfig.SaoDangVar[8],this.transform.parent.transform);
			}
		}
		return temp;
	}
	
	/// <summary>
	/// Caches the star count, name and a background sprite for an equipment id; star levels outside
	/// 1–5 fall back to the one-star sprite.
	/// </summary>
	private void showCurrentEquipinfo(int id){
		int starLevel = EquipmentClass.GetCurrentEquipInfo(id).StarLevel;
		string name = EquipmentClass.GetCurrentEquipInfo(id).Name;
		this.currentEquipStars = starLevel;
		this.currentEquipName = name;
		string bgName = string.Empty;
		switch (starLevel)
		{
			case 1:
				bgName = "ICON_One_D";
				break;
			case 2:
				bgName = "ICON_Two_D";
				break;
			case 3:
				bgName = "ICON_Three_D";
				break;
			case 4:
				bgName = "ICON_Four_D";
				break;
			case 5:
				bgName = "ICON_Five_D";
				break;
			default:
				bgName = "ICON_One_D";
				break;
		}
		this.currentEquipBGName = bgName;
	}
	
	/// <summary>
	/// Compares captain attack and HP at the previous level with the current level and shows them
	/// in a pop-up named SysPop, which blocks the stamina pop-up and the stop-condition messages.
	/// </summary>
	private void _showLevelUpPomption(){
		int currentLevel = PlayerClass.Global_Level;
		CaptainStruct LastLevelStruct = TeamManagerClass.GetCaptainUpgradeDetail(PlayerClass.Global_Level-1);
		CaptainStruct CurrentLevelStruct = TeamManagerClass.GetCaptainUpgradeDetail(PlayerClass.Global_Level);
		int LastLevelAPValue = LastLevelStruct.CaptainAttackLevel;
		int CurrentLevelAPValue = CurrentLevelStruct.CaptainAttackLevel;
		int LastLevelHPValue = LastLevelStruct.CaptainHpLevel;
		int CurrentLevelHPValue = CurrentLevelStruct.CaptainHpLevel;
		
		GameObject currentPromptionPop = (GameObject)Instantiate( Resources.Load("Prefabs/nornetro/PromptionCenter/PromptionPop") );
        currentPromptionPop.transform.parent = this.transform;
		currentPromptionPop.transform.name = "SysPop";
        currentPromptionPop.transform.localScale = Vector3.one;
		currentPromptionPop.transform.localPosition = Vector3.zero;
		UIPromptionPopController PPC = currentPromptionPop.GetComponent<UIPromptionPopController>();
		PPC.SetLevelUpPromptoin(currentLevel,LastLevelAPValue,CurrentLevelAPValue,LastLevelHPValue,CurrentLevelHPValue);
	}
	
	/// <summary>
	/// Rows stack downward. The first row sits at (-170,160), and each later one sits below the
	/// previous row by that row's height, EquipValue's height plus 109. For example, a first row
	/// with a 20-unit label is 129 high, so the second lands at y 31. From the third row on, the
	/// grid moves up by the row height plus 40 so the newest row stays in view.
	/// </summary>
	private void _generateRaidsResult(RaidsResult result){
		GameObject SaoDangResultGm = (GameObject)Instantiate( Resources.Load("Prefabs/nornetro/SaoDangCenter/SaoDangResult") );
        SaoDangResultGm.transform.parent = this.UIGrid.transform;
		// Counts rounds finished in the current run. raidsTimesStatic, bumped by the caller,
		// counts rows across every run and drives the layout.
		currentRaidsResultIndex++;
		
		UISaoDangResult USDR = SaoDangResultGm.GetComponent<UISaoDangResult>();
		USDR.ShowCurrentRaidsResult(result);
		float thisTimeDetailHeigth = USDR.EquipValue.localSize.y + 109f;
		int TempValue = this.raidsTimesStatic - 1;
		if(TempValue > 0){
			SaoDangResultGm.transform.localPosition = lastResultPosition - new Vector3(0f,lastResultDetailHeigth,0f);
		}else{
			SaoDangResultGm.transform.localPosition = lastResultPosition;
		}
		SaoDangResultGm.transform.localScale = Vector3.one;
		this.lastResultPosition = SaoDangResultGm.transform.localPosition;
		this.lastResultDetailHeigth = thisTimeDetailHeigth;
		if(raidsTimesStatic > 2){
			this.UIGrid.transform.localPosition += new Vector3(0f,thisTimeDetailHeigth + 40f,0f);
		}
	}
	
	
	
	/// <summary>
	/// Restores the idle sprites of the previously chosen option, if any, before highlighting the
	/// new one and remembering it.
	/// </summary>
	private void _showCurrentSelectCondition(int index) {
		if(lastSelet){
			this.lastCicle.gameObject.SetActive(false);
			this.lastShinee.gameObject.SetActive(false);
			this.lastEventBG.spriteName = "saodang011";
			this.lastEventBG.MakePixelPerfect();
			this.lastCircleBG.spriteName = "saodang009";
			this.lastCircleBG.MakePixelPerfect();
		}
		EventBG[index].spriteName = "saodang012";
		EventBG[index].MakePixelPerfect();
		CircleBG[index].spriteName = "saodang010";
		CircleBG[index].MakePixelPerfect();
		Shinee[index].gameObject.SetActive(true);
		Circle[index].gameObject.SetActive(true);
		lastCicle = Circle[index];
		lastShinee = Shinee[index];
		lastEventBG = EventBG[index];
		lastCircleBG = CircleBG[index];
		lastSelet = true;
	}
	
	/// <summary>
	/// true shows the idle button with the loading indicator hidden; false shows the running button
	/// with the indicator visible.
	/// </summary>
	private void _exchageRaidsStation(bool raids){
		if(raids){
			RaidsButtonBG.spriteName = "renwu008";
			RaidsButtonLabel.text = ChineseConfig.SaoDangVar[11];
			RaidsButtonLabel.color = new Color(24/255f,63/255f,92/255f,1f);
			RaidsButtonLabel.effectColor = new Color(90/255f,242/255f,253/255f,1f);
			LoadingGm.gameObject.SetActive(false);
		}else{
			RaidsButtonBG.spriteName = "saodang003";
			RaidsButtonLabel.text = ChineseConfig.SaoDangVar[10];
			RaidsButtonLabel.color = new Color(75/255f,31/255f,20/255f,1f);
			RaidsButtonLabel.effectColor = new Color(254/255f,180/255f,167/255f,1f);
			LoadingGm.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// A pool counts as full only when the debris count equals the level's max_pool exactly. id 0
	/// is weapon, 1 is ring, 2 is cloth.
	/// </summary>
	private bool _getCurrentEquipmentMaxInfo(int id){
		bool temp = false;
		StructUserLevelProperty StP = SysFunctionClass.GetCaptainPropertyByLevel(PlayerClass.Global_Level.ToString());
		int pool_value = int.Parse(StP.max_pool);
		if(PlayerClass.Global_Weapon_Debris == pool_value && id == 0){
			temp = true;
		}else if(PlayerClass.Global_Ring_Debris == pool_value && id == 1){
			temp = true;
		}else if(PlayerClass.Global_Cloth_Debris == pool_value && id == 2){
			temp = true;
		}
		return temp;
	}
	
	private void _setMaxInitial(){
		Max1 = _getCurrentEquipmentMaxInfo(0);
		// Ring maps to Max3 and cloth to Max2, matching the bit handling in DownRaidsRsult.
		Max3 = _getCurrentEquipmentMaxInfo(1);
		Max2 = _getCurrentEquipmentMaxInfo(2);
	}
	
	/// <summary>
	/// Always stops the loop before showing the message, so the pop-up never appears with raids
	/// still running.
	/// </summary>
	private void _showSysPop(string popInfo){
		this.raidsStart = false;
		_exchageRaidsStation(true);
		GameObject PopObj = (GameObject)Instantiate( Resources.Load("Prefabs/nornetro/Common/SystemPopUp") );
		PopObj.transform.parent = this.transform;
        PopObj.transform.localScale = new Vector3(1f, 1f, 1f);
		PopObj.transform.localPosition =  new Vector3(0f,0f,0f);
		PopObj.transform.name = "SysPop";
		String popText = popInfo;
		PopObj.GetComponent<UISystemPopUp>().Content.text = popText;
		PopObj.GetComponent<UISystemPopUp>().ResetSingleType();
	}
	
	IEnumerator DownRaidsRsult(){
		// The flags are cleared before each request, so after it they reflect only the latest
		// response's full_material_pools.
		_clearLastAction();
		raidsRequesting = true;
		string postString = "userid=" + PlayerClass.Global_UserId + "&stage=" + FeedbackClass.CurrentStageID.ToString();
		WWW http = Http.FilterPostData("http://game.example/stage/raids",postString);
		yield return http;
		raidsRequesting = false;
		SysFunctionClass.NORNETRO("Saodang :" + http.text);
		// On a network failure the coroutine name is stored so ErrorBtn can rerun it from the
		// error pop-up.
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownRaidsRsult";
			UIEventListener.Get(Http.ErrorPop(this.transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject getBackJson = JSONObject.Parse(http.text);
		if(getBackJson["error"].Number == 0)
		{
			LoadData.LoadBasic(getBackJson["basic"].Array);
			LoadData.LoadEquipment(getBackJson["equipment"].Array);
			LoadData.LoadItem(getBackJson["item"].Array);
			this.CurrentRaidsResult.RaidsEquipmentList = new List<DropEquipment>();
			if(getBackJson.ContainsKey("boxbonus")){
				_getMaterialInfo(getBackJson["boxbonus"].Array);
			}
			// A bit mask: 1 sets Max1, 2 sets Max3, 4 sets Max2. For example, 5 sets Max1 and
			// Max2.
			int Max = int.Parse(getBackJson["full_material_pools"].Str);
			if((Max & 1) > 0){
                Max1 = true;
            }
			if ((Max & 2) > 0){
                Max3 = true;
            }
			if ((Max & 4) > 0){
                Max2 = true;
            }
			// A level change stops the loop and shows the level-up pop-up, but this round's row is
			// still added below.
			if(PlayerClass.Global_Level != this.currentLevel){
				this.currentLevel = PlayerClass.Global_Level;
				raidsStart = false;
				_exchageRaidsStation(true);
				this._showLevelUpPomption();
			}
			this.CurrentRaidsResult.CoinsValue = getBackJson["coin"].Str;
			this.CurrentRaidsResult.WeaponNum = getBackJson["material"].Array[0].Str;
			this.CurrentRaidsResult.RingNum = getBackJson["material"].Array[1].Str;
			this.CurrentRaidsResult.ClothNum = getBackJson["material"].Array[2].Str;
			GameObject temp = GameObject.Find("UIPanelUser");
			temp.SendMessage("RefreshPlayerMsg");
			raidsTimesStatic++;
			this.CurrentRaidsResult.RaidsTimes = raidsTimesStatic.ToString();
			this._generateRaidsResult(this.CurrentRaidsResult);
			// The next step runs after 0.5 seconds and does nothing if raidsStart was cleared in
			// the meantime.
			Invoke("_showCurrentRaidsResult",0.5f);
		}else{
			raidsStart = false;
			_exchageRaidsStation(true);
			Http.ShowMsgPop(getBackJson["msg"].Str,this.transform.parent.transform);
		}
	}
	
	
	
	private void ErrorBtn(GameObject go){
		Http.CloseErrorPop();
		switch(UIClass.CurrentNetworkConnection){
			case "DownRaidsRsult":
				StartCoroutine("DownRaidsRsult");
				break;
			default:
				break;
		}
	}
	
	private void _clearLastAction(){
		Max1 = false;
		Max2 = false;
		Max3 = false;
	}
	/// <summary>
	/// Empties the result's drop list and refills it. Each element is re-parsed from its text, and
	/// type 1 entries read the buff table while every other type reads the equipment table.
	/// </summary>
	private void _getMaterialInfo(JSONArray json){
		this.CurrentRaidsResult.RaidsEquipmentList.Clear();
		foreach(JSONValue compData in json)
        {
        	JSONObject equipObj = JSONObject.Parse(compData.ToString());
        	DropEquipment currentDropEquipment = new DropEquipment();
			string name = string.Empty;
			int id = int.Parse(equipObj["id"].Str);
			string num = equipObj["num"].Str;
			int type = int.Parse(equipObj["type"].Str);
			if(type == 1){
        		name = EquipmentClass.GetSystemBuffData(id).Name;
				currentDropEquipment.StarLevel = EquipmentClass.GetSystemBuffData(id).StarLevel;
			}else{
				name = EquipmentClass.GetCurrentEquipInfo(id).Name;
				currentDropEquipment.StarLevel = EquipmentClass.GetCurrentEquipInfo(id).StarLevel;
			}
			currentDropEquipment.Name = name;
			currentDropEquipment.Num = num;
        	this.CurrentRaidsResult.RaidsEquipmentList.Add(currentDropEquipment);
        }
		
	}
}

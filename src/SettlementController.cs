/*
 * Runs the post-battle settlement screen as a chain of timed steps driven by Invoke and by flags
 * that Update polls. Start totals the three material rewards with the VIP bonus, then the coins
 * and the experience. The coin count-up hands off to the experience bar, which hands off to three
 * bar counters. When all three report done through deritUpdateDone, Update schedules drop-box
 * creation. Boxes then open one at a time, each UIDropItemBoxController raising BoxSetShow for the
 * next. A click after the last box leads to role prompts, friend and lottery checks and the scene
 * change.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SettlementController : MonoBehaviour {
	public UISprite PlayerExpFrontSprite;
	public UILabel PlayerExp;
	public GameObject ExpPanel;
	
	public UISprite LeftSlider;
	public UILabel LeftExpValue;
	
	public UISprite MiddleSlider;
	public UILabel MiddleExpValue;
	
	public UISprite RightSlider;
	public UILabel RightExpValue;
	
	public UILabel CoinsValue;
	public GameObject CoinsPanel;
	
	public UIPromptionPopController SettlePromptionController;
	
	/// <summary>
	/// Static handle that UIDropItemBoxController uses to reach this screen; it is set in Start and
	/// cleared in BackToMainMap.
	/// </summary>
	public static SettlementController SettlementControllerInstant = null;
	public UIEventListener ClickContinue;
	
	/// <summary>
	/// Delay in seconds that each box waits after closing before the next one opens; clicks on
	/// ClickContinue halve it down to 0.1.
	/// </summary>
	public float OpenBoxGap = 0.4f;
	/// <summary>
	/// Raised to ask Update to open the next drop box; Update clears it before acting, so each
	/// raise opens exactly one box.
	/// </summary>
	public bool BoxSetShow = false;
	
	public GameObject TopExpPanel;
	public GameObject MiddleChargePanel;
	
	public GameObject BoxTemple;
	public GameObject UIGrid;
	public UIPanel UIGirdPanel;
	
	public GameObject UISets;
	
	private List<DropEquipmentItem> currentDropListNewEquipment = new List<DropEquipmentItem>();
	
	private float stepGap = 0.4f;
	private List<UIDropItemBoxController> DropItemBoxList = new List<UIDropItemBoxController>();
	private int weaponAmount;
	private int accessoriesAmount;
	private int clothAmount;
	
	private float largeGap = 0.5f;
	private float smallGap = 0.2f;
	private float updatDeritTime = 0.1f;
	
	/// <summary>
	/// Per-bar count of units already added, in the order left (weapon), middle (accessories),
	/// right (cloth).
	/// </summary>
	private int[] currentDeritValue = new int[3];
	
	private int currentLeftHpValue;
	private int currentMiddleHpValue;
	private int currentRightHpValue;
	
	private int currentCoinsValue;
	
	/// <summary>
	/// Experience animation state: current is the shown value, last is the target, and next is the
	/// threshold for the level; after a level-up, last keeps only the remainder.
	/// </summary>
	private int playerLastExpValue;
	private int playerCurrentExpValue;
	private int playerNextExpValue;
	private int currentAddExpValue;
	
	private int currentBoxIndex = 0;
	private int currentShowDropItemOrder;
	/// <summary>
	/// Set once the experience count reaches the level threshold; while it is true the count stops
	/// rescheduling and does not go on to the bars.
	/// </summary>
	public bool levelUpAction;
	
	//图表控件的数值
	private float limitPool;
	
	/// <summary>
	/// Set when every box has been opened; the next mouse press in Update ends the screen.
	/// </summary>
	private bool settleFinished = false;
	private float currentObtainCoins = 0f;
	
	/*		 节点数字动态计算和变换	*/
	private List<int> numList = new List<int>();
	private List<int> resetList = new List<int>();
	/// <summary>
	/// numUpdateSpeed is the tick interval and numUpdateTime the intended length of a count-up, so
	/// each tick adds about one fifteenth of the total.
	/// </summary>
	private float numUpdateSpeed = 0.1f;
	private float numUpdateTime = 1.5f;

	/// <summary>
	/// Enlarges the coin icon and label, then starts the coin count-up.
	/// </summary>
	public void SetCoinsShowSpeed(){
		TweenScale.Begin(CoinsPanel.transform.FindChild("CoinsIcon").gameObject, 0.2F, new Vector3(1.5f,1.5f,1f));
		TweenScale.Begin(CoinsPanel.transform.FindChild("Coins").gameObject, 0.2F, new Vector3(1.75f,1.75f,1f));
		_showCurrentCoinsValue();
	}

	private int settlementTempNum;
	/// <summary>
	/// Adds ceil(total*0.1/1.5) from zero on each 0.1 s tick; for 300 coins that is 20 per tick,
	/// about fifteen ticks. On reaching the total it shows the exact value, shrinks the coin
	/// widgets back and starts the experience step after stepGap.
	/// </summary>
	private void _showCurrentCoinsValue(){
		int tempGap = Mathf.CeilToInt(currentObtainCoins*numUpdateSpeed/numUpdateTime);
		settlementTempNum = settlementTempNum + tempGap;
		if(settlementTempNum < currentObtainCoins){
			CoinsValue.text = settlementTempNum.ToString();
			Invoke("_showCurrentCoinsValue",numUpdateSpeed);
		}else{
			CoinsValue.text = currentObtainCoins.ToString();
			TweenScale.Begin(CoinsPanel.transform.FindChild("CoinsIcon").gameObject, 0.2F, new Vector3(1.0f,1.0f,1f));
			TweenScale.Begin(CoinsPanel.transform.FindChild("Coins").gameObject, 0.2F, new Vector3(1.25f,1.25f,1f));
			Invoke("_showExpSpeicialEffection",stepGap);
		}
	}
		
	/// <summary>
	/// Moves every digit counter in resetList one step toward its target in numList and returns
	/// true while any counter still moved, so a caller can tick until it returns false.
	/// </summary>
	private bool _numSpeical(){
		bool jundmentIterFinished = false;
		for(int i = 0; i < numList.Count; i++){
			if( resetList[i] < numList[i]){
				jundmentIterFinished = true;
				resetList[i] ++;
			}
		}
		return jundmentIterFinished;
	}
	
	
	/// <summary>
	/// Splits the total's text into single digits; for 305, numList becomes 3,0,5 and resetList
	/// becomes 0,0,0.
	/// </summary>
	private void _getUpdateSpeed(float total){
		
		numList.Clear();
		resetList.Clear();
		
		string totalResult = total.ToString();
		for(int i = 0; i < totalResult.Length; i++){
			int num = int.Parse(totalResult.Substring(i,1) );
			numList.Add(num);
			resetList.Add(0);
		}
	}
	
	/// <summary>
	/// Adds a new TweenScale on each call, tweening from the given scale by gap on x and y; the
	/// bars use +0.2 to grow a label and -0.2 to shrink it back.
	/// </summary>
	private void _addTweenScaleForCurrentOBJ(GameObject pt, Vector3 initialScal , float dura, float gap){
		
		TweenScale tween = pt.AddComponent<TweenScale>();
		tween.from = initialScal;
		tween.to = initialScal + new Vector3(gap, gap, 0);
		tween.duration = dura;
	}
	
	private int numUpdateNum ;
	
	//开始结算动画
	private void _showExpSpeicialEffection(){
		TweenScale.Begin(ExpPanel.transform.FindChild("expicon").gameObject, 0.2F, new Vector3(1.5f,1.5f,1f));
		TweenScale.Begin(ExpPanel.transform.FindChild("LevelUpData").gameObject, 0.2F, new Vector3(1.75f,1.75f,1f));
		UpdatePlayerExpData();
	}
	
	/// <summary>
	/// One flag per bar, set when its counter finishes; Update waits for all three.
	/// </summary>
	private bool[] deritUpdateDone = new bool[3];
	
	//刷新经验
	public void UpdatePlayerExpData(){
		
		if(playerCurrentExpValue < playerLastExpValue ){
			
			int tempGap = Mathf.CeilToInt(currentAddExpValue*numUpdateSpeed/numUpdateTime);
			playerCurrentExpValue = Mathf.Min(playerCurrentExpValue + tempGap, playerLastExpValue);
			
			if(playerCurrentExpValue >= playerNextExpValue){
				playerCurrentExpValue = playerNextExpValue;
				playerLastExpValue = playerLastExpValue - playerCurrentExpValue;
				playerNextExpValue = TeamManagerClass.GetCaptainUpgradeDetail(PlayerClass.Global_Level).CaptainEnhanceExpValue;
				playerCurrentExpValue = 0;
				
				levelUpAction = true;

			}
			
			PlayerExp.text = playerCurrentExpValue.ToString() + "/" + playerNextExpValue.ToString();
			float tep = float.Parse(playerCurrentExpValue.ToString())/float.Parse(playerNextExpValue.ToString());
			// The front sprite covers the empty part of a 612-wide bar, so 50/100 gives a width of
			// 306.
			PlayerExpFrontSprite.GetComponent<UIWidget>().width = (int)(612*(1 - tep) );
			
			if(levelUpAction){
				// CancelInvoke drops every pending Invoke on this behaviour before the level-up
				// prompt opens.
				CancelInvoke();
				_showLevelUpPomption();
			}else{
				Invoke ("UpdatePlayerExpData",numUpdateSpeed);
			}
			
		}else{
			// When no level-up happened, the experience widgets shrink back and the bar counters
			// start after stepGap.
			if(!levelUpAction){
				TweenScale.Begin(ExpPanel.transform.FindChild("expicon").gameObject, 0.2F, new Vector3(1.0f,1.0f,1f));
				TweenScale.Begin(ExpPanel.transform.FindChild("LevelUpData").gameObject, 0.2F, new Vector3(1.25f,1.25f,1f));
				Invoke("_initalChargeDeritInfo",stepGap);
			}
		}
	}	
	
	void Start(){
		
		this.currentCoinsValue = 0;
		List<FeedbackInformation> result = FeedbackClass.Global_Feedback;
		// VIP bonus as a fraction; a battle_get_material_added of 25 gives 0.25.
		float currentAdd = PlayerFunctionClass.GetVipByLevel(PlayerClass.Global_UserVipLevel).battle_get_material_added/100f;
		SysFunctionClass.TORVEFEN("vip_add <<<<< " + currentAdd);
		
		for(int i = 0; i < result.Count; i ++){
			weaponAmount = weaponAmount + result[i].MaterialWeapon;
			accessoriesAmount = accessoriesAmount + result[i].MaterialAccessories;
			clothAmount = clothAmount + result[i].MaterialCloth;
		}
		
		// Each material total gets the bonus rounded up: 10 weapon materials with 0.25 become
		// ceil(2.5)+10 = 13.
		weaponAmount = Mathf.CeilToInt(weaponAmount*currentAdd) + weaponAmount;
		accessoriesAmount = Mathf.CeilToInt(accessoriesAmount*currentAdd) + accessoriesAmount;
		clothAmount = Mathf.CeilToInt(clothAmount*currentAdd) + clothAmount;
		
		//或得经验值计算
		for(int i = 0; i < deritUpdateDone.Length; i++){
			currentDeritValue[i] = 0;
			deritUpdateDone[i] = false;
		}
		
		//金币系数
		int goldFacter = FeedbackClass.Global_CrownToCoinProportion;
		// The coins shown are the battle coins times the crown-to-coin ratio.
		currentObtainCoins = (float)FeedbackClass.Global_Coin * (float)goldFacter;
		
		OpenBoxGap = 0.4f;
		
		BoxSetShow = false;
		
		StructUserLevelProperty data = SysFunctionClass.GetCaptainPropertyByLevel(PlayerClass.Global_Level.ToString());
		// Bar capacity for the player's level; every fillAmount is a bar value divided by this.
		limitPool = float.Parse(data.max_pool);
		SettlementControllerInstant = this;
		
		ClickContinue.onClick = EventHandleAction;
		
		currentDropListNewEquipment.Clear();
		// Points at the shared new-equipment list in UIClass, so matches removed by
		// _checkNewEquipmentOrNot are removed from that list as well.
		currentDropListNewEquipment = UIClass.DropNewEquipmentList;
		
		
		// Slots of updateBefore give the experience before battle (3), the level passed for the
		// first threshold (6) and the three bar values (7 to 9).
		playerCurrentExpValue = UIClass.updateBefore[3];
		// The experience gained equals the sum of the three boosted material totals.
		currentAddExpValue = weaponAmount + accessoriesAmount + clothAmount;
		playerLastExpValue = playerCurrentExpValue + currentAddExpValue;
		playerNextExpValue = TeamManagerClass.GetCaptainUpgradeDetail(UIClass.updateBefore[6]).CaptainEnhanceExpValue;
		PlayerExp.text = playerCurrentExpValue.ToString() + "/" + playerNextExpValue.ToString();
		
		currentLeftHpValue = UIClass.updateBefore[7];
		currentMiddleHpValue = UIClass.updateBefore[8];
		currentRightHpValue = UIClass.updateBefore[9];
		
		_showCurrentDeritInfo();
		
		// On this user's first visit the key is stored, the tutorial is shown and no coin count-up
		// is scheduled here; on later visits it starts after 0.5 s.
		if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId +"H4") ){
			PlayerPrefs.SetInt(PlayerClass.Global_UserId +"H4",1);
			UITutorialController.ShowCurrentTutorial("Settlement",this.gameObject);
		}else{
			Invoke("SetCoinsShowSpeed",0.5f);
		}
		
	}
	
	void Update(){
		
		// The flags are cleared before scheduling, so the drop step is invoked once rather than on
		// every frame.
		if(deritUpdateDone[0] && deritUpdateDone[1] && deritUpdateDone[2]  && (! BoxSetShow)){
			deritUpdateDone[0] = false;
			deritUpdateDone[1] = false;
			deritUpdateDone[2] = false;
			Invoke("GetDropEquipmentDetail",stepGap);			
		}
		
		if(BoxSetShow){
			BoxSetShow = false;
			_showCurrentDropBoxItemListDetail();
		}
		
		// After the last box, a mouse press moves on to the role prompts or to the exit.
		if(settleFinished && Input.GetMouseButtonDown(0)){
			settleFinished = false;
			_chechAwardPromptionStation();
		}
	}
	
	private bool ExitEventAction;
	/// <summary>
	/// Calls SettleFinished once per raise of ExitEventAction, clearing the flag first.
	/// </summary>
	private void ExitSettle(){
		if(ExitEventAction){
			ExitEventAction = false;
			SettleFinished();
		}
	}
		
	/// <summary>
	/// Each click halves the box gap while it is above 0.1: 0.4, then 0.2, then 0.1, where it
	/// stays.
	/// </summary>
	private void EventHandleAction(GameObject pt){
		if(OpenBoxGap > 0.1f){
			OpenBoxGap = OpenBoxGap/2f;
		}
	}
	
	/// <summary>
	/// Shows the bars' starting values; a bar at or above capacity switches to its full sprites.
	/// </summary>
	void _showCurrentDeritInfo(){
		LeftSlider.fillAmount = float.Parse(currentLeftHpValue.ToString())/limitPool;	
		if(LeftSlider.fillAmount >= 1){
			LeftSlider.spriteName = "jiesuan035";
			LeftSlider.transform.parent.FindChild("Tag0").GetComponent<UISprite>().spriteName = "jiesuan038";
		}
		
		MiddleSlider.fillAmount = float.Parse(currentMiddleHpValue.ToString())/limitPool;
		if(MiddleSlider.fillAmount >= 1){
			MiddleSlider.spriteName = "jiesuan035";
			MiddleSlider.transform.parent.FindChild("Tag0").GetComponent<UISprite>().spriteName = "jiesuan038";
		}
		
		RightSlider.fillAmount = float.Parse(currentRightHpValue.ToString())/limitPool;
		if(RightSlider.fillAmount >= 1){
			RightSlider.spriteName = "jiesuan035";
			RightSlider.transform.parent.FindChild("Tag0").GetComponent<UISprite>().spriteName = "jiesuan038";
		}
	}
	
	/// <summary>
	/// Reads the upgrade rows for the previous and current level and hands their attack and HP
	/// values to the level-up prompt.
	/// </summary>
	private void _showLevelUpPomption(){
		CaptainStruct beforeCatainUpgrade = TeamManagerClass.GetCaptainUpgradeDetail(PlayerClass.Global_Level-1);
		CaptainStruct currentCatainUpgrade = TeamManagerClass.GetCaptainUpgradeDetail(PlayerClass.Global_Level);
		
		int beforeAckAmount = beforeCatainUpgrade.CaptainAttackLevel;
		int currentAckAmount = currentCatainUpgrade.CaptainAttackLevel;
		
		int beforeHpAmount = beforeCatainUpgrade.CaptainHpLevel;
		int currentHpAmout = currentCatainUpgrade.CaptainHpLevel;
		
		SettlePromptionController.SettlementLevelUp = true;
		SettlePromptionController.ResetCurrentPromptionAction();
		SettlePromptionController.SetLevelUpPromptoin(PlayerClass.Global_Level , beforeAckAmount ,currentAckAmount , beforeHpAmount , currentHpAmout );
	}
	
	private void _showCurrentDropBoxItemListDetail(){
		// Opens the next box in creation order; when none remain, settleFinished lets a click end
		// the screen.
		if(currentShowDropItemOrder < DropItemBoxList.Count){
			DropItemBoxList[currentShowDropItemOrder].showCurrentDropItemInfo();
			currentShowDropItemOrder ++ ;
			// After every eighth box, if more remain, the grid moves up one 118-unit row after 0.3
			// s; with 9 boxes it scrolls once, after box 8.
			if((currentShowDropItemOrder%8 == 0) && (DropItemBoxList.Count - currentShowDropItemOrder > 0)){
				Invoke("_upUIGridPanel",0.3f);
			}
			
		}else{
			settleFinished = true;
		}
	}
	
	private void _upUIGridPanel(){
		UIGrid.transform.localPosition = UIGrid.transform.localPosition + new Vector3(0,118f,0);
	}
	
	/// <summary>
	/// Starts all three bar counters together; each one runs on its own Invoke chain.
	/// </summary>
	private void _initalChargeDeritInfo(){
		_initialLeftDeritInfo();
		_initialMiddleDeritInfo();
		_intialRightDeritInfo();
	}
	
	private void _intialRightDeritInfo(){
		_updateRightData();
		_addTweenScaleForCurrentOBJ(RightExpValue.gameObject, RightExpValue.transform.localScale, largeGap, 0.2f);
		_updateRightDeritInfo();
	}
	/// <summary>
	/// Recomputes the bar fill; when the ratio reads exactly 1, the label shows MAX and the full
	/// sprites are used.
	/// </summary>
	private void _updateRightData(){
		RightSlider.fillAmount = float.Parse(currentRightHpValue.ToString())/limitPool;
		if(RightSlider.fillAmount == 1f){
			RightExpValue.text = "MAX";
			RightSlider.transform.parent.FindChild("Tag0").GetComponent<UISprite>().spriteName = "jiesuan038";
			RightSlider.spriteName = "jiesuan035";
		}
	}
	private void _updateRightDeritInfo(){
		// Adds one unit to the counter and to the bar value per 0.1 s tick, so 13 cloth takes
		// about 1.3 s; the label gets +n first, and _updateRightData may then replace it with MAX.
		if(currentDeritValue[2] < clothAmount){
			currentDeritValue[2]++;
			currentRightHpValue++;
			RightExpValue.text = "+" + currentDeritValue[2].ToString();
			_updateRightData();
			Invoke("_updateRightDeritInfo",updatDeritTime);
		}else{
			// Shrinks the label back and reports this bar as done to Update.
			_addTweenScaleForCurrentOBJ(RightExpValue.gameObject, RightExpValue.transform.localScale, smallGap, -0.2f);
			deritUpdateDone[2] = true;
		}
	}
	
	
	/// <summary>
	/// Same steps as the right bar, applied to the accessories total.
	/// </summary>
	private void _initialMiddleDeritInfo(){
		_updateMiddleData();
		_addTweenScaleForCurrentOBJ(MiddleExpValue.gameObject, MiddleExpValue.transform.localScale, largeGap, 0.2f);
		_updateMiddleDeritInfo();
	}
	private void _updateMiddleData(){
		MiddleSlider.fillAmount = float.Parse(currentMiddleHpValue.ToString())/limitPool;
		if(MiddleSlider.fillAmount == 1f){
			MiddleExpValue.text = "MAX";
			MiddleSlider.transform.parent.FindChild("Tag0").GetComponent<UISprite>().spriteName = "jiesuan038";
			MiddleSlider.spriteName = "jiesuan035";
		}
	}
	private void _updateMiddleDeritInfo(){
		if(currentDeritValue[1] < accessoriesAmount){
			currentDeritValue[1]++;
			currentMiddleHpValue++;
			MiddleExpValue.text = "+" + currentDeritValue[1].ToString();
			_updateMiddleData();
			Invoke("_updateMiddleDeritInfo",updatDeritTime);
		}else{
			_addTweenScaleForCurrentOBJ(MiddleExpValue.gameObject, MiddleExpValue.transform.localScale, smallGap, -0.2f);
			currentDeritValue[1] = 0;
			deritUpdateDone[1] = true;
		}
	}
	
	
	/// <summary>
	/// Same steps as the right bar, applied to the weapon total.
	/// </summary>
	private void _initialLeftDeritInfo(){
		_updateLeftData();
		_addTweenScaleForCurrentOBJ(LeftExpValue.gameObject, LeftExpValue.transform.localScale, largeGap, 0.2f);
		_updateLeftDeritInfo();
	}
	private void _updateLeftData(){
		LeftSlider.fillAmount = float.Parse(currentLeftHpValue.ToString())/limitPool;
		if(LeftSlider.fillAmount == 1f){
			LeftExpValue.text = "MAX";
			LeftSlider.transform.parent.FindChild("Tag0").GetComponent<UISprite>().spriteName = "jiesuan038";
			LeftSlider.spriteName = "jiesuan035";
		}
	}
	private void _updateLeftDeritInfo(){
		if(currentDeritValue[0] < weaponAmount){
			currentDeritValue[0]++;
			currentLeftHpValue++;
			LeftExpValue.text = "+" + currentDeritValue[0].ToString();
			_updateLeftData();
			Invoke("_updateLeftDeritInfo",updatDeritTime);
		}else{
			currentDeritValue[0] = 0;
			_addTweenScaleForCurrentOBJ(LeftExpValue.gameObject, LeftExpValue.transform.localScale, smallGap, -0.2f);
			deritUpdateDone[0] = true;
		}
	}
	
	
	/// <summary>
	/// Creates a box from BoxTemple in the grid and places it by index in rows of eight, 118 units
	/// apart: index 10 is row 1, column 2, at x -413+236 = -177 and y -10-118 = -128.
	/// </summary>
	private void _generateCurrentBox(DropInfo drop, string spriteName, string pre){
		GameObject tempBox = NGUITools.AddChild(UIGrid.gameObject,BoxTemple);
		
		tempBox.gameObject.name = currentBoxIndex.ToString();
		tempBox.transform.localScale = Vector3.one;
		
		int lineNum = currentBoxIndex/8;
		int specialNum = currentBoxIndex%8;
		
		tempBox.transform.localPosition = new Vector3(-413f + specialNum*118,-10 - lineNum*118,0);
	
		UIDropItemBoxController tempController = tempBox.GetComponent<UIDropItemBoxController>();
		tempController.SetCurrentItemDetail(drop, spriteName, _checkNewEquipmentOrNot( drop.ID.ToString()),pre);
		
		// The order of this list is the order in which _showCurrentDropBoxItemListDetail opens the
		// boxes.
		DropItemBoxList.Add(tempController);
		
		currentBoxIndex ++;
	}

	
	/// <summary>
	/// Returns true for the first entry matching the id and removes it, so two drops of the same
	/// item flag only one box as new; returning right after Remove ends the loop before it goes on
	/// over the changed list.
	/// </summary>
	private bool _checkNewEquipmentOrNot(string id){
		foreach(DropEquipmentItem item in currentDropListNewEquipment){
			if(id == item.EquipId){
				currentDropListNewEquipment.Remove(item);
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Sorts the drops by chest type from high to low, since the comparison returns type2 - type1;
	/// type 3 chests come first.
	/// </summary>
	private void _sortMaterialList(){
		UIClass.DropEquipmentList.Sort(delegate (DropEquipmentItem box1, DropEquipmentItem box2){
			int id1 = int.Parse(box1.BoxID);
			int type1 = (EquipmentClass.GetDropChestBoxInfo(id1).TypeID);
			
			int id2 = int.Parse(box2.BoxID);
			int type2 = (EquipmentClass.GetDropChestBoxInfo(id2).TypeID);
			
			return type2 - type1;
		});
	}
	
	/// <summary>
	/// Turns each drop entry into EquipNum boxes. The chest type picks the closed sprite and the
	/// frame prefix (1: 01/0, 2: 11/1, 3: 21/2); entries of any other type make no box.
	/// </summary>
	public void GetDropEquipmentDetail(){

		_sortMaterialList();
		
		SysFunctionClass.NORNETRO("UIClass.DropEquipmentList : " + UIClass.DropEquipmentList.Count);
		
		foreach(DropEquipmentItem item in UIClass.DropEquipmentList){

			int boxId = int.Parse(item.BoxID);
			int equipId = int.Parse(item.EquipId);
			int equipNum = int.Parse(item.EquipNum);
			int type = EquipmentClass.GetDropChestBoxInfo(boxId).TypeID;
			
			int equipType = int.Parse(item.EquipType); // 1 BUFF 2 EQUIP	
			int equipStarLevel = 0;
			
			string equipName = string.Empty;
			// For each chest type, equip type 1 reads its icon and star level from the buff data;
			// any other value uses the id as the icon name and takes the equipment's star level.
			if(type == 1){
				if(equipType == 1){
					equipName = EquipmentClass.GetSystemBuffData(equipId).IconName;
					equipStarLevel = EquipmentClass.GetSystemBuffData(equipId).StarLevel;
				}else{
					equipName = equipId.ToString();
					equipStarLevel = EquipmentClass.GetCurrentEquipInfo(equipId).StarLevel;
				}
				
				for(int i = 0; i < equipNum; i++){
					DropInfo temp = new DropInfo();
					temp.IconName = equipName;
					temp.ID = equipId;
					temp.TypeID = equipType;
					temp.StarLevel = equipStarLevel;
					
					_generateCurrentBox(temp,"01","0");
				}
				
			}else if(type == 2){
				if(equipType == 1){
					equipName = EquipmentClass.GetSystemBuffData(equipId).IconName;
					equipStarLevel = EquipmentClass.GetSystemBuffData(equipId).StarLevel;
				}else{
					equipName = equipId.ToString();
					equipStarLevel = EquipmentClass.GetCurrentEquipInfo(equipId).StarLevel;
				}
				
				for(int i = 0; i < equipNum; i++){
					DropInfo temp = new DropInfo();
					temp.IconName = equipName;
					temp.ID = equipId;
					temp.TypeID = equipType;
					temp.StarLevel = equipStarLevel;
					
					_generateCurrentBox(temp,"11","1");
				}
			}else if(type == 3){
				if(equipType == 1){
					equipName = EquipmentClass.GetSystemBuffData(equipId).IconName;
					equipStarLevel = EquipmentClass.GetSystemBuffData(equipId).StarLevel;
				}else{
					equipName = equipId.ToString();
					equipStarLevel = EquipmentClass.GetCurrentEquipInfo(equipId).StarLevel;
				}
				
				for(int i = 0; i < equipNum; i++){
					DropInfo temp = new DropInfo();
					temp.IconName = equipName;
					temp.ID = equipId;
					temp.TypeID = equipType;
					temp.StarLevel = equipStarLevel;
					
					_generateCurrentBox(temp,"21","2");
				}
			}
		}
		
		// Shows the continue button and starts opening boxes after stepGap.
		Invoke("_activeBoxShowItem",stepGap);
		
	}
	
	private void _activeBoxShowItem(){
		ClickContinue.gameObject.SetActive(true);
		BoxSetShow = true;
	}
	
	public void SettleFinished(){
		//打开邀请好友的界面
		if(PlayerClass.Global_StageHistory.Count >= 18){
			if(!_judgeNewFriend()){
				UIClass.ShowAddFriend = false;
			}else{
				UIClass.ShowAddFriend = true;
			}
		}
		
		//彩票抽掉
		int currentLotteryTime = (PlayerClass.Global_RedCoins/50);
		if(PlayerClass.Global_RedCoins>= 50 && currentLotteryTime != UIClass.CurrentRedLotteryTime && PlayerClass.Global_StageHistory.Count > 9){
			UIClass.CurrentRedLotteryTime = currentLotteryTime;
			_showLottertyPop();
		}else{
			BackToMainMap();
		}
	}
	
	/// <summary>
	/// Clears the static handle, then picks the next scene: stages 1005 and 1017 go to their comic
	/// the first time or when EntryComicScene was set, and all others go to the main map.
	/// </summary>
	public void BackToMainMap(){
		SettlementControllerInstant = null;
		if(FeedbackClass.CurrentStageID == 1005){
			
			if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H28") || EntryComicScene ){
				//第一次通关H28
				PlayerPrefs.SetInt(PlayerClass.Global_UserId+"H28",1);
				UIClass.ComicPalyName = "Comic_stage5";
				UIClass.NextSceneName = "Comic-iphone";
			}else{
				UIClass.NextSceneName = "Mainmap2D-iphone";
			}
			
		}else if(FeedbackClass.CurrentStageID == 1017){
			
			if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H40") || EntryComicScene ){
				//第一次通关H40
				PlayerPrefs.SetInt(PlayerClass.Global_UserId+"H40",1);
				UIClass.ComicPalyName = "Comic_stage17";
				UIClass.NextSceneName = "Comic-iphone";
			}else{
				UIClass.NextSceneName = "Mainmap2D-iphone";
			}
			
		}else{
			UIClass.NextSceneName = "Mainmap2D-iphone";
		}
		
		Application.LoadLevelAsync(UIClass.NextSceneName);
	}
	
	/// <summary>
	/// True when the selected teammate's id is not null and is not in the friend list.
	/// </summary>
	private bool _judgeNewFriend(){
		
		bool newFriend = true;
		foreach(StructPlayerFriendList item in PlayerClass.Global_FriendList){
			string userId = item.user_id;
			if(userId == TeamManagerClass.SelectedTeammater.UserID){
				newFriend = false;
				break;
			}	
		}
		
		if(TeamManagerClass.SelectedTeammater.UserID == null){
			newFriend = false;
		}
		
		return newFriend;
	}
	
	
	
	/// <summary>
	/// Loads the system popup under this screen, fills its text and button from
	/// ChineseConfig.LottertyVar and sets its action type to 12.
	/// </summary>
	private void _showLottertyPop(){
		GameObject UINewItemPrefab = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/nornetro/Common/SystemPopUp"));
		UINewItemPrefab.transform.parent = this.transform;
		UINewItemPrefab.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		UINewItemPrefab.transform.localPosition = new Vector3(0,0,0);
		
		UISystemPopUp temp = UINewItemPrefab.GetComponent<UISystemPopUp>();
		temp.Content.text = ChineseConfig.LottertyVar[0];
		temp.ActionButton[0].transform.FindChild("Label").GetComponent<UILabel>().text = ChineseConfig.LottertyVar[1];
		UINewItemPrefab.GetComponent<UISystemPopUp>().ActionType = 12;
	}
	
	
	private bool EntryComicScene = false;
	
	
	/*************************  加入角色提示关卡抉择  *************************/
	private void _chechAwardPromptionStation(){
		if(FeedbackClass.CurrentStageID == 1005 && !PlayerPrefs.HasKey("GetSoldier1002" + PlayerClass.Global_UserId)){
			
			EntryComicScene = true;
			PlayerPrefs.SetInt("GetSoldier1002" + PlayerClass.Global_UserId,1);
			
			_showAwardRolePromption(1002);
			
		}else if(FeedbackClass.CurrentStageID == 1017 && !PlayerPrefs.HasKey("GetSoldier1003" + PlayerClass.Global_UserId)){
			
			EntryComicScene = true;
			PlayerPrefs.SetInt("GetSoldier1003" + PlayerClass.Global_UserId,1);
			_showAwardRolePromption(1003);
		}else{
			SettleFinished();
		}
	}
	
	/// <summary>
	/// Resets the prompt, flags it as a role award and passes the role id as text.
	/// </summary>
	private void _showAwardRolePromption(int roleID){
		SettlePromptionController.ResetCurrentPromptionAction();
		SettlePromptionController.SettleRoleShow = true;
		SettlePromptionController.SetAwardRolePromption(roleID.ToString());
	}
	
}

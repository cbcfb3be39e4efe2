/*
 * Runs the smithy's evolution panel. An equipment icon dragged from the list is dropped onto the
 * initial slot, or passed in through SetCurrentMainEvolutionEquipment. A copy of it is then placed
 * in that slot and the panel is filled with stats, the VIP-discounted gold cost, the required
 * material slots and a preview of the result. EvolutionAction checks the cost and materials and
 * opens a confirmation popup. The effect methods then animate the slot, refresh the list, show the
 * success prompt and clear the panel. Tutorial flags limit which actions are allowed while the
 * evolution tutorial runs.
 */
using UnityEngine;

public class UISmithyEvolutionController : MonoBehaviour {

	public GameObject EngulfEventButton;
	
	public Transform InitialEquipTrans;
	public UILabel InitialAtkValue;
	public UILabel InitialValueIndex;
	public UISprite InitialValueIcon;
	public UILabel InitalLevel;
	public Transform TargetEquipTrans;
	public UILabel TargetAtkValue;
	public UILabel TargetValueIndex;
	public UISprite TargetValueIcon;
	public Transform[] NeedEquipmentTransSets;
	public UILabel NeedCoinsValue;
	public UILabel NextTargetLevel;
	public UISmithyEquip CurrentEvolutionEquip;
	/// <summary>
	/// Set in Start, so other components can only reach this controller after it has started.
	/// </summary>
	public static UISmithyEvolutionController UISmithyEvolutionControllerInstant;
	/// <summary>
	/// Gold cost after the VIP discount. It is written by _updateCurrentEvolutionEquipmentDetail
	/// and read by EvolutionAction, and ResetCurrentEvolutionPanel leaves it as it is.
	/// </summary>
	int increaseCost;
	UISmithyEquip currentDragingEquip;
	GameObject currentDragObj;
	/// <summary>
	/// dragStation is true while a drag icon follows the pointer. dragSuccess records whether that
	/// icon was last seen within reach of the initial slot.
	/// </summary>
	bool dragStation;
	bool dragSuccess;
	/// <summary>
	/// Cleared by each accepted EvolutionAction press and set again 1.8 seconds later, so repeated
	/// taps in that time are ignored.
	/// </summary>
	bool eventAction=true;
	/// <summary>
	/// False when the selected recipe lacks materials; each recipe method sets it true before
	/// counting.
	/// </summary>
	bool evolutionAction=true;
	UISmithyDoor initialEquipDoor;
	/// <summary>
	/// Selects which confirmation text EvolutionAction shows; each recipe method decides it and
	/// ResetCurrentEvolutionPanel clears it.
	/// </summary>
	bool evolutionAddLevel;
	// Use this for initialization
	void Start () {
		UISmithyEvolutionControllerInstant=this;
		initialEquipDoor=InitialEquipTrans.GetComponent<UISmithyDoor>();
	}
	
	// Update is called once per frame
	void Update () {
		// Drag tracking only runs while the smithy is on station 2 and a drag started in
		// dragCurrentEvolutionEquipment is active.
		if(UISmithyController.UISmithyControllerInstant!=null){
			if(UISmithyController.UISmithyControllerInstant.CurrentSmithyStation==2){
				if(dragStation){	
					if(Input.touchCount<2){
						Vector3 temp=Camera.main.ScreenToWorldPoint(Input.mousePosition);
						// The icon is kept on z 0 and lifted 0.1 world units, the same lift
						// dragCurrentEvolutionEquipment uses when it measures drag distance.
						currentDragObj.gameObject.transform.position=new Vector3(temp.x,temp.y,0)+new Vector3(0,0.1f,0);
						_swapScaleEffection();
						// dragStation is cleared first so later frames stop moving the icon, and
						// the proximity check is rerun before _checkCurrentDrapStation destroys
						// the icon.
						if(Input.GetMouseButtonUp(0)){
							dragStation=false;
							_swapScaleEffection();
							_checkCurrentDrapStation();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Ignored during multi-touch, during the 1.8 second lockout, while the evolution effect object
	/// exists, and during the tutorial until an equipment has been dropped. The lockout starts
	/// before the checks, so a press that only shows an error also starts it.
	/// </summary>
	public void EvolutionAction(){
		if(Input.touchCount<2){
			if(eventAction)
			{
				if(tutorialEvolution || !tutorialShow)
				{
					if(effection==null)
					{
						eventAction=false;
						Invoke("_activeEventHandle",1.8f);
						if(CurrentEvolutionEquip!=null){
							if(evolutionAction){
								// The gold check compares against increaseCost, the discounted
								// price shown in NeedCoinsValue.
								if(increaseCost>PlayerClass.Global_Gold){
									// Gold is checked only when materials are sufficient; a
									// material shortage shows its own message.
									Http.ShowMsgPop(ChineseConfig.SmithyVar[18],UISmithyController.UISmithyControllerInstant.transform);
								}else{	
									// The two popups differ only in their text, chosen by
									// evolutionAddLevel, and both are opened with the same code
									// 32.
									if(!evolutionAddLevel){
										Http.ShowDoublePop(ChineseConfig.SmithyVar[8],UISmithyController.UISmithyControllerInstant.transform,32);
									}else{
										Http.ShowDoublePop(ChineseConfig.SmithyVar[22],UISmithyController.UISmithyControllerInstant.transform,32);
									}
								}
							}else{
								Http.ShowMsgPop(ChineseConfig.SmithyVar[17],UISmithyController.UISmithyControllerInstant.transform);
							}
						}else{
							Http.ShowMsgPop(ChineseConfig.SmithyVar[24],UISmithyController.UISmithyControllerInstant.transform);
						}
						if(tutorialEvolution)
						{
							UISmithyController.UISmithyControllerInstant.TutorialAncleController.gameObject.SetActive(false);
						}
					}
				}
			}
		}
	}
	
	void _activeEventHandle()
	{
		eventAction=true;
	}
	
	/// <summary>
	/// Attached to every list icon by RestCurrentEquipmentListDragEvent. A drag starts once the
	/// pointer is more than 0.1 from the icon's converted position, and only one drag icon exists
	/// at a time because dragStation blocks another.
	/// </summary>
	void dragCurrentEvolutionEquipment(GameObject pt, Vector2 positionT){
		if(Input.touchCount<2){
			Vector3 pos1=Camera.main.ScreenToWorldPoint(pt.transform.position)+new Vector3(0,0.1f,0);
			Vector3 pos2=new Vector3(positionT.x,positionT.y,0);
			if(!dragStation && Vector3.Distance(pos1,pos2)>0.1f){
				dragStation=true;
				currentDragingEquip=pt.GetComponent<UISmithyEquip>();
				// The floating icon is a fresh icon under DragPanel; the list item itself stays in
				// place.
				currentDragObj=UIGlobalEquipmentController.ShowCurrentEquipmentIcon(currentDragingEquip.EquipID,UISmithyController.UISmithyControllerInstant.DragPanel);
				currentDragObj.transform.localScale=new Vector3(1.1f,1.1f,1f);
			}
		}
	}
	
	/// <summary>
	/// Holds the evolution effect while it plays. Its presence blocks EvolutionAction, and
	/// EvolutionUpdateFunction destroys it.
	/// </summary>
	GameObject effection;
	bool effectionShow;
	public void ShowEvolutionEffection()
	{
		MusicCtrl.PlayEffect("Equipment_Upgrade");
		// Cleared here so that EvolutionEquipmentEffection runs its animation once for this
		// effect.
		effectionShow=false;
		effection=Instantiate(Resources.Load("Prefabs/nornetro/Effects/evolution_effect")) as GameObject;
		effection.transform.parent=InitialEquipTrans.transform.parent.transform;
		effection.transform.localPosition=InitialEquipTrans.transform.localPosition;
		effection.transform.localScale=Vector3.one;
		// The effect is set to action type 2 and told the target slot's position.
		effection.GetComponent<UIEngulfEffects>().ActionType=2;
		effection.GetComponent<UIEngulfEffects>().SetCurrentEffectsAction(TargetEquipTrans.transform.localPosition);
	}
	
	/// <summary>
	/// Repeated calls for the same effect are ignored by the effectionShow flag.
	/// </summary>
	public void EvolutionEquipmentEffection(){
		if(!effectionShow)
		{
			effectionShow=true;
			// Two tweens on the slot icon: scale 0.6 to 0.9 over 0.2 seconds, then after a 0.2
			// second delay back to 0.6. The 0.4 second Invoke below starts once both have
			// finished.
			TweenScale tween=CurrentEvolutionEquip.gameObject.AddComponent<TweenScale>();
			tween.from=new Vector3(0.6f,0.6f,1f);
			tween.to=new Vector3(0.9f,0.9f,1f);
			tween.duration=0.2f;
			TweenScale tween2=CurrentEvolutionEquip.gameObject.AddComponent<TweenScale>();
			tween2.from=new Vector3(0.9f,0.9f,1f);
			tween2.to=new Vector3(0.6f,0.6f,1f);
			tween2.duration=0.2f;
			tween2.delay=0.2f;
			Invoke("EvolutionUpdateFunction",0.4f);
		}
	}
	
	void EvolutionUpdateFunction(){
		if(effection!=null)
		{
			Destroy(effection.gameObject);
		}
		UISmithyEquipmentController.UISmithyEquipmentControllerInstant.UpdateCurrentEquipmentList(0);
		// The success prompt must come before ResetCurrentEvolutionPanel, because the reset sets
		// CurrentEvolutionEquip to null and the prompt reads its ID and level.
		ShowEvolutionSuccessPromption();
		ResetCurrentEvolutionPanel();
	}
	
	/// <summary>
	/// Same path as a successful drop, but with no position check and no tutorial step.
	/// </summary>
	public void SetCurrentMainEvolutionEquipment(UISmithyEquip mainEquip){
		currentDragingEquip=mainEquip;
		_setCurrentEvolutionEquipment();
	}
	
	private void _swapScaleEffection(){
		// A drop counts as on target within 0.15 world units of the initial slot; the slot's scale
		// effect shows while the icon is that close.
		if(Vector3.Distance(InitialEquipTrans.gameObject.transform.position,currentDragObj.gameObject.transform.position)<0.15f){
			initialEquipDoor.ShowScaleEffection();
			dragSuccess=true;
		}else{
			// A slot scale above 1 means the enlarged effect is showing and has to be undone.
			if(InitialEquipTrans.transform.localScale.x>1f){
				initialEquipDoor.ResetScaleEffection();
			}
			dragSuccess=false;
		}
	}
	
	private void _checkCurrentDrapStation(){
		Destroy(currentDragObj.gameObject);
		// The slot is always returned to normal scale before the drop is judged.
		if(InitialEquipTrans.transform.localScale.x>1f){
			initialEquipDoor.ResetScaleEffection();
		}
		if(dragSuccess){
			// EngulfEquipStation 0 and 1 each reject the drop with their own message and forget
			// the dragged equipment. Any other value installs it.
			if(currentDragingEquip.EngulfEquipStation==0){
				Http.ShowMsgPop(ChineseConfig.SmithyVar[16],UISmithyController.UISmithyControllerInstant.transform);
				currentDragingEquip=null;
			}else if(currentDragingEquip.EngulfEquipStation==1){
				Http.ShowMsgPop(ChineseConfig.SmithyVar[14],UISmithyController.UISmithyControllerInstant.transform);
				currentDragingEquip=null;
			}else{
				_setCurrentEvolutionEquipment();
				// In the tutorial, a good drop unlocks EvolutionAction and moves the pointer to
				// 120 units above the evolution button.
				if(tutorialShow)
				{
					tutorialEvolution=true;
					UISmithyController.UISmithyControllerInstant.Shield[3].gameObject.SetActive(false);
					UISmithyController.UISmithyControllerInstant.TutorialAncleController.transform.parent=EngulfEventButton.transform.parent;
					UISmithyController.UISmithyControllerInstant.TutorialAncleController.transform.localEulerAngles=Vector3.zero;
					UISmithyController.UISmithyControllerInstant.TutorialAncleController.ActiveCurrentTypeAncle(0,string.Empty);
					UISmithyController.UISmithyControllerInstant.TutorialAncleController.transform.localPosition=EngulfEventButton.transform.localPosition+new Vector3(0,120,0);
				}
			}
		}
	}
	
	/// <summary>
	/// tutorialShow is set when the drag tutorial starts. tutorialEvolution is set once an
	/// equipment has been dropped during it. Both are cleared by ShowNextTutorial.
	/// </summary>
	bool tutorialShow;
	bool tutorialEvolution;
	public void ShowNextTutorial()
	{
		UISmithyController.UISmithyControllerInstant.TutorialAncleController.gameObject.SetActive(true);
		tutorialEvolution=false;
		tutorialShow=false;
		// Stores 1 under the user ID plus "H24", kept by PlayerPrefs across sessions.
		PlayerPrefs.SetInt(PlayerClass.Global_UserId+"H24",1);
		UISmithyController.UISmithyControllerInstant.EvolutionTutorial=false;
		UISmithyController.UISmithyControllerInstant.TutorialFinalProgress();
	}
	
	public void ShowDragEquipToEngulfDoorTutorial()
	{
		// The tutorial pointer is created on first use, then shown as a drag hint between two
		// fixed panel positions.
		tutorialShow=true;
		if(UISmithyController.UISmithyControllerInstant.TutorialAncleController==null)
		{
			UISmithyController.UISmithyControllerInstant.GenerateTutorialAncle(2);
		}
		UISmithyController.UISmithyControllerInstant.TutorialAncleController.gameObject.SetActive(true);
		UISmithyController.UISmithyControllerInstant.Shield[4].gameObject.SetActive(false);
		UISmithyController.UISmithyControllerInstant.TutorialAncleController.transform.parent=UISmithyController.UISmithyControllerInstant.transform;
		UISmithyController.UISmithyControllerInstant.TutorialAncleController.transform.localEulerAngles=Vector3.zero;
		UISmithyController.UISmithyControllerInstant.TutorialAncleController.ShowDragEffection(new Vector3(190,180,0),new Vector3(-375,117,0));
	}
	
	
	//EventListener
	public void ShowEvolutionSuccessPromption(){
		GameObject temp=Instantiate(Resources.Load("Prefabs/nornetro/Enhance/StrengtheingComplete")) as GameObject;
		temp.transform.parent=UISmithyController.UISmithyControllerInstant.transform;
		temp.transform.localPosition=Vector3.zero;
		temp.transform.localScale=Vector3.one;
		// The prompt is given the current level plus one; for example, a +3 equipment is shown as
		// +4.
		int lvTempt=(int.Parse(CurrentEvolutionEquip.EquipLevel.ToString())+1);
		temp.GetComponent<UIStrengtheingComplete>().SetStrengtheingEquipInfo(CurrentEvolutionEquip.EquipID,lvTempt,false);
	}
	
	public void ResetCurrentEventLister(){
		UISmithyEquipmentController.UISmithyEquipmentControllerInstant.SetCurrentEquipmentListEvolutionStation();
	}
	
	/// <summary>
	/// Each listener's onDrag is replaced, so any earlier handler on those icons stops being
	/// called.
	/// </summary>
	public void RestCurrentEquipmentListDragEvent(){
		foreach(UIEventListener listens in UISmithyEquipmentController.UISmithyEquipmentControllerInstant.equipmentIconListens){
			listens.onDrag=dragCurrentEvolutionEquipment;
		}
	}
	
	//Reset Function
	public void ResetCurrentEvolutionPanel(){
		// Puts the panel back to its empty state, with "----" placeholders, the info blocks hidden
		// and the slot icons removed. The initial, target and recipe icons are found by the names
		// they were given when created.
		evolutionAddLevel=false;
		ResetCurrentEventLister();
		CurrentEvolutionEquip=null;
		NeedCoinsValue.text="----";
		InitalLevel.text="----";
		NextTargetLevel.text="----";
		InitialEquipTrans.transform.FindChild("SigleInfo").gameObject.SetActive(false);
		TargetEquipTrans.transform.FindChild("SigleInfo").gameObject.SetActive(false);
		if(InitialEquipTrans.transform.FindChild("EvolutionInitialEquip")){
			Destroy(InitialEquipTrans.transform.FindChild("EvolutionInitialEquip").gameObject);
		}
		if(TargetEquipTrans.transform.FindChild("EvolutionTargetEquip")){
			Destroy(TargetEquipTrans.transform.FindChild("EvolutionTargetEquip").gameObject);
		}
		TargetEquipTrans.transform.FindChild("BGFrame").gameObject.SetActive(false);
		// Each material slot is cleared by _resetCurrentMaterialSets, which skips a slot whose
		// IconBG is already showing.
		for(int i=0;i<NeedEquipmentTransSets.Length;i++){
			_resetCurrentMaterialSets(i);
		}
		initialEquipDoor.LeaderBGEmpty();	
		UISmithyController.UISmithyControllerInstant.UpdateCurrentPlayerInfo();
	}
	
	private void _setCurrentEvolutionEquipment(){
		// The previous equipment's SpecialID is passed on before the reset sets
		// CurrentEvolutionEquip to null.
		if(CurrentEvolutionEquip!=null){
			UISmithyEquipmentController.UISmithyEquipmentControllerInstant.FindLastSelectEquipment(CurrentEvolutionEquip.SpecialID);
		}
		ResetCurrentEvolutionPanel();
		GameObject equipIcon=UIGlobalEquipmentController.ShowCurrentEquipmentIcon(currentDragingEquip.EquipID,InitialEquipTrans);
		equipIcon.name="EvolutionInitialEquip";
		equipIcon.transform.localPosition=Vector3.zero;
		equipIcon.transform.localScale=new Vector3(0.6f,0.6f,1f);
		equipIcon.GetComponent<UISprite>().depth=7;//reset depth
		initialEquipDoor.LeaderBGOccupied();
		// The slot gets its own UISmithyEquip with the dragged item's values copied across, and
		// CurrentEvolutionEquip points to this copy, not to the list item.
		UISmithyEquip equip=equipIcon.AddComponent<UISmithyEquip>();
		equip.EquipID=currentDragingEquip.EquipID;
		equip.EquipLevel=currentDragingEquip.EquipLevel;
		equip.SpecialID=currentDragingEquip.SpecialID;
		equip.SmithyType=currentDragingEquip.SmithyType;
		equip.CoverIcon=currentDragingEquip.CoverIcon;
		equip.MaxIcon=currentDragingEquip.MaxIcon;
		equip.FreeIcon=currentDragingEquip.FreeIcon;
		equip.EngulfEquipStation=currentDragingEquip.EngulfEquipStation;
		CurrentEvolutionEquip=equip;
		UIAddEventLister lister=equipIcon.AddComponent<UIAddEventLister>();
		lister.ActionType="2_0";
		// FindCurrentSelectEquipment is passed the newly installed equipment's SpecialID.
		UISmithyEquipmentController.UISmithyEquipmentControllerInstant.FindCurrentSelectEquipment(CurrentEvolutionEquip.SpecialID);
		_updateCurrentEvolutionEquipmentDetail();
	}
	
	/// <summary>
	/// Type 1 and type 2 use the first and second shared property names with fixed icons. Type 3
	/// uses a cloth property name from clothID and no icon. Any other type leaves the labels as
	/// they were.
	/// </summary>
	private void _setCurrentEvolutionEquipValuePromption(int type,string clothID){
		if(type==1){
			InitialValueIndex.text=ChineseConfig.equipmentProperty[0];
			TargetValueIndex.text=ChineseConfig.equipmentProperty[0];
			InitialValueIcon.spriteName="tongyong072";
			TargetValueIcon.spriteName="tongyong072";
		}else if(type==2){
			InitialValueIndex.text=ChineseConfig.equipmentProperty[1];
			TargetValueIndex.text=ChineseConfig.equipmentProperty[1];
			InitialValueIcon.spriteName="tongyong071";
			TargetValueIcon.spriteName="tongyong071";
		}else if(type==3){
			string temp=UIGlobalEquipmentController.GetCurrentClothPropety(int.Parse(clothID));
			InitialValueIndex.text=temp;
			TargetValueIndex.text=temp;
			InitialValueIcon.spriteName=string.Empty;
			TargetValueIcon.spriteName=string.Empty;
		}
	}
	
	private void _resetCurrentMaterialSets(int index){
		if(!NeedEquipmentTransSets[index].FindChild("IconBG").gameObject.activeSelf){
			NeedEquipmentTransSets[index].FindChild("IconBG").gameObject.SetActive(true);
			NeedEquipmentTransSets[index].FindChild("Icon").gameObject.SetActive(false);
			NeedEquipmentTransSets[index].FindChild("Fill").gameObject.SetActive(false);
			NeedEquipmentTransSets[index].FindChild("MaxLevel").gameObject.SetActive(false);
			if(NeedEquipmentTransSets[index].FindChild("Icon").FindChild("EvolutionRecipe")){
				Destroy(NeedEquipmentTransSets[index].FindChild("Icon").FindChild("EvolutionRecipe").gameObject);
			}
			
			NeedEquipmentTransSets[index].FindChild("num").gameObject.SetActive(false);
		}
	}
	
	private void _updateCurrentEvolutionEquipmentDetail(){
		InitialEquipTrans.transform.FindChild("SigleInfo").gameObject.SetActive(true);
		string equipID=CurrentEvolutionEquip.EquipID.ToString();
		string equipLevel=CurrentEvolutionEquip.EquipLevel.ToString();
		InitalLevel.text="+"+equipLevel;
		StructEquipmentLevelAdded equipDetail=SysFunctionClass.GetEquipmentByIdAndLevel(equipID,equipLevel);
		EquiptmentStruct equipDetailEquip=EquipmentClass.GetCurrentEquipInfo(CurrentEvolutionEquip.EquipID);
		int valueType=equipDetailEquip.TypeId;
		// TypeId below 98 maps to type 1, 98 to type 2 and 99 to type 3. Above 99, InitialAtkValue
		// is left unchanged and the raw TypeId is passed on, which matches no branch.
		if(valueType<98){
			valueType=1;
			InitialAtkValue.text=equipDetail.added;
		}else if(valueType==98){
			valueType=2;
			InitialAtkValue.text=equipDetail.added;
		}else if(valueType==99){
			valueType=3;
			InitialAtkValue.text=equipDetail.added;
		}
		_setCurrentEvolutionEquipValuePromption(valueType,equipDetail.id);
		// Below the maximum level the cost comes from the level table, and the recipe is one spare
		// copy of the same equipment.
		if(equipDetailEquip.MaxLevel>int.Parse(equipLevel)){
			StructVIP vipDetail=PlayerFunctionClass.GetVipByLevel(PlayerClass.Global_UserVipLevel);
			float reduceRate=vipDetail.evolution_need_coins_reduce/100f;
			// The VIP reduction is a percentage and the result is rounded up; for example, price
			// 999 with reduction 50 gives ceil(499.5) = 500.
			int price_temp=Mathf.CeilToInt(int.Parse(equipDetail.price)*(1-reduceRate));
			NeedCoinsValue.text=price_temp.ToString();
			increaseCost=price_temp;
			_getSameTypeRecipe();
		}else if(equipDetailEquip.MaxLevel==int.Parse(equipLevel)){
			StructVIP vipDetail=PlayerFunctionClass.GetVipByLevel(PlayerClass.Global_UserVipLevel);
			float reduceRate=vipDetail.evolution_need_coins_reduce/100f;
			int price_temp=Mathf.CeilToInt(int.Parse(equipDetailEquip.EvolutionPrice.ToString())*(1-reduceRate));
			NeedCoinsValue.text=price_temp.ToString();
			increaseCost=price_temp;
			if(equipDetailEquip.EvolutionId>0){
				_getDifferTypeRecipe();
			}else{
				Http.ShowMsgPop(ChineseConfig.SmithyVar[30],UISmithyController.UISmithyControllerInstant.transform);
				ResetCurrentEvolutionPanel();
			}
		}
	}
	
	/// <summary>
	/// Uses only material slot 0 and needs one other copy of the same equipment ID.
	/// </summary>
	private void _getSameTypeRecipe(){
		evolutionAction=true;
		NeedEquipmentTransSets[0].FindChild("Fill").gameObject.SetActive(false);
		TargetEquipTrans.transform.FindChild("SigleInfo").gameObject.SetActive(true);
		NeedEquipmentTransSets[0].FindChild("IconBG").gameObject.SetActive(false);
		NeedEquipmentTransSets[0].FindChild("Icon").gameObject.SetActive(true);
		NeedEquipmentTransSets[0].FindChild("num").gameObject.SetActive(true);
		int equipID=CurrentEvolutionEquip.EquipID;
		int targetAmount=1;
		GameObject equipIcon=UIGlobalEquipmentController.ShowCurrentEquipmentIcon(equipID,NeedEquipmentTransSets[0].FindChild("Icon").transform);
		equipIcon.transform.localScale=Vector3.one;
		equipIcon.transform.localPosition=Vector3.zero;
		equipIcon.GetComponent<UISprite>().depth=6;//reset depth
		equipIcon.name="EvolutionRecipe";
		int currentAmount=0;
		string eID=equipID.ToString();
		string currentSID=CurrentEvolutionEquip.SpecialID.ToString();
		bool isCurrentMax=true;
		// A copy counts if it is not the equipment being evolved (a different SpecialID) and its
		// used_status is 0 or less. For example, three owned copies, one selected and one in use,
		// give 1/1.
		foreach(StructPlayerEquipmentList equip in PlayerClass.Global_EquipmentList){
			if(equip.equipment_id==eID && equip.id!=currentSID){
				if(int.Parse(PlayerFunctionClass.GetEquipmentBySid(equip.id).used_status)<=0){
					currentAmount++;
					int tempLevel=int.Parse(equip.equipment_level);
					// A counted copy at level 0 or below clears isCurrentMax. With no counted
					// copies it stays true, so evolutionAddLevel is also set.
					if(tempLevel<=0){
						isCurrentMax=false;
					}
				}
			}
		}
		//Set Evolution StationS
		if(isCurrentMax){
			evolutionAddLevel=true;
		}

		if(currentAmount<targetAmount){
			evolutionAction=false;
		}
		if(!evolutionAction){
			NeedEquipmentTransSets[0].FindChild("Fill").gameObject.SetActive(true);
		}
		// The green count uses NGUI colour markup and is followed by the required amount, for
		// example "0/1".
		string amountInfo="[00ff00]"+currentAmount.ToString()+"[-]/"+targetAmount;
		int starLevelTemp=EquipmentClass.GetCurrentEquipInfo(CurrentEvolutionEquip.EquipID).StarLevel;
		NeedEquipmentTransSets[0].FindChild("num").GetComponent<UILabel>().text=amountInfo;
		NeedEquipmentTransSets[0].FindChild("Icon").FindChild("IconBG").GetComponent<UISprite>().spriteName
				=UIGlobalEquipmentController.SetCurrentEquipBGInfo(starLevelTemp);
		// The target preview shows the same equipment one level higher.
		StructEquipmentLevelAdded equipDetail=SysFunctionClass.GetEquipmentByIdAndLevel(equipID.ToString(),(CurrentEvolutionEquip.EquipLevel+1).ToString());//CurrentEvolutionEquip.EquipLevel increase
		TargetAtkValue.text=equipDetail.added;
		GameObject equipIconOne=UIGlobalEquipmentController.ShowCurrentEquipmentIcon(CurrentEvolutionEquip.EquipID,TargetEquipTrans);
		equipIconOne.name="EvolutionTargetEquip";
		equipIconOne.transform.localScale=new Vector3(0.6f,0.6f,1f);
		equipIconOne.transform.localPosition=Vector3.zero;
		equipIconOne.GetComponent<UISprite>().depth=4;//reset depth
		NextTargetLevel.text="+"+(CurrentEvolutionEquip.EquipLevel+1).ToString();
		TargetEquipTrans.transform.FindChild("BGFrame").gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Fills one material slot per recipe entry, in order. The recipe must not have more entries
	/// than NeedEquipmentTransSets has slots.
	/// </summary>
	private void _getDifferTypeRecipe(){
		evolutionAction=true;
		TargetEquipTrans.transform.FindChild("SigleInfo").gameObject.SetActive(true);
		int index=0;
		StructEvolutionaryRecipe recipeTemp=SysFunctionClass.GetEvolutionaryRecipeByEquipmentIdAndLevel(CurrentEvolutionEquip.EquipID.ToString(),CurrentEvolutionEquip.EquipLevel.ToString());
		bool levelRestAction=true;
		foreach(StructEvolutionaryRecipeDetail recipe in recipeTemp.evolution){
			NeedEquipmentTransSets[index].FindChild("Fill").gameObject.SetActive(false);
			NeedEquipmentTransSets[index].FindChild("IconBG").gameObject.SetActive(false);
			NeedEquipmentTransSets[index].FindChild("Icon").gameObject.SetActive(true);
			NeedEquipmentTransSets[index].FindChild("num").gameObject.SetActive(true);
			bool isEnough=true;
			int id=int.Parse(recipe.mat_equip_id);
			GameObject equipIcon=UIGlobalEquipmentController.ShowCurrentEquipmentIcon(id,NeedEquipmentTransSets[index].FindChild("Icon").transform);
			equipIcon.transform.localScale=Vector3.one;
			equipIcon.transform.localPosition=Vector3.zero;
			equipIcon.GetComponent<UISprite>().depth=6;//reset depth
			equipIcon.name="EvolutionRecipe";
			int currentAmount=0;
			string currentSID=CurrentEvolutionEquip.SpecialID.ToString();
			int targetLevel=int.Parse(recipe.mat_equip_level);
			foreach(StructPlayerEquipmentList equip in PlayerClass.Global_EquipmentList){
				int currentLevel=int.Parse(equip.equipment_level);
				// Here a copy also has to be at or above the recipe's material level, besides not
				// being the selected equipment and not being in use.
				if(equip.equipment_id==recipe.mat_equip_id && equip.id!=currentSID && currentLevel>=targetLevel){
					if(int.Parse(PlayerFunctionClass.GetEquipmentBySid(equip.id).used_status)<=0){
						currentAmount++;
					}
				}
			}
			// A required level above 0 shows a level badge. Any entry without one keeps
			// evolutionAddLevel false, and an empty recipe sets it true.
			if(targetLevel>0){
				NeedEquipmentTransSets[index].FindChild("MaxLevel").gameObject.SetActive(true);
				NeedEquipmentTransSets[index].FindChild("MaxLevel").FindChild("Level").GetComponent<UILabel>().text="+"+targetLevel.ToString();
			}else{
				levelRestAction=false;
			}
			// A single short material blocks the evolution and darkens that slot with its Fill
			// overlay.
			if(currentAmount<int.Parse(recipe.mat_equip_amount)){
				evolutionAction=false;
				isEnough=false;
			}
			string amountInfo="[00ff00]"+currentAmount.ToString()+"[-]/"+recipe.mat_equip_amount;
			NeedEquipmentTransSets[index].FindChild("num").GetComponent<UILabel>().text=amountInfo;
			int starLevelTemp=EquipmentClass.GetCurrentEquipInfo(id).StarLevel;
			NeedEquipmentTransSets[index].FindChild("Icon").FindChild("IconBG").GetComponent<UISprite>().spriteName
				=UIGlobalEquipmentController.SetCurrentEquipBGInfo(starLevelTemp);
			if(!isEnough){
				NeedEquipmentTransSets[index].FindChild("Fill").gameObject.SetActive(true);
			}
			NextTargetLevel.text=string.Empty;
			index++;
		}
		if(levelRestAction){
			evolutionAddLevel=true;
		}
		// The target icon and value come from the evolution_id of the current equipment's list
		// entry, and its level label is reset to "----" because the result is a different
		// equipment.
		StructEquipmentListStruct equipTypeTemp=SysFunctionClass.GetEquipmentById(CurrentEvolutionEquip.EquipID.ToString());
		string equipIDTarget=equipTypeTemp.evolution_id;
		TargetAtkValue.text=SysFunctionClass.GetEquipmentById(equipIDTarget).property_value;
		GameObject equipIconTarget=UIGlobalEquipmentController.ShowCurrentEquipmentIcon(int.Parse(equipIDTarget),TargetEquipTrans);
		equipIconTarget.name="EvolutionTargetEquip";
		equipIconTarget.transform.localPosition=Vector3.zero;
		equipIconTarget.transform.localScale=new Vector3(0.6f,0.6f,1f);
		equipIconTarget.GetComponent<UISprite>().depth=4;//reset depth
		NextTargetLevel.text="----";
		TargetEquipTrans.transform.FindChild("BGFrame").gameObject.SetActive(true);
	}
}

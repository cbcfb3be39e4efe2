/*
 * Runs a recharge panel where an equipment item is dragged from the equipment list onto a seat and
 * charged from one of three debris pools: weapon, ring or cloth. A drag begins in
 * dragCurrentChargedEquipmentAction. Update moves the dragged copy and, on release, hands off to
 * _checkCurrentDrapStation, which may call setCurrentChargedEquip to clone the item into the seat,
 * pick its pool and redraw the experience bars. ChargeEquipmentEffection plays a pulse, and its
 * delayed ChargeUpdateFunction refreshes the pool counts, bars and list. Start must run first,
 * because it sets the static instance and the pool limit used by every gauge fill.
 */
using UnityEngine;

public class UISmithyRechargeController : MonoBehaviour {
	
	public GameObject ChargeEventAction ;
	
	public UILabel[] ChargedCurrentValue ;
	
	public UISprite[] ChargedCurrentValueSlider ;
	
	public UISprite[] ChargedCurrentSliderTag ;
	
	public UILabel[] ChargeCurrentTagTab ;
	
	
	public UISmithyDoor CurrentChargedEquipTransp ;
	
	public Transform[] CharegeDeritTrans ;
	
	public UISmithyEquip CurrentChargedEquip ;
	
	public UISprite CurrentEquipExpSprite ;
	public UISprite CurrentUsedExpSprite ;
	
	public UILabel CurrentEquipExpValue ;
	
	public bool EmptySmithySeat ;
	
	public UISprite ChargedButton ;
	
	public bool ChargedSuccess ;
	
	public UIMySpecialRotation MoFaZhen ;
	
	/// <summary>
	/// Set to this component in Start, so it stays null until Start has run.
	/// </summary>
	public static UISmithyRechargeController UISmityRechargeControllerInstant ;
	
	/// <summary>
	/// nextExp is the experience the seated item needs at its current level, and currentExp is what
	/// it holds; UpdateCurrentChargeEquipmentExpInfo refreshes both.
	/// </summary>
	private int nextExp = 0 ;
	private int currentExp = 0 ;
	
	private UISmithyEquip currentDragingEquip ;
	private GameObject currentDragObj ;
	
	/// <summary>
	/// dragStation is true while an icon copy follows the pointer; dragSuccess records whether the
	/// copy was last close enough to the seat to count as dropped on it.
	/// </summary>
	private bool dragStation ;
	private bool dragSuccess ;
	
	/// <summary>
	/// Debris count that fills a pool gauge completely, read from the captain's level data in
	/// Start.
	/// </summary>
	private float limitPool = 0 ;
	
	/// <summary>
	/// tutorialShow marks the drag step of the tutorial as shown; tutorialCharge is set once an
	/// item is seated during it, so the next charge press closes the tutorial.
	/// </summary>
	private bool tutorialShow = false ;
	private bool tutorialCharge = false ;
	
	private GameObject effection ;
	
	/// <summary>
	/// Cleared by RechargedEventAction and set again 1.8 seconds later, so further presses in that
	/// window are ignored.
	/// </summary>
	private bool actionEvent = true ;
	
	/// <summary>
	/// One flag per pool (0 weapon, 1 ring, 2 cloth); it is false when that pool holds no debris.
	/// </summary>
	private bool[] chargedDebrisStation = new bool[3] ;
	
	/// <summary>
	/// False when the selected pool is empty; a charge press then shows a message instead of the
	/// confirmation popup.
	/// </summary>
	private bool chargeAction = true ;
	
	/// <summary>
	/// Pool index derived from the seated item's type; it also picks the anchor in
	/// CharegeDeritTrans where the charge effect is placed.
	/// </summary>
	private int lastSelectType = 0 ;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void  Start ()
	{
		// All pools start as usable; UpdateCurrentChargedInfo below turns off any pool that is
		// empty.
		for (int i = 0; i < 3; i++) {
			chargedDebrisStation[i] = true ;
		}	
		
		StructUserLevelProperty userProperty = SysFunctionClass.GetCaptainPropertyByLevel(PlayerClass.Global_Level.ToString()) ;
		limitPool = float.Parse (userProperty.max_pool) ;
		
		EmptySmithySeat = true ;
		
		UISmityRechargeControllerInstant = this ;
		
		UpdateCurrentChargedInfo () ;
		
		ResetCurrentChargedPanel () ;
		
		// Applies the list's charge state again after one second, on top of the immediate call
		// made inside ResetCurrentChargedPanel.
		Invoke ("ResetCurrentEventLister", 1.0f) ;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update() {
		if(UISmithyController.UISmithyControllerInstant != null) {
		// A drag is followed only while the smithy station is 0, a drag is active and fewer than
		// two touches are down.
		if(UISmithyController.UISmithyControllerInstant.CurrentSmithyStation == 0 && dragStation && Input.touchCount < 2){
			Vector3 worldPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition) ;
			
			// The copy is pinned to z 0 and drawn 0.1 world units above the pointer.
			currentDragObj.gameObject.transform.position = new Vector3 (worldPosition.x, worldPosition.y, 0) + new Vector3 (0f, 0.1f, 0f)
																			;
			
			// Runs every frame to update dragSuccess and the seat highlight; it runs once more on
			// release, so the final position decides the drop.
			_swapScaleEffection () ;
			
			if (Input.GetMouseButtonUp (0)) {
				dragStation = false ;
				
				_swapScaleEffection () ;
				_checkCurrentDrapStation () ;
			}
		}	
		}
	}
	
	public void RechargedEventAction () {
		
		// Ignored during the press cooldown, while a charge effect still exists, or when two or
		// more touches are down.
		if (actionEvent && effection == null && Input.touchCount < 2) {
			
			actionEvent = false ;	
			
			if (CurrentChargedEquip==null) {
				Http.ShowMsgPop (ChineseConfig.SmithyVar[23],UISmithyController.UISmithyControllerInstant.transform) ;
			}
			else {
				if (!chargeAction) {
					Http.ShowMsgPop (ChineseConfig.SmithyVar[11], UISmithyController.UISmithyControllerInstant.transform) ;
				}
				else {
					// With an item seated and a non-empty pool, this method only shows a
					// confirmation popup; it does not apply the charge itself.
					Http.ShowDoublePop(ChineseConfig.SmithyVar[0],UISmithyController.UISmithyControllerInstant.transform,30) ;
				}
			}
			
			
			if (tutorialCharge) {
				tutorialCharge = false ;
				tutorialShow = false ;
				
				// After the tutorial's charge press, stores a per-user flag in PlayerPrefs and
				// hides the tutorial pointer.
				PlayerPrefs.SetInt (PlayerClass.Global_UserId + "H11", 1) ;
				UISmithyController.UISmithyControllerInstant.TutorialAncleController.gameObject.SetActive (false) ;
			}
			
			Invoke ("_activeEventAction", 1.8f) ;
		}
		
	}
	
	public void ShowCurrentChargeEffection () {
		// The effect is parented two levels above the seat and placed on the anchor of the
		// selected pool, then given the seat's local position.
		effection = (Instantiate (Resources.Load("Prefabs/nornetro/Effects/recharge"))) as GameObject;
		effection.transform.parent = CurrentChargedEquipTransp.transform.parent.parent.transform ;
		effection.transform.localPosition = CharegeDeritTrans[lastSelectType].transform.localPosition ;
		effection.transform.localScale = Vector3.one ;
		
		effection.GetComponent<UIRechargeEffects> ().SetCurrentRechargeEffections (CurrentChargedEquipTransp.transform.localPosition) ;
		
	}
	
	/// <summary>
	/// Charges the equipment effection.
	/// </summary>
	public void ChargeEquipmentEffection () {
		
		// Two scale tweens share the object. The first grows it from 0.7 to 0.9 over 0.2 s; the
		// second waits 0.2 s and shrinks it back, so the pulse ends at 0.4 s, exactly when
		// ChargeUpdateFunction runs.
		TweenScale equipmentEnlarge = CurrentChargedEquip.gameObject.AddComponent<TweenScale> () ;
		equipmentEnlarge.from = new Vector3 (0.7f, 0.7f, 1.0f) ;
		equipmentEnlarge.to = new Vector3 (0.9f, 0.9f, 1.0f) ;
		equipmentEnlarge.duration = 0.2f ;
		
		TweenScale equipmentNarrow = CurrentChargedEquip.gameObject.AddComponent<TweenScale> () ;
		equipmentNarrow.from = new Vector3 (0.9f, 0.9f, 1.0f) ;
		equipmentNarrow.to = new Vector3 (0.7f, 0.7f, 1.0f) ;
		equipmentNarrow.duration = 0.2f ;
		equipmentNarrow.delay = 0.2f ;
		
		Invoke ("ChargeUpdateFunction", 0.4f) ;
	}
	
	/// <summary>
	/// Seats an item without a drag, through the same setCurrentChargedEquip path a successful drop
	/// uses.
	/// </summary>
	public void SetCurrentMainChargeEquipment (UISmithyEquip mainEquip) {
		currentDragingEquip = mainEquip ;
		
		setCurrentChargedEquip () ;
	}
	
	/// <summary>
	/// Shows the drag equip to engulf door tutorial.
	/// </summary>
	public void ShowDragEquipToEngulfDoorTutorial () {
		tutorialShow = true ;
		
		UISmithyController.UISmithyControllerInstant.GenerateTutorialAncle (0) ;
		
		UISmithyController.UISmithyControllerInstant.Shield[4].gameObject.SetActive (false) ;
		
		UISmithyController.UISmithyControllerInstant.TutorialAncleController.transform.parent = UISmithyController.UISmithyControllerInstant.transform ;
		
		

		UISmithyController.UISmithyControllerInstant.TutorialAncleController.transform.localEulerAngles = Vector3.zero ;
		
		UISmithyController.UISmithyControllerInstant.TutorialAncleController.ShowDragEffection (new Vector3 (190.0f, 180.0f, 0),
				new Vector3 (-245.0f, -100.0f, 0.0f)) ;
	}
	
	public void RestCurrentEquipmentListDragEvent () {
		foreach (UIEventListener tempListen in UISmithyEquipmentController.UISmithyEquipmentControllerInstant.equipmentIconListens) {
			// Assignment replaces each list icon's previous drag handler instead of adding a
			// second one.
			tempListen.onDrag = dragCurrentChargedEquipmentAction ;
	   } 
	}
	
	public void ResetCurrentEventLister () {
		UISmithyEquipmentController.UISmithyEquipmentControllerInstant.SetCurrentEquipmentListChargeStation () ;
	}
	
	/// <summary>
	/// Resets the current charged panel.
	/// </summary>
	public void ResetCurrentChargedPanel () {
		
		// Puts the circle widget in its idle state: alpha 0.2, with its rotation component and
		// alpha tween disabled.
		MoFaZhen.GetComponent<UISprite> ().alpha = 0.2f ;
		MoFaZhen.enabled = false ;
		
		MoFaZhen.GetComponent<TweenAlpha> ().enabled = false ;
		
		ResetCurrentEventLister () ;
		
		EmptySmithySeat = true ;
		// The seated icon is found by the name ChargedEquip; it is destroyed and the seat
		// background is switched back to empty.
		if (CurrentChargedEquipTransp.transform.FindChild ("ChargedEquip")) {
			CurrentChargedEquipTransp.LeaderBGEmpty () ;
			GameObject.Destroy (CurrentChargedEquipTransp.transform.Find("ChargedEquip").gameObject) ;
		}
		
		CurrentChargedEquip = null ;
		CurrentEquipExpSprite.gameObject.SetActive (false) ;
		CurrentUsedExpSprite.gameObject.SetActive (false) ;
		
		CurrentEquipExpSprite.GetComponent<UIWidget> ().width = 0 ;
		CurrentEquipExpValue.text = "----" ;
		
		UpdateCurrentChargedInfo () ;
		
	}
	
	/// <summary>
	/// Updates the current charge equipment exp info.
	/// </summary>
	public void UpdateCurrentChargeEquipmentExpInfo () {
		int equipLevel = EquipmentClass.GetCurrentObtainedEquiptEnhanceDetail (CurrentChargedEquip.SpecialID).EquitLevel ;
		
		nextExp = EquipmentClass.GetCurrentEquiptEnhanceDetail (CurrentChargedEquip.EquipID, equipLevel.ToString ()).EquitProficiency ;
		currentExp = EquipmentClass.GetCurrentObtainedEquiptEnhanceDetail (CurrentChargedEquip.SpecialID).ExpValue ;
		
		// The ratio of held to needed experience sets the solid bar's width out of 230: 50 of 200
		// gives 0.25, and 230 × 0.25 = 57.5 truncates to 57.
		float expProportion = float.Parse (currentExp.ToString ()) / float.Parse (nextExp.ToString ());
		
		CurrentEquipExpSprite.gameObject.SetActive (true) ;	
		
		CurrentEquipExpSprite.GetComponent<UIWidget> ().width = (int) (230.0f * expProportion) ;
		
		CurrentEquipExpValue.text = currentExp.ToString () + "/" + nextExp.ToString () ;
		
		
		float proportion = 0.0f ;
		
		int calcValue = 0 ;
		
		// The projected bar adds the whole selected pool to the held experience and caps at
		// nextExp: with 50 held, 200 needed and 300 ring debris, calcValue becomes 200 and the bar
		// is full.
		if (lastSelectType == 0) {
			calcValue = PlayerClass.Global_Weapon_Debris + currentExp ;
			if (calcValue > nextExp) {
				calcValue = nextExp ;
				proportion = 1.0f ;
			}
			else {
				proportion = float.Parse (calcValue.ToString ()) / float.Parse (nextExp.ToString ()) ;
			}
			
		}
		else if (lastSelectType == 1) {
			calcValue = PlayerClass.Global_Ring_Debris + currentExp ;
			if (calcValue > nextExp) {
				calcValue = nextExp ;
				proportion = 1.0f ;
			}
			else {
				proportion = float.Parse (calcValue.ToString ()) / float.Parse (nextExp.ToString ()) ;
			}
		}
		else if (lastSelectType == 2) {
			calcValue = PlayerClass.Global_Cloth_Debris + currentExp ;
			if (calcValue > nextExp) {
				calcValue = nextExp ;
				proportion = 1.0f ;
			}
			else {
				proportion = float.Parse (calcValue.ToString ()) / float.Parse (nextExp.ToString ()) ;
			}
		}
		
		CurrentUsedExpSprite.gameObject.SetActive (true) ;
		
		CurrentUsedExpSprite.GetComponent<UIWidget> ().width = (int)(230.0f * proportion) ;
		
		// Overwrites the text set above, so the label shows the projected value rather than the
		// held one.
		CurrentEquipExpValue.text = calcValue.ToString () + "/" + nextExp.ToString () ;
		
		// Equal held and needed experience is treated as a maxed item. The popup must be built
		// before ResetCurrentChargedPanel, which sets CurrentChargedEquip to null.
		if (nextExp == currentExp) {
			
			ChargedSuccess = false ;
			
			ShowCharedSuccessPromption () ;
			ResetCurrentChargedPanel () ;
			currentDragingEquip = null ;
		}
		else {
			// Only ChargeUpdateFunction sets ChargedSuccess, so this message follows a charge, not
			// the simple seating of an item.
			if (ChargedSuccess) {
				ChargedSuccess = false ;
				
				Http.ShowMsgPop (ChineseConfig.SmithyVar[20],UISmithyController.UISmithyControllerInstant.transform) ;
			}
		}
		
		
	}
	
	/// <summary>
	/// Updates the current charged info.
	/// </summary>
	public void UpdateCurrentChargedInfo () {
		// Each fill is the pool's debris over limitPool, and a fill of exactly 1.0 swaps the bar
		// sprite. _setNormalCurrentType re-enables the pool first, so only a count of 0 leaves it
		// disabled.
		ChargedCurrentValue[0].text = PlayerClass.Global_Weapon_Debris.ToString () ;
		ChargedCurrentValueSlider[0].fillAmount = (float.Parse (PlayerClass.Global_Weapon_Debris.ToString ())/limitPool) ;
		_setNormalCurrentType (0) ;
		
		if (PlayerClass.Global_Weapon_Debris == 0) {
			chargedDebrisStation[0] = false ;	
		}
		else {
			if (ChargedCurrentValueSlider[0].fillAmount == 1.0f) {
				ChargedCurrentValueSlider[0].spriteName = "qianghua048" ;
			}
		}
		
		ChargedCurrentValue[1].text = PlayerClass.Global_Ring_Debris.ToString () ;
		ChargedCurrentValueSlider[1].fillAmount = (float.Parse (PlayerClass.Global_Ring_Debris.ToString ())/limitPool) ;
		_setNormalCurrentType (1) ;
		
		if (PlayerClass.Global_Ring_Debris == 0) {
			chargedDebrisStation[1] = false ;
		}
		else {
			if (ChargedCurrentValueSlider[1].fillAmount == 1.0f) {
				ChargedCurrentValueSlider[1].spriteName = "qianghua048" ;
			}
		}
		
		ChargedCurrentValue[2].text = PlayerClass.Global_Cloth_Debris.ToString () ;
		ChargedCurrentValueSlider[2].fillAmount = (float.Parse (PlayerClass.Global_Cloth_Debris.ToString ())/limitPool) ;
		_setNormalCurrentType (2) ;
		
		if (PlayerClass.Global_Cloth_Debris == 0) {
			chargedDebrisStation[2] = false ;
		}
		else {
			if (ChargedCurrentValueSlider[2].fillAmount == 1.0f) {
				ChargedCurrentValueSlider[2].spriteName = "qianghua048" ;
			}
		}
	}
	
	/// <summary>
	/// Charges the update function.
	/// </summary>
	private void ChargeUpdateFunction () {
		
		// Removes the effect, whose existence blocks RechargedEventAction.
		if (effection != null) {
			GameObject.Destroy (effection.gameObject) ;
		}
		// Set before the experience refresh, so that refresh shows the charge message once and
		// clears the flag.
		ChargedSuccess = true ;
		
		UpdateCurrentChargedInfo () ;
		UpdateCurrentChargeEquipmentExpInfo () ;
		
		UISmithyEquipmentController.UISmithyEquipmentControllerInstant.UpdateCurrentEquipmentList (0) ; 
		
		UISmithyEquipmentController.UISmithyEquipmentControllerInstant.SetCurrentEquipmentListChargeStation () ;
		
		// During the charge tutorial this refresh also calls the tutorial's final step.
		if (UISmithyController.UISmithyControllerInstant.ChargeTutorial) {
			UISmithyController.UISmithyControllerInstant.TutorialFinalProgress () ;	
		}
	}
	
	/// <summary>
	/// Shows the chared success promption.
	/// </summary>
	private void ShowCharedSuccessPromption () {
		GameObject promption = (Instantiate(Resources.Load("Prefabs/nornetro/PromptionCenter/PromptionPop"))) as GameObject;
		promption.transform.parent = UISmithyController.UISmithyControllerInstant.transform ;
		promption.transform.localPosition = Vector3.zero ;
		promption.transform.localScale = Vector3.one ;
		
		EquiptmentStruct equipment = EquipmentClass.GetCurrentEquipInfo (CurrentChargedEquip.EquipID) ;
		StructEquipmentLevelAdded enhanceinfo = SysFunctionClass.GetEquipmentByIdAndLevel (CurrentChargedEquip.EquipID.ToString(),CurrentChargedEquip.EquipLevel.ToString()) ;
		
		
		string percentagePostfix = string.Empty ;
		
		int currentStationType = UIGlobalEquipmentController.GetCurrentEquipmentType (CurrentChargedEquip.EquipID) ;
		
		// Types 1 and 2 take a suffix from ChineseConfig.MaxValue; type 3 and any other type leave
		// it empty.
		if(currentStationType == 1){
			
			percentagePostfix = ChineseConfig.MaxValue[2] ;
			
		}else if(currentStationType == 2){
			
			percentagePostfix = ChineseConfig.MaxValue[3] ;
			
		}else if(currentStationType == 3){
			
		}
		
		string currentEquipBG = UIGlobalEquipmentController.SetCurrentEquipBGInfo (equipment.StarLevel) ;
		
		promption.GetComponent<UIPromptionPopController> ().SetMaxPromption (percentagePostfix, enhanceinfo.added, currentEquipBG,
				equipment.Name, equipment.StarLevel,
				CurrentChargedEquip.EquipID, currentStationType, CurrentChargedEquip.SpecialID) ;
	
	}
	
	/// <summary>
	/// Drags the current charged equipment action.
	/// </summary>
	private void dragCurrentChargedEquipmentAction (GameObject pt, Vector2 positionT) {
		if(Input.touchCount < 2){
		// The icon position goes through ScreenToWorldPoint and is raised 0.1. A drag starts only
		// if none is active and positionT is more than 0.1 units from that point.
		Vector3 currentEquipTransform = Camera.main.ScreenToWorldPoint (pt.transform.position) + new Vector3 (0f, 0.1f, 0f);

		if (!dragStation && Vector3.Distance(currentEquipTransform, new Vector3 (positionT.x, positionT.y, 0)) > 0.1f) {
			dragStation = true ;
			
			currentDragingEquip = pt.GetComponent<UISmithyEquip>() ;
			
			currentDragObj = UIGlobalEquipmentController.ShowCurrentEquipmentIcon (currentDragingEquip.EquipID, UISmithyController.UISmithyControllerInstant.DragPanel) ;
			
			currentDragObj.transform.localScale = new Vector3(1.1f, 1.1f, 1f) ;
		}
		}
		
	}
	
	
	/// <summary>
	/// Swaps the scale effection.
	/// </summary>
	private void _swapScaleEffection () {
		// A drop counts only within 0.15 world units of the seat; moving out of that range undoes
		// an enlarged seat scale.
		if (Vector3.Distance(CurrentChargedEquipTransp.gameObject.transform.position, currentDragObj.gameObject.transform.position) < 0.15f) {
			
			CurrentChargedEquipTransp.ShowScaleEffection () ;
			dragSuccess = true ;
		}
		else {
			if (CurrentChargedEquipTransp.transform.localScale.x > 1.0f)
			CurrentChargedEquipTransp.ResetScaleEffection () ;
			dragSuccess = false ;
		}
	}
	
	/// <summary>
	/// Check the current drap station.
	/// </summary>
	private void _checkCurrentDrapStation () {
		
		// The dragged copy is destroyed on every release, whether the drop is accepted or not.
		GameObject.Destroy (currentDragObj.gameObject) ;
		
		if (CurrentChargedEquipTransp.transform.localScale.x > 1.0f)
			CurrentChargedEquipTransp.ResetScaleEffection () ;
		
		// EngulfEquipStation 0 and 1 reject the drop with a message. Only 2 seats the item, and an
		// item at MaxLevel also needs an EvolutionId above 0.
		if (dragSuccess) {
			if(currentDragingEquip.EngulfEquipStation == 0) {
				Http.ShowMsgPop (ChineseConfig.SmithyVar[10],UISmithyController.UISmithyControllerInstant.transform) ;
				currentDragingEquip = null ;
			}
			else if(currentDragingEquip.EngulfEquipStation == 1){
				Http.ShowMsgPop (ChineseConfig.SmithyVar[14],UISmithyController.UISmithyControllerInstant.transform) ;
				currentDragingEquip = null ;
			}
			
			// Can Engulfing
			else if(currentDragingEquip.EngulfEquipStation == 2) {
				
				EquiptmentStruct targetEquip = EquipmentClass.GetCurrentEquipInfo (currentDragingEquip.EquipID) ;
				
				if(targetEquip.MaxLevel == currentDragingEquip.EquipLevel){
					
					if(targetEquip.EvolutionId > 0){
						_setCurrentChargingEquipment () ;
					}
					else{
						Http.ShowMsgPop (ChineseConfig.SmithyVar[28],UISmithyController.UISmithyControllerInstant.transform) ;
					}
				}
				else{
					_setCurrentChargingEquipment () ;
				}
				
			}
		}
	}
	
	/// <summary>
	/// Sets the current charging equipment.
	/// </summary>
	private void _setCurrentChargingEquipment () {
		
		setCurrentChargedEquip () ;
		//  Tutorial
			if (tutorialShow) {
				tutorialCharge = true ;
				
				UISmithyController.UISmithyControllerInstant.Shield[3].gameObject.SetActive (false) ;
				
				UISmithyController.UISmithyControllerInstant.TutorialAncleController.transform.parent = ChargeEventAction.transform.parent ;
				
				UISmithyController.UISmithyControllerInstant.TutorialAncleController.transform.localEulerAngles = Vector3.zero ;		
				
				UISmithyController.UISmithyControllerInstant.TutorialAncleController.ActiveCurrentTypeAncle (0, string.Empty) ;
				
				UISmithyController.UISmithyControllerInstant.TutorialAncleController.transform.localPosition = ChargeEventAction.transform.localPosition
																								+ new Vector3 (0f, 120f, 0f) ;
			}
	}
	
	/// <summary>
	/// Sets the current charged equip.
	/// </summary>
	private void setCurrentChargedEquip () {
		
		MoFaZhen.enabled = true ;
		MoFaZhen.GetComponent<TweenAlpha> ().enabled = true ;
		
		// The previously seated item is passed to FindLastSelectEquipment before the seat is
		// replaced.
		if (CurrentChargedEquip != null) {
			UISmithyEquipmentController.UISmithyEquipmentControllerInstant.FindLastSelectEquipment (CurrentChargedEquip.SpecialID) ;
		}
		
		
		if (CurrentChargedEquipTransp.transform.FindChild ("ChargedEquip")) {
			CurrentChargedEquipTransp.LeaderBGEmpty () ;
			GameObject.Destroy (CurrentChargedEquipTransp.transform.Find("ChargedEquip").gameObject) ;
		}
		
		EmptySmithySeat = false ;
		
		// The seat gets a new icon at 0.7 scale, which matches the range of
		// ChargeEquipmentEffection's tweens. It is named ChargedEquip so the resets can find it.
		GameObject chargedEquip = UIGlobalEquipmentController.ShowCurrentEquipmentIcon (currentDragingEquip.EquipID, CurrentChargedEquipTransp.transform) ;
		chargedEquip.name = "ChargedEquip" ;
		chargedEquip.transform.localPosition = Vector3.zero ;
		chargedEquip.transform.localScale = new Vector3 (0.7f, 0.7f, 1.0f) ;
		chargedEquip.GetComponent<UISprite> ().depth = 4 ;
		
		CurrentChargedEquipTransp.LeaderBGOccupied () ;
		
		
		// The copied fields let the seated icon stand in for the list entry; later steps read them
		// through CurrentChargedEquip.
		UISmithyEquip currentEquip = chargedEquip.AddComponent<UISmithyEquip> () ;
		currentEquip.EquipID = currentDragingEquip.EquipID ;
		currentEquip.EquipLevel = currentDragingEquip.EquipLevel ;
		currentEquip.SpecialID = currentDragingEquip.SpecialID ;
		
		currentEquip.SmithyType = currentDragingEquip.SmithyType ;
		currentEquip.CoverIcon = currentDragingEquip.CoverIcon ;
		currentEquip.MaxIcon = currentDragingEquip.MaxIcon ;
		currentEquip.FreeIcon = currentDragingEquip.FreeIcon ;
		
		currentEquip.EngulfEquipStation = currentDragingEquip.EngulfEquipStation ;
		
		CurrentChargedEquip = currentEquip ;
		
		UIAddEventLister addEvent = chargedEquip.AddComponent<UIAddEventLister> () ;
		addEvent.ActionType = "0_0" ;
		
		// Order matters: the pool flags are refreshed first, then the type picks lastSelectType,
		// and only then are the experience bars drawn, because they read that index.
		UpdateCurrentChargedInfo () ;
		UISmithyEquipmentController.UISmithyEquipmentControllerInstant.FindCurrentSelectEquipment (CurrentChargedEquip.SpecialID) ;
		
		int type = EquipmentClass.GetCurrentEquipInfo (CurrentChargedEquip.EquipID).TypeId ;
		
		_getCurrentChargeEquipType (type) ;
		
		UpdateCurrentChargeEquipmentExpInfo () ;
		
	}
	
	/// <summary>
	/// Gets the current charge equip type.
	/// </summary>
	/// <param name="type">Type.</param>
	private void _getCurrentChargeEquipType (int type) {
		// Types below 98 use the weapon pool, 98 the ring pool and 99 the cloth pool; a type above
		// 99 keeps the previous lastSelectType.
		if (type < 98) {
			lastSelectType = 0 ;	
		}
		else if (type == 98) {
			lastSelectType = 1 ;
		}
		else if (type == 99) {
			lastSelectType = 2 ;
		}
		
		setCurrentChargeTypeSelect (lastSelectType) ;
		
	}
	
	/// <summary>
	/// Sets the type of the normal current.
	/// </summary>
	/// <param name="index">Index.</param>
	private void _setNormalCurrentType (int index) {
		// Marks the pool usable, hides its tag and restores the default label color.
		chargedDebrisStation[index] = true ;
		if (ChargedCurrentSliderTag[index].gameObject.activeSelf) {
			ChargedCurrentSliderTag[index].gameObject.SetActive (false) ;
		}
		
		ChargeCurrentTagTab[index].color = new Color (243f/255f, 228f/255f, 193f/255f) ;
		
	}
	
	/// <summary>
	/// Sets the type of the current charge tag.
	/// </summary>
	/// <param name="index">Index.</param>
	private void _setCurrentChargeTypeForbid (int index) {
		
		
		if (! ChargedCurrentSliderTag[index].gameObject.activeSelf) {
			ChargedCurrentSliderTag[index].gameObject.SetActive (true) ;
		}
		
		ChargedCurrentSliderTag[index].spriteName = "qianghua050" ;
		ChargeCurrentTagTab[index].color = new Color (1.0f, 0f, 0f) ;
		
		
		
	}
	
	/// <summary>
	/// Sets the current type of the charge type select.
	/// </summary>
	/// <param name="index">Index.</param>
	private void setCurrentChargeTypeSelect (int index) {
		// Highlights the chosen pool; if that pool is empty, it switches the tag to the forbidden
		// look and blocks charging.
		if (! ChargedCurrentSliderTag[index].gameObject.activeSelf) {
			ChargedCurrentSliderTag[index].gameObject.SetActive (true) ;
		}
		
			ChargedCurrentSliderTag[index].spriteName = "qianghua051" ;
			ChargeCurrentTagTab[index].color = new Color (9.0f/255.0f, 255.0f/255.0f, 17.0f/255.0f) ;
			
		if (!chargedDebrisStation [index]) {
			chargeAction = false ;
			_setCurrentChargeTypeForbid (index) ;
			
			_setChargedButton () ;
		}
		else {
			chargeAction = true ;
			_setChargedButton () ;
		}
	}
	
	private void _setChargedButton () {
	}
	
	/// <summary>
	/// Actives the event action.
	/// </summary>
	private void _activeEventAction () {
		// Runs 1.8 seconds after an accepted press in RechargedEventAction, which ends the
		// cooldown.
		actionEvent = true ;
	}
	
	
	
}

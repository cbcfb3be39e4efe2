/*
 * Runs the smithy screen. Three tabs switch between the recharge, engulf and evolution panels,
 * each run by its own controller reached through a static instance, and currency labels show the
 * player's totals. On load it either steps the player through a tutorial sequence tracked by
 * per-user PlayerPrefs keys, or opens the station another screen asked for and hands it
 * UIClass.CurrentSmithyEquip. While a tutorial is shown, tutorialShow records which station it
 * targets and only that station can be opened. Many steps run through Invoke delays, so the other
 * panels are used a fraction of a second after Awake.
 */
using UnityEngine;

public class UISmithyController : MonoBehaviour {
	
	bool eventAction=true;
	float mainBranchEvent=0.5f;
	public UISprite[] MainBranch;
	public GameObject[] MainBranchFrame;
	UISprite currentBranchSprite;
	GameObject CurrentBranchPanel;
	public UILabel RedDimondNum;
	public UILabel BlueDimondNum;
	public UILabel CoinsValue;
	public UISprite[] MainBranchLabel;
	public int CurrentSmithyStation;
    public Transform DragPanel;
	public GameObject Loading;
	public UIEventListener[] EventHandle;
	public UITutorialAncle TutorialAncleController;
    public static UISmithyController UISmithyControllerInstant;
	public GameObject RingButton;
	public GameObject RingTempleButton;
	public bool EngulfTutorial;
	public bool EvolutionTutorial;
	public bool ChargeTutorial;
	public GameObject[] Shield;
	public GameObject CloseButton;
	/// <summary>
	/// There is one flag per station. SetCurrentTutorialPosition and GenerateTutorialAncle leave at
	/// most one set, and all false means no station is locked.
	/// </summary>
	bool[] tutorialShow=new bool[3];
	bool tutorialFinished;
	/// <summary>
	/// holdOnTime delays the first station switch and loadingTime delays the follow-up, so a switch
	/// at 0.2 s runs before its tutorial or equipment step at 0.5 s.
	/// </summary>
	float loadingTime=0.5f;
	float holdOnTime=0.2f;
	
	// Use this for initialization
	void Awake () {
        UISmithyControllerInstant=this;
		UpdateCurrentPlayerInfo();
		tutorialFinished=false;
        for(int i=0;i<3;i++){
            tutorialShow[i]=false;
			EventHandle[i].onClick=EventHandleAction;
        }
        currentBranchSprite=MainBranch[0];
		CurrentBranchPanel=MainBranchFrame[0];
		CurrentSmithyStation=0;
		ActiveLoading();
		// The first of these keys not yet saved for this user picks the tutorial step. When all
		// are saved, the recharge list only gets its drag events after 0.2 s.
		if(UIClass.SmithyEntryMiddle==false){
			if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H10")){
				Invoke ("_addListerToRecharege",holdOnTime);
                ChargeTutorial=true;
				// H10 is saved as soon as the first tutorial starts, so that tutorial is shown
				// once per user on this device.
				PlayerPrefs.SetInt(PlayerClass.Global_UserId+"H10",1);
				UITutorialController.ShowCurrentTutorial("Smithy1",gameObject);
			}else if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H11")){
				Invoke ("_addListerToRecharege",holdOnTime);
				ChargeTutorial=true;
				Invoke ("_showChargeDragAction",loadingTime);
			}else if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H21")){
				// This step only points at the engulf tab; clicking the tab runs EngulfAction,
				// which saves H21 and starts the next tutorial.
				SetCurrentTutorialPosition(1);
			}else if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H22")){
				for(int i=0;i<Shield.Length;i++){
					Shield[i].gameObject.SetActive(true);
				}
				EngulfTutorial=true;
                // When this runs, tutorialShow is all false, so EngulfAction may switch; H21 is
                // already saved, so no tutorial starts there.
                Invoke ("EngulfAction",holdOnTime);
                Invoke ("_showEngulfDragAction",loadingTime);						
            }else if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H23")){
				DropEvolutionTutorial();
			}else if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H24")){
				for(int i=0;i<Shield.Length;i++){
					Shield[i].gameObject.SetActive(true);
				}
				EvolutionTutorial=true;
				Invoke ("IncreaseAction",holdOnTime);
				Invoke("_showEvolutionDragAction",loadingTime);
			}else{
				Invoke ("_addListerToRecharege",holdOnTime);
			}
		}else{
			// The entry request is used up here, so the next load starts normally.
			UIClass.SmithyEntryMiddle=false;
			if(UIClass.SmithyEntryMiddleType==0){
				// Station 0 is already current, so only the loading overlay is shown before the
				// equipment is set.
				ActiveLoading();
				Invoke ("_setCurrentRechargeMainEquip",loadingTime);
			}else if(UIClass.SmithyEntryMiddleType==1){
                Invoke ("EngulfAction",holdOnTime);
				Invoke ("_setCurrentEngulfMainEquip",loadingTime);
			}else if(UIClass.SmithyEntryMiddleType==2){
                Invoke ("IncreaseAction",holdOnTime);
				Invoke ("_setCurrentEvolutionMainEquip",loadingTime);
			}
		}
	}
	
	void EventHandleAction(GameObject pt){
		if(eventAction){
			eventAction=false;
			// Tab clicks are ignored for half a second after one is handled.
			Invoke("_activeEventAction",mainBranchEvent);
			// Buttons are matched by GameObject name, so a renamed button no longer switches tabs.
			switch(pt.gameObject.name){
			case "RechargeButton":
				RechargeAction();
				break;
			case "TunshiButton":
				EngulfAction();
				break;
			case "IncreaseButton":
				IncreaseAction();
				break;
			}
		}
	}
    public void CloseAction(){
		// While a tutorial pointer exists, leaving is blocked until TutorialFinalProgress sets
		// tutorialFinished.
		if(TutorialAncleController==null||tutorialFinished){
			// All static instances are cleared before the map scene loads, so no code reaches a
			// destroyed panel through them.
			UISmithyControllerInstant=null;
        	UISmithyEngulfController.UISmithyEngulfControllerInstant=null;
        	UISmithyRechargeController.UISmityRechargeControllerInstant=null;
        	UISmithyEvolutionController.UISmithyEvolutionControllerInstant=null;
			UISmithyEquipmentController.UISmithyEquipmentControllerInstant=null;
 			UIClass.NextSceneName="Mainmap2D-iphone";
			Application.LoadLevelAsync(UIClass.NextSceneName);
		}
	}
	public void RechargeAction(){
		if(CurrentSmithyStation!=0){
            // A tab opens if its own tutorial is showing or no tutorial is, so during a tutorial
            // only the station it points at can be chosen.
            if(tutorialShow[0]||
				(!tutorialShow[0]&&!tutorialShow[1]&&!tutorialShow[2])){
				ActiveLoading();
				CurrentSmithyStation=0;
				_showCurrentMainBranch(0);
	        	// Each station lights its own label and sets the other two labels to their plain
	        	// sprites.
	        	MainBranchLabel[0].spriteName="qianghua043";
	        	MainBranchLabel[1].spriteName="qianghua059";
	        	MainBranchLabel[2].spriteName="qianghua058";
			}
		}
	}
	public void EngulfAction(){
		if(CurrentSmithyStation!=1){
            if(tutorialShow[1]||
				(!tutorialShow[0]&&!tutorialShow[1]&&!tutorialShow[2])){
				ActiveLoading();
				CurrentSmithyStation=1;
				_showCurrentMainBranch(1);
				MainBranchLabel[0].spriteName="qianghua060";
	        	MainBranchLabel[1].spriteName="qianghua044";
	        	MainBranchLabel[2].spriteName="qianghua058";
				// The first visit to this station saves H21 and starts the "Smithy3" tutorial.
				// TutorialAncleController is hidden here if it exists.
				if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H21")){
					EngulfTutorial=true;
					if(TutorialAncleController!=null){
						TutorialAncleController.gameObject.SetActive(false);
					}
					PlayerPrefs.SetInt(PlayerClass.Global_UserId+"H21",1);
				    UITutorialController.ShowCurrentTutorial("Smithy3",gameObject);
				}
			}
		}
	}
	public void IncreaseAction(){
		if(CurrentSmithyStation!=2){
            if(tutorialShow[2]||
				(!tutorialShow[0]&&!tutorialShow[1]&&!tutorialShow[2])){
				ActiveLoading();
				CurrentSmithyStation=2;
				_showCurrentMainBranch(2);
				MainBranchLabel[0].spriteName="qianghua060";
	        	MainBranchLabel[1].spriteName="qianghua059";
	        	MainBranchLabel[2].spriteName="qianghua045";
				// This follows the same first-visit pattern as EngulfAction, using the H23 key and
				// the "Smithy2" tutorial.
				if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H23")){
					EvolutionTutorial=true;
					if(TutorialAncleController!=null){
						TutorialAncleController.gameObject.SetActive(false);
					}
					PlayerPrefs.SetInt(PlayerClass.Global_UserId+"H23",1);
					UITutorialController.ShowCurrentTutorial("Smithy2",gameObject);
				}
			}
		}
	}
	
	public void TutorialFinalProgress(){
		tutorialFinished=true;
		// Moves the pointer 120 units below the close button to lead the player out;
		// TutorialAncleController must exist when this is called.
		TutorialAncleController.gameObject.SetActive(true);
		TutorialAncleController.transform.parent=CloseButton.transform.parent;
		TutorialAncleController.ActiveCurrentTypeAncle(1,string.Empty);
		TutorialAncleController.transform.localPosition=CloseButton.transform.localPosition-new Vector3(0,120,0);
	}
	
	public void DropEvolutionTutorial(){
		SetCurrentTutorialPosition(2);
	}
	
	public void ExitCurrentTutorial(){
		TutorialAncleController.ExitTutorialAncle();
		for(int i=0;i<Shield.Length;i++){
			Shield[i].gameObject.SetActive(false);
		}
		// Clearing every flag unlocks all three stations; tutorialFinished is left unchanged.
		for(int i=0;i<tutorialShow.Length;i++){
			tutorialShow[i]=false;
		}
	}
	
	public void GenerateTutorialAncle(int index){
		// Each call creates a new pointer under this transform and replaces the stored reference.
		TutorialAncleController=UIGlobalEquipmentController.GenerateTutorialAncle(transform).
			GetComponent<UITutorialAncle>();
		for(int i=0;i<Shield.Length;i++){
			Shield[i].gameObject.SetActive(true);
		}
		tutorialShow[index]=true;
		for(int i=0;i<3;i++){
			if(i!=index){
				tutorialShow[i]=false;
			}
		}
	}
	
	public void SetCurrentTutorialPosition(int index){
		if(TutorialAncleController==null){
            // An existing pointer is reused and moved instead. It is placed under the tab button's
            // parent, turned 90 degrees and set 120 units to the right of the button.
            TutorialAncleController=UIGlobalEquipmentController.GenerateTutorialAncle(EventHandle[index].transform.parent.transform).
				GetComponent<UITutorialAncle>();
		}
		for(int i=0;i<Shield.Length;i++){
			Shield[i].gameObject.SetActive(true);
		}
		tutorialShow[index]=true;
		TutorialAncleController.transform.parent=EventHandle[index].transform.parent.transform;
		TutorialAncleController.ActiveCurrentTypeAncle(1,string.Empty);
		TutorialAncleController.transform.localEulerAngles=new Vector3(0,0,90);
		TutorialAncleController.transform.localPosition=EventHandle[index].transform.localPosition+new Vector3(120,0,0);
		for(int i=0;i<3;i++){
			if(i!=index){
				tutorialShow[i]=false;
			}
		}
	}
	
	public void UpdateCurrentPlayerInfo(){
		RedDimondNum.text=PlayerClass.Global_RedCoins.ToString();
        BlueDimondNum.text=PlayerClass.Global_WhiteCoins.ToString();
        CoinsValue.text=PlayerClass.Global_Gold.ToString();
	}
	
	public void ActiveLoading(){
		Loading.gameObject.SetActive(true);
		// Each call schedules its own hide 0.5 s later; earlier schedules are not cancelled.
		Invoke ("_disactiveLoading",loadingTime);
	}
	
	
	void _addListerToRecharege(){
		UISmithyRechargeController.UISmityRechargeControllerInstant.RestCurrentEquipmentListDragEvent();
	}
	
	void _setCurrentRechargeMainEquip(){
		UISmithyRechargeController.UISmityRechargeControllerInstant.SetCurrentMainChargeEquipment(UIClass.CurrentSmithyEquip);
	}
	void _setCurrentEngulfMainEquip(){
		UISmithyEngulfController.UISmithyEngulfControllerInstant.SetCurrentMainEngulfEquipment(UIClass.CurrentSmithyEquip);
	}
	void _setCurrentEvolutionMainEquip(){
		UISmithyEvolutionController.UISmithyEvolutionControllerInstant.SetCurrentMainEvolutionEquipment(UIClass.CurrentSmithyEquip);
	}
	
	void _showEvolutionDragAction(){
		UISmithyEvolutionController.UISmithyEvolutionControllerInstant.
			ShowDragEquipToEngulfDoorTutorial();
	}
	
	void _showEngulfDragAction(){
		UISmithyEngulfController.UISmithyEngulfControllerInstant.
			ShowDragEquipToEngulfDoorTutorial();
	}
	
	void _showChargeDragAction(){
		UISmithyRechargeController.UISmityRechargeControllerInstant.
			ShowDragEquipToEngulfDoorTutorial();
	}
	
	void _disactiveLoading(){
		Loading.gameObject.SetActive(false);
	}
	void _showCurrentMainBranch(int index){
		// An already active frame means the station is already shown, so nothing is reset.
		if(!MainBranchFrame[index].gameObject.activeSelf){
			if(CurrentBranchPanel!=null){
				CurrentBranchPanel.gameObject.SetActive(false);
			}
			CurrentBranchPanel=MainBranchFrame[index];
			MainBranchFrame[index].gameObject.SetActive(true);
			if(currentBranchSprite!=null){
	        	// The old tab returns to the plain sprite at depth 4, and the new one is drawn
	        	// above it at depth 5.
	        	currentBranchSprite.spriteName="qianghua042";
	        	currentBranchSprite.depth=4;
        	}
	        currentBranchSprite=MainBranch[index];
	        currentBranchSprite.spriteName="qianghua041";
	        currentBranchSprite.depth=5;
        	// The equipment list is refreshed with argument 1 before the chosen panel is reset.
        	UISmithyEquipmentController.UISmithyEquipmentControllerInstant.UpdateCurrentEquipmentList(1);
	        switch(index){
			case 0:
				UISmithyRechargeController.UISmityRechargeControllerInstant.ResetCurrentChargedPanel();
				break;
			case 1:
				UISmithyEngulfController.UISmithyEngulfControllerInstant.
					ResetCurrentEngulfPanel();
				break;
			case 2:
				UISmithyEvolutionController.UISmithyEvolutionControllerInstant.
					ResetCurrentEvolutionPanel();
				break;
			default:
				break;
				
			}
		}
	}
	
	void _activeEventAction(){
		eventAction=true;
	}
}

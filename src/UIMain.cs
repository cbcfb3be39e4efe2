/*
 * Drives the main map screen: mail and task badges, clickable islands that open another scene,
 * spawn a popup or zoom into a field, and a swiped strip of tower entries. Most transitions are
 * chained through tween finish callbacks named as strings: a ball rotation ends in CMFunction, the
 * cloud slide-out ends in LeftBack and RightBack, and the cover fade ends in setCover or
 * TowerCoverOver, which then Invoke a delayed teardown. landObj carries the clicked island across
 * that chain, and towerState carries the focused tower index between setup, swiping, the map
 * sprites and the exit animation. Colliders on fields, towers and the back button are switched off
 * when a transition or drag starts and back on when it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//////////////////////////////////////////////////////////////////////////////////
//// mainmap
//////////////////////////////////////////////////////////////////////////////////
public class UIMain : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so it points to the most recently awakened instance.
	/// </summary>
	public static UIMain instance=null;

	private float screenWidth;
	private float screenHeight;
	/// <summary>
	/// Island GameObjects collected by init; animation, resetAnimation, TowerAnimation and T2Main
	/// walk this list to shrink or restore every island.
	/// </summary>
	private ArrayList modeIslands;
	
	/// <summary>
	/// Static, so it survives scene loads; Awake resets it to 0. islandClick ignores clicks while
	/// it is 1, and destoryField and TowerBackToMain set it back to 0.
	/// </summary>
	public static int currentMode;
	public UIField uiField;
	
	public GameObject userInfo;
	public GameObject shopInfo;
	public GameObject cover;

	/// <summary>
	/// Each transform listed here is scaled by 1.3 in Start unless the screen width is exactly one
	/// of two values.
	/// </summary>
	public Transform[] needBigUI;
	private bool isBig=false;

	public GameObject mailMsg;
	public GameObject missionMsg;
	public GameObject leftCloud;
	public GameObject rightCloud;
	/// <summary>
	/// Island that started the current transition; RightBack reads its name after the clouds have
	/// moved out to choose between opening a field and opening the tower strip.
	/// </summary>
	GameObject landObj;
	public GameObject tempShow;

	public Transform towerParent;
	/// <summary>
	/// Index into SysConfigClass.Global_DuplicateList of the tower in focus; loaded by
	/// GetNowTowerState, changed by TowerParentMove, and used for placement in TowerInit and
	/// TowerBackAnime and for sprites in TowerUI_Refresh.
	/// </summary>
	public int towerState=0;
	/// <summary>
	/// Rebuilt by TowerInit with one tower per list entry in list order, so index i matches
	/// Global_DuplicateList[i] and towerState.
	/// </summary>
	public GameObject[] allTower;
	public UISprite towerHead;
	public UISprite towerSide;
	public UISprite towerlab;
	public GameObject bottomRight;
	public GameObject backButton;

	/// <summary>
	/// Resets the static mode and sets the singleton before Start, so a mode left over from an
	/// earlier scene does not carry into this one.
	/// </summary>
	private void Awake () {
		currentMode = 0;
		instance=this;
	}
	
	/// <summary>
	/// Badges and islands are set up first, MainTowerInit reads the saved tower state and sets the
	/// tower sprites, and only then is the boss popup queued. The boss check indexes missionInfo by
	/// BossMissionID minus a fixed offset and requires its first star value to be positive.
	/// </summary>
	void Start () {
		if(Screen.width!=1024 && Screen.width!=2048){
			foreach(Transform ts in needBigUI){
				ts.localScale=Vector3.one*1.3f;
			}
		}
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		ReFreshMail();
		ReFreshTask();
		init();
		MainTowerInit();
		if(UIClass.BossMissionID!=0 && transform.GetComponent<InitMian2D>().missionInfo[UIClass.BossMissionID-1001].star[0]>0){
			StartCoroutine("addBossMission");
		}
	}
	/// <summary>
	/// True from the first drag event of a swipe until TowerMouseUp; while set, Update watches for
	/// the mouse release that ends the swipe.
	/// </summary>
	private bool isLister=false;
	void Update(){
		if(isLister && Input.GetMouseButtonUp(0)){
			TowerMouseUp();
		}
	}
	/// <summary>
	/// Clears BossMissionID before adding the popup, so the condition in Start is false on later
	/// loads; yielding a GameObject only resumes the coroutine on the next frame.
	/// </summary>
	IEnumerator addBossMission(){//挑战boss界面
		UIClass.BossMissionID=0;
		GameObject mis=NGUITools.AddChild(gameObject,Resources.Load("Prefabs/nornetro/PromptionCenter/BossShareController") as GameObject);
		yield return mis;
	}

	/// <summary>
	/// Shows the badge only for a positive count, with the number as text up to 99 and a fixed
	/// label above that, e.g. 5 shows "5" and 150 shows the fixed text; zero or less hides it. The
	/// sound plays on every call with a positive count.
	/// </summary>
	public void ReFreshMail(){
		if(PlayerClass.Global_MailNum>0){
			MusicCtrl.PlayEffect("Mail");
			mailMsg.SetActive(true);
			UILabel msgLabel=mailMsg.GetComponent<UILabel>();
			if(PlayerClass.Global_MailNum>99){
				msgLabel.text="N+";
			}else{
				msgLabel.text=PlayerClass.Global_MailNum.ToString();
			}
		}else{
			mailMsg.SetActive(false);
		}
	}
	/// <summary>
	/// Same badge logic as ReFreshMail, driven by the task count and the mission badge.
	/// </summary>
	public void ReFreshTask(){
		if(PlayerClass.Global_TaskNum>0){
			MusicCtrl.PlayEffect("Mail");
			missionMsg.SetActive(true);
			UILabel msgLabel=missionMsg.GetComponent<UILabel>();
			if(PlayerClass.Global_TaskNum>99){
				msgLabel.text="N+";
			}else{
				msgLabel.text=PlayerClass.Global_TaskNum.ToString();
			}
		}else{
			missionMsg.SetActive(false);
		}
	}

	/// <summary>
	/// Walks every transform under the "islands" object (GetComponentsInChildren without
	/// includeInactive skips inactive ones) and keeps those whose name contains "island", apart
	/// from the parent itself. Each kept island gets an IslandClass whose fieldNumber comes from
	/// LevelDesign by its numeric suffix, plus a click listener.
	/// </summary>
	private void init(){
		modeIslands=new ArrayList();
		Transform islandParent=getIslandParent();
		int serialNumber=0;
		foreach(Transform island in islandParent.GetComponentsInChildren<Transform>()){
			if(island.name=="islands"){
				continue;
			}
			if(!island.name.Contains("island")){
				continue;
			}
			IslandClass islandInfo=island.gameObject.AddComponent<IslandClass>();
			// islandSerialNumber parses the name's suffix, so "island3" reads entry 2 of the list;
			// a name without a numeric suffix makes int.Parse throw.
			islandInfo.fieldNumber=(int)LevelDesign.sharedDesign.getIsland_fieldNumber()[islandSerialNumber(island)-1];
			UIEventListener uiEvent=island.gameObject.AddComponent<UIEventListener>();
			uiEvent.onClick=islandClick;
			modeIslands.Add(island.gameObject);
			serialNumber++;
		}
		// With fewer than seven islands collected, the seventh child of the parent is added
		// directly, and its fieldNumber comes from uiField.currentNumber instead of the
		// LevelDesign list.
		if(modeIslands.Count<7){
			GameObject landObject=islandParent.GetChild(6).gameObject;
			IslandClass islandInfo=landObject.AddComponent<IslandClass>();
			islandInfo.fieldNumber=uiField.currentNumber;
			UIEventListener uiEvent=landObject.AddComponent<UIEventListener>();
			uiEvent.onClick=islandClick;
			modeIslands.Add(landObject);
		}
	}

	/// <summary>
	/// A fieldNumber of 0 marks a mode island, handled by name; any other value marks a field
	/// island that zooms in through Move2ChuangGuan. The "open" sound plays for every click that
	/// passes the currentMode check, locked prompts included.
	/// </summary>
	public void islandClick(GameObject sender){
		if(currentMode==1){
			return;
		}
		if(sender.GetComponent<IslandClass>().fieldNumber==0){
			if(sender.name=="island3"){
				// Each mode island is gated by a different entry of the open-level table: index 1
				// here, 2 for island4, 0 for island5; below that level a ChineseConfig.FieldShowCN
				// prompt is shown instead.
				if(PlayerClass.Global_Level>=PlayerClass.Global_Config_Model_Open_Level_Inc[1]){
					UIClass.willShowMission=new int[]{-1,-1};
					UIClass.NextSceneName="Arena-iphone";	
					UIClass.LoadArenaData=true;
					UIClass.BackToMeNum="Mainmap2D-iphone";
					Application.LoadLevel("Arena-iphone");
				}else{
					string tips=ChineseConfig.FieldShowCN[3];
					Http.ShowPromptionPop(tips,transform,28);
				}
			}
			if (sender.name=="island4"){
				if(PlayerClass.Global_Level>=PlayerClass.Global_Config_Model_Open_Level_Inc[2]){
					UIClass.willShowMission=new int[]{-1,-1};
					UIClass.NextSceneName="Robbot-iphone";	
					UIClass.BackToMeNum="Mainmap2D-iphone";
					Application.LoadLevel("Robbot-iphone");
				}else{
					string tips=ChineseConfig.FieldShowCN[4];
					Http.ShowPromptionPop(tips,transform,28);
				}
			}
			if(sender.name=="island5"){
				if(PlayerClass.Global_Level>=PlayerClass.Global_Config_Model_Open_Level_Inc[0]){
					// Spawns the prefab as a child of this object at zero local position and unit
					// scale, without leaving the scene.
					GameObject GoldMountain=Instantiate(Resources.Load("Prefabs/nornetro/GoldMountain/GoldMountain")) as GameObject;
					GoldMountain.transform.parent=transform;   
					GoldMountain.transform.localScale=Vector3.one;
					GoldMountain.transform.localPosition=Vector3.zero;
					UIClass.willShowMission=new int[]{-1,-1};
				}else{
					string tips=ChineseConfig.FieldShowCN[5];
					Http.ShowPromptionPop(tips,transform,28);
				}
			}
			if(sender.name=="island6"){
				// Tower entry: the rotation below finishes in CMFunction, which moves the clouds
				// out; RightBack then sees landObj named island6 and builds the tower strip.
				landObj=sender;
				UIMainButtons.instance.btn_back.GetComponent<BoxCollider>().enabled=true;
				uiField.allMainField[6].GetComponent<BoxCollider>().enabled=false;
				UIMainButtons.instance.HideUI();
				gameObject.SendMessage("CanMoveOff");
				TweenRotation tRotation;
				tRotation=uiField.uiBall.GetComponent<TweenRotation>();
				if(tRotation)  Destroy(tRotation);
				// Any running rotation tween is destroyed first so two tweens don't drive the same
				// rotation. The inner ball turns by two thirds of the outer angle: 60 for uiBall,
				// 40 for ball.
				tRotation=uiField.uiBall.AddComponent<TweenRotation>();
				tRotation.from=uiField.uiBall.transform.rotation.eulerAngles;
				tRotation.to=Vector3.forward*60;
				tRotation.duration=0.3f;
				tRotation.eventReceiver=gameObject;
				tRotation.callWhenFinished="CMFunction";
				
				tRotation=uiField.ball.GetComponent<TweenRotation>();
				if(tRotation) Destroy(tRotation);
				tRotation=uiField.ball.AddComponent<TweenRotation>();
				tRotation.from=uiField.ball.transform.rotation.eulerAngles;
				tRotation.to=Vector3.forward*60/1.5f;
				tRotation.duration=0.3f;
			}
			if(sender.name=="island1"||sender.name=="island2"){
				string tips=ChineseConfig.FieldShowCN[10];
				Http.ShowPromptionPop(tips,transform,28);
			}
		}else{
			// Field island path: same UI lockdown as the tower entry, then Move2ChuangGuan, whose
			// callback chain reaches RightBack with landObj set to this island.
			Debug.LogError("island click");
			UIMainButtons.instance.btn_back.GetComponent<BoxCollider>().enabled=true;
			uiField.allMainField[6].GetComponent<BoxCollider>().enabled=false;
			UIMainButtons.instance.HideUI();
			landObj=sender;
			Move2ChuangGuan();
		}
		MusicCtrl.PlayEffect("open");
	}

	/// <summary>
	/// Slides both clouds 2000 units sideways over 0.3 s; each tween's finish callback, LeftBack or
	/// RightBack, brings its own cloud back.
	/// </summary>
	private void CloudMoveOut(GameObject sender){
		TweenPosition tPosition = leftCloud.GetComponent<TweenPosition> ();
		if (tPosition)NGUITools.Destroy (tPosition);
		tPosition = leftCloud.gameObject.AddComponent<TweenPosition> ();
		tPosition.from = Vector3.zero;
		tPosition.to = Vector3.left * 2000;
		tPosition.eventReceiver = gameObject;
		tPosition.callWhenFinished = "LeftBack";
		tPosition.duration = 0.3f;

		tPosition = rightCloud.GetComponent<TweenPosition> ();
		if (tPosition)NGUITools.Destroy (tPosition);
		tPosition = rightCloud.gameObject.AddComponent<TweenPosition> ();
		tPosition.from = Vector3.zero;
		tPosition.to = Vector3.right * 2000;
		tPosition.eventReceiver = gameObject;
		tPosition.callWhenFinished = "RightBack";
		tPosition.duration = 0.3f;
	}

	/// <summary>
	/// Runs once the right cloud is off screen: builds the field view for island7 or the tower
	/// strip for island6, while any other landObj name only gets the cloud return. The panel depth
	/// goes to 2 and the widget depth to 50 before the cloud slides back.
	/// </summary>
	private void RightBack (){
		if(landObj.name =="island7"){
			showField(landObj);
			animation(landObj.transform);
		}else if(landObj.name=="island6"){
			TowerAnimation();
			TowerInit();
		}
		rightCloud.transform.parent.GetComponent<UIPanel>().depth=2;
		rightCloud.transform.GetComponent<UIWidget>().depth=50;
		TweenPosition tPosition = rightCloud.GetComponent<TweenPosition> ();
		if (tPosition)NGUITools.Destroy (tPosition);
		tPosition = rightCloud.gameObject.AddComponent<TweenPosition> ();
		tPosition.from = Vector3.right * 2000;
		tPosition.to = Vector3.zero;
		tPosition.duration = 0.3f;
	}
	/// <summary>
	/// Counterpart of RightBack for the left cloud, with the same depth change; it builds nothing.
	/// </summary>
	private void LeftBack(){
		leftCloud.transform.GetComponent<UIWidget>().depth=50;
		leftCloud.transform.parent.GetComponent<UIPanel>().depth=2;
		TweenPosition tPosition = leftCloud.GetComponent<TweenPosition> ();
		if (tPosition)NGUITools.Destroy (tPosition);
		tPosition = leftCloud.gameObject.AddComponent<TweenPosition> ();
		tPosition.from = Vector3.left * 2000;
		tPosition.to = Vector3.zero;
		tPosition.duration = 0.3f;
	}
	
	/// <summary>
	/// Returns the first descendant named "islands", or null when there is none, in which case init
	/// fails on the null reference.
	/// </summary>
	private Transform getIslandParent(){
		Transform islandParent=null;
		foreach(Transform islandP in transform.GetComponentsInChildren<Transform>()){
			if(islandP.name=="islands"){
				islandParent=islandP;
				break;
			}
		}
		return islandParent;
	}
	/// <summary>
	/// Takes everything after the first six characters, the length of "island", as an integer:
	/// "island12" gives 12.
	/// </summary>
	private int islandSerialNumber(Transform island){
		
		string islandName=island.name;
		
		int number=int.Parse(islandName.Substring(6));
		Debug.Log("number : "+number);
		return number;
	}

	/// <summary>
	/// Replaces the inspector reference with the UIField on this object, then passes it the field
	/// names and positions from LevelDesign and the clicked island before calling its init.
	/// </summary>
	public void showField(GameObject currentField){
		uiField=gameObject.GetComponent<UIField>();
		uiField.fieldNames=LevelDesign.sharedDesign.getFieldName();
		uiField.fieldPositions=LevelDesign.sharedDesign.getFieldPosition();
		uiField.currentField=currentField;
		uiField.init();
	}

	/// <summary>
	/// Activates the cover's children and fades the cover in over 0.75 s; hideCover or TowerBack
	/// fade it out again.
	/// </summary>
	public void showCover(){
		NGUITools.SetActiveChildren(cover,true);
		TweenAlpha alpha=cover.AddComponent<TweenAlpha>();
		alpha.from=0;
		alpha.to=1;
		alpha.duration=0.75f;
		alpha.Play();
	}
	/// <summary>
	/// Finds the cover by name instead of using the field; when the fade finishes the tween calls
	/// setCover.
	/// </summary>
	public void hideCover(){
		GameObject com=GameObject.Find("cover");
		TweenAlpha alpha=com.AddComponent<TweenAlpha>();
		alpha.from=1;
		alpha.to=0;
		alpha.duration=0.75f;
		alpha.Play();
		alpha.callWhenFinished="setCover";
		alpha.eventReceiver=gameObject;
	}
	/// <summary>
	/// After the fade, hides the cover's children, regrows the islands, and waits another 0.75 s
	/// before destoryField tears the field down.
	/// </summary>
	public void setCover(){
		NGUITools.SetActiveChildren(cover,false);
		resetAnimation();
		Invoke("destoryField",0.75f);
	}
	/// <summary>
	/// Ends the field view: returns to mode 0, restores the buttons, re-enables the collider on
	/// every main field, and sends CanMoveOn, the counterpart of the CanMoveOff sent on entry.
	/// </summary>
	private void destoryField(){
		currentMode=0;
		uiField.destoryField();
		UIMainButtons.instance.ShowUI();
		UIMainButtons.instance.BtnAddFunction();
		foreach(GameObject chapter in uiField.allMainField){
			chapter.GetComponent<BoxCollider>().enabled=true;
		}
		uiField.LandMoveFunction();
		gameObject.SendMessage("CanMoveOn");
	}

	/// <summary>
	/// LandSize is disabled on each island first. Field islands (non-zero fieldNumber) are set to
	/// 0.8 scale and hidden at once, while mode islands tween from 1 down to 0.8 in 0.3 s.
	/// </summary>
	public void animation(Transform currentTs){
		foreach(GameObject cell in modeIslands){
			LandSize landSize=cell.GetComponent<LandSize>();
			if(landSize){
				landSize.enabled=false;
			}
			IslandClass islandInfo=cell.GetComponent<IslandClass>();
			if(islandInfo.fieldNumber!=0){
				cell.transform.localScale=Vector3.one*0.8f;
				NGUITools.SetActive(cell,false);
			}else{
				TweenScale tScale=cell.GetComponent<TweenScale>();
				if(tScale){
					NGUITools.Destroy(tScale);
				}
				tScale=cell.AddComponent<TweenScale>();
				tScale.from=Vector3.one;
				tScale.to=Vector3.one*0.8f;
				tScale.duration=0.3f;
			}
		}
	}
	
	/// <summary>
	/// Reverses animation: field islands return at full scale, except island7 sitting directly
	/// under "islands", which gets 1.2; mode islands tween from 0.8 back to 1. Land7Pic runs once
	/// per field island.
	/// </summary>
	private void resetAnimation(){
		foreach(GameObject cell in modeIslands){
			IslandClass islandInfo=cell.GetComponent<IslandClass>();
			if(islandInfo.fieldNumber!=0){
				cell.transform.localScale=Vector3.one;
				if(cell.name=="island7"&&cell.transform.parent.name=="islands"){
					cell.transform.localScale=Vector3.one*1.2f;
				}
				NGUITools.SetActive(cell,true);
				uiField.Land7Pic();
				Debug.LogError(cell.name);
			}else{
				TweenScale tScale=cell.GetComponent<TweenScale>();
				if(tScale){
					NGUITools.Destroy(tScale);
				}
				tScale=cell.AddComponent<TweenScale>();
				tScale.from=Vector3.one*0.8f;
				tScale.to=Vector3.one;
				tScale.duration=0.3f;
			}
		}
	}
	//————————————————————————————————
	//	王者之塔
	//————————————————————————————————
	//	Main	-----------------------
	private void TowerAnimation(){
		// Same shrink as animation, but keyed by name: only island6 is hidden at once, and every
		// other island, field or mode, tweens down to 0.8.
		foreach(GameObject cell in modeIslands){
			LandSize landSize=cell.GetComponent<LandSize>();
			if(landSize){
				landSize.enabled=false;
			}
			IslandClass islandInfo=cell.GetComponent<IslandClass>();
			if(cell.name=="island6"){
				cell.transform.localScale=Vector3.one*0.8f;
				NGUITools.SetActive(cell,false);
			}else{
				TweenScale tScale=cell.GetComponent<TweenScale>();
				if(tScale){
					NGUITools.Destroy(tScale);
				}
				tScale=cell.AddComponent<TweenScale>();
				tScale.from=Vector3.one;
				tScale.to=Vector3.one*0.8f;
				tScale.duration=0.3f;
			}
		}
	}

	/// <summary>
	/// Stores stamina, the current time and the user panel's outTime in UIClass, records which
	/// mission page to reopen, and loads the bag scene asynchronously.
	/// </summary>
	private void OpenBag(){
		int outTime=GameObject.Find("UIPanelUser").GetComponent<UIUserinfo>().outTime;
		UIClass.energyNum=PlayerClass.Global_Stamina;
		UIClass.outMainTime=Time.time;
		UIClass.energyTime=outTime;
		GameObject grid=GameObject.Find("PageLiest");
		if(grid){
			// With the page grid present, entry 0 is the current field number minus one and entry
			// 1 is the grid's negated x offset divided by a fixed constant and rounded; without it
			// both entries are -1.
			UIClass.willShowMission[0]=uiField.currentNumber-1;
			UIClass.willShowMission[1]=Mathf.RoundToInt(-grid.transform.localPosition.x/2732);
			Debug.LogError(UIClass.willShowMission[0]);
			Debug.LogError(UIClass.willShowMission[1]);
		}else{
			UIClass.willShowMission=new int[]{-1,-1};
		}
		UIClass.BackToMeNum="Mainmap2D-iphone";
		UIClass.NextSceneName="Bag-iphone";
		Application.LoadLevelAsync("Bag-iphone");
	}

	/// <summary>
	/// Same pair of rotations as the tower entry, but to 90 degrees for uiBall and 60 for ball; the
	/// finish callback again goes to CMFunction.
	/// </summary>
	private void Move2ChuangGuan(){
		gameObject.SendMessage("CanMoveOff");
		TweenRotation tRotation;
		tRotation=uiField.uiBall.GetComponent<TweenRotation>();
		if(tRotation)  Destroy(tRotation);
		tRotation=uiField.uiBall.AddComponent<TweenRotation>();
		tRotation.from=uiField.uiBall.transform.rotation.eulerAngles;
		tRotation.to=Vector3.forward*90;
		tRotation.duration=0.3f;
		tRotation.eventReceiver=gameObject;
		tRotation.callWhenFinished="CMFunction";
		
		tRotation=uiField.ball.GetComponent<TweenRotation>();
		if(tRotation) Destroy(tRotation);
		tRotation=uiField.ball.AddComponent<TweenRotation>();
		tRotation.from=uiField.ball.transform.rotation.eulerAngles;
		tRotation.to=Vector3.forward*90/1.5f;
		tRotation.duration=0.3f;
	}
	/// <summary>
	/// Tween callback that links the finished rotation to the cloud slide-out.
	/// </summary>
	private void CMFunction(){
		CloudMoveOut(landObj);
	}

	//	Tower	---------------------
	void MainTowerInit(){
		// Runs before TowerUI_Refresh, which reads the list entry at towerState.
		GetNowTowerState();
		TowerUI_Refresh();
	}
	/// <summary>
	/// Chooses three sprite names by the duplicate_type of the focused entry; type "4" also hides
	/// towerSide, and a type outside "1" to "4" leaves the array entries null and assigns those.
	/// </summary>
	void TowerUI_Refresh(){
		string[] spriteName=new string[3];
		switch(SysConfigClass.Global_DuplicateList[towerState].duplicate_type){
			case "1":	spriteName=new string[3]{"01-2","01-2-1","yongshizhita008"};	break;
			case "2":	spriteName=new string[3]{"01-3","01-3-1","yongshizhita009"};	break;
			case "3":	spriteName=new string[3]{"01-4","01-4-1","yongshizhita010"};	break;
			case "4":	spriteName=new string[3]{"01-5","01-4-1","yongshizhita011"};	towerSide.gameObject.SetActive(false);	break;
		}
		towerHead.spriteName=spriteName[0];
		towerSide.spriteName=spriteName[1];
		towerlab.spriteName=spriteName[2];
	}

	/// <summary>
	/// Builds one tower per list entry under towerParent. The parent is shifted left by towerState
	/// widths and the focused tower placed right by the same amount, so the two offsets cancel.
	/// Example with towerState 2: tower 0 starts at -2 widths, tower 1 at -1 and tower 3 at 3, all
	/// 40 units lower and offset by main field 5; each slides to i widths, so tower 1 ends one
	/// width left of the focused tower and tower 3 one width right.
	/// </summary>
	void TowerInit(){
		showCover();
		// Destroy is deferred to the end of the frame, so the old towers still exist while the new
		// ones are added.
		ClearChindren(towerParent);
		UIMainButtons.instance.btn_back.GetComponent<BoxCollider>().enabled=true;
		allTower=new GameObject[SysConfigClass.Global_DuplicateList.Count];
		towerParent.transform.localPosition=new Vector3(towerState*-UIField.RightX,0,0);
		for(int i=0;i<SysConfigClass.Global_DuplicateList.Count;i++){
			GameObject tower=NGUITools.AddChild(towerParent.gameObject,Resources.Load("Prefabs/Mainmap2D/Tower/Tower") as GameObject);
			tower.transform.localScale=new Vector3(1.2f,1.2f,1);
			allTower[i]=tower;
			TowerInfo tInfo=tower.GetComponent<TowerInfo>();
			uiField.allMainField[5].GetComponent<BoxCollider>().enabled=false;
			Vector3 pos;
			if(i==towerState){
				pos=new Vector3(towerState*UIField.RightX,0,0);
				tower.transform.localPosition=pos;
				tower.GetComponent<TowerInfo>().TowerAnime(true,0.3f);
			}else{
				if(i<towerState){
					pos=new Vector3((i-2)*UIField.RightX,-40,0)+uiField.allMainField[5].transform.localPosition;
				}else{
					pos=new Vector3((i)*UIField.RightX,-40,0)+uiField.allMainField[5].transform.localPosition;
				}
				tower.transform.localPosition=pos;
				tInfo.SideTowerAnime(tower,new Vector3((UIField.RightX)*i,0,0),0.3f);
			}
			tInfo.TowerInfoGet(SysConfigClass.Global_DuplicateList[i]);
		}

	}

	/// <summary>
	/// A release counts as a fast swipe when it comes less than 2 seconds after the first drag
	/// event and the pointer moved more than a tenth of a tower width horizontally. The fast path
	/// steps one tower in the swipe direction, and the slow path snaps to the nearest tower. The
	/// sentinels are reset afterwards.
	/// </summary>
	void TowerMouseUp(){
		finalTime=Time.time;
		finalPos=Input.mousePosition;
		if(finalTime-firstTime<2 && Mathf.Abs(finalPos.x-firstPos.x)>UIField.RightX/10){
			TowerParentMove(true);
		}else{
			TowerParentMove();
		}
		firstTime=-1;
		finalTime=-1;
		finalPos=Vector3.forward;
		firstPos=Vector3.forward;
		isLister=false;
	}

	/// <summary>
	/// Chooses the target x and towerState, re-enables the colliders switched off for the drag, and
	/// tweens the strip there in 0.3 s. Example with a width of 1000, four towers and x = -1300: a
	/// slow release snaps to -1000 (state 1), a fast left swipe goes to -2000 (state 2) and a fast
	/// right swipe to 0 (state 0). Mathf.Round sends exact halves to the even integer.
	/// </summary>
	void TowerParentMove(bool isFast=false){
		Vector3 towerPos=Vector3.forward;
		// Past either end the strip snaps to the nearest end: left of -(Count-1)*RightX goes to the
		// last tower, right of 0 goes to the first.
		if(towerParent.transform.localPosition.x<(SysConfigClass.Global_DuplicateList.Count-1)*-UIField.RightX){
			towerPos=new Vector3((SysConfigClass.Global_DuplicateList.Count-1)*-UIField.RightX,0,0);
			towerState=SysConfigClass.Global_DuplicateList.Count-1;
		}else if(towerParent.transform.localPosition.x>0){
			towerPos=Vector3.zero;
			towerState=0;
		}else if(isFast){
			// firstPos.x above finalPos.x means the pointer moved left, which advances to the next
			// tower; a step past the last tower is clamped to it.
			if(firstPos.x-finalPos.x>0){
				if(towerParent.transform.localPosition.x-UIField.RightX<-UIField.RightX*(SysConfigClass.Global_DuplicateList.Count-1)){
					towerPos=new Vector3(-UIField.RightX*(SysConfigClass.Global_DuplicateList.Count-1),0,0);
					towerState=SysConfigClass.Global_DuplicateList.Count-1;
				}else{
					towerPos=new Vector3(-UIField.RightX*(Mathf.Round((towerParent.transform.localPosition.x)/-UIField.RightX)+1),0,0);
                    towerState= Mathf.RoundToInt(towerParent.transform.localPosition.x/-UIField.RightX)+1;
				}
			}else{
				// A step right that would pass x = 0 is clamped to the first tower.
				if(towerParent.transform.localPosition.x+UIField.RightX>0){
					towerPos=Vector3.zero;
					towerState=0;
				}else{
					towerPos=new Vector3(-UIField.RightX*(Mathf.Round((towerParent.transform.localPosition.x)/-UIField.RightX)-1),0,0);
                    towerState= Mathf.RoundToInt(towerParent.transform.localPosition.x/-UIField.RightX)-1;
				}
			}
		}else{
			towerPos=new Vector3(-UIField.RightX*Mathf.Round((towerParent.transform.localPosition.x)/-UIField.RightX),0,0);
            towerState= Mathf.RoundToInt(towerParent.transform.localPosition.x/-UIField.RightX);
		}
		foreach(GameObject cell in allTower){
			foreach(BoxCollider box in cell.GetComponentsInChildren<BoxCollider>()){
				box.enabled=true;
			}
		}
		backButton.GetComponent<BoxCollider>().enabled=true;
		TweenPosition tPosition=towerParent.GetComponent<TweenPosition>();
		if(tPosition){
			Destroy(tPosition);
		}
		tPosition=towerParent.gameObject.AddComponent<TweenPosition>();
		tPosition.duration=0.3f;
		tPosition.from=towerParent.localPosition;
		tPosition.to=towerPos;
	}
	//	first
	private Vector3 firstPos=Vector3.forward;
	/// <summary>
	/// Start and end samples of a swipe; Vector3.forward and -1 mark that no swipe is in progress,
	/// and TowerMouseUp restores them.
	/// </summary>
	private Vector3 finalPos=Vector3.forward;
	private float firstTime=-1;
	private float finalTime=-1;
	/// <summary>
	/// Drag handler for the strip. The first call of a swipe records the start and disables every
	/// tower collider and the back button; each call then moves the strip by the horizontal offset
	/// only. A second touch ends the swipe at once.
	/// </summary>
	public void TowerMouseMove(GameObject obj,Vector2 offset){
		if(Input.touchCount>1){
			TowerMouseUp();
			return;
		}
		if(!isLister){
			isLister=true;
			firstPos=Input.mousePosition;
			firstTime=Time.time;
			foreach(GameObject cell in allTower){
				foreach(BoxCollider box in cell.GetComponentsInChildren<BoxCollider>()){
					box.enabled=false;
				}
			}
			backButton.GetComponent<BoxCollider>().enabled=false;
		}
		towerParent.transform.localPosition+=new Vector3(offset.x,0,0);
	}
	/// <summary>
	/// Leaves the tower strip: disables the pressed object's collider, stops auto-sizing on each
	/// tower, removes click listeners from the strip and from the cover's first child, and keeps
	/// obj in backButton so TowerBack can destroy it once the clouds close.
	/// </summary>
	public void TowerBackToMain(GameObject obj){
		obj.GetComponent<BoxCollider>().enabled=false;
		foreach(Transform cell in towerParent.GetComponentsInChildren<Transform>()){
			TowerInfo childTowerInfo=cell.GetComponent<TowerInfo>();
			if(childTowerInfo){
				childTowerInfo.CloseAutoSize();
			}
			NGUITools.Destroy(cell.GetComponent<UIEventListener>());
		}
		NGUITools.Destroy(cover.transform.GetChild(0).GetComponent<UIEventListener>());
		currentMode=0;
		backButton=obj;
		CloudMoveOpen();
	}
	/// <summary>
	/// Destroys every descendant of ts but not ts itself, since GetComponentsInChildren also
	/// returns the root's own Transform.
	/// </summary>
	private void ClearChindren(Transform ts){
		foreach(Transform childTs in ts.GetComponentsInChildren<Transform>()){
			if(childTs!=ts){
				Destroy(childTs.gameObject);
			}
		}
	}

	/// <summary>
	/// The saved value, keyed by user id, is a duplicate_type, not an index; towerState becomes the
	/// index of the first entry with that type. Example: saved 3 with types "1","2","3" gives 2.
	/// With no key or no match, the first entry's type is saved and towerState is 0. int.Parse
	/// throws if a type is not an integer.
	/// </summary>
	private void GetNowTowerState(){
		bool isHaved=false;
		if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId+"TowerState")){
			PlayerPrefs.SetInt(PlayerClass.Global_UserId+"TowerState",int.Parse(SysConfigClass.Global_DuplicateList[0].duplicate_type));
			towerState=0;
		}else{
			for(int i=0;i<SysConfigClass.Global_DuplicateList.Count;i++){
				if(PlayerPrefs.GetInt(PlayerClass.Global_UserId+"TowerState")==int.Parse(SysConfigClass.Global_DuplicateList[i].duplicate_type)){
					isHaved=true;
					towerState=i;
					break;
				}
			}
			if(!isHaved){
				towerState=0;
				PlayerPrefs.SetInt(PlayerClass.Global_UserId+"TowerState",int.Parse(SysConfigClass.Global_DuplicateList[0].duplicate_type));
			}
		}
		
	}
	//	back	-----------------------
	private void CloudMoveOpen(){
		// Slides both clouds out over 0.5 s; only the left tween has a callback, CloudMoveClose,
		// which brings both back.
		TweenPosition tPosition = instance.leftCloud.GetComponent<TweenPosition> ();
		if (tPosition)NGUITools.Destroy (tPosition);
		tPosition = leftCloud.gameObject.AddComponent<TweenPosition> ();
		tPosition.from = Vector3.zero;
		tPosition.to = Vector3.left * 2000;
		tPosition.eventReceiver = gameObject;
		tPosition.callWhenFinished = "CloudMoveClose";
		tPosition.duration = 0.5f;
		
		tPosition = rightCloud.GetComponent<TweenPosition> ();
		if (tPosition)NGUITools.Destroy (tPosition);
		tPosition = instance.rightCloud.gameObject.AddComponent<TweenPosition> ();
		tPosition.from = Vector3.zero;
		tPosition.to = Vector3.right * 2000;
		tPosition.duration = 0.5f;
	}
	/// <summary>
	/// Lowers the panel and widget depths to 0 and 11, down from the values RightBack raised,
	/// slides both clouds back, and starts TowerBack without waiting for that slide to end.
	/// </summary>
	private void CloudMoveClose (){
		leftCloud.transform.parent.GetComponent<UIPanel>().depth=0;
		leftCloud.transform.GetComponent<UIWidget>().depth=11;
		TweenPosition tPosition = leftCloud.GetComponent<TweenPosition> ();
		if (tPosition)NGUITools.Destroy (tPosition);
		tPosition = leftCloud.gameObject.AddComponent<TweenPosition> ();
		tPosition.from = Vector3.left * 2000;
		tPosition.to = Vector3.zero;
		tPosition.duration = 0.5f;
		
		rightCloud.transform.parent.GetComponent<UIPanel>().depth=0;
		rightCloud.transform.GetComponent<UIWidget>().depth=11;
		tPosition = rightCloud.GetComponent<TweenPosition> ();
		if (tPosition)NGUITools.Destroy (tPosition);
		tPosition = rightCloud.gameObject.AddComponent<TweenPosition> ();
		tPosition.from = Vector3.right * 2000;
		tPosition.to = Vector3.zero;
		tPosition.duration = 0.5f;
		TowerBack();
	}

	/// <summary>
	/// Disables colliders in each tower's tips, plays the closing animation on the focused tower,
	/// and sends the others outward over 0.5 s while growing them to 1.2. Example with towerState
	/// 2: tower 0 heads to one width left of the parent position, tower 1 to two widths left, tower
	/// 3 to five widths right.
	/// </summary>
	private void TowerBackAnime(){
		int i=0;
		foreach(GameObject count in allTower){
			GameObject _tipsParent=count.GetComponent<TowerInfo>().tipsParent;
			foreach(BoxCollider box in _tipsParent.GetComponentsInChildren<BoxCollider>()){
				box.enabled=false;
			}
			if(i==towerState){
				TowerInfo tInfo=count.GetComponent<TowerInfo>();
				tInfo.TowerAnime(false,0.3f);
			}else{
				TweenPosition tPosition=count.GetComponent<TweenPosition>();
				Destroy(tPosition);
				tPosition=count.AddComponent<TweenPosition>();
				tPosition.from=count.transform.localPosition;
				tPosition.duration=0.5f;
				if(i<towerState){
					tPosition.to=towerParent.transform.localPosition+new Vector3((-i-1)*UIField.RightX,0,0);
				}else{
					tPosition.to=towerParent.transform.localPosition+new Vector3((i+2)*UIField.RightX,0,0);
				}
				TweenScale tScale=count.GetComponent<TweenScale>();
				Destroy(tScale);
				tScale=count.AddComponent<TweenScale>();
				tScale.duration=0.5f;
				tScale.from=count.transform.localScale;
				tScale.to=Vector3.one*1.2f;
			}
			i++;
		}
	}
	/// <summary>
	/// Destroys the stored back button, runs the tower exit animation, and fades the cover out;
	/// TowerCoverOver follows the fade.
	/// </summary>
	public void TowerBack(){
		Destroy(backButton);
		TowerBackAnime();
		GameObject com=GameObject.Find("cover");
		TweenAlpha alpha=com.AddComponent<TweenAlpha>();
		alpha.from=1;
		alpha.to=0;
		alpha.duration=0.75f;
		alpha.Play();
		alpha.callWhenFinished="TowerCoverOver";
		alpha.eventReceiver=gameObject;
	}
	/// <summary>
	/// Mirrors setCover for the tower: hides the cover's children, regrows the islands, and waits
	/// 0.75 s before TowerDestroy.
	/// </summary>
	private void TowerCoverOver(){
		NGUITools.SetActiveChildren(cover,false);
		T2Main();
		Invoke("TowerDestroy",0.75f);
	}
	/// <summary>
	/// Reverses TowerAnimation: island6 returns at 1.2 scale with its sprites refreshed for the
	/// current towerState, and the others tween from 0.8 to 1.
	/// </summary>
	private void T2Main(){
		foreach(GameObject cell in modeIslands){
			IslandClass islandInfo=cell.GetComponent<IslandClass>();
			if(cell.name=="island6"){
				cell.transform.localScale=Vector3.one*1.2f;
				NGUITools.SetActive(cell,true);
				TowerUI_Refresh();
			}else{
				TweenScale tScale=cell.GetComponent<TweenScale>();
				if(tScale){
					NGUITools.Destroy(tScale);
				}
				tScale=cell.AddComponent<TweenScale>();
				tScale.from=Vector3.one*0.8f;
				tScale.to=Vector3.one;
				tScale.duration=0.3f;
			}
		}
	}
	/// <summary>
	/// Last step of the tower exit: removes the towers, restores the buttons, re-enables main
	/// fields 5 and 6 that the entry disabled, and lets the map move again.
	/// </summary>
	private void TowerDestroy(){
		foreach(GameObject cell in allTower){
			Destroy(cell);
		}
		UIMainButtons.instance.ShowUI();
		UIMainButtons.instance.BtnAddFunction();
		uiField.allMainField[5].GetComponent<BoxCollider>().enabled=true;
		uiField.allMainField[6].GetComponent<BoxCollider>().enabled=true;
		gameObject.SendMessage("CanMoveOn");
		uiField.LandMoveFunction();
	}
}

/*
 * Keeps a row of soldier icons in step with the soldier queue held by GameManager, and lets the
 * player reorder that queue by clicking or dragging icons. Start and goToNewRound copy the queue's
 * Soldiers into SoldiersList. initSolderIcon then redraws every icon slot from that list, and
 * meDie and removeCurChild change the list and redraw it. A click swaps the clicked soldier into
 * slot 0. A drag shows MoveItem and records curMoveNum, and solderItemOnDrop or setMoveItemBack
 * must follow to swap or restore the slot. GameUIController.instant.NowIsUIDragFlg is shared state
 * that blocks new clicks and drags while a drag or the tutorial hint is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameUItoMoveSoldier : MonoBehaviour {
	/// <summary>
	/// Set in Start, so it points at the most recently started instance.
	/// </summary>
	public static GameUItoMoveSoldier instant;
	private GameManager manager;
	
	/// <summary>
	/// The list index of each icon becomes its slotNum, and slot 2 anchors the tutorial hint.
	/// </summary>
	public List<G_ItemSoldier> soldierIconList = new List<G_ItemSoldier>();
	
	public G_ItemToMove MoveItem;
	private bool curMoveIconFlg;
	/// <summary>
	/// Stays -1 until the first drag, and solderItemOnDrop ignores drops while it is -1.
	/// </summary>
	private int curMoveNum = -1;
	/// <summary>
	/// Order mirrors the icon row: SoldiersList[i] is drawn in soldierIconList[i], and each reorder
	/// here is passed on to GameManager through Swap.
	/// </summary>
	private List<Soldiers> SoldiersList = new List<Soldiers>();
	/// <summary>
	/// Count of leading slots drawn as live and clickable; slots at or past it are drawn disabled,
	/// and removeCurChild lowers it by one.
	/// </summary>
	private int curHaveSolder = 0;
	
	/// <summary>
	/// Instance IDs, as strings, of dead soldiers in the order they died; paixu uses this order for
	/// the tail of the list.
	/// </summary>
	private List<string> SoldierDidIDList = new List<string>();
	
	private Transform ButtonBeforParentTrans;
	private Vector3 ButtonBeforP = new Vector3(0, 0, 0);
	
	public Vector2 Head_TouchVector;
	private GameObject setButton;
	public Transform GuideParent;
	
	public Transform SoldiersTransParent;
	
	private GameObject HandObj;
	
	private UITutorialAncle TutorialAncleOB;
	private bool TutorialAncleShow;
	
	public GameObject UIMiddlePanel;
	public UILabel CurrentAreanIndex,AllAreanIndex;
	/// <summary>
	/// Delay in seconds before the area banner is shown, both at start and on each new round.
	/// </summary>
	private float areanGap=2;
	
	public Transform DragTrans;
	public Camera CurrentCamera;
	
	private bool dragStation;
	private GameObject currentDragObj;
	private Transform initialTransp;
	private Vector3 initialPosition = Vector3.zero;
	private int currentDragIndex = 10;

	// Use this for initialization
	void Start () {
		Head_TouchVector = new Vector2(1,1);
		
		instant = this;
		
		// Takes a snapshot of the queue's components; later reorders work on this list, not on
		// QueueList.
		List<GameObject> tmp = GameManager.Instance.SoldiersQueue.QueueList;
		for (int i=0; i<tmp.Count; i++) {
			SoldiersList.Add(tmp[i].GetComponent<Soldiers>());
		}
		
		// Every soldier in the queue starts out live.
		curHaveSolder = SoldiersList.Count;
		
		SoldierDidIDList.Clear();
		
		MoveItem.gameObject.SetActive(false);
		
		initSolderIcon();
		
		Invoke("showCurrentAreanInfo", areanGap);
	}
	
	void showCurrentAreanInfo()
	{
		// Only adventure mode shows the banner. It slides UIMiddlePanel in from x -900 to 0 over
		// 0.5 s, and after 1.5 s showAreanNextAction slides it on to 900.
		if (FeedbackClass.Global_GameMode==FeedbackClass.ADVENTURES) {
			CurrentAreanIndex.text = RankManager.Instance.curField.ToString();
			AllAreanIndex.text = "/"+FeedbackClass.Global_FieldNum;
		
			// Each call adds a new TweenPosition component rather than reusing one.
			TweenPosition tmpTween = UIMiddlePanel.AddComponent<TweenPosition>();
			tmpTween.from = new Vector3(-900,0,0);
			tmpTween.to = new Vector3(0,0,0);
			tmpTween.duration = 0.5f;
			
			Invoke("showAreanNextAction", 1.5f);
		}
	}
	void showAreanNextAction()
	{
		TweenPosition tmpTween = UIMiddlePanel.AddComponent<TweenPosition>();
		tmpTween.from = new Vector3(0,0,0);
		tmpTween.to = new Vector3(900,0,0);
		tmpTween.duration = 0.5f;
		tmpTween.eventReceiver = gameObject;
		// When the slide-out ends, resetAreanInfo parks the panel back at -900, ready for the next
		// slide-in.
		tmpTween.callWhenFinished = "resetAreanInfo";
	}
	void resetAreanInfo()
	{
		UIMiddlePanel.transform.localPosition = new Vector3(-900,0,0);
	}
	
	//初始化头像
	void initSolderIcon()
	{
		// Dead soldiers are moved to the tail first, so the slot drawing below sees the final
		// order.
		paixu();
		
		for (int i=0; i<soldierIconList.Count; i++) {
			soldierIconList[i].slotNum = i;
			
			if (i < SoldiersList.Count) {
				
				Soldiers curSoldierInfo = SoldiersList[i];
				
				string iconStr = curSoldierInfo.ID.ToString();
				bool TmPspritFlg = false;
				// A leader's icon name gets the "_l" suffix.
				if (curSoldierInfo.IsLeader == true) {
					iconStr +="_l";
				}
				if (curSoldierInfo.IsFriend == true) {
					TmPspritFlg = true;
				}
				
				// Properties 0 to 3 each pick a frame sprite; any other value keeps duiwu020.
				string ColorSpritStr = "duiwu020";
				switch (curSoldierInfo.information.Properties) {
				case 0:
					ColorSpritStr = "duiwu020";
					break;
				case 1:
					ColorSpritStr = "tongyong075";
					break;
				case 2:
					ColorSpritStr = "tongyong076";
					break;
				case 3:
					ColorSpritStr = "tongyong077";
					break;
				}
				
				soldierIconList[i].setMoveIn(iconStr, ColorSpritStr, curSoldierInfo.GetInstanceID().ToString() , TmPspritFlg);
				
				// Example with 5 soldiers and curHaveSolder 3: slots 3 and 4 lose their collider
				// and are tinted red if dead, grey otherwise, while slots 0 to 2 are white and
				// wired to the click and drag handlers.
				if (i >= curHaveSolder) {
					soldierIconList[i].GetComponent<BoxCollider>().enabled = false;
					if (SoldierDidIDList.Contains(curSoldierInfo.GetInstanceID().ToString())) {
						soldierIconList[i].icon.color = Color.red;
					}else{
						soldierIconList[i].icon.color = Color.grey;
					}
				}else{
					soldierIconList[i].icon.color = Color.white;
					soldierIconList[i].GetComponent<BoxCollider>().enabled = true;
					
					UIEventListener curUIListen = UIEventListener.Get(soldierIconList[i].gameObject);
					curUIListen.onClick = solderItemOnClick;
					curUIListen.onDrag = solderItemOnDrag;
				}
			}else{
				// Slots beyond the number of soldiers are shown through setClock instead.
				soldierIconList[i].setClock();
			}
		}
	}
	
	/// <summary>
	/// 如果是第一个就生成新手引导
	/// </summary>
	public void addHandObj()
	{
		// While set, the click, drag and drop handlers respond only to the object named
		// backupIcon2.
		TutorialAncleShow = true;
		
		GenerateTutorialAncle();
	}
	
	void GenerateTutorialAncle()
	{
		GameObject temp = (GameObject)Object.Instantiate(Resources.Load("Prefabs/nornetro/TutorialCenter/TutorialAncle"));
		// The hint is parented beside slot 2 and placed 115 units above it.
		temp.transform.parent = soldierIconList[2].transform.parent.transform;
		temp.transform.localScale = Vector3.one;
		temp.transform.localPosition = soldierIconList[2].transform.localPosition + new Vector3(0f, 115f, 0f);
		
		TutorialAncleOB = temp.GetComponent<UITutorialAncle>();
		TutorialAncleOB.ActiveCurrentTypeAncle(0, string.Empty);
		// Raising the flag blocks ordinary clicks and drags until deletHandObj clears it.
		GameUIController.instant.NowIsUIDragFlg = true;
	}
	
	//如果是第一个放下就删除
	void deletHandObj()
	{
		TutorialAncleOB.ExitTutorialAncle();
		TutorialAncleShow = false;
		// Writing the per-user H13 key makes the HasKey checks in the handlers false from then on,
		// so the hint is removed only once.
		PlayerPrefs.SetInt(PlayerClass.Global_UserId+"H13", 1);
		GameUIController.instant.NowIsUIDragFlg = false;
	}
	
	#region 主UI上操作事件
	void solderItemOnClick(GameObject go){
		if (TutorialAncleShow == true) {
			if (go.gameObject.name == "backupIcon2") {
				
			}else{
				return;
			}
		}
		
		// In the guide stage, this removes the hint and clears NowIsUIDragFlg before the check
		// below, so the first click on backupIcon2 still goes through.
		if (FeedbackClass.CurrentStageID==FeedbackClass.GuideID1002 && PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H13")==false) {
			deletHandObj();
		}
		
		if (GameUIController.instant.NowIsUIDragFlg == true) {
			return;
		}
		G_ItemSoldier info = go.GetComponent<G_ItemSoldier>();
		
		// Icons whose Myspringname is "-1" do nothing on click.
		if (info.Myspringname == "-1") {
			return;
		}
		
		MusicCtrl.PlayEffect("open");
		
		// Swaps the clicked soldier with the one in slot 0.
		Soldiers temp = SoldiersList[info.slotNum];
		SoldiersList[info.slotNum] = SoldiersList[0];
		SoldiersList[0] = temp;
		
		G_ItemSoldier curinfo = soldierIconList[0].GetComponent<G_ItemSoldier>();
		Soldiers curdinfo = SoldiersList[0];
		string ColorSpritStr = "duiwu020";
		switch (curdinfo.information.Properties) {
		case 0:
			ColorSpritStr = "duiwu020";
			break;
		case 1:
			ColorSpritStr = "tongyong075";
			break;
		case 2:
			ColorSpritStr = "tongyong076";
			break;
		case 3:
			ColorSpritStr = "tongyong077";
			break;
		}
		
		// Slot 0's teammate-icon state is saved before it is overwritten, so the two icons
		// exchange their TeammaterIcon flags.
		bool curIconFlg = curinfo.TeammaterIcon.activeSelf;
		
		curinfo.setMoveIn(curdinfo.IsLeader==true ? curdinfo.ID.ToString()+"_l" : curdinfo.ID.ToString(),
						  ColorSpritStr,
						  curdinfo.GetInstanceID().ToString(),
						  info.TeammaterIcon.activeSelf);
		
		Soldiers nowInfo = SoldiersList[info.slotNum];
		string ColorSpritStr2 = "duiwu020";
		switch (nowInfo.information.Properties) {
		case 0:
			ColorSpritStr2 = "duiwu020";
			break;
		case 1:
			ColorSpritStr2 = "tongyong075";
			break;
		case 2:
			ColorSpritStr2 = "tongyong076";
			break;
		case 3:
			ColorSpritStr2 = "tongyong077";
			break;
		}
		info.setMoveIn(nowInfo.IsLeader==true ? nowInfo.ID.ToString()+"_l" : nowInfo.ID.ToString(),
					   ColorSpritStr2,
					   nowInfo.GetInstanceID().ToString(),
					   curIconFlg);
		
		// Passes the new slot-0 soldier's instance ID to GameManager.Swap.
		moveToTop();
	}
	
	void solderItemOnDrag(GameObject go, Vector2 delta){
		if (TutorialAncleShow == true) {
			if (go.gameObject.name == "backupIcon2") {
				
			}else{
				return;
			}
		}

		if (FeedbackClass.CurrentStageID == FeedbackClass.GuideID1002 && !PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H13"))
		{
			deletHandObj();
		}
		
		if (GameUIController.instant.NowIsUIDragFlg == true) {
			return;
		}
		G_ItemSoldier info = go.GetComponent<G_ItemSoldier>();
		// The first onDrag of a gesture sets NowIsUIDragFlg, so later onDrag calls return at the
		// check above until a drop or setMoveItemBack clears it.
		if (info.Myspringname != "-1") {
			MusicCtrl.PlayEffect("open");
			
			GameUIController.instant.NowIsUIDragFlg = true;
			curMoveNum = info.slotNum;
			
			curMoveIconFlg = true;
			
			SysFunctionClass.TORVEFEN(" Drag ---- info.TeammaterIcon.activeSelf >>>>>>> "+info.TeammaterIcon.activeSelf);
			
			MoveItem.gameObject.SetActive(true);
			MoveItem.setMoveIn(SoldiersList[curMoveNum].IsLeader==true ? SoldiersList[curMoveNum].ID.ToString()+"_l" : SoldiersList[curMoveNum].ID.ToString(),
							   SoldiersList[curMoveNum].GetInstanceID().ToString(),
							   info.TeammaterIcon.activeSelf);
			// The source icon is emptied while MoveItem stands in for the dragged soldier.
			info.setMoveOut();
		}
	}
	
	public void solderItemOnDrop(GameObject go, bool show_team_sprite){
		if (TutorialAncleShow == true) {
			if (go.gameObject.name == "backupIcon2") {
				
			}else{
				return;
			}
		}
		// Acts only while a drag started by solderItemOnDrag is pending.
		if (curMoveIconFlg == true && curMoveNum != -1) {
			MusicCtrl.PlayEffect("close");
			
			MoveItem.setMoveOut();
			MoveItem.gameObject.SetActive(false);
			curMoveIconFlg = false;
			
			G_ItemSoldier info = go.GetComponent<G_ItemSoldier>();
			
			// Swaps the drop target's soldier with the dragged one.
			Soldiers temp = SoldiersList[info.slotNum];
			SoldiersList[info.slotNum] = SoldiersList[curMoveNum];
			SoldiersList[curMoveNum] = temp;
			
			G_ItemSoldier curinfo = soldierIconList[curMoveNum].GetComponent<G_ItemSoldier>();
			Soldiers curdinfo = SoldiersList[curMoveNum];
			string ColorSpritStr = "duiwu020";
			switch (curdinfo.information.Properties) {
			case 0:
				ColorSpritStr = "duiwu020";
				break;
			case 1:
				ColorSpritStr = "tongyong075";
				break;
			case 2:
				ColorSpritStr = "tongyong076";
				break;
			case 3:
				ColorSpritStr = "tongyong077";
				break;
			}
			// The source slot takes the target's teammate flag, while the target uses
			// show_team_sprite from the caller.
			curinfo.setMoveIn(curdinfo.IsLeader==true ? curdinfo.ID.ToString()+"_l" : curdinfo.ID.ToString(),
							  ColorSpritStr,
							  curdinfo.GetInstanceID().ToString(),
							  info.TeammaterIcon.activeSelf);
			
			Soldiers nowInfo = SoldiersList[info.slotNum];
			string ColorSpritStr2 = "duiwu020";
			switch (nowInfo.information.Properties) {
			case 0:
				ColorSpritStr2 = "duiwu020";
				break;
			case 1:
				ColorSpritStr2 = "tongyong075";
				break;
			case 2:
				ColorSpritStr2 = "tongyong076";
				break;
			case 3:
				ColorSpritStr2 = "tongyong077";
				break;
			}
			info.setMoveIn(nowInfo.IsLeader==true ? nowInfo.ID.ToString()+"_l" : nowInfo.ID.ToString(),
						   ColorSpritStr2,
						   nowInfo.GetInstanceID().ToString(),
						   show_team_sprite);
			
			GameUIController.instant.NowIsUIDragFlg = false;
			
			// If slot 0 is involved, the change goes to GameManager as a move to the top;
			// otherwise both soldiers are passed to the two-argument Swap.
			if (info.slotNum == 0 || curinfo.slotNum == 0) {
				moveToTop();
			}else{
				moveTwo(curdinfo, nowInfo);
			}
			
			// Dropping onto slot 0 also ends the guide-stage hint.
			if (info.slotNum == 0) {
				if (FeedbackClass.CurrentStageID==FeedbackClass.GuideID1002 && PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H13")==false) {
					deletHandObj();
				}
			}
		}
	}
	/// <summary>
	/// Cancels a drag: clears the shared flag, redraws the source slot from its unchanged entry in
	/// SoldiersList, and hides MoveItem. It relies on curMoveNum having been set by a drag.
	/// </summary>
	public void setMoveItemBack(bool show_team_sprite)
	{
		GameUIController.instant.NowIsUIDragFlg = false;
		
		G_ItemSoldier curinfo = soldierIconList[curMoveNum].GetComponent<G_ItemSoldier>();
		Soldiers curdinfo = SoldiersList[curMoveNum];
		string ColorSpritStr = "duiwu020";
		switch (curdinfo.information.Properties) {
		case 0:
			ColorSpritStr = "duiwu020";
			break;
		case 1:
			ColorSpritStr = "tongyong075";
			break;
		case 2:
			ColorSpritStr = "tongyong076";
			break;
		case 3:
			ColorSpritStr = "tongyong077";
			break;
		}
		
		curinfo.setMoveIn(curdinfo.IsLeader==true ? curdinfo.ID.ToString()+"_l" : curdinfo.ID.ToString(),
						  ColorSpritStr,
						  curdinfo.GetInstanceID().ToString(),
						  show_team_sprite);
		
		curMoveIconFlg = false;
		MoveItem.setMoveOut();
		MoveItem.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 拿到士兵真实ID
	/// </summary>
	/// <returns>The true I.</returns>
	/// <param name="id">Identifier.</param>
	int getTrueID(int id){
		// Integer division trims trailing digits: 123456 becomes 1234, 12345 becomes 1234, and
		// 9999 is returned as is.
		if (id >= 100000) {
			id /= 100;
		}else if(id >= 10000 && id < 100000){
			id /= 10;
		}
		return id;
	}
	#endregion
	
	#region 主操作函数
	/// <summary>
	/// 主角死亡转队队尾
	/// </summary>
	public void removeCurChild(int id)
	{
		// Rotates the list by one, moving slot 0 to the end: [A,B,C] becomes [B,C,A].
		List<Soldiers> tmpSoldiersList = new List<Soldiers>();
		
		for (int i=1; i<SoldiersList.Count; i++) {
			tmpSoldiersList.Add(SoldiersList[i]);
		}
		tmpSoldiersList.Add(SoldiersList[0]);
		
		SoldiersList = tmpSoldiersList;
		
		// With one fewer live slot, the soldier just moved to the tail is drawn disabled.
		curHaveSolder --;
		
		initSolderIcon();
	}
	
	public void goToNewRound()
	{
		// A new round shows the area banner again and rebuilds all state from the queue, clearing
		// the deaths.
		Invoke("showCurrentAreanInfo", areanGap);
		
		SoldiersList.Clear();
		List<GameObject> tmp = GameManager.Instance.SoldiersQueue.QueueList;
		for (int i=0; i<tmp.Count; i++) {
			SoldiersList.Add(tmp[i].GetComponent<Soldiers>());
		}
		SoldierDidIDList.Clear();
		
		curHaveSolder = SoldiersList.Count;
		
		initSolderIcon();
	}
	/// <summary>
	/// 置顶
	/// </summary>
	void moveToTop()
	{
		int one = SoldiersList[0].GetInstanceID();
		GameManager.Instance.Swap(one);
	}
	
	void moveTwo(Soldiers one, Soldiers two)
	{
		GameManager.Instance.Swap(one, two);
	}
	
	//士兵死亡修改士兵列表
	public void meDie(string iID)
	{
		// A repeated ID is ignored, so each death triggers one redraw.
		if (SoldierDidIDList.Contains(iID) == false) {
			SoldierDidIDList.Add(iID);
			initSolderIcon();
		}
	}
	
	void paixu()
	{
		// Does nothing while no soldier has died.
		if (SoldierDidIDList.Count > 0) {
			List<Soldiers> nextmySoldiersList = new List<Soldiers>();
			List<Soldiers> isDidSoldiersList = new List<Soldiers>();
			
			//先分成两拨
			foreach (Soldiers curSoldierInfo in SoldiersList) {
				if (SoldierDidIDList.Contains(curSoldierInfo.GetInstanceID().ToString())) {
					isDidSoldiersList.Add(curSoldierInfo);
				}else{
					nextmySoldiersList.Add(curSoldierInfo);
				}
			}
			
			List<Soldiers> tmp = new List<Soldiers>();
			// Walking SoldierDidIDList, not SoldiersList, puts the dead in order of death.
			// Example: [A,B,C,D] with deaths [D,B] becomes [A,C,D,B].
			for (int i=0; i<SoldierDidIDList.Count; i++) {
				foreach (Soldiers curSoldierInfo in isDidSoldiersList) {
					if (curSoldierInfo.GetInstanceID().ToString() == SoldierDidIDList[i]) {
						tmp.Add(curSoldierInfo);
					}
				}
			}
			
			SoldiersList.Clear();
			SoldiersList.AddRange(nextmySoldiersList);
			SoldiersList.AddRange(tmp);
		}
	}
	#endregion
}

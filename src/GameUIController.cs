/*
 * Drives the in-game HUD. Awake registers the component in the static instant field, keeps either
 * the normal or the PK/Escort UI set, and precomputes six icon slots. Start anchors the edge
 * transforms to the screen and, outside gold mountain mode, fills the labels, builds buff icons,
 * and creates then destroys a pause panel. Update runs the slide lerps for the role chooser and
 * stop buttons. When updateAllInfo has raised updateTime above currentUpdateTime, Update also
 * starts an Invoke chain that refreshes six drop counters 0.3 s apart. Popups and panels are
 * loaded from Resources and parented under this UI, and OnDestroy clears the static handles.
 */
using UnityEngine;
using System.Collections.Generic;


public class GameUIController : MonoBehaviour {

	/// <summary>
	/// Static handle set in Awake and set back to null in OnDestroy, so it is only non-null while
	/// this HUD exists.
	/// </summary>
	public static GameUIController instant;
	public GameObject Shield;
	public GameObject[] PauseButton;

	public Transform TopLeftTrans;
	public Transform TopRightTrans;
	public Transform BottomRightTrans;
	public Transform BottomTrans;
	public Transform TopTrans;
	public Transform LeftTrans;
	public Transform myChooseRole;
	public Transform myStopbutton;
	public Transform myBuffParent;
	public Transform boxParent;

	public UIGameIconController labelcoin;
	public UIGameIconController labelstar;
	public UIGameIconController labelround;
	public UILabel allstarLabel;
	public UILabel allroundLabel;

	//物资显示
	public List<UIGameIconController> GameIconList = new List<UIGameIconController>();
	public List<UIDropMaterialController> DropMaterialNumList = new List<UIDropMaterialController>();

	public GameObject[] GameUI;
	public GameObject[] PKUI;
	private GameObject pausePanel;

	public bool isStopflg;

	public Transform AllChildParent;	//UI所有child的parent
	public Animation buttomAnimation;
	private Vector3 bloodV3;
	private Vector3 toV3;

	private bool startMoveFlg;
	private bool startMoveCenter;
	private bool startMoveStop;
	private Vector3 chooseOutV3 = new Vector3(0, -52, 0);
	private Vector3 chooseOutV3_center = new Vector3(0, 500, 0);
	private Vector3 chooseOutV3_stop = new Vector3(300, 300, 0);
	/// <summary>
	/// Lerp factor per second: at 60 fps each frame covers Time.deltaTime*8, about 13% of the
	/// remaining distance, so the slides ease out and never reach the target without the snap.
	/// </summary>
	private float moveOutSpeed = 8;
	public bool curOutFlg;
	public bool NowIsUIDragFlg;
	/// <summary>
	/// Chooses the slide direction for both moveChoose and move_stop. False heads to the out
	/// positions, true heads back to (0,52,0) or (-105,-117,0).
	/// </summary>
	bool moveOutFlg;
	private TweenScale bloosTweenScale;

	private bool curShowFlg;

	private List<Vector3> IconPostion = new List<Vector3>();

	private GameObject newGuideHand;


	#region 掉落显隐
	/// <summary>
	/// Index 0-6 of the drop slot the running refresh pass is on; 6 means the pass is finished.
	/// </summary>
	private int currentOrder;
	/// <summary>
	/// True while a refresh chain is running, so Update cannot start a second chain alongside it.
	/// </summary>
	private bool updateDropList;
	/// <summary>
	/// Counts requested refresh passes, while currentUpdateTime counts finished ones. If three
	/// requests arrive during one pass, three more passes run one after another.
	/// </summary>
	private int updateTime;
	private int currentUpdateTime;
	#endregion

	void Awake() {
		UIClass.RelifeTimes = 0;

		instant = this;

		// Runs in Awake, so only one UI set survives before Start configures anything.
		setShowType();
		IconPostion.Clear();
		// Six slots spaced 109 units apart at y=-41: slot 0 sits at x=-453 and slot 5 at
		// -453+5*109=92.
		for (int i = 0; i < 6; i++) {
			float x = -453 + i * 109;
			IconPostion.Add(new Vector3(x, -41, 0));
		}
	}

	void Start() {
		curShowFlg = false;
		NowIsUIDragFlg = false;
		initTrans();
			
		// Gold mountain swaps to the second pause button, hides the star total and skips the
		// label, pause and buff setup.
		if (FeedbackClass.Global_GameMode == FeedbackClass.GOLD_MOUNTAIN) {

			PauseButton[0].gameObject.SetActive(false);
			PauseButton[1].gameObject.SetActive(true);
			allstarLabel.gameObject.SetActive(false);
		} else {
			initIcon();
			isStopflg = false;
			updateAllInfo();
			initPause();
			// The panel made by initPause is destroyed at once, leaving pausePanel referring to a
			// destroyed object until a later initPause replaces it.
			Destroy(pausePanel);
			startMoveFlg = false;
			initBuffIcon();
		}
	}

	public void InvisibleBottom() {
		Shield.gameObject.SetActive(true);
	}

	public void ActiveBottom() {
		Shield.gameObject.SetActive(false);
	}

	public void initTutorial()
	{
		// The tutorial name is "GameCenter" plus a digit chosen by stage and field. Per-user
		// PlayerPrefs keys mark a tutorial as seen, e.g. stage 1001 at field 1 without key H2
		// shows "GameCenter1" and sets H2.
		string str = "GameCenter";
		switch (FeedbackClass.CurrentStageID) {
		case 1001:
			if (RankManager.Instance.curField < 2 && !PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H2")) {
				str += "1";
				PlayerPrefs.SetInt(PlayerClass.Global_UserId+"H2",1);
			} else if (RankManager.Instance.curField == 3 && !PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H3")) {
				str += "5";
				PlayerPrefs.SetInt(PlayerClass.Global_UserId+"H3",1);
			}
			break;
		case 1002:
			if (RankManager.Instance.curField == 1 && !PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H13")) {
				str += "2";
			} 
			if (RankManager.Instance.curField == 3 && !PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H14")) {
				str += "7";
				PlayerPrefs.SetInt(PlayerClass.Global_UserId+"H14",1);
			}
			break;
		case 1015:
			if (RankManager.Instance.curField == 3 && !PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H38")) {
				str += "3";
				PlayerPrefs.SetInt(PlayerClass.Global_UserId+"H38",1);
			}
			break;
		case 1021:
			if (RankManager.Instance.curField == 1 && !PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H47")) {
				str += "6";
				PlayerPrefs.SetInt(PlayerClass.Global_UserId+"H47",1);
			}
			break;
		default:
			break;
		}
		// A tutorial is shown only when some case appended a digit.
		if (str != "GameCenter") {
			UITutorialController.ShowCurrentTutorial (str, AllChildParent.gameObject);
		}
	}

	void setShowType() {
		foreach (GameObject go in GameUI) {
			// PK and Escort use the PKUI set and every other mode uses GameUI. The unused set is
			// destroyed, not hidden.
			if (FeedbackClass.Global_GameMode != FeedbackClass.PK && FeedbackClass.Global_GameMode != FeedbackClass.Escort) {
				go.SetActive(true);
			} else {
				Destroy(go);
			}
		}
		foreach (GameObject go2 in PKUI) {
			if (FeedbackClass.Global_GameMode == FeedbackClass.PK || FeedbackClass.Global_GameMode == FeedbackClass.Escort) {
				go2.SetActive(true);
			} else {
				Destroy(go2);
			}
		}
	}

	void initIcon() {
	}

	void updateDropOrder() {
		// Only queues a refresh pass; Update notices updateTime exceeding currentUpdateTime and
		// starts it.
		updateTime++;
	}

	void callDropAction() {
		// After slot 5 the index resets to 0, and the finished pass is recorded so Update can
		// start the next queued one.
		if (currentOrder < 6) {
			updateDropMaterialValue();
		} else {
			currentOrder = 0;
			currentUpdateTime++;
			updateDropList = false;
		}
	}

	void updateDropMaterialValue() {
		int num = 0;
		// Slots 0-5 map to weapon, accessory and cloth materials, then wood, red and gold box
		// counts.
		switch (currentOrder) {
		case 0:
			num = FeedbackClass.Global_MaterialWeapon;
			break;
		case 1:
			num = FeedbackClass.Global_MaterialAccessories;
			break;
		case 2:
			num = FeedbackClass.Global_MaterialCloth;
			break;
		case 3:
			num = FeedbackClass.Global_WoodBoxNum;
			break;
		case 4:
			num = FeedbackClass.Global_RedBoxNum;
			break;
		case 5:
			num = FeedbackClass.Global_GoldBoxNum;
			break;
		}
		// Empty slots are skipped. A nonzero slot's order is the number of earlier slots whose
		// CurentValue is above zero, e.g. values in slots 0 and 2 give slot 3 order 2.
		if (num > 0) {
			int newOrder = 0;
			if (currentOrder > 0) {
				newOrder = getFrontDropMaterialNum(currentOrder);
			}
			DropMaterialNumList[currentOrder].CurrentOrder = newOrder;
			DropMaterialNumList[currentOrder].NextNumValue = num;
			DropMaterialNumList[currentOrder].UpdateCurrentDropOrder();
		}
		currentOrder ++;
		// The first step runs immediately from Update and each later step runs 0.3 s after the
		// previous one, so slot 5 updates at 1.5 s and the pass closes at 1.8 s.
		Invoke("callDropAction", 0.3f);
	}

	void _resetDropMaterialobj() {
		for (int i = 0; i < DropMaterialNumList.Count; i++) {
			DropMaterialNumList[i].gameObject.SetActive(false);
		}
	}

	int getFrontDropMaterialNum(int index) {
		int num = 0;
		for (int i = 0; i < index; i++) {
			if(DropMaterialNumList[i].CurentValue > 0) {
				num ++;
			}
		}
		return num;
	}

	void setTransfor(GameObject go, int num) {
		// num must be 0-5, the six slots built in Awake.
		go.transform.localPosition = IconPostion[num];
	}

	public void updateAllInfo()
	{
		updateDropOrder();

		// Each label is null-checked so the method still runs when one is unassigned or destroyed.
		// With Global_Coin 5 and a proportion of 10, the coin label gets 50 and the star label 5.
		if (labelcoin != null)
		{
			labelcoin.setNewNum (FeedbackClass.Global_Coin * FeedbackClass.Global_CrownToCoinProportion);
		}
		if (labelstar != null)
		{
			labelstar.setNewNum (FeedbackClass.Global_Coin);
		}
		if (labelround != null)
		{
			labelround.setNewNum (FeedbackClass.Global_Round);
		}
		if (allstarLabel != null) {
			allstarLabel.text = "/" + FeedbackClass.Global_MaxCoin.ToString();
		}
		if (allroundLabel != null) {
			// Round total is fields times team size, e.g. 3 fields and 2 team entries show "/6".
			allroundLabel.text = "/" + (FeedbackClass.Global_FieldNum * PlayerClass.Global_TeamProperty.Count).ToString ();
		}

	}

	void Update () {
		
		moveChoose();
		cutBlood();
		move_stop();
		move_center();

		if (updateTime > currentUpdateTime) {
			// currentOrder 0 together with updateDropList false means no chain is mid-pass, so a
			// new one may start.
			if (currentOrder == 0) {
				if (!updateDropList) {
					updateDropList = true;
					callDropAction();
				}
			}
		}


	}

	void cutBlood () {
	}

	void initTrans() {
		// The UI height is fixed at 768 units, so 384 is half of it, and half width scales with
		// aspect: 1920x1080 gives 960*(768/1080), about 683.
		float orthYadd = 384;
		float orthXadd = Screen.width * 0.5f * (768f / Screen.height);

		TopLeftTrans.localPosition = new Vector3(-orthXadd, orthYadd, 0);
		TopRightTrans.localPosition = new Vector3(orthXadd, orthYadd, 0);
		// The bottom-right anchor is shown and placed only in adventure stages whose stage_type is
		// "2".
		if (FeedbackClass.Global_GameMode == FeedbackClass.ADVENTURES) {
			if (StageClass.GetCurrentStageInfo (FeedbackClass.CurrentStageID.ToString ()).stage_type == "2") {
				BottomRightTrans.gameObject.SetActive (true);
				BottomRightTrans.localPosition = new Vector3 (orthXadd, -orthYadd, 0);
			}
		}
		BottomTrans.localPosition = new Vector3(0, -orthYadd, 0);
		TopTrans.localPosition = new Vector3(0, orthYadd, 0);
		LeftTrans.localPosition = new Vector3(-orthXadd, 0, 0);
	}

	void initBuffIcon() {
		
		//增加buffIcon
		float adjustY = 0;
		if (FeedbackClass.Global_GameMode == FeedbackClass.Escort) {
			adjustY = -130;
		}
		if (FeedbackClass.Global_GameMode == FeedbackClass.PK) {
			myBuffParent.gameObject.SetActive(false);
		}
		// Remembers IDs already drawn, so each distinct buff gets one icon. Position uses the
		// index in the full list, so IDs [11009, 11009, 11010] put icons at y=0 and y=-260, plus
		// -130 in Escort.
		List<int> buffList = new List<int>();
		for (int i = 0; i < FeedbackClass.Global_BuffIDList.Count; i++) { 
			if (!buffList.Contains(FeedbackClass.Global_BuffIDList[i])) {
				GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/renbenex/NewPrefab/buffIcon"));
				obj.transform.parent = myBuffParent;
				obj.transform.localPosition = new Vector3(0, adjustY + i * -130, 0);
				obj.transform.localScale = Vector3.one;
				foreach (UISprite sprite in obj.GetComponentsInChildren<UISprite>()) {
					// Every UISprite in the icon gets the same name; IDs other than 11009-11012
					// keep the prefab's sprite.
					switch (FeedbackClass.Global_BuffIDList[i]) {
					case 11009:
						sprite.spriteName = "xuanze016";
						break;
					case 11010:
						sprite.spriteName = "xuanze015";
						break;
					case 11011:
						sprite.spriteName = "xuanze010";
						break;
					case 11012:
						sprite.spriteName = "xuanze017";
						break;
					}
				}
				buffList.Add(FeedbackClass.Global_BuffIDList[i]);
			}
		}
	}

	public void updateBlood(float bloodNum) {
	}

	void initPause () {
		pausePanel = (GameObject)Instantiate (Resources.Load ("Prefabs/renbenex/NewPrefab/StopUI"));
		pausePanel.transform.parent = this.transform.parent;
		pausePanel.transform.localPosition = new Vector3 (0f, 0f, -4);
		pausePanel.transform.localScale = new Vector3(1, 1, 1);
		// Widths other than 1024 and 2048 get the panel scaled to 1.2.
		if (Screen .width != 1024 && Screen.width != 2048) {
			pausePanel.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		}
	}

	void buttonStopClick () {
		// Repeat clicks are ignored while isStopflg is set, so only one pause panel is created per
		// stop.
		if (isStopflg) {
			return;
		}
		MusicCtrl.PlayEffect("open");
		isStopflg = true;
		initPause();
		Controller.Pause();
	}

	void moveChoose() {
		if (startMoveFlg) {
			
			if (!moveOutFlg) {
				myChooseRole.localPosition = Vector3.Lerp(myChooseRole.localPosition, chooseOutV3, Time.deltaTime * moveOutSpeed);
				// Within 5 units the chooser snaps to the target and the slide ends, since the
				// lerp alone only approaches it.
				if (Vector3.Distance(myChooseRole.localPosition, chooseOutV3) < 5) {
					myChooseRole.localPosition = chooseOutV3;
					startMoveFlg = false;
				}
			} else {
				myChooseRole.localPosition = Vector3.Lerp(myChooseRole.localPosition, new Vector3(0, 52, 0), Time.deltaTime * moveOutSpeed);
				if (Vector3.Distance(myChooseRole.localPosition, new Vector3(0, 52, 0)) < 5) {
					myChooseRole.localPosition = new Vector3(0, 52, 0);
					startMoveFlg = false;
				}
			}
		}
	}
	void move_stop() {
		if (startMoveStop) {
			
			if (!moveOutFlg) {
				myStopbutton.localPosition = Vector3.Lerp(myStopbutton.localPosition, chooseOutV3_stop, Time.deltaTime * moveOutSpeed);
				// PauseButton[1] uses the same targets and speed as myStopbutton, so both stop
				// buttons move together.
				PauseButton[1].transform.localPosition = Vector3.Lerp(PauseButton[1].transform.localPosition, chooseOutV3_stop, Time.deltaTime * moveOutSpeed);
				if (Vector3.Distance(myStopbutton.localPosition, chooseOutV3_stop) < 5) {
					myStopbutton.localPosition = chooseOutV3_stop;
					PauseButton[1].transform.localPosition = chooseOutV3_stop;
					startMoveStop = false;
				}
			} else {
				myStopbutton.localPosition = Vector3.Lerp(myStopbutton.localPosition, new Vector3(-105, -117, 0), Time.deltaTime * moveOutSpeed);
				PauseButton[1].transform.localPosition = Vector3.Lerp(PauseButton[1].transform.localPosition, new Vector3(-105, -117, 0), Time.deltaTime * moveOutSpeed);
				if (Vector3.Distance(myStopbutton.localPosition, new Vector3(-105, -117, 0)) < 5) {
					myStopbutton.localPosition = new Vector3(-105, -117, 0);
					PauseButton[1].transform.localPosition = new Vector3(-105, -117, 0);
					startMoveStop = false;
				}
			}
		}
	}
	void move_center() {
	}

	public void moveChooseRole(bool flg)
	{
		// Animation plays only on a change of state: false plays bottomAnimation and true plays
		// bottomAnimationtwo.
		if (curShowFlg == flg) {
			return;
		}
		curShowFlg = flg;
		if (!curShowFlg)
		{
			buttomAnimation.Play("bottomAnimation");
		}
		else
		{
			buttomAnimation.Play("bottomAnimationtwo");
		}
	}

	public void gamelose()
	{
		// Settle type is 1 for PK, 3 for Escort and 0 otherwise; NowIsUIDragFlg is set in every
		// branch.
		if (pausePanel != null) {
			Destroy (pausePanel);
		}
		if (FeedbackClass.Global_GameMode == FeedbackClass.PK)
		{
			UIGameSettleCenter.ShowCurrentSettle(1, 0, transform);
			NowIsUIDragFlg = true;
		}
		else if (FeedbackClass.Global_GameMode == FeedbackClass.Escort)
		{
			UIGameSettleCenter.ShowCurrentSettle(3, 0, transform);
			NowIsUIDragFlg = true;
		}
		else
		{
			UIGameSettleCenter.ShowCurrentSettle(0, 0, transform);
			NowIsUIDragFlg = true;
		}

	}

	void ButtonStopOnClick()
	{
		
		MusicCtrl.PlayEffect("open");
		// Gold mountain shows a system popup, Escort and Activity show the robot stop panel, and
		// every other mode opens the pause panel.
		if (FeedbackClass.Global_GameMode == FeedbackClass.GOLD_MOUNTAIN)
		{
			NowIsUIDragFlg = true;
			showSysPop(15, ChineseConfig.ChineseString_Game[4]);
		} else if (FeedbackClass.Global_GameMode == FeedbackClass.Escort || FeedbackClass.Global_GameMode == FeedbackClass.ACTIVITY) {
			NowIsUIDragFlg = true;
			GameObject tempObj = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/RobbotCenter/RobbotStop"));
			tempObj.transform.parent = transform;
			tempObj.transform.localScale = Vector3.one;
			tempObj.transform.localPosition = Vector3.zero;
			if (FeedbackClass.Global_GameMode == FeedbackClass.ACTIVITY) {
				// In Activity the first action button's label gets a different text.
				tempObj.GetComponent<UIRobbotStop>().EventAction[0].transform.FindChild("Label").GetComponent<UILabel>().text = ChineseConfig.Robbot[3];
			}
		}else {
			initPause();
		}
	}

	public void ShowStopPop() {
		ButtonStopOnClick ();
	}

	void showSysPop(int type, string content)
	{
		GameObject SysPop = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/Common/SystemPopUp"));
		SysPop.transform.parent = transform;
		SysPop.transform.localPosition = Vector3.zero;
		SysPop.transform.localScale = Vector3.one;
		UISystemPopUp sys = SysPop.GetComponent<UISystemPopUp>();
		sys.Content.text = content;
		sys.ActionType = type;
	}

	public void updatePKBlood(float[] mine, float[] enemy)
	{
		// Each array holds [current, max] health, and every PK controller under this HUD takes the
		// array matching its isSelf.
		GameUI_PkSelfController[] pkSelfCtrl = GetComponentsInChildren<GameUI_PkSelfController>();
		foreach (GameUI_PkSelfController pkSelfController in pkSelfCtrl) {
			if (pkSelfController.isSelf)
			{
				pkSelfController.setBlood(mine[0], mine[1]);
			}
			else
			{
				pkSelfController.setBlood(enemy[0], enemy[1]);
			}
		}

	}

	void stopButtonOnClick()
	{
		NowIsUIDragFlg = true;
		MusicCtrl.PlayEffect("open");
		// Only Escort, Activity and PK open something here; other modes just play the sound and
		// set the flag.
		if (FeedbackClass.Global_GameMode == FeedbackClass.Escort || FeedbackClass.Global_GameMode == FeedbackClass.ACTIVITY) {
			NowIsUIDragFlg = true;
			GameObject tempObj = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/RobbotCenter/RobbotStop"));
			tempObj.transform.parent = transform;
			tempObj.transform.localScale = Vector3.one;
			tempObj.transform.localPosition = Vector3.zero;
			if (FeedbackClass.Global_GameMode == FeedbackClass.ACTIVITY) {
				tempObj.GetComponent<UIRobbotStop>().EventAction[0].transform.FindChild("Label").GetComponent<UILabel>().text = ChineseConfig.Robbot[3];
			}
		} else if (FeedbackClass.Global_GameMode == FeedbackClass.PK) {
			showSysPop(5, ChineseConfig.PopText[3]);
		}
	}

	public void BosShow() {
		GameObject BoshowObj = (GameObject)Instantiate (Resources.Load("Prefabs/renbenex/NewPrefab/GameUI_Bos"));
		BoshowObj.transform.parent = AllChildParent;
		BoshowObj.transform.localPosition = Vector3.zero;
		BoshowObj.transform.localScale = Vector3.one;
	}

	void OnDestroy() {
		clearMyInstance ();
	}

	void clearMyInstance() {
		
		instant = null;
		// Also clears GameUItoMoveSoldier.instant along with this class's handle.
		GameUItoMoveSoldier.instant = null;
	}

	public void ShowNewGuideHand(bool show = true) {
		// Only the last created hand is tracked, so false destroys that one.
		if (show) {
			newGuideHand = Resources.Load ("Prefabs/renbenex/NewGuideHand") as GameObject;
			newGuideHand = Instantiate (newGuideHand) as GameObject;
			newGuideHand.transform.parent = transform.parent;
			newGuideHand.transform.localScale = Vector3.one;
			newGuideHand.transform.localPosition = Vector3.zero;	
		} else {
			Destroy (newGuideHand);
		}
	}
}

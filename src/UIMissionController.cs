/*
 * Shows the player's task list in three tabbed, paged grids and lets the player claim the reward
 * of a finished task. Start fetches the list from the server, _initialMissionList splits
 * PlayerClass.Global_TaskList by type_id into three lists, and _initialMissonSets builds one row
 * object per task, five rows to a page. A clicked row (UIMissionDetail) sets CurrentMission and
 * calls ShowCurrentMissionDetail. The award button posts the claim, after which the row is
 * removed, later rows close up and page counts are recomputed. While the new-player guide test
 * holds, colliders are switched off and the hand pointer leads the player from the first row to
 * the claim button and then to the close button.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;
using System;

public class UIMissionController : MonoBehaviour {
	
	/// <summary>
	/// Three grids, one per tab: index 0 holds type_id "1" tasks, 1 holds "2" and 2 holds "3"; a
	/// tab button's object name is parsed as this index.
	/// </summary>
	public GameObject[] UIMissionSetsGrid;

	/// <summary>
	/// Badge counts per tab in the same index order; a badge's parent is hidden once its list is
	/// empty.
	/// </summary>
	public UILabel[] SpecialMissonNum;

	public UILabel MissionTitle;

	public UILabel MissonDetail;

	public UILabel MissonTarget;

	/// <summary>
	/// Parent of the single reward preview named "award", which is later found and destroyed by
	/// that name.
	/// </summary>
	public GameObject MissonAwardTp;

	/// <summary>
	/// The three tab buttons; each must be named "0", "1" or "2", since EventHandle parses the name
	/// as a grid index.
	/// </summary>
	public UIEventListener[] EventHandleAction;

	/// <summary>
	/// Index 0 is the claim button shown for finished tasks; index 1 is shown otherwise.
	/// </summary>
	public GameObject[] AwardButton;

	public UILabel CurrentPageNum;

	/// <summary>
	/// Index 0 pages back and index 1 pages forward; a disabled collider marks a button as off.
	/// </summary>
	public GameObject[] PageButton;

	public GameObject LoadingOBJ;

	/// <summary>
	/// Row whose details are on display, set by UIMissionDetail when a row is selected; the claim
	/// request and the row removal both read it.
	/// </summary>
	public UIMissionDetail CurrentMission;

	/// <summary>
	/// Highlight frame of the selected row; rotating it to 90 degrees on Y turns it edge-on before
	/// another row takes over.
	/// </summary>
	public GameObject ShineeFrame;

	public GameObject MissionDetailPanel;

	/// <summary>
	/// Click lock shared by all rows; a row sets it and clears it 0.5 seconds later.
	/// </summary>
	public bool EventActive = false;

	public GameObject UIsetPanel;

	public UIPanel MissionSetPanel;

	/// <summary>
	/// Page count per tab, written by _updateSpecialMissionNum; it is at least 1 once computed.
	/// </summary>
	private int[] currentMissonTotalPageNum = new int[]{0,0,0};

	/// <summary>
	/// 1-based page of the visible tab.
	/// </summary>
	private int currentPageNum = 1;

	private int currentTotalNum = 1;

	private GameObject currentActionMissionPanel;

	/// <summary>
	/// Tab whose grid is visible; it is set only by _updatePageStation.
	/// </summary>
	private int currentPanelIndex;

	/// <summary>
	/// Vertical distance of one page, which is five rows at 70 units each.
	/// </summary>
	private float pageGap = 350f;

	/// <summary>
	/// Click lock for paging, claiming and closing, released by _acitveEventAction after 0.5
	/// seconds.
	/// </summary>
	private bool eventAction = false;

	private List<StructPlayerTask> mainMission = new List<StructPlayerTask> ();

	private List<StructPlayerTask> dayMission = new List<StructPlayerTask> ();

	private List<StructPlayerTask> activeMission = new List<StructPlayerTask> ();

	/// <summary>
	/// Row objects per tab, kept in display order so that a row's Order equals its index here.
	/// </summary>
	private List<List<GameObject>> mainMissionOBJ = new List<List<GameObject>> ();

	public GameObject hand; //initial in editor

	public GameObject buttonOff; //initial in editor

	void Start () {
		MusicCtrl.PlayEffect ("pop");
		_initalUI ();
		// Hiding the loading spinner and showing the detail panel are delayed one second while the
		// download runs as a coroutine.
		Invoke ("_disActiveLoadingEffects", 1f);
		Invoke ("_activeMissionDetailPanel", 1f);
		StartCoroutine ("DownloadMissionData");

		// Screens whose width is neither 1024 nor 2048 get the panel scaled up by 1.2; pageGap has
		// to follow, or paging drifts by 70 units per page.
		if(Screen.width != 1024 && Screen.width != 2048){
			UIsetPanel.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
			MissionSetPanel.transform.localPosition = new Vector3(-255f, 45f, 0f);
			MissionSetPanel.clipRange = new Vector4(0f, 0f, 330f, 420);
			for(int i=0; i<3; i++){
				UIMissionSetsGrid[i].transform.localScale = new Vector3(1.2f, 1.2f, 1f);
			}
			pageGap = 420f;
		}
	}

	#region Event Process

	/// <summary>
	/// Switches tabs; clicking the tab already shown does nothing. The old grid is reset to local
	/// position zero before it is hidden, so returning to it starts at page one, and the loading
	/// spinner shows for half a second.
	/// </summary>
	private void EventHandle(GameObject pt){
		int tpNum = int.Parse (pt.gameObject.name);
		if (tpNum != currentPanelIndex) {
			if(ShineeFrame!=null)
				ShineeFrame.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
			_resetCurrentMissionDetailPanel();
			LoadingOBJ.gameObject.SetActive(true);
			if(currentActionMissionPanel != null){
				currentActionMissionPanel.transform.localPosition = Vector3.zero;
				currentActionMissionPanel.gameObject.SetActive(false);
			}
			currentActionMissionPanel = UIMissionSetsGrid[tpNum];
			currentActionMissionPanel.gameObject.SetActive(true);

			// Both values are overwritten by _updatePageStation, which also lifts a zero page
			// count to 1.
			currentPageNum = 1;
			currentTotalNum = currentMissonTotalPageNum[tpNum];
			_updatePageStation(tpNum);
			Invoke("_disActiveLoadingEffects", 0.5f);
		}
	}

	/// <summary>
	/// Pages back by moving the grid down one pageGap; going from page 2 to page 1 re-enables the
	/// forward button and disables the back button.
	/// </summary>
	private void LeftButtonClick(GameObject pt){
		if (!eventAction) {
			eventAction = true;
			Invoke ("_acitveEventAction", 0.5f);
			if (currentPageNum > 1) {
				currentActionMissionPanel.transform.localPosition -= new Vector3(0f, pageGap, 0f);
				currentPageNum -= 1;
				_activeCurrentPageButton(1);
				if(currentPageNum==1)
					_disActiveCurrentPageButton(0);
			} else {
				_disActiveCurrentPageButton(0);
			}
			CurrentPageNum.text = currentPageNum.ToString () + "/" + currentTotalNum.ToString ();
		}
	}

	/// <summary>
	/// Pages forward by raising the grid one pageGap and enabling the back button; reaching the
	/// last page, for example 3 of 3, disables the forward button.
	/// </summary>
	private void RightButtonClick(GameObject pt){
		if (!eventAction) {
			eventAction = true;
			Invoke ("_acitveEventAction", 0.5f);
			if (currentPageNum < currentTotalNum) {
				currentActionMissionPanel.transform.localPosition += new Vector3(0f, pageGap, 0f);
				currentPageNum += 1;
				_activeCurrentPageButton(0);
				if(currentPageNum==currentTotalNum)
					_disActiveCurrentPageButton(1);
			} 
			CurrentPageNum.text = currentPageNum.ToString () + "/" + currentTotalNum.ToString ();
		}
	}

	/// <summary>
	/// Claims the reward of CurrentMission; in guide mode the hand first moves on to the close
	/// button.
	/// </summary>
	private void AwardButtonClick(){
		if (!eventAction) {
			eventAction = true;
			Invoke ("_acitveEventAction", 0.5f);

			if(PlayerClass.Global_StageHistory.Count == 6 && !PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H34")){

				GetSomething();
			}

			// Bonus ids strictly between 11000 and 19000 need a bag slot, so with no free slot the
			// claim is refused with a message and no request is sent; the click lock still
			// releases after 0.5 seconds.
			int bonusID = int.Parse(CurrentMission.CurrentMissionStruct.bonus_id);
			if(bonusID > 11000 && bonusID < 19000){
				if(PlayerFunctionClass.GetBagSpaceCount()<=0){
					Http.ShowMsgPop(ChineseConfig.SaoDangVar[13], transform.parent.transform);
					return;
				}
			}
			StartCoroutine ("UpdateAwardMission");
		}
	}

	/// <summary>
	/// Closes the screen: refreshes the main UI's tasks and lets the "PageLiest" camera move again.
	/// In guide mode it stores the per-user flag, so the guide test stops holding, before the main
	/// UI is told to advance its guide.
	/// </summary>
	private void ButtonOffOnClick(){
		if (!eventAction) {
			eventAction = true;
			Invoke ("_acitveEventAction", 0.5f);
			MusicCtrl.PlayEffect ("close");
			UIMain.instance.ReFreshTask();
			GameObject tpCamera = GameObject.Find ("PageLiest");
			if(tpCamera){
				LeveLMouse scrMouse =  tpCamera.GetComponent<LeveLMouse>();
				scrMouse.InitMouseState();
				scrMouse.canMove = true;
			}
			if(PlayerClass.Global_StageHistory.Count == 6 && !PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H34")){

				PlayerPrefs.SetInt(PlayerClass.Global_UserId + "H34", 1);
				UIMain.instance.transform.SendMessage("CheckNewPlayerState");
				UIMain.instance.transform.SendMessage("ShowNewGuide");
				UIMain.instance.transform.SendMessage("NewGuidePos");
			}
			Destroy (this.gameObject);
		}
	}

	#endregion

	#region standard Function

	/// <summary>
	/// Fills the detail panel from CurrentMission, destroying the old award preview before a new
	/// one is built. The target line shows progress against the last comma-separated target value,
	/// so a schedule value of 2 with target "1,3,5" reads "(2/5)". An is_done of "1" shows the
	/// claim button; anything else shows the other button.
	/// </summary>
	public void ShowCurrentMissionDetail(){
		if (MissonAwardTp.transform.FindChild("award"))
			Destroy (MissonAwardTp.transform.FindChild ("award").gameObject);
		MissionTitle.text = CurrentMission.CurrentMissionStruct.task_name;
		MissonDetail.text = CurrentMission.CurrentMissionStruct.task_description;
		string[] tpList = CurrentMission.CurrentMissionStruct.sys_task_target_value.Split (new char[]{','});
		MissonTarget.text = CurrentMission.CurrentMissionStruct.task_target_description + " (" + CurrentMission.CurrentMissionStruct.task_schedule_value + "/" + tpList [tpList.Length-1].ToString() + ")";
		if (CurrentMission.CurrentMissionStruct.is_done == "1") {
			_setAwardButtonStation (0, true);
			_setAwardButtonStation (1, false);
		} else {
			_setAwardButtonStation (1, true);
			_setAwardButtonStation (0, false);
		}
		_generateCurrentMissionAward ();
	}

	private void _acitveEventAction(){
		eventAction = false;
	}

	private void _setAwardButtonStation(int index, bool active){
		AwardButton [index].gameObject.SetActive (active);
	}

	private void _activeMissionDetailPanel(){
		MissionDetailPanel.gameObject.SetActive (true);

		if(PlayerClass.Global_StageHistory.Count == 6 && !PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H34")){
			hand.SetActive(true);
		}


	}

	/// <summary>
	/// Names the preview "award" so that the next ShowCurrentMissionDetail or
	/// _resetCurrentMissionDetailPanel can find and destroy it.
	/// </summary>
	private void _generateCurrentMissionAward(){
		GameObject tpMission = Instantiate (Resources.Load ("Prefabs/nornetro/MissionCenter/AwardItem")) as GameObject;
		tpMission.transform.parent = MissonAwardTp.transform;
		tpMission.transform.localScale = Vector3.one;
		tpMission.transform.localPosition = Vector3.zero;
		tpMission.gameObject.name = "award";
		tpMission.GetComponent<UIMissionAwardItem> ().SetAwardItem (CurrentMission.CurrentMissionStruct.bonus_id, CurrentMission.CurrentMissionStruct.bonus_amount, CurrentMission.CurrentMissionStruct.bonus_type);
	}

	/// <summary>
	/// Runs after a successful claim. The struct leaves the tab's list before
	/// _updateCurrentPanelMissionPosition recomputes page counts, and currentTotalNum is read only
	/// after that recomputation.
	/// </summary>
	private void _updateCurrentMissionPanel(){
		if (currentPanelIndex == 0) {
			mainMission.Remove (CurrentMission.CurrentMissionStruct);
			_updateCurrentPanelMissionPosition(0);
		} else if (currentPanelIndex == 1) {
			dayMission.Remove (CurrentMission.CurrentMissionStruct);
			_updateCurrentPanelMissionPosition(1);
		} else if (currentPanelIndex == 2) {
			activeMission.Remove (CurrentMission.CurrentMissionStruct);
			_updateCurrentPanelMissionPosition(2);
		}
		currentTotalNum = currentMissonTotalPageNum [currentPanelIndex];
		if(currentTotalNum == 1){
			_disActiveCurrentPageButton(1);
		}
		CurrentPageNum.text = currentPageNum.ToString () + "/" + currentTotalNum.ToString ();
	}

	/// <summary>
	/// Takes the claimed row out of its grid; rows below it move up 70 units and their Order drops
	/// by one, which keeps Order equal to list index.
	/// </summary>
	private void _updateCurrentPanelMissionPosition(int index){
		int tpIndex = CurrentMission.Order;
		for (int i = CurrentMission.Order+1; i < mainMissionOBJ[index].Count; i++) {
			mainMissionOBJ[index][i].GetComponent<UIMissionDetail>().Order --;
			mainMissionOBJ[index][i].transform.localPosition += new Vector3(0f, 70f, 0f);
		}
		mainMissionOBJ [index].Remove (CurrentMission.gameObject);
		// Scrolls back a page when the removed row was alone on the last page. With six rows,
		// claiming Order 5 leaves a count of 5, and since 5 % 5 == 0 and 5 == 5, page 2 becomes
		// page 1.
		if (CurrentMission.Order % 5 == 0 && CurrentMission.Order == mainMissionOBJ [index].Count && currentPageNum > 1) {
			currentActionMissionPanel.transform.localPosition -= new Vector3(0f, pageGap, 0f);
			currentPageNum -= 1;
			_activeCurrentPageButton(1);
			if(currentPageNum==1)
				_disActiveCurrentPageButton(0);
		}
		Destroy (CurrentMission.gameObject);
		// With no rows left, the detail panel is cleared and the non-claim button is shown.
		if (mainMissionOBJ [index].Count == 0) {
			_setAwardButtonStation(1, true);
			_setAwardButtonStation(0, false);
			_resetCurrentMissionDetailPanel();
		}
		 
		_updateSpecialMissionNum ();
		// Selects the row that slid into the claimed row's place, if there is one, so the panel
		// shows the next task.
		if (mainMissionOBJ [index].Count > tpIndex) {
			mainMissionOBJ[index][tpIndex].GetComponent<UIMissionDetail>().ShowCurrentMissionDetail();
		}
	}

	private void _resetCurrentMissionDetailPanel(){
		MissionTitle.text = string.Empty;
		MissonDetail.text = string.Empty;
		MissonTarget.text = string.Empty;
		if (MissonAwardTp.transform.FindChild("award"))
			Destroy (MissonAwardTp.transform.FindChild ("award").gameObject);
	}

	private void _disActiveLoadingEffects(){
		LoadingOBJ.gameObject.SetActive (false);
	}

	/// <summary>
	/// mainMissionOBJ needs its three inner lists before _generateMissionDetail indexes them; the
	/// rows are then built in tab order, and tab 0 is shown.
	/// </summary>
	private void _initialMissonSets(){
		List<GameObject> tpList = new List<GameObject>();
		mainMissionOBJ.Add (tpList);
		mainMissionOBJ.Add (new List<GameObject>());
		mainMissionOBJ.Add (new List<GameObject>());
		for (int i = 0; i < mainMission.Count; i++) {
			_generateMissionDetail(0, i, mainMission[i]);
		}

		for (int i = 0; i < dayMission.Count; i++) {
			_generateMissionDetail(1, i, dayMission[i]);
		}

		for (int i = 0; i < activeMission.Count; i++) {
			_generateMissionDetail(2, i, activeMission[i]);
		}

		_updatePageStation (0);

		NewGuide ();
	}

	/// <summary>
	/// Pages hold five rows each, rounded up, and an empty list still counts as one page: 12 tasks
	/// give 12/5 = 2 plus 1 for the remainder, so 3 pages; 10 tasks give 2; 0 give 1.
	/// </summary>
	private void _updateSpecialMissionNum(){
		int tpNum = mainMission.Count / 5;
		if (mainMission.Count % 5 > 0 || tpNum == 0)
			tpNum += 1;
		currentMissonTotalPageNum[0] = tpNum;
		tpNum = dayMission.Count / 5;
		if (dayMission.Count % 5 > 0 || tpNum == 0)
			tpNum += 1;
		currentMissonTotalPageNum[1] = tpNum;
		tpNum = activeMission.Count / 5;
		if (activeMission.Count % 5 > 0 || tpNum == 0)
			tpNum += 1;
		currentMissonTotalPageNum [2] = tpNum;

		SpecialMissonNum [0].text = mainMission.Count.ToString();
		SpecialMissonNum [1].text = dayMission.Count.ToString();
		SpecialMissonNum [2].text = activeMission.Count.ToString();

		if(mainMission.Count ==0){
			SpecialMissonNum[0].transform.parent.gameObject.SetActive(false);
		}
		if(dayMission.Count ==0){
			SpecialMissonNum[1].transform.parent.gameObject.SetActive(false);
		}
		if(activeMission.Count ==0){
			SpecialMissonNum[2].transform.parent.gameObject.SetActive(false);
		}
	}

	private void _generateMissionDetail(int index, int order, StructPlayerTask task){
		GameObject tpMission = Instantiate (Resources.Load ("Prefabs/nornetro/MissionCenter/MissionDetail")) as GameObject;
		tpMission.name = "NowMission" + order.ToString ();
		tpMission.transform.parent = UIMissionSetsGrid [index].transform;
		tpMission.transform.localScale = Vector3.one;
		// Rows sit 70 units apart starting at y 136, so Order 4 is at -144, and Order 5 at -214 is
		// exactly one pageGap below Order 0.
		tpMission.transform.localPosition = new Vector3 (0f, 136 - 70 * order, 0f);
		tpMission.GetComponent<UIMissionDetail> ().CurrentMissionStruct = task;
		tpMission.GetComponent<UIMissionDetail> ().MissionController = this;
		tpMission.GetComponent<UIMissionDetail> ().MissionTitle.text = task.task_name;
		tpMission.GetComponent<UIMissionDetail> ().Order = order;
		if (task.is_done == "1")
			tpMission.GetComponent<UIMissionDetail> ().TagIndex.gameObject.SetActive (true);
		mainMissionOBJ [index].Add (tpMission);

		// In guide mode only the first row stays clickable, and the hand is placed 125 units above
		// it.
		if(PlayerClass.Global_StageHistory.Count == 6 && !PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H34")){

			if(tpMission.name != "NowMission0"){
				tpMission.GetComponent<BoxCollider>().enabled = false;
			}else{

				hand.transform.position = tpMission.transform.position;
				hand.transform.localPosition += (Vector3.up * 125f);
			}
		}
	}

	/// <summary>
	/// Hooks the three tab buttons to EventHandle and zeroes the page counts until the data
	/// arrives.
	/// </summary>
	private void _initalUI(){
		for (int i = 0; i < 3; i++) {
			currentMissonTotalPageNum[i] = 0;
			EventHandleAction[i].onClick = EventHandle;
		}
	}

	/// <summary>
	/// Shows a tab at page one. The back button is always turned off here, and the forward button
	/// is enabled only when there is more than one page.
	/// </summary>
	private void _updatePageStation(int index){
		currentPanelIndex = index;
		currentPageNum = 1;
		_disActiveCurrentPageButton (0);
		currentTotalNum = currentMissonTotalPageNum [index];
		if (currentTotalNum == 0)
			currentTotalNum = 1;
		currentActionMissionPanel = UIMissionSetsGrid [index];
		CurrentPageNum.text = currentPageNum.ToString () + "/" + currentTotalNum.ToString ();
		if (currentTotalNum == 1) {
			_disActiveCurrentPageButton(1);
		} else {
			_activeCurrentPageButton(1);
		}
	}

	/// <summary>
	/// Turns a page button off by disabling its collider and swapping its child "Sprite" image; the
	/// enabled check makes repeated calls do nothing.
	/// </summary>
	private void _disActiveCurrentPageButton(int index){
		if (PageButton [index].GetComponent<BoxCollider> ().enabled) {
			PageButton [index].GetComponent<BoxCollider> ().enabled = false; 
			PageButton [index].transform.FindChild ("Sprite").GetComponent<UISprite>().spriteName = "tongyong018";
		}
	}

	/// <summary>
	/// Reverses _disActiveCurrentPageButton, with the same guard against repeated calls.
	/// </summary>
	private void _activeCurrentPageButton(int index){
		if (!PageButton [index].GetComponent<BoxCollider> ().enabled) {
			PageButton [index].GetComponent<BoxCollider> ().enabled = true;
			PageButton [index].transform.FindChild ("Sprite").GetComponent<UISprite>().spriteName = "tongyong010";
		}
	}

	/// <summary>
	/// Sorts PlayerClass.Global_TaskList into the tab lists by type_id "1", "2" or "3"; other type
	/// ids appear in no tab. Counts are computed first because _initialMissonSets ends with
	/// _updatePageStation, which reads them.
	/// </summary>
	private void _initialMissionList(){
		mainMission.Clear ();
		dayMission.Clear ();
		activeMission.Clear ();
		foreach (var tpMission in PlayerClass.Global_TaskList) {
			if(tpMission.type_id == "1"){
				mainMission.Add (tpMission);
			}else if(tpMission.type_id == "2"){
				dayMission.Add (tpMission);
			}else if(tpMission.type_id == "3"){
				activeMission.Add (tpMission);
			}
		}
		_updateSpecialMissionNum ();
		_initialMissonSets ();
	}

	/// <summary>
	/// Plays the reward effect centred on this screen's parent.
	/// </summary>
	private void _showAwardItemEffection(string id, string num){
		GameObject pt = Instantiate (Resources.Load ("Prefabs/nornetro/MissionCenter/AwardItemEffects")) as GameObject;
		pt.transform.parent = transform.parent.transform;
		pt.transform.localScale = Vector3.one;
		pt.transform.localPosition = Vector3.zero;
		pt.GetComponent<UIAwardItemEffects>().SetAwardItem(id, num);
	}
	#endregion

	#region IEnumerator Download Data
	/// <summary>
	/// Downloads the mission data.
	/// </summary>
	/// <returns>The mission data.</returns>
	private IEnumerator DownloadMissionData(){
		string httpAddr = "http://game-server.example/user/task/act/list/userid/" + PlayerClass.Global_UserId;
		WWW http = Http.FilterPostData (httpAddr, null);
		yield return http;
		SysFunctionClass.NORNETRO ("http.text : " + http.text);
		// A network error stores "DownloadMissionData" so that ErrorBtn, hooked to the error
		// popup, restarts this coroutine.
		if (http.error != null) {
	    	UIClass.CurrentNetworkConnection = "DownloadMissionData";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject json = JSONObject.Parse (http.text);
		// An "error" of 0 passes the "list" array to LoadData.LoadTask before _initialMissionList
		// reads the global task list. Any other code shows the server message and leaves a single
		// empty page with both page buttons off.
		if (json.GetNumber ("error") == 0) {
			LoadData.LoadTask (json.GetArray ("list"));
			_initialMissionList();
		} else {
			Http.ShowMsgPop(json["msg"].Str, transform.parent.transform);
			currentPageNum = 1;
			_disActiveCurrentPageButton (0);
			currentTotalNum = 1;
			CurrentPageNum.text = currentPageNum.ToString () + "/" + currentTotalNum.ToString ();
			_disActiveCurrentPageButton(1);
		}

	}
	/// <summary>
	/// Retry handler for the network error popup: it restarts the request whose name is stored in
	/// UIClass.CurrentNetworkConnection, or for any other name sets the next scene to the main map.
	/// </summary>
	private void ErrorBtn(GameObject go)
	{
		Http.CloseErrorPop ();
		switch (UIClass.CurrentNetworkConnection) {
		case "DownloadMissionData":
			StartCoroutine ("DownloadMissionData");
			break;
		case "UpdateAwardMission":
			StartCoroutine ("UpdateAwardMission");
			break;
		default:
			UIClass.NextSceneName = "Mainmap2D-iphone";
			break;
		}
	}

	/// <summary>
	/// Updates the award mission.
	/// </summary>
	/// <returns>The award mission.</returns>
	private IEnumerator UpdateAwardMission(){
		// Posts the claim for CurrentMission's user_task_id. Only the reply sections that are
		// present get loaded; then the effect plays, the row is removed and "UIPanelUser" is told
		// to refresh. A network error is retried through ErrorBtn.
		string postString = "userid=" + PlayerClass.Global_UserId + "&taskid=" + CurrentMission.CurrentMissionStruct.user_task_id;
		WWW http = Http.FilterPostData ("http://game-server.example/task/award", postString);
		yield return http;
		SysFunctionClass.NORNETRO ("tastPostring : " + http.text);
		if (http.error != null) {
			UIClass.CurrentNetworkConnection = "UpdateAwardMission";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject getBackJson = JSONObject.Parse (http.text);
		if (getBackJson ["error"].Number == 0) {
			if(getBackJson["item"] != null)
				LoadData.LoadItem(getBackJson["item"].Array);
			if(getBackJson["equipment"] != null)
				LoadData.LoadEquipment(getBackJson["equipment"].Array);
			if(getBackJson["basic"] != null)
				LoadData.LoadBasic(getBackJson["basic"].Array);
			if(getBackJson["role"] != null)
				LoadData.LoadRole(getBackJson["role"].Array, true);
			_showAwardItemEffection(CurrentMission.CurrentMissionStruct.bonus_id, CurrentMission.CurrentMissionStruct.bonus_amount);
			_updateCurrentMissionPanel();
			GameObject temp = GameObject.Find ("UIPanelUser");
			temp.SendMessage ("RefreshPlayerMsg");
		} else {
			Http.ShowMsgPop(getBackJson["msg"].Str, transform.parent.transform);
		}
	}

	/// <summary>
	/// Guide lock-down: every child BoxCollider except those named "NowMission0" or "background" is
	/// disabled.
	/// </summary>
	private void  NewGuide(){

		if(PlayerClass.Global_StageHistory.Count == 6 && !PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H34")){

			foreach(BoxCollider item in transform.GetComponentsInChildren<BoxCollider>()){

				if(item.name != "NowMission0" && item.name != "background"){
					item.enabled = false;
				}

			}

		}

	}

	/// <summary>
	/// Guide step reached by SendMessage from a selected row. The row can no longer be clicked, and
	/// the hand moves 125 units above the claim button, which is enabled.
	/// </summary>
	private void WhenOnCheck(GameObject other){

		other.GetComponent<BoxCollider>().enabled = false;

		hand.transform.position = AwardButton[0].transform.position;
		hand.transform.localPosition += (Vector3.up * 125f);
		AwardButton[0].GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Last guide step, run on claim: enables the close button and points the hand at it from 125
	/// units below, turned 180 degrees about Z.
	/// </summary>
	private void GetSomething(){

		buttonOff.GetComponent<BoxCollider>().enabled = true;
		hand.transform.position = buttonOff.transform.position;
		hand.transform.localPosition -= (Vector3.up * 125f);
		hand.transform.localEulerAngles = Vector3.forward * 180;

	}



	#endregion
}

/*
 * Runs a team-management screen with squad slots (MemberEventHandle) and reserve slots
 * (WaitEventHandle), each carrying a UIMemberDetail. Start records the current role order, fills
 * both slot sets from the player's role list and team IDs, and wires click and drag handlers. A
 * click makes a slot currentMemberInfo, moves the highlight sprite and rebuilds the info panel, 3D
 * model and strengthening panel. A drag lifts a slot into SwapPanel; Update makes it follow the
 * pointer, _swapScaleEffection picks a drop target, and on release _swapMemberPositions exchanges
 * orders, list membership and transforms. Closing posts the new order only if it differs from the
 * recorded one, then loads the return scene, while per-user PlayerPrefs keys and stage counts gate
 * tutorial steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// Stores itself in the static MemberCenterControllerInstant during Start and clears that reference
/// when the close button starts the save coroutine.
/// </summary>
public class UIMemberCenterController : MonoBehaviour 
{
	/// <summary>
	/// Generic buttons. Only an object named "ClosButton" reacts to clicks; index 0 anchors
	/// tutorial pointers, and indexes 1 and 2 receive equipment icons in _showIconInfo.
	/// </summary>
	public UIEventListener[] EventHandle;
	public UILabel SoldierSoulNum;					//手机已有的soldeirsoul的数量
	public UILabel CoinsNum;						//手机已有的金币数量
	/// <summary>
	/// Squad slots. Slot i is filled from UIClass.TeamIDList[i], so there must be at least as many
	/// entries as team IDs; slot 1 also anchors the tutorial pointer.
	/// </summary>
	public UIEventListener[] MemberEventHandle;

	/// <summary>
	/// Reserve slots, filled in sequence by index; there must be enough entries for every owned
	/// reserve role plus any locked roles.
	/// </summary>
	public UIEventListener[] WaitEventHandle;
	public UILabel MemberLevelValue;
	public UILabel MemberCareenValue;
	public UILabel MemberPropertiesValue;
	public UISprite MemberPropertyIcon;
	public UILabel MemberATKValue;
	public UILabel MemberHPValue;
	public UILabel MemberAtkAddValue;
	public UILabel MemberHpAddValue;
	public UISprite MemberSkillValue;
	public UILabel MemberSkillLevel;

	public UIMemberStrengthening StrengtheningPanelController;
	public GameObject SwapPanel;
	public modelSkillController skillModleController;
	public GameObject MemberInfoPanel;
	public GameObject ModleParent;

	public UIMemberPageController WaitMemberPageController;
	/// <summary>
	/// Squad slot backgrounds, parallel to MemberEventHandle; hidden for slots that stay inactive.
	/// </summary>
	public GameObject[] MemberBG;
	/// <summary>
	/// Reserve slot backgrounds. Only the first slots have one, which is why the code checks the
	/// index before touching this array.
	/// </summary>
	public GameObject[] WaitBG;

	/// <summary>
	/// Selected or dragged slot. Most display methods read it without a null check, so it must be
	/// set, which _initialMemberListDetailInfo does, before they run.
	/// </summary>
	private UIMemberDetail currentMemberInfo;
	/// <summary>
	/// Squad entries, including empty seats. The list order is not the display order: swaps append
	/// entries at the end, and MemberOrder holds the position.
	/// </summary>
	private List<UIMemberDetail> currentMemberList = new List<UIMemberDetail>();
	/// <summary>
	/// Reserve entries. An entry's index matches its MemberOrder, and swaps insert at the old order
	/// to keep that true.
	/// </summary>
	private List<UIMemberDetail> currentWaitList = new List<UIMemberDetail>();
	/// <summary>
	/// Name of the last selected slot. A click on the slot with this name is ignored, so repeated
	/// clicks do not replay the highlight animation.
	/// </summary>
	private string lastClickName = string.Empty;
	/// <summary>
	/// Drop target found by the last _swapScaleEffection call; only meaningful when swapSuccess is
	/// true.
	/// </summary>
	private UIMemberDetail swapMember;
	/// <summary>
	/// True from the start of a drag until the mouse button is released; while true, no other drag
	/// can start.
	/// </summary>
	private bool memberMoving = false;
	/// <summary>
	/// Original world position and parent of the dragged slot, saved so a failed drop can put it
	/// back and a successful one can move the target there.
	/// </summary>
	private Vector3 initialSwapPosition;
	private Vector3 targetSwapPosition;
	private Transform initialSwapParent;
	private Transform targetSwapParent;

	public bool TeamUpgradeTutorialShow = false;
	public static UIMemberCenterController MemberCenterControllerInstant;
	public UITutorialAncle TutorialAncleController;
	public GameObject SoulUpgradePanel;
	public UISpecialStrengtheingController StrengtheingEffectionController;
	public bool SoulStrengthening = false;
	/// <summary>
	/// Tutorial blockers addressed by index 0 to 6; each tutorial step switches a different subset
	/// on or off.
	/// </summary>
	public GameObject[] Shield;
	public GameObject loadingObj;

	private GameObject soldierModle;
	/// <summary>
	/// Result of the most recent target search; read by _swapMemberPositions on release.
	/// </summary>
	private bool swapSuccess = false;
	/// <summary>
	/// Highlight sprite of the selected slot. Click handlers deactivate it before replacing it, so
	/// it must already be assigned, which the first ShowCurrentMemberDetailInfo call does.
	/// </summary>
	private UISprite lastShinee;
	/// <summary>
	/// Set in Start when a drag tutorial runs. It delays slot setup by one second and limits drop
	/// targets to empty squad seats.
	/// </summary>
	private bool dragTutorial = false;

	public bool TutorialUpgradeShowDone = false;
	/// <summary>
	/// One-shot flag polled by Update, which clears it and runs _tutorialAction.
	/// </summary>
	public bool TutorialShow = false;
	public Skillnew SkillnewController;

	/// <summary>
	/// Number of owned roles, used as the index into Global_UnlockSoulPrice for the unlock price of
	/// locked reserve entries.
	/// </summary>
	private int currentPlayerRoleNum;
	/// <summary>
	/// Snapshot of the starting order as "roleid|order;" pairs, compared with the rebuilt string in
	/// UpdateChangeToService to skip an unneeded request.
	/// </summary>
	private string currentRoleOrder;

	// Use this for initialization
	void Start () 
	{
		// Takes at most the first four roles. For example, roles 1001 with order 1 and 1003 with
		// order 2 give "1001|1;1003|2;", and the trailing semicolon stays because the comparison
		// happens before the rebuilt string is trimmed.
		currentPlayerRoleNum = PlayerClass.Global_RoleList.Count;
		int minLength = currentPlayerRoleNum > 4 ? 4 : currentPlayerRoleNum;
		for (int i = 0; i < minLength; i++) 
		{
			StructPlayerRoleList context = (StructPlayerRoleList)PlayerClass.Global_RoleList[i];
			currentRoleOrder += (context.role_id + "|" + context.atk_order + ";");
		}

		MemberCenterControllerInstant = this;

		// The soul upgrade panel is hidden until the player reaches the configured arena join
		// level.
		if (PlayerClass.Global_Level < PlayerClass.Global_Config_Arena_Join_Level_Limit) 
		{
			SoulUpgradePanel.gameObject.SetActive(false);
		}

		// Each tutorial key is prefixed with the user id, so every account on the device tracks
		// its own progress. Only the first matching branch of this chain runs.
		if (!PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H6"))
		{
			TeamUpgradeTutorialShow = true;
		}
		else if (!PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H8"))
		{
			Shield [0].gameObject.SetActive (true);
			Shield [2].gameObject.SetActive (true);
			Shield [3].gameObject.SetActive (true);
			Shield [4].gameObject.SetActive (true);
			// Spawns the pointer under the parent of squad slot 1 and places it 120 units above
			// that slot.
			TutorialAncleController = UIGlobalEquipmentController.GenerateTutorialAncle (MemberEventHandle [1].transform.parent.transform).GetComponent <UITutorialAncle> ();
			TutorialAncleController.ActiveCurrentTypeAncle (0, string.Empty);
			TutorialAncleController.transform.localPosition = MemberEventHandle [1].transform.localPosition + new Vector3 (0.0f, 120.0f, 0.0f);
		}
		else if (PlayerClass.Global_StageHistory.Count >= 17) 
		{
			if (!PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H42"))
			{
				dragTutorial = true;
				_generateTutorialDemo (1003, 33001);
			}
		}
		else if (PlayerClass.Global_StageHistory.Count >= 5 && !PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H30")) 
		{
			dragTutorial = true;
			_generateTutorialDemo (1002, 32001);
		}

		// The setup methods read UIClass.TeamIDList, so it has to be filled here, before the
		// delayed Invoke calls fire.
		UIClass.TeamIDList = TeamManagerClass.GetCurTeamMemberIDList();
		// During a drag tutorial, slot setup and the currency labels are deferred by one second
		// through Invoke by method name; the handlers below are still wired immediately.
		if (dragTutorial)
		{
			Invoke("_initialMemberListDetailInfo", 1.0f);
			Invoke("_initialWaitListDetailInfo", 1.0f);
			Invoke("_updatePlayerBasicData", 1.0f);
		}
		else
		{
			_initialMemberListDetailInfo ();
			_initialWaitListDetailInfo ();
			_updatePlayerBasicData ();
		}

		for (int i = 0; i < EventHandle.Length; i++)
		{
			EventHandle [i].onClick = EventHandleAction;
		}

		for (int i = 0; i < MemberEventHandle.Length; i++)
		{
			MemberEventHandle [i].onClick = MemberClickHandleAction;
			MemberEventHandle [i].onDrag = MemberPressHandleAction;
		}

		for (int i = 0; i < WaitEventHandle.Length; i++)
		{
			WaitEventHandle [i].onClick = WaitClickHandleAction;
			WaitEventHandle [i].onDrag = WaitPressHandleAction;
		}
		// Only sets TutorialShow; the tutorial itself starts on the next Update.
		_showTeamTutorial ();
	}

	// Update is called once per frame
	void Update () 
	{
		// While dragging with fewer than two touches, the dragged slot follows the pointer in
		// world space at z = 0, and the drop target is searched again every frame.
		if (memberMoving && Input.touchCount < 2)
		{
			Vector3 point = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			currentMemberInfo.gameObject.transform.position = new Vector3 (point.x , point.y, 0.0f);
			_swapScaleEffection ();
			// On release the drag flag is cleared first, the target is checked once more at the
			// final position, and only then does the swap read swapSuccess.
			if (Input.GetMouseButtonUp (0))
			{
				memberMoving = false;
				_swapScaleEffection ();
				_swapMemberPositions ();
			}
		}

		if (TutorialShow)
		{
			TutorialShow = false;
			_tutorialAction ();
		}
	}
	/// <summary>
	/// Shows the drag animation from the fixed local point (47, -293) to the given target. The
	/// pointer is parented to SwapPanel and turned 180 degrees about z.
	/// </summary>
	public void DragWaitMemberToTeam(Vector3 target)
	{
		Shield [0].gameObject.SetActive (true);
		Shield [5].gameObject.SetActive (true);
		Shield [6].gameObject.SetActive (true);
		TutorialAncleController = UIGlobalEquipmentController.GenerateTutorialAncle (SwapPanel.transform).GetComponent <UITutorialAncle> ();
		TutorialAncleController.transform.localEulerAngles = new Vector3 (0, 0, 180);
		TutorialAncleController.ShowDragEffection (new Vector3 (47.0f, -293.0f, 0.0f), target);
	}
	/// <summary>
	/// Moves the existing pointer 120 units below EventHandle[0], resets its rotation and switches
	/// it to type 1; TutorialAncleController must already exist.
	/// </summary>
	public void ExitTutorialShow()
	{
		TutorialAncleController.transform.parent = EventHandle [0].transform.parent;
		TutorialAncleController.transform.localEulerAngles = Vector3.zero;
		TutorialAncleController.ActiveCurrentTypeAncle (1, string.Empty);
		TutorialAncleController.transform.localPosition = EventHandle [0].transform.localPosition - new Vector3 (0.0f, 120.0f, 0.0f);
	}
	/// <summary>
	/// Only the object named "ClosButton" is handled. Before the save starts, it records the
	/// pending tutorial keys: H30 and H31 after five stages, otherwise H44, H42 and H43 after
	/// seventeen.
	/// </summary>
	private void EventHandleAction(GameObject pt)
	{
		if (Input.touchCount < 2)
		{
			switch (pt.gameObject.name)
			{
			case "ClosButton": 
				if (!PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H30") && PlayerClass.Global_StageHistory.Count >= 5)
				{
					PlayerPrefs.SetInt (PlayerClass.Global_UserId + "H30", 1);
					PlayerPrefs.SetInt (PlayerClass.Global_UserId + "H31", 1);
				}
				else if (!PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H42") && PlayerClass.Global_StageHistory.Count >= 17)
				{
					PlayerPrefs.SetInt (PlayerClass.Global_UserId + "H44", 1);
					PlayerPrefs.SetInt (PlayerClass.Global_UserId + "H42", 1);
					PlayerPrefs.SetInt (PlayerClass.Global_UserId + "H43", 1);

				}
				MemberCenterControllerInstant = null;
				// Started by name so that ErrorBtn can restart the same coroutine after a network
				// error.
				StartCoroutine ("UpdateChangeToService");
				break;
			}
		}
	}

	/// <summary>
	/// Ignores multi-touch, empty seats and a repeat click on the selected slot. Otherwise it moves
	/// the highlight, refreshes the panel and, if a tutorial pointer exists, moves it 100 units
	/// above the first upgrade button of the strengthening panel.
	/// </summary>
	private void MemberClickHandleAction(GameObject pt)
	{
		UIMemberDetail temMemDetail = pt.GetComponent <UIMemberDetail> ();
		string ptName = pt.gameObject.name;
		if (Input.touchCount < 2 &&(ptName != lastClickName) && !temMemDetail.EmptySeat)
		{
			currentMemberInfo = pt.GetComponent <UIMemberDetail> ();
			lastClickName = ptName;
			lastShinee.gameObject.SetActive (false);
			lastShinee = pt.transform.FindChild ("shinee").GetComponent <UISprite>();
			_showFrameEffects (lastShinee.gameObject);
			lastShinee.gameObject.SetActive (true);
			_updateCurrentInfoPanel ();
			if (TutorialAncleController != null)
			{
				Shield [1].gameObject.SetActive (true);
				Shield [2].gameObject.SetActive (false);
				Shield [3].gameObject.SetActive (false);
				Shield [4].gameObject.SetActive (false);
				TutorialAncleController.transform.parent = StrengtheningPanelController.UpgradeEventHandle[0].transform.parent.transform;
				TutorialAncleController.ActiveCurrentTypeAncle (0, string.Empty);
				TutorialAncleController.transform.localPosition = StrengtheningPanelController.UpgradeEventHandle[0].transform.localPosition + new Vector3 (0.0f, 100.0f, 0.0f);
			}
		}
	}

	/// <summary>
	/// Initial selection used during setup. It does not turn off a previous highlight, and it sets
	/// lastClickName to the literal "Member1", so a later click on a slot with that name is treated
	/// as a repeat.
	/// </summary>
	private void ShowCurrentMemberDetailInfo(UIMemberDetail detail , UISprite shinee)
	{
		currentMemberInfo  = detail;
		lastClickName = "Member1";
		lastShinee = shinee;
		_showFrameEffects (lastShinee.gameObject);
		lastShinee.gameObject.SetActive (true);
		_updateCurrentInfoPanel ();
	}

	/// <summary>
	/// Unlike squad clicks, this checks neither EmptySeat nor IsLock, so locked reserve entries can
	/// be selected; only dragging checks the lock.
	/// </summary>
	private void WaitClickHandleAction(GameObject pt)
	{
		string ptName = pt.gameObject.name;
		if (Input.touchCount < 2 &&(ptName != lastClickName))
		{
			lastClickName = ptName;
			lastShinee.gameObject.SetActive (false);
			lastShinee = pt.transform.FindChild ("shinee").GetComponent <UISprite>();
			_showFrameEffects (lastShinee.gameObject);
			lastShinee.gameObject.SetActive (true);
			currentMemberInfo = pt.GetComponent <UIMemberDetail> ();
			_updateCurrentInfoPanel ();
		}
	}

	/// <summary>
	/// onDrag handler. A drag starts once, when none is running and the distance test passes the
	/// 0.1 threshold. The slot is reparented to SwapPanel, enlarged to 1.3 and raised, and its
	/// original parent and position are stored for the drop.
	/// </summary>
	private void MemberPressHandleAction(GameObject pt , Vector2 positionT)
	{
		if (Input.touchCount < 2 && !pt.GetComponent <UIMemberDetail> ().EmptySeat)
		{
			Vector3 point = Camera.main.ScreenToWorldPoint (pt.transform.position);
			if (!memberMoving && Vector3.Distance (point , new Vector3 (positionT.x, positionT.y, 0f)) > 0.1f)
			{
				initialSwapParent = pt.transform.parent.transform;
				initialSwapPosition = pt.transform.position;
				memberMoving = true;
				currentMemberInfo = pt.GetComponent <UIMemberDetail> ();
				pt.transform.parent = SwapPanel.transform;
				pt.transform.localScale = new Vector3 (1.3f, 1.3f, 1.0f);
				currentMemberInfo.RaiseCurrentMember ();
			}
		}
	}

	/// <summary>
	/// Same drag start as for squad slots, except that locked reserve entries cannot be lifted;
	/// empty seats are not checked here.
	/// </summary>
	private void WaitPressHandleAction(GameObject pt , Vector2 positionT)
	{
		if (Input.touchCount < 2 && !pt.GetComponent <UIMemberDetail>().IsLock)
		{
			Vector3 point = Camera.main.ScreenToWorldPoint (pt.transform.position);
			if (!memberMoving && Vector3.Distance (point , new Vector3 (positionT.x, positionT.y, 0f)) > 0.1f)
			{
				initialSwapParent = pt.transform.parent.transform;
				initialSwapPosition = pt.transform.position;
				memberMoving = true;
				currentMemberInfo = pt.GetComponent <UIMemberDetail> ();
				pt.transform.parent = SwapPanel.transform;
				pt.transform.localScale = new Vector3 (1.3f, 1.3f, 1.0f);
				currentMemberInfo.RaiseCurrentMember ();
			}
		}
	}

	/// <summary>
	/// Appends the selected entry without checking whether it is already in the list, so calling it
	/// twice adds the entry twice.
	/// </summary>
	public void AddCurrentUnlocakWaitToWaitList()
	{
		currentWaitList.Add (currentMemberInfo);
	}

	/// <summary>
	/// Re-reads the selected role after a change elsewhere. teamInfo[0] is the role id, teamInfo[1]
	/// is passed as the level for the enhance lookup, and teamInfo[3] chooses the next soul price.
	/// At 10 or above the old UpgradeSoulPrice is kept. int.Parse throws if any field is not
	/// numeric.
	/// </summary>
	public void UpdateStrengtheningMemberDetail()
	{
		_updatePlayerBasicData ();

		List<int> teamInfo = TeamManagerClass.GetPlayerCurrentTeamRole (currentMemberInfo.RoldID);
		StructPlayerTeamMember getCurrentInfo = PlayerFunctionClass.GetRoleDetailById (currentMemberInfo.RoldID.ToString (), false);
		SoldierLevelStruct context = TeamManagerClass.GetCurrentSoldierEnhanceDetailInfo(teamInfo [0] , teamInfo [1].ToString ());
		int RoleLevelSoul = teamInfo[3];

		currentMemberInfo.SkillLevel = int.Parse (getCurrentInfo.skill_level);
		currentMemberInfo.AddLevel = int.Parse (getCurrentInfo.add_level);
		currentMemberInfo.SkillID = int.Parse (getCurrentInfo.skill_id);
		currentMemberInfo.Properties = int.Parse (getCurrentInfo.role_property);
		currentMemberInfo.AtkValue = int.Parse (getCurrentInfo.atk);
		currentMemberInfo.HPValue = int.Parse (getCurrentInfo.hp);
		currentMemberInfo.RoleLevel = int.Parse (getCurrentInfo.level);
		currentMemberInfo.UpgradePrice = context.UpgradePrice;
		if (RoleLevelSoul < 10)
		{
			currentMemberInfo.UpgradeSoulPrice = int.Parse (SysFunctionClass.GetRoleAddLevelPriceByLevel ((RoleLevelSoul + 1).ToString()).price);
		}
		// Pushes the refreshed entry to the strengthening panel before the info panel, and with it
		// the 3D model, is rebuilt.
		StrengtheningPanelController.CurrentStrengtheningMember = currentMemberInfo;
		_updateCurrentInfoPanel ();
	}

	/// <summary>
	/// Wraps each bonus in parentheses, so "15" and "120" show as "(15)" and "(120)";
	/// resetCurrentAddedValue clears both labels.
	/// </summary>
	public void UpdateCurrentAddedValue(string atkAdd, string hpAdd)
	{
		MemberAtkAddValue.text = "(" + atkAdd + ")";
		MemberHpAddValue.text = "(" + hpAdd + ")";
	}

	/// <summary>
	/// Puts the pointer back 120 units above squad slot 1, with the same shield set as the H8
	/// branch of Start.
	/// </summary>
	public void _updateTutorialAnclePosition()
	{
		Shield [1].gameObject.SetActive (false);
		Shield [2].gameObject.SetActive (true);
		Shield [3].gameObject.SetActive (true);
		Shield [4].gameObject.SetActive (true);
		TutorialAncleController.transform.parent = MemberEventHandle [1].transform.parent.transform;
		TutorialAncleController.ActiveCurrentTypeAncle (0, string.Empty);
		TutorialAncleController.transform.localPosition = MemberEventHandle [1].transform.localPosition + new Vector3 (0.0f, 120.0f, 0.0f);
	}

	/// <summary>
	/// Final tutorial step: the pointer moves 100 units below EventHandle[0] as type 1, and shield
	/// 0 is released.
	/// </summary>
	public void _updateTutorialToEnd()
	{
		Shield [0].gameObject.SetActive (false);
		Shield [1].gameObject.SetActive (true);
		Shield [4].gameObject.SetActive (true);
		TutorialAncleController.transform.parent = EventHandle [0].transform.parent.transform;
		TutorialAncleController.ActiveCurrentTypeAncle (1, string.Empty);
		TutorialAncleController.transform.localPosition = EventHandle [0].transform.localPosition - new Vector3 (0.0f, 100.0f, 0.0f);
	}

	public void UpdatePlayerCoinsValue()
	{
		CoinsNum.text = PlayerClass.Global_Gold.ToString();
		UpdateCurrentSkillLevelInfo ();
	}

	private void resetCurrentAddedValue()
	{
		MemberAtkAddValue.text = string.Empty;
		MemberHpAddValue.text = string.Empty;
	}

	/// <summary>
	/// Shows the skill level plus one in digits, followed by NumToChinese[11]. For example,
	/// SkillLevel 2 shows "3" and the suffix.
	/// </summary>
	private void UpdateCurrentSkillLevelInfo()
	{
		MemberSkillLevel.text = (currentMemberInfo.SkillLevel + 1).ToString () + ChineseConfig.NumToChinese [11];
	}

	/// <summary>
	/// Every call adds a new TweenScale and TweenRotation component: scale from 0.7 to 1 over 0.5 s
	/// and rotation from 90 to 0 degrees about z over 0.3 s.
	/// </summary>
	private void _showFrameEffects(GameObject pg)
	{
		TweenScale ScaleEffections = pg.AddComponent <TweenScale> ();
		ScaleEffections.from = new Vector3 (0.7f, 0.7f, 1.0f);
		ScaleEffections.to = Vector3.one;
		ScaleEffections.duration = 0.5f;

		TweenRotation RotationEffections = pg.AddComponent <TweenRotation> ();
		RotationEffections.from = new Vector3 (0.0f, 0.0f, 90f);
		RotationEffections.to = Vector3.zero;
		RotationEffections.duration = 0.3f;
	}

	/// <summary>
	/// Runs on mouse release. When a target was found, it first updates orders and list membership
	/// for the drag pair, then exchanges the two transforms. Otherwise it returns the slot to where
	/// it started.
	/// </summary>
	private void _swapMemberPositions()
	{
		if (swapSuccess)
		{
			if (swapMember.Member)
			{
				// Reserve slot dropped on a squad slot. The two exchange MemberOrder, and the old
				// squad entry is inserted into the reserve at the dragged slot's former order,
				// which equals its index. For example, a reserve entry at order 2 dropped on squad
				// order 3 gets order 3, and the squad entry gets order 2 and reserve index 2.
				if (!currentMemberInfo.Member)
				{
					int temOrder = currentMemberInfo.MemberOrder;
					currentMemberInfo.MemberOrder = swapMember.MemberOrder;
					swapMember.MemberOrder = temOrder;
					currentWaitList.Remove (currentMemberInfo);
					currentMemberList.Remove (swapMember);
					currentMemberInfo.Member = true;
					swapMember.Member = false;
					currentMemberList.Add (currentMemberInfo);
					currentWaitList.Insert(temOrder , swapMember);
				}
				else
				{
					// Squad to squad: only the orders are exchanged, and both lists keep the same
					// entries.
					int temOrder = currentMemberInfo.MemberOrder;
					currentMemberInfo.MemberOrder = swapMember.MemberOrder;
					swapMember.MemberOrder = temOrder;
				}
			}
			else
			{
				// A squad hero dropped on a reserve hero. The reserve hero takes its squad order.
				// The dragged hero takes the reserve hero's order and index in the reserve list.
				if (!swapMember.Member && currentMemberInfo.Member)
				{
					int temOrder = swapMember.MemberOrder;
					swapMember.MemberOrder = currentMemberInfo.MemberOrder;
					currentMemberInfo.MemberOrder = temOrder;
					currentMemberList.Remove (currentMemberInfo);
					currentWaitList.Remove (swapMember);
					currentMemberInfo.Member = false;
					swapMember.Member = true;
					currentMemberList.Add (swapMember);
					currentWaitList.Insert (temOrder, currentMemberInfo);
				}
			}

			// The dragged slot takes the target's saved spot, and the target moves to the dragged
			// slot's original spot; both return to normal scale.
			currentMemberInfo.transform.parent = targetSwapParent;
			currentMemberInfo.transform.position = targetSwapPosition;
			currentMemberInfo.ResetScaleEffection ();
			swapMember.transform.parent = initialSwapParent;
			swapMember.transform.position = initialSwapPosition;
			swapMember.ResetScaleEffection ();

			// The dragged reserve hero landed on an empty squad seat. The seat widget now sits in
			// the reserve and is hidden, the remaining reserve entries are shifted to close the
			// gap, and the background of the last reserve slot is turned off.
			if (swapMember.EmptySeat && !swapMember.Member)
			{
				// The seat's Comming sprite is changed, and a copy named "comming1" is attached to
				// the seat as an 86 by 86 sliced sprite at depth 3 before the seat is hidden.
				swapMember.Comming.spriteName = "duiwu047";
				swapMember.Comming.MakePixelPerfect ();
				GameObject cloned = (GameObject)Instantiate (swapMember.Comming.gameObject);	
				cloned.transform.parent = swapMember.transform;
				cloned.transform.localScale = Vector3.one;
				cloned.name = "comming1";	
				cloned.transform.localPosition = Vector3.zero;	
				cloned.GetComponent <UISprite>().depth = 3;
				cloned.GetComponent <UISprite>().spriteName = "duiwu038";
				cloned.GetComponent <UISprite>().type = UISprite.Type.Sliced;
				cloned.GetComponent <UIWidget>().width = 86;
				cloned.GetComponent <UIWidget>().height = 86;	
				cloned.gameObject.SetActive (true);	
				swapMember.DisActive();
				// By this point swapMember.MemberOrder holds the reserve order the dragged hero
				// had, which is where the reserve shift starts.
				_resetWaitListPosition ();
				// After the shift, the emptied last reserve slot has the index equal to the list
				// count. Only the first reserve slots have a background object.
				if (currentWaitList.Count < WaitBG.Length)
				{
					WaitBG[currentWaitList.Count].gameObject.SetActive (false);
				}
			}
			// After a successful drop in a tutorial, every shield except index 0 is turned on. The
			// next step is the TeamCenter4 pop-up for the seventeen-stage tutorial, otherwise the
			// pointer moves to EventHandle[0] for the five-stage one.
			if (TutorialAncleController != null)
			{
				Shield[0].gameObject.SetActive (false);
				for (int i = 1; i < Shield.Length; i++)
				{
					Shield [i].gameObject.SetActive (true);
				}
				if (!PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H42") && PlayerClass.Global_StageHistory.Count >= 17)
				{
					_showNextTutorialPop ();
				}
				else if (!PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H30") && PlayerClass.Global_StageHistory.Count >= 5)
				{
					ExitTutorialShow ();
				}
			}
		}
		else
		{
			currentMemberInfo.transform.parent = initialSwapParent;
			currentMemberInfo.transform.position = initialSwapPosition;
			currentMemberInfo.ResetScaleEffection ();
		}
		// In every case the dragged slot becomes the selection. Its name goes into lastClickName,
		// so an immediate click on it is ignored, and the highlight and panel are refreshed.
		currentMemberInfo.ResetCurrentMember ();
		lastClickName = currentMemberInfo.transform.gameObject.name;
		lastShinee.gameObject.SetActive (false);
		lastShinee = currentMemberInfo.transform.FindChild ("shinee").GetComponent <UISprite>();
		_showFrameEffects (lastShinee.gameObject);
		lastShinee.gameObject.SetActive (true);
		_updateCurrentInfoPanel ();
	}

	/// <summary>
	/// Closes the gap left by the seat that moved into the reserve. With reserve [A, S, C, D] at
	/// orders 0 to 3 and S at order 1, the slots of S, C and D are collected. C and D move into the
	/// slots of S and C and get orders 1 and 2, S takes D's old slot and is removed, and [A, C, D]
	/// remains. This relies on swapMember.MemberOrder being a valid index.
	/// </summary>
	private void _resetWaitListPosition()
	{
		SysFunctionClass.NORNETRO ("currentWaitList : " + currentWaitList.Count);
		List<Vector3> temPosition = new List<Vector3> ();
		List<Transform> temParent = new List<Transform>();
		for (int i = 0; i < currentWaitList.Count; i++)
		{
			if (i >= swapMember.MemberOrder)
			{
				temParent.Add (currentWaitList [i].transform.parent.transform);
				temPosition.Add (currentWaitList [i].transform.position);
			}
		}

		int index = 0;
		for (int i = 0; i < currentWaitList.Count; i++)
		{
			if (i > swapMember.MemberOrder)
			{
				currentWaitList [i].transform.parent = temParent [index];
				currentWaitList [i].transform.position = temPosition [index];
				currentWaitList [i].MemberOrder--;
				index++;
			}
		}
		swapMember.transform.parent = temParent [temParent.Count - 1];
		swapMember.transform.position = temPosition [temPosition.Count - 1 ];
		swapMember.MemberOrder = temParent.Count - 1;
		currentWaitList.Remove (swapMember);
	}

	/// <summary>
	/// Squad slots are searched first, and the reserve only when no squad slot matched. A slot
	/// qualifies within 0.2 world units of the dragged one. The first match wins and stops the
	/// loop, so earlier non-matches are reset to normal scale and later ones are not visited. Slots
	/// are told apart by GameObject name, so names must be unique.
	/// </summary>
	private void _swapScaleEffection()
	{
		foreach (UIMemberDetail mem in currentMemberList)
		{
			if (!mem.gameObject.name.Equals (currentMemberInfo.gameObject.name))
			{
				// During a drag tutorial only empty squad seats count as targets.
				if (Vector3.Distance (mem.gameObject.transform.position , currentMemberInfo.gameObject.transform.position) < 0.2f && (!dragTutorial || mem.EmptySeat))
				{
					targetSwapParent = mem.gameObject.transform.parent.transform;
					targetSwapPosition = mem.gameObject.transform.position;
					swapMember = mem;
					mem.ShowScaleEffection ();
					swapSuccess = true;
					break;
				}
				else
				{
					mem.ResetScaleEffection ();
					swapSuccess = false;
				}
			}
		}

		if (!swapSuccess)
		{
			foreach (UIMemberDetail wait in currentWaitList)
			{
				if (!wait.gameObject.name.Equals (currentMemberInfo.gameObject.name))
				{
					// Locked reserve entries are never drop targets.
					if (!wait.IsLock && Vector3.Distance (wait.gameObject.transform.position , currentMemberInfo.gameObject.transform.position) < 0.2f)
					{
						targetSwapParent = wait.gameObject.transform.parent.transform;
						targetSwapPosition = wait.gameObject.transform.position;
						swapMember = wait;
						wait.ShowScaleEffection ();
						swapSuccess = true;
						break;
					}
					else
					{
						wait.ResetScaleEffection ();
						swapSuccess = false;
					}
				}
			}
		}
	}
	private void _updatePlayerBasicData()
	{
		SoldierSoulNum.text = PlayerClass.Global_SoldierSoul.ToString();
		CoinsNum.text = PlayerClass.Global_Gold.ToString();
	}
	/// <summary>
	/// The model is rebuilt before the labels; both read currentMemberInfo.
	/// </summary>
	private void _updateCurrentInfoPanel()
	{
		_generateSoldierModle ();
		_showMemberDetail ();
	}

	/// <summary>
	/// Maps role ids "1001" to "1008" onto RoleName[0] to RoleName[7]; for example, "1003" gives
	/// index 2. Any other id gives an empty string.
	/// </summary>
	private string _getCurrentMemberCareen(string id)
	{
		string temCareen = string.Empty;
		switch (id)
		{
		case "1001":
			temCareen = ChineseConfig.ChineseString_RoleName[0];
			break;
		case "1002":
			temCareen = ChineseConfig.ChineseString_RoleName[1];
			break;
		case "1003":
			temCareen = ChineseConfig.ChineseString_RoleName[2];
			break;
		case "1004":
			temCareen = ChineseConfig.ChineseString_RoleName[3];
			break;
		case "1005":
			temCareen = ChineseConfig.ChineseString_RoleName[4];
			break;
		case "1006":
			temCareen = ChineseConfig.ChineseString_RoleName[5];
			break;
		case "1007":
			temCareen = ChineseConfig.ChineseString_RoleName[6];
			break;
		case "1008":
			temCareen = ChineseConfig.ChineseString_RoleName[7];
			break;
		}
		return temCareen;
	}

	/// <summary>
	/// Fills the info labels from currentMemberInfo: the level with MissionTarget[22] appended, the
	/// property icon from the second entry of the property pair at scale 1.25, and the skill icon
	/// sprite named by SkillID. The skill label indexes NumToChinese by SkillLevel, so the level
	/// must be inside that array. The strengthening panel is then shown for the same entry.
	/// </summary>
	private void _showMemberDetail()
	{
		if (!MemberInfoPanel.gameObject.activeSelf)
		{
			MemberInfoPanel.gameObject.SetActive (true);
		}
		MemberLevelValue.text = currentMemberInfo.RoleLevel.ToString() + ChineseConfig.MissionTarget[22];
		MemberHPValue.text = currentMemberInfo.HPValue.ToString();
		MemberCareenValue.text = _getCurrentMemberCareen (currentMemberInfo.RoldID.ToString());
		List<string> temP = _getCurrentMemberProperty (currentMemberInfo.Properties);
		MemberPropertyIcon.spriteName = temP [1];
		MemberPropertyIcon.MakePixelPerfect ();
		MemberPropertyIcon.transform.localScale = new Vector3 (1.25f , 1.25f, 1f);
		MemberATKValue.text = currentMemberInfo.AtkValue.ToString();
		MemberSkillValue.spriteName = currentMemberInfo.SkillID.ToString ();
		MemberSkillLevel.text = ChineseConfig.NumToChinese[currentMemberInfo.SkillLevel] + ChineseConfig.NumToChinese[11];
		StrengtheningPanelController.CurrentStrengtheningMember = currentMemberInfo;
		StrengtheningPanelController.ShowAction ();
	}

	/// <summary>
	/// Returns a pair of the property label and the icon sprite name, where _showMemberDetail uses
	/// index 1. Values 3, 4 and any other value share one sprite, and 4 and the default also share
	/// the label.
	/// </summary>
	private List<string> _getCurrentMemberProperty(int id)
	{
		List<string> temProp = new List<string> ();
		switch (id)
		{
		case 1:
			{
				temProp.Add (ChineseConfig.MemberProperty [0]);
				temProp.Add ("tongyong075");
				break;
			}
		case 2:
			{
				temProp.Add (ChineseConfig.MemberProperty [1]);
				temProp.Add ("tongyong076");
				break;
			}
		case 3:
			{
				temProp.Add (ChineseConfig.MemberProperty [2]);
				temProp.Add ("tongyong077");
				break;
			}
		case 4:
			{
				temProp.Add (ChineseConfig.MemberProperty [3]);
				temProp.Add ("tongyong077");
				break;
			}

		default:
			{
				temProp.Add (ChineseConfig.MemberProperty [3]);
				temProp.Add ("tongyong077");
				break;
			}
		}
		return temProp;
	}
	/// <summary>
	/// For each team id i, fills squad slot i with role data. teamInfo[0] is the role id and
	/// teamInfo[1] is passed to the enhance lookup. Squad orders start at 1 (i + 1), while reserve
	/// orders start at 0. The soul price is only set while AddLevel is below 10.
	/// </summary>
	private void _initialMemberListDetailInfo()
	{
		List<int> teamShow = UIClass.TeamIDList;
		for (int i = 0 ; i < teamShow.Count; i++)
		{
			SysFunctionClass.TORVEFEN ("duiwu ====  " + i);
			UIMemberDetail temMemberInfo = MemberEventHandle [i].transform.GetComponent <UIMemberDetail> ();
			MemberEventHandle [i].transform.Find ("Icon").GetComponent <UISprite>().spriteName = teamShow[i].ToString();
			List<int> teamInfo = TeamManagerClass.GetPlayerCurrentTeamRole (teamShow [i]);
			temMemberInfo.RoldID = teamInfo [0];
			StructPlayerTeamMember getCurrentInfo = PlayerFunctionClass.GetRoleDetailById (temMemberInfo.RoldID.ToString(), false);
			SoldierLevelStruct context = TeamManagerClass.GetCurrentSoldierEnhanceDetailInfo(teamInfo [0] , teamInfo [1].ToString ());
			temMemberInfo.SkillLevel = int.Parse (getCurrentInfo.skill_level);
			temMemberInfo.AddLevel = int.Parse (getCurrentInfo.add_level);
			temMemberInfo.SkillID = int.Parse (getCurrentInfo.skill_id);
			temMemberInfo.Properties = int.Parse (getCurrentInfo.role_property);
			if (teamInfo [3] > 0) {}
			temMemberInfo.AtkValue = int.Parse (getCurrentInfo.atk);
			temMemberInfo.HPValue = int.Parse (getCurrentInfo.hp);
			temMemberInfo.WeaponID = int.Parse (getCurrentInfo.weapon_id);
			temMemberInfo.RoleLevel = int.Parse (getCurrentInfo.level);
			temMemberInfo.UpgradePrice = context.UpgradePrice;
			if (temMemberInfo.AddLevel < 10)
			{
				temMemberInfo.UpgradeSoulPrice = int.Parse (SysFunctionClass.GetRoleAddLevelPriceByLevel ((temMemberInfo.AddLevel + 1).ToString()).price);
			}

			temMemberInfo.Leader = false;
			temMemberInfo.Member = true;
			temMemberInfo.IsLock = false;
			temMemberInfo.Comming.gameObject.SetActive (false);
			temMemberInfo.MemberOrder = i + 1;
			MemberEventHandle [i].transform.FindChild ("Icon").GetComponent <UISprite>().spriteName = temMemberInfo.RoldID.ToString();
			currentMemberList.Add (temMemberInfo);
		}

		// Selects squad slot 0 as the initial member, which also assigns lastShinee.
		ShowCurrentMemberDetailInfo (MemberEventHandle [0].transform.GetComponent <UIMemberDetail>() , MemberEventHandle[0].transform.FindChild ("shinee").GetComponent <UISprite>());
		if (teamShow.Count < MemberEventHandle.Length)
		{
			for (int i = teamShow.Count ; i < MemberEventHandle.Length; i++)
			{
				// && binds tighter than ||, so slot 2 becomes an empty seat after five stages and
				// slot 3 after seventeen. For example, a team of two with six stages gives an
				// empty seat at slot 2 with order 3, while slot 3 and its background are hidden.
				if (i == 2 && PlayerClass.Global_StageHistory.Count >= 5 || i == 3 && PlayerClass.Global_StageHistory.Count >= 17)
				{
					UIMemberDetail temMemberInfo = MemberEventHandle [i].transform.GetComponent <UIMemberDetail> ();
					temMemberInfo.Member = true;
					temMemberInfo.MemberOrder = i + 1;
					temMemberInfo.SetEmptySeat ();
					temMemberInfo.EmptySeat = true;
					currentMemberList.Add (temMemberInfo);
				}
				else
				{
					MemberEventHandle [i].GetComponent <UIMemberDetail> ().DisActive ();
					MemberBG [i].gameObject.SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// Every owned role that is not in the team fills the next reserve slot, in role-list order,
	/// with MemberOrder equal to the slot index starting at 0.
	/// </summary>
	private void _initialWaitListDetailInfo()
	{
		List<int> teamShow = UIClass.TeamIDList;
		int index = 0;
		foreach (StructPlayerRoleList role in PlayerClass.Global_RoleList)
		{
			int roleID = int.Parse (role.role_id);
			if (!teamShow.Contains(roleID))
			{
				UIMemberDetail info = WaitEventHandle [index].transform.GetComponent <UIMemberDetail> ();
				info.Member = false;
				info.Leader = false;
				info.IsLock = false;
				List<int> temTeam = TeamManagerClass.GetPlayerCurrentTeamRole (roleID);
				info.RoldID = temTeam [0];
				StructPlayerTeamMember getCurrentInfo = PlayerFunctionClass.GetRoleDetailById (info.RoldID.ToString(), false);
				int temRole = temTeam [0];
				int success = temTeam [1];
				SoldierLevelStruct context = TeamManagerClass.GetCurrentSoldierEnhanceDetailInfo(temRole , success.ToString ());
				info.SkillLevel = int.Parse (getCurrentInfo.skill_level);
				info.AddLevel = int.Parse (getCurrentInfo.add_level);
				info.SkillID = int.Parse (getCurrentInfo.skill_id);
				info.Properties = int.Parse (getCurrentInfo.role_property);
				if (temTeam [3] > 0) {}

				info.AtkValue = int.Parse (getCurrentInfo.atk);
				info.HPValue = int.Parse (getCurrentInfo.hp);
				info.WeaponID = int.Parse (getCurrentInfo.weapon_id);
				info.RoleLevel = int.Parse (getCurrentInfo.level);
				info.UpgradePrice = context.UpgradePrice;
				if (info.AddLevel < 10)
				{
					info.UpgradeSoulPrice = int.Parse (SysFunctionClass.GetRoleAddLevelPriceByLevel ((info.AddLevel + 1).ToString()).price);
				}

				info.Comming.gameObject.SetActive (false);
				info.CommingBG.gameObject.SetActive (false);
				info.MemberOrder = index;
				WaitEventHandle [index].transform.FindChild ("Icon").GetComponent <UISprite>().spriteName = info.RoldID.ToString();
				currentWaitList.Add (info);
				index++;
			}
		}
		/// <summary>
		/// 完成四英雄默认英雄的解锁剧情
		/// </summary>
		if (PlayerClass.Global_StageHistory.Count >= 17)
		{
			// After seventeen stages, every configured role the player does not own is added as a
			// locked entry with level 1 stats. All locked entries get the same unlock price,
			// Global_UnlockSoulPrice[currentPlayerRoleNum].
			List<int> temPlayerRole = new List<int> ();
			foreach (StructPlayerRoleList role in PlayerClass.Global_RoleList)
			{
				temPlayerRole.Add (int.Parse (role.role_id));
			}
			foreach (StructRoleListStruct role in SysConfigClass.Global_Role)
			{
				int roleID = int.Parse (role.role_id);
				if (!temPlayerRole.Contains(roleID))
				{
					UIMemberDetail info = WaitEventHandle [index].transform.GetComponent <UIMemberDetail> ();
					info.Member = false;
					info.Leader = false;
					info.IsLock = true;
					info.RoldID = roleID;
					info.SkillLevel = 1;
					info.AddLevel = 0;
					info.SkillID = roleID;
					info.Properties = int.Parse (role.property);
					SysFunctionClass.TORVEFEN ("nothing   =======    " + role.role_id);
					StructRoleLevelProperty context = SysFunctionClass.GetRoleLevelProperty (role.role_id , "1");
					info.AtkValue = int.Parse(context.atk);
					info.HPValue = int.Parse(context.hp);
					info.RoleLevel = 1;
					info.UpgradePrice = 0;
					SysFunctionClass.TORVEFEN ("currentPlayerRoleNum   >>>>   " + currentPlayerRoleNum);
					info.UpgradeSoulPrice = SysConfigClass.Global_UnlockSoulPrice[currentPlayerRoleNum];	
					SysFunctionClass.NORNETRO ("info.UpgradeSoulPrice : " + info.UpgradeSoulPrice.ToString());
					info.MemberOrder = index;
					WaitEventHandle [index].transform.FindChild ("Icon").GetComponent <UISprite>().spriteName = info.RoldID.ToString();
					currentWaitList.Add (info);
					index++;
				}
			}
		}
		// The page count is the number of filled slots divided by four, rounded up; for example, 6
		// entries give 1 plus 1, so 2 pages.
		WaitMemberPageController.TotoalPage = index / 4;
		if (index % 4 > 0)
		{
			WaitMemberPageController.TotoalPage++;
		}
		WaitMemberPageController.InitialPageStation ();
		// Slots beyond the filled ones are hidden, and only the first four of them have a
		// background to hide.
		if (index < WaitEventHandle.Length)
		{
			for (int i = index; i < WaitEventHandle.Length; i++)
			{
				WaitEventHandle [i].GetComponent <UIMemberDetail> ().DisActive ();
				if (i < 4)
				{
					WaitBG [i].gameObject.SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// Called after a role is unlocked. The owned-role count goes up by one and every locked entry
	/// is repriced; for example, 3 owned roles become 4, and the prices are read from index 4.
	/// </summary>
	public void UpdateSoulValue()
	{
		currentPlayerRoleNum++;
		foreach (UIMemberDetail wait in currentWaitList)
		{
			if (wait.IsLock)
			{
				wait.UpgradeSoulPrice = SysConfigClass.Global_UnlockSoulPrice[currentPlayerRoleNum];
			}
		}
	}

	private void _showTeamUpgradeTutorial()
	{
		UITutorialController.ShowCurrentTutorial ("TeamCenter3" , this.gameObject);
	}

	private void _showTeamChangeTutorial()
	{
		UITutorialController.ShowCurrentTutorial ("TeamCenter1" , this.gameObject);
	}
	/// <summary>
	/// Copies TeamUpgradeTutorialShow into TutorialShow, so Update starts the upgrade tutorial on
	/// its next frame.
	/// </summary>
	private void _showTeamTutorial()
	{
		if (TeamUpgradeTutorialShow) 
		{
			TutorialShow = true;
		}
		else
		{
			TutorialShow = false;
		}
	}
	/// <summary>
	/// The first run shows the TeamCenter3 tutorial. A later run needs TutorialUpgradeShowDone to
	/// be true, which this class only clears, and H7 to be missing; it then blocks with shields 0
	/// and 1 and places a new pointer 120 units above the first upgrade button.
	/// </summary>
	private void _tutorialAction()
	{
		if (TeamUpgradeTutorialShow)
		{
			TeamUpgradeTutorialShow = false;
			_showTeamUpgradeTutorial ();
		}
		else if (TutorialUpgradeShowDone && !PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H7") )
		{
			TutorialUpgradeShowDone = false;
			Shield [0].gameObject.SetActive (true);
			Shield [1].gameObject.SetActive (true);
			TutorialAncleController = UIGlobalEquipmentController.GenerateTutorialAncle (StrengtheningPanelController.UpgradeEventHandle[0].transform.parent.transform).GetComponent <UITutorialAncle> ();
			TutorialAncleController.ActiveCurrentTypeAncle (0, string.Empty);
			TutorialAncleController.transform.localPosition = StrengtheningPanelController.UpgradeEventHandle[0].transform.localPosition + new Vector3 (0.0f, 120.0f, 0.0f);
		}
		else
		{
			TutorialShow = false;
		}
	}
	/// <summary>
	/// EventHandle[1] gets the current weapon and EventHandle[2] the current ring.
	/// </summary>
	private void _updateIconDetail()
	{
		_showIconInfo (PlayerClass.Global_CurrentWeaponId , 1);
		_showIconInfo (PlayerClass.Global_CurrentRingId , 2);
	}

	/// <summary>
	/// The background sprite is chosen from the equipment's star level, and the icon is centered on
	/// the button at depth 4.
	/// </summary>
	private void _showIconInfo(int id , int index)
	{
		int tem_star = EquipmentClass.GetCurrentEquipInfo (id).StarLevel;
		string bgPath = UIGlobalEquipmentController.SetCurrentEquipBGInfo (tem_star);
		EventHandle [index].transform.FindChild ("BG").GetComponent <UISprite>().spriteName = bgPath;
		GameObject WeaponIcon = UIGlobalEquipmentController.ShowCurrentEquipmentIcon (id , EventHandle [index].transform);
		WeaponIcon.transform.localScale = Vector3.one;
		WeaponIcon.GetComponent <UISprite> ().depth = 4;
		WeaponIcon.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
	}

	/// <summary>
	/// Destroys the previous model first, so only one exists at a time; an empty seat leaves no
	/// model. The prefab is loaded from "Prefabs/UIModel/" plus the role id, placed at (30, 60,
	/// -500) with scale 100, turned 180 degrees about y, and given the role and weapon ids.
	/// </summary>
	private void _generateSoldierModle()
	{
		if (soldierModle)
		{
			Destroy (soldierModle.gameObject);
		}
		if (!currentMemberInfo.EmptySeat)
		{
			GameObject instance = Instantiate (Resources.Load ("Prefabs/UIModel/" + currentMemberInfo.RoldID.ToString ())) as GameObject;

			//modify its parent 
			instance.transform.parent = ModleParent.transform;
			instance.transform.localPosition = new Vector3 (30, 60, -500);
			instance.transform.localScale = new Vector3 (100.0f, 100.0f, 100.0f);
			instance.transform.localEulerAngles = new Vector3 (0, 180f, 0);
			instance.name = "Modle";
			instance.AddComponent <UIModleTurnAround> ().SetMemberColliderArea ();
			soldierModle = instance;

			modelselfItem selfItem = instance.GetComponent<modelselfItem> ();
			selfItem.roleid = currentMemberInfo.RoldID.ToString ();
			selfItem.weaponid = currentMemberInfo.WeaponID.ToString ();
			skillModleController = instance.GetComponent <modelSkillController> ();
		}
	}

	/// <summary>
	/// Reads the enhance entry for the selected role at its level and copies its role and equipment
	/// ids to the current model, which must already exist.
	/// </summary>
	private void _updateSoldierWeapon()
	{SoldierLevelStruct tem = TeamManagerClass.GetCurrentSoldierEnhanceDetailInfo(currentMemberInfo.RoldID , currentMemberInfo.RoleLevel.ToString ());
		modelselfItem m_modelSelfItem = soldierModle.GetComponent <modelselfItem> ();
		m_modelSelfItem.roleid = tem.RoleId.ToString();
		m_modelSelfItem.weaponid = tem.EquipId.ToString();
	}

	private void _currentEquipmentStrengtheing()
	{
		StrengtheingEffectionController.SetStrengtheningIcon ("duiwu042");
	}

	/// <summary>
	/// Returns true when the equipment id at the given level differs from the one at the level
	/// before; for example, level 5 is compared with level 4.
	/// </summary>
	private bool IconChangeJudge(int p_RoleID , int p_RoleLevel)
	{
		bool tem = false;
		if (TeamManagerClass.GetCurrentSoldierEnhanceDetailInfo (p_RoleID , p_RoleLevel.ToString ()).EquipId != TeamManagerClass.GetCurrentSoldierEnhanceDetailInfo (p_RoleID , (p_RoleLevel - 1).ToString()).EquipId)
		{
			tem = true;
		}
		return tem;
	}

	/// <summary>
	/// Opens the equipment detail panel as a child of this object at z = -1500 and passes it the
	/// equipment id.
	/// </summary>
	private void _showCurrentEquipInfo(int id)
	{
		GameObject Instance = Instantiate (Resources.Load ("Prefabs/nornetro/MemberCenter/EquipDetailInfo")) as GameObject;
		Instance.transform.parent = this.transform;
		Instance.transform.localScale = new Vector3 (1f, 1f, 1f);
		Instance.transform.localPosition = new Vector3 (0.0f, 0.0f, -1500.0f);
		Instance.transform.GetComponent <UIEquipDetailController> ().setEquipID (id);
	}

	/// <summary>
	/// Builds "roleid|order;" over the squad list in list order, empty seats included. If it equals
	/// the snapshot from Start, the return scene loads without a request; a match needs the same
	/// roles in the same list order with the same orders.
	/// </summary>
	private IEnumerator UpdateChangeToService()
	{
		string roleidList = string.Empty;
		foreach (UIMemberDetail mem in currentMemberList)
		{
			roleidList += mem.RoldID + "|" + mem.MemberOrder + ";";
		}
		if (currentRoleOrder == roleidList)
		{
			Application.LoadLevelAsync (UIClass.BackToMeNum);
			yield break;
		}
		// Drops the trailing semicolon, so "1001|1;1003|2;" is posted as "1001|1;1003|2".
		roleidList = roleidList.Remove (roleidList.Length - 1);
		// The loading overlay and its label are created only once. Yielding a GameObject only
		// waits one frame, so each child appears a frame after the one before it.
		if (loadingObj == null)
		{
			loadingObj = NGUITools.AddChild (transform.parent.gameObject, Resources.Load ("Prefabs/loading/loading", typeof(GameObject)) as GameObject);
			yield return loadingObj;
			GameObject lb = NGUITools.AddChild (loadingObj, Resources.Load ("Prefabs/loading/loading_label", typeof(GameObject)) as GameObject);
			lb.transform.localScale = new Vector3 (0.8f, 0.8f, 1f);
			yield return lb;
		}
		// Posts the user id and the queue string, and waits until the request completes.
		string postString = "userid=" + PlayerClass.Global_UserId + "&queue="+roleidList;
		WWW http = Http.FilterPostData ("http://game-server.example/change/role", postString);
		yield return http;
		SysFunctionClass.TORVEFEN(http.text);
		JSONObject getBackJson = JSONObject.Parse(http.text);
		// On a transport error the overlay is removed and the coroutine name is stored, so the
		// retry button in ErrorBtn can start it again.
		if (http.error != null)
		{
			if (loadingObj != null)
			{
				NGUITools.Destroy (loadingObj);
			}
			UIClass.CurrentNetworkConnection = "UpdateChangeToService";
			UIEventListener.Get (Http.ErrorPop (transform.parent.transform)).onClick = ErrorBtn; 
			yield break;
		}
		// Only an error code of 0 reloads the role data and leaves the scene. Any other code removes
		// the loading overlay and shows the server's message.
		if (getBackJson ["error"].Number == 0)
		{
			// Reloads the player's roles from the returned array before the return scene loads, so
			// the next scene sees the saved order.
			LoadData.LoadRole(getBackJson["role"].Array, true);
			
			UIClass.NextSceneName = UIClass.BackToMeNum;
			SysFunctionClass.TORVEFEN("NextSceneName <<<  " + UIClass.NextSceneName);
			MusicCtrl.PlayEffect ("close");
			Application.LoadLevelAsync (UIClass.NextSceneName);
		}
		else
		{
			if (loadingObj != null)
			{
				NGUITools.Destroy (loadingObj);
			}
			Http.ShowMsgPop (getBackJson ["msg"].Str, transform.parent.transform);
		}
	}

	private void _showNextTutorialPop()
	{
		UITutorialController.ShowCurrentTutorial ("TeamCenter4", this.gameObject);
	}

	/// <summary>
	/// Activates the skill demo with the role and weapon ids chosen in Start for the current drag
	/// tutorial.
	/// </summary>
	private void _generateTutorialDemo(int roleID , int weaponid)
	{
		SkillnewController.gameObject.SetActive (true);
		SkillnewController._initialCurrentSkill (roleID , weaponid);
	}
	/// <summary>
	/// Closes the error pop-up and the overlay, then restarts the coroutine recorded in
	/// CurrentNetworkConnection. The retry rebuilds the queue string from the current lists.
	/// </summary>
	private void ErrorBtn(GameObject go)
	{				
		Http.CloseErrorPop ();
		if (loadingObj != null)
		{
			NGUITools.Destroy (loadingObj);
		}
		switch(UIClass.CurrentNetworkConnection)
		{
		case"UpdateChangeToService":
			StartCoroutine ("UpdateChangeToService");
			break;
		}
	}

}

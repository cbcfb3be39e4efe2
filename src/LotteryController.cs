/*
 * Drives a lottery draw screen and the display of its results. initColor picks red or blue art
 * from UIClass.lotteryRedFlg. downAward waits half a second, then httpDownAward posts the draw,
 * turns the reply's get array into awardList and loads the returned player data. The reel spin of
 * the child Lottery is stopped through callSpeedMinus no sooner than onceScrollTimes after the
 * request began, timed by cutTime in Update. showAward opens a LotteryShowIcon panel with
 * awardList, while Update also places one grid icon per showTextTimeCut into AwardUGrid and
 * finally sets up nine-per-page paging for the arrow buttons.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

#endregion

public class LotteryController : MonoBehaviour
{
	public const string IDGoldCoin = "19000";
	/// <summary>
	/// Minimum spin time in seconds, counted from the start of httpDownAward, before the reel is
	/// told to slow down.
	/// </summary>
	private float onceScrollTimes = 2.5f;
	/// <summary>
	/// Seconds between successive icons added to AwardUGrid by showTextAward.
	/// </summary>
	private float showTextTimeCut = 0.8f;

	/// <summary>
	/// Set in Awake; LotteryPopController and LotteryShowIcon reach this screen through it.
	/// </summary>
	public static LotteryController instant;

	public Transform TopParent;
	public UILabel PageNum;

	public GameObject RightButton;
	public GameObject LeftButton;
	public List<AwardStruct> awardList = new List<AwardStruct>();
	public bool AwardShowProgerss;
	public GameObject AwardUGrid;
	public GameObject CloseButton;
	public bool TutorialShowAction;
	public bool TutorialShowFirstStepDone;
	private float cutTime;
	/// <summary>
	/// While true, Update adds frame time to cutTime; httpDownAward turns it on before sending and
	/// off when a reply arrives.
	/// </summary>
	private bool cutTimeFlg;
	private int currentPageNum = 1;
	private UITutorialAncle TutorialAncleShow;
	private float useTextTime;

	private GameObject simplePopObj;
	private bool showAwarsFlg;
	/// <summary>
	/// Index of the next award in awardList to place in the grid; reset to 0 after each reply.
	/// </summary>
	private int awardsNum;
	private string _method;
	private string _times;
	/// <summary>
	/// Cleared by a page click and restored by _activeActionEvent 0.5 s later, so clicks within
	/// that window are ignored.
	/// </summary>
	private bool actionEvent = true;
	private int totalPageNum;
	/// <summary>
	/// Count of icons placed in the grid over every draw on this screen; nothing here resets it, so
	/// later draws continue the grid layout and the page count.
	/// </summary>
	private int allAwardNum;

	/// <summary>
	/// Runs before any Start, so instant is ready when initColor calls LotteryPopController.init,
	/// which may call back into GenerateTutorialAncle.
	/// </summary>
	private void Awake()
	{
		instant = this;
		TutorialShowAction = false;
		TutorialShowFirstStepDone = false;
	}

	private void Start()
	{
		initColor();
		UIClass.willShowMission = new int[] {-1, -1};
		// The tutorial runs only while the user's H36 key is absent; httpDownAward sets that key
		// after a successful reply.
		if (!PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H36"))
			UITutorialController.ShowCurrentTutorial("Lottery", TopParent.gameObject);
	}

	private void Update()
	{
		// Both timers are driven from here: the spin timer and the timed icon placement.
		if (cutTimeFlg) cutTime += Time.deltaTime;
		showTextAward();
	}

	private void initColor()
	{
		var lotteryButton = GetComponentInChildren(typeof(LotteryPopController)) as LotteryPopController;
		var url = "Prefabs/renbenex/NewPrefab/LotteryUI_Blue";
		// Red mode also moves the pop controller to the origin; blue leaves its position as
		// authored.
		if (UIClass.lotteryRedFlg)
		{
			url = "Prefabs/renbenex/NewPrefab/LotteryUI_Red";
			lotteryButton.init(true);
			lotteryButton.transform.localPosition = new Vector3(0, 0, 0);
		}
		else
		{
			lotteryButton.init(false);
		}
		// Both the color plate and the second prefab are parented under this object with fixed
		// local position and scale.
		var colorplate = Instantiate(Resources.Load(url)) as GameObject;
		colorplate.transform.parent = transform;
		colorplate.transform.localPosition = Vector3.zero;
		colorplate.transform.localScale = Vector3.one;
		var url2 = "Prefabs/Lottery/laohuji_2";
		if (UIClass.lotteryRedFlg) url2 = "Prefabs/Lottery/laohuji";
		var colorplate2 = Instantiate(Resources.Load(url2)) as GameObject;
		colorplate2.transform.parent = transform;
		colorplate2.transform.localPosition = new Vector3(-270, -500, -100);
		colorplate2.transform.localScale = new Vector3(400, 400, 400);
	}

	public void downAward(string method, string times)
	{
		// _method comes from UIClass.LotteryMethod while _times is sent as given; the request
		// starts 0.5 s later through Invoke.
		_method = UIClass.LotteryMethod.ToString();
		_times = times;
		Invoke("_downLoadAwardData", 0.5f);
	}

	private void _downLoadAwardData()
	{
		StartCoroutine(httpDownAward());
	}

	public IEnumerator httpDownAward()
	{
		// Starts the star window and hides the draw buttons for the request; an error reply
		// restores both, and after a success LotteryShowIcon restores the buttons.
		showStarWin();
		var popC = GetComponentInChildren(typeof(LotteryPopController)) as LotteryPopController;
		popC.setActive(false);
		cutTimeFlg = true;
		awardList.Clear();
		const string url = "http://game-server.example/drop/lottery";
		// newer is sent as 1 only when the stage history has six or fewer entries and no weapon
		// has star 3 or more; for example, seven entries give 0 without checking weapons.
		var newer = 1;
		if (PlayerClass.Global_StageHistory.Count > 6)
		{
			newer = 0;
		}
		else
		{
			foreach (StructPlayerEquipmentList equip in PlayerClass.Global_allWeaponList)
				if (int.Parse(equip.equipment_star) >= 3)
				{
					newer = 0;
					break;
				}
		}
		var post = "userid=" + PlayerClass.Global_UserId + "&method=" + _method + "&times=" + _times + "&newer=" +
		           newer;
		var http = Http.FilterPostData(url, post);
		yield return http;
		SysFunctionClass.TORVEFEN("<<<<<<<<<<<<  " + http.text);
		// On a transport error a retry pop is shown whose button calls ErrorBtn, which reruns this
		// coroutine; cutTimeFlg stays on, so the spin timer keeps counting.
		if (http.error != null)
		{
			UIClass.CurrentNetworkConnection = "httpDownAward";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =
				ErrorBtn;
			yield break;
		}

		var responsJson = JSONObject.Parse(http.text);
		var awardError = responsJson["error"].Number.ToString();
		// Any nonzero error code stops the spin through ErrorState, closes the star window and
		// shows the server msg text.
		if (awardError != "0")
		{
			// Error 1 for a player sent as newer, with the tutorial still pending, sets both
			// tutorial keys so the guides are not shown again.
			if (awardError == "1" && newer == 1 && !PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H36"))
			{
				PlayerPrefs.SetInt(PlayerClass.Global_UserId + "H35", 1);
				PlayerPrefs.SetInt(PlayerClass.Global_UserId + "H36", 1);
			}

			var awardMessage = responsJson["msg"].Str;
			showErrorPop(awardMessage);
			awardsNum = 0;
			cutTimeFlg = false;
			cutTime = 0;
			AwardShowProgerss = false;
			callSpeedMinusError();
			instant.closeStarWin();
			LotteryPopController.instance.setActive(true);
		}
		else if (awardError == "0")
		{
			// A successful draw also marks both tutorial keys as set.
			if (!PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H36"))
			{
				PlayerPrefs.SetInt(PlayerClass.Global_UserId + "H35", 1);
				PlayerPrefs.SetInt(PlayerClass.Global_UserId + "H36", 1);
			}

			var jsonArray = responsJson["get"].Array;
			foreach (JSONValue json in jsonArray)
			{
				var award = convertJson2AwardStruct(json);
				awardList.Add(award);
			}
			LoadData.LoadBasic(responsJson["basic"].Array);
			LoadData.LoadItem(responsJson["item"].Array);
			if (responsJson.ContainsKey("equipment")) LoadData.LoadEquipment(responsJson["equipment"].Array);
			// The coroutine waits for role loading before it stops the reel.
			if (responsJson.ContainsKey("role")) yield return LoadData.LoadRole(responsJson["role"].Array, true);
			awardsNum = 0;
			cutTimeFlg = false;
			// Example: if the reply took 1.0 s, cutTime is 1.0 and callSpeedMinus runs 1.5 s
			// later; a 3.0 s reply stops the reel at once.
			if (cutTime >= onceScrollTimes)
				callSpeedMinus();
			else
				Invoke("callSpeedMinus", onceScrollTimes - cutTime);
			cutTime = 0;
			var basicC = GetComponentInChildren(typeof(BasicUIController)) as BasicUIController;
			// Refreshes the basic UI after LoadData has applied the reply.
			basicC.updateAll();
		}
	}

	/// <summary>
	/// Retry handler for the network error pop; it reruns the request only when
	/// CurrentNetworkConnection still names httpDownAward.
	/// </summary>
	public void ErrorBtn(GameObject go)
	{
		Http.CloseErrorPop();

		switch (UIClass.CurrentNetworkConnection)
		{
			case "httpDownAward":
				StartCoroutine(httpDownAward());
				break;
			default:
				break;
		}
	}

	public void callSpeedMinusError()
	{
		var lottery = GetComponentInChildren(typeof(Lottery)) as Lottery;
		lottery.ErrorState();
	}

	public void callSpeedMinus()
	{
		var lottery = GetComponentInChildren(typeof(Lottery)) as Lottery;
		lottery.SpeedMinus();
	}

	/// <summary>
	/// Does nothing on an empty awardList. The panel is named LotteryAward so LotteryShowIcon can
	/// find and destroy it under TopParent; setting iconURL starts its display, and showAwarsFlg
	/// starts grid placement in Update.
	/// </summary>
	public void showAward()
	{
		if (awardList.Count > 0)
		{
			var awardPanel = Instantiate(Resources.Load("Prefabs/renbenex/NewPrefab/LotteryUI_Award")) as GameObject;
			awardPanel.transform.parent = TopParent;
			awardPanel.transform.localPosition = Vector3.zero;
			awardPanel.transform.localScale = Vector3.one;
			awardPanel.gameObject.name = "LotteryAward";
			var showIconClass = awardPanel.GetComponent<LotteryShowIcon>();
			showIconClass.iconURL = awardList;
			showAwarsFlg = true;
		}
	}

	public void showLostAward()
	{
		showAward();
	}

	private void showTextAward()
	{
		// Places at most one icon per showTextTimeCut interval; the first appears after one full
		// interval.
		if (showAwarsFlg)
		{
			useTextTime += Time.deltaTime;
			if (useTextTime >= showTextTimeCut)
			{
				useTextTime = 0;
				if (awardsNum >= awardList.Count)
				{
					showAwarsFlg = false;
					return;
				}
				var award = awardList[awardsNum];
				var starLevel = 5;
				if (award.awardType == "2")
				{
					// Type 2 takes its star from the equipment table and every other type from the
					// item table; the star picks the icon background.
					starLevel = EquipmentClass.GetCurrentEquipInfo(int.Parse(award.awardID)).StarLevel;
				}
				else
				{
					var item = SysFunctionClass.GetItemById(award.awardID);
					starLevel = int.Parse(item.item_star);
				}
				var icon = Instantiate(Resources.Load("Prefabs/nornetro/Choujiang/AwardEquip")) as GameObject;
				icon.transform.parent = AwardUGrid.transform;
				icon.transform.localScale = Vector3.one;
				icon.transform.FindChild("IconBG").GetComponent<UISprite>().spriteName =
					UIGlobalEquipmentController.SetCurrentEquipBGInfo(starLevel);
				var sndIcon = UIGlobalEquipmentController.ShowCurrentEquipmentIcon(int.Parse(award.awardID), icon.transform);
				sndIcon.transform.localScale = new Vector3(0.7f, 0.7f, 1);
				sndIcon.transform.localPosition = Vector3.zero;
				sndIcon.GetComponent<UISprite>().depth = 2;
				// Three columns 100 apart and rows 102 apart: allAwardNum 4 is row 1, column 1,
				// placed at (75, -119).
				var leftPostX = allAwardNum / 3;
				var rightPostY = allAwardNum % 3;
				icon.transform.localPosition = new Vector3(-25 + rightPostY * 100, -17 - leftPostX * 102);
				var awardClass = icon.GetComponent<UILotteryAward>();
				awardClass.AwardID = int.Parse(award.awardID);
				awardClass.AwardType = int.Parse(award.awardType);
				awardClass.AwardAmount = int.Parse(award.count);
				awardsNum++;
				allAwardNum++;
				// After the last award of this draw the page count and the arrow buttons are
				// refreshed.
				if (awardsNum >= awardList.Count)
				{
					showAwarsFlg = false;
					_initialAwardPageNum();
				}
			}
		}
	}

	private void _initialAwardPageNum()
	{
		// Nine icons per page, rounded up, with at least one page: 9 icons give 1 page, 10 give 2,
		// 0 give 1.
		totalPageNum = allAwardNum / 9;
		if (totalPageNum == 0 || allAwardNum % 9 > 0) totalPageNum++;
		// A single page disables the right arrow; otherwise it is re-enabled only when the current
		// page is not the last and the arrow is disabled.
		if (totalPageNum == 1)
		{
			RightButton.GetComponent<BoxCollider>().enabled = false;
			RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
		}
		else if (currentPageNum < totalPageNum && !RightButton.GetComponent<BoxCollider>().enabled)
		{
			RightButton.GetComponent<BoxCollider>().enabled = true;
			RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
		}
		PageNum.text = currentPageNum + "/" + totalPageNum;
	}

	public void LeftButtonClick()
	{
		// Ignored on the first page, during multi-touch and within the 0.5 s click lockout.
		if (currentPageNum > 1 && Input.touchCount < 2 && actionEvent)
		{
			currentPageNum--;
			actionEvent = false;
			Invoke("_activeActionEvent", 0.5f);
			// Each page is 306 units tall, matching three rows of 102.
			AwardUGrid.transform.localPosition -= new Vector3(0, 306, 0);
			if (currentPageNum == 1)
			{
				LeftButton.GetComponent<BoxCollider>().enabled = false;
				LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
			}
			// Leaving a later page always makes the right arrow usable again.
			if (!RightButton.GetComponent<BoxCollider>().enabled)
			{
				RightButton.GetComponent<BoxCollider>().enabled = true;
				RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
			}
			PageNum.text = currentPageNum + "/" + totalPageNum;
		}
	}

	public void RightButtonClick()
	{
		// Mirror of LeftButtonClick: moves the grid up one page and disables the right arrow on
		// the last page.
		if (currentPageNum < totalPageNum && Input.touchCount < 2 && actionEvent)
		{
			currentPageNum++;
			actionEvent = false;
			Invoke("_activeActionEvent", 0.5f);
			AwardUGrid.transform.localPosition += new Vector3(0, 306, 0);
			if (currentPageNum == totalPageNum)
			{
				RightButton.GetComponent<BoxCollider>().enabled = false;
				RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
			}
			if (!LeftButton.GetComponent<BoxCollider>().enabled)
			{
				LeftButton.GetComponent<BoxCollider>().enabled = true;
				LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
			}
			PageNum.text = currentPageNum + "/" + totalPageNum;
		}
	}

	private void _activeActionEvent()
	{
		actionEvent = true;
	}

	private void showErrorPop(string txt)
	{
		var onePop = Instantiate(Resources.Load("Prefabs/renbenex/NewPrefab/simplePop")) as GameObject;
		onePop.transform.parent = TopParent;
		onePop.transform.localScale = Vector3.one;
		onePop.transform.localPosition = Vector3.zero;
		var onePopClass = onePop.GetComponent<SimplePopController>();
		onePopClass.label.text = txt;
	}

	private AwardStruct convertJson2AwardStruct(JSONValue json)
	{
		// Reads num, id and type as strings; type 1 takes its star from the item table, any other
		// type from the equipment table.
		var jsonObject = JSONObject.Parse(json.ToString());
		var award = new AwardStruct();
		award.count = jsonObject["num"].Str;
		award.awardID = jsonObject["id"].Str;
		award.awardType = jsonObject["type"].Str;
		award.isNew = isAwardNew(award);
		var starL = 0;
		if (award.awardType == "1")
			starL = int.Parse(SysFunctionClass.GetItemById(award.awardID).item_star);
		else
			starL = EquipmentClass.GetCurrentEquipInfo(int.Parse(award.awardID)).StarLevel;
		award.starLevel = starL;
		return award;
	}

	/// <summary>
	/// An award is not new when Contains finds it among awards already parsed from this reply, or
	/// when its ID is in the player's item, role or equipment lists.
	/// </summary>
	private bool isAwardNew(AwardStruct award)
	{
		var tempBoolean = true;
		if (awardList.Contains(award))
			tempBoolean = false;
		else if (PlayerClass.Global_ItemList.Contains(award.awardID))
			tempBoolean = false;
		else if (PlayerClass.Global_RoleList.Contains(award.awardID))
			tempBoolean = false;
		else
			foreach (StructPlayerEquipmentList l in PlayerClass.Global_EquipmentList)
				if (l.equipment_id == award.awardID)
					tempBoolean = false;
		// The gold coin ID is never reported as new.
		if (award.awardID == IDGoldCoin) tempBoolean = false;
		return tempBoolean;
	}

	private string getAwardName(string aid, string type)
	{
		// For type 1, item 19000 gets a different message prefix; other types are named from the
		// equipment table.
		if (type == "1")
		{
			var property = EquipmentClass.GetPropertyInfo(aid);
			var awardMessage = ChineseConfig.MissionTarget[21] + property.item_name;
			if (property.item_id == 19000) awardMessage = ChineseConfig.NumToChinese[12] + property.item_name;
			return awardMessage;
		}
		else
		{
			var equipment = EquipmentClass.GetCurrentEquipInfo(int.Parse(aid));
			var awardMessage = ChineseConfig.MissionTarget[21] + equipment.Name;
			return awardMessage;
		}
	}

	private void showStarWin()
	{
		var starWinClass = GetComponentInChildren(typeof(LotterUIWin)) as LotterUIWin;
		starWinClass.setWin();
	}

	public void closeStarWin()
	{
		var starWinClass = GetComponentInChildren(typeof(LotterUIWin)) as LotterUIWin;
		starWinClass.end();
	}

	public void addSimplePop(string showInfo)
	{
		// Only one such pop exists at a time; later calls are ignored while simplePopObj is still
		// alive. It sits at z -1000 in front.
		if (simplePopObj == null)
		{
			simplePopObj = Instantiate(Resources.Load("Prefabs/renbenex/NewPrefab/simplePop")) as GameObject;
			simplePopObj.transform.parent = TopParent;
			simplePopObj.transform.localPosition = new Vector3(0, 0, -1000);
			simplePopObj.transform.localScale = Vector3.one;
			var popClass = simplePopObj.GetComponent<SimplePopController>();
			popClass.label.text = showInfo;
		}
	}

	public void LoteryTutorialExit()
	{
		// Needs GenerateTutorialAncle to have set TutorialAncleShow; moves the arrow 100 units
		// below the close button and turns it 180 degrees.
		TutorialShowFirstStepDone = true;
		TutorialAncleShow.transform.parent = CloseButton.transform.parent;
		TutorialAncleShow.transform.localPosition = CloseButton.transform.localPosition - new Vector3(0, 100, 0);
		TutorialAncleShow.transform.localEulerAngles = new Vector3(0, 0, 180);
	}

	public void GenerateTutorialAncle(Transform parentTrs, Vector3 localPosit)
	{
		var ancleObj = Instantiate(Resources.Load("Prefabs/nornetro/TutorialCenter/TutorialAncle")) as GameObject;
		ancleObj.transform.parent = parentTrs;
		ancleObj.transform.localScale = Vector3.one;
		ancleObj.transform.localPosition = localPosit;
		ancleObj.transform.eulerAngles = new Vector3(0, 0, 160);
		// Marks the tutorial arrow as shown and keeps its component for LoteryTutorialExit.
		TutorialShowAction = true;
		TutorialAncleShow = ancleObj.GetComponent<UITutorialAncle>();
		TutorialAncleShow.ActiveCurrentTypeAncle(0, string.Empty);
	}
}

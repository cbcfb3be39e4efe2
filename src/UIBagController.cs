/*
 * Runs a bag screen in an NGUI scene: it shows the selected role's equipment, stats and 3D model,
 * and lets the player equip and sell items. Start builds the background, panel positions, role
 * icon list and package panel, wires the click handlers, then selects role 1. changeRole is the
 * hub: it rebuilds the three equipment slots from player data, then the property labels and the
 * model, then asks the smithy controller to refresh its list. Equip and sell requests post form
 * data through Http.FilterPostData, show a loading overlay, parse the JSON reply, reload shared
 * player data through LoadData and redraw. A private BagState, toggled by the sell-all button,
 * decides whether a package click opens details or marks the entry in CheckSellBox.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UIBagController : MonoBehaviour
{
	//全部靠这个id往下走
	public int curRoleId;
	//左边人物栏目
	public Transform panelLeft;
	public Transform roleListPanel;
	public UIEventListener roleListShowHideBtn;
	/// <summary>
	/// Clicks are dispatched by GameObject name ("CurDress", "CurEquip", "CurWeapon") in
	/// equipmentButtonClickDelegate.
	/// </summary>
	public UIEventListener[] equipmentButtons;
	/// <summary>
	/// Indexed like equipmentIconItems: 0 weapon slot, 1 type "98" slot, 2 type "99" slot;
	/// refreshRoleEquipments assumes at least three entries.
	/// </summary>
	public UILabel[] equipmentLevelLabels;
	public equipIcon[] equipmentIconItems;
	//人物属性
	public UILabel[] rolePropertyLabels;
	public UILabel zhiyeLabel;
	/// <summary>
	/// Sprite is picked from the role's role_property value 0 to 3 in updateRolePropertyLabels.
	/// </summary>
	public UISprite roleProfessionProperty;
	//右边是装备栏目
	public Transform rightPackagePanel;
	//中央人物模型
	public Transform modelsParentPanel;
	/// <summary>
	/// DressId is set only for role 1 and cleared for every other role.
	/// </summary>
	public UIprincessDress princessModel;
	/// <summary>
	/// Destroyed and rebuilt from a prefab on each updateRoleModel run.
	/// </summary>
	public GameObject soldierModel;
	public GameObject soldierModelPanel;
	/// <summary>
	/// Drag target whose onDrag rotates modelsParentPanel.
	/// </summary>
	public GameObject modelClick;
	//当前的人物装备（分了三个类型）
	public int princessDressEquipmentId = 0;	//fu
	public int roleWeaponEquipmentId = 0;	//wu
	/// <summary>
	/// A value of 0 means an empty slot, and _showCurrentEquipInfo ignores it.
	/// </summary>
	public int CurWeaponID = 0;
	public int CurEquipID = 0;
	public int CurDressID = 0;
	/// <summary>
	/// Set in Start and cleared in Button_GoOnClick before the scene change.
	/// </summary>
	public static UIBagController instant;
	
	/// <summary>
	/// Package panel's shown position, adjusted once by _initLeftPanelPosition, which must run
	/// before _initRightPackagePanel reads it.
	/// </summary>
	private UnityEngine.Vector3 rightPos =new Vector3(-45,-27,-1);
	/// <summary>
	/// Only assigned inside the _initUserRoleList coroutine.
	/// </summary>
	private UISprite captainIconSprite;
	public GameObject xuanZhong;
	public GameObject Load_Obj;
	public GameObject newGuide;
	public UIAtlas bag;
	public UIAtlas man;
	public UISprite changeIcon;
	/// <summary>
	/// Created in _initRightPackagePanel; its x of 350 marks the hidden state that _AllSell tests.
	/// </summary>
	private GameObject sellBox;
	public CheckSellBox csb;
	/// <summary>
	/// Starts as ShowEquipment (0), so clicks open details until the sell-all button is pressed.
	/// </summary>
	private BagState bState;
	/// <summary>
	/// Item chosen in sell mode, held until the count picker reports back through SellItem.
	/// </summary>
	public ShowInfo chooseInfo;
	private Vector3 bagIconPos = new Vector3(336,-315);
	private Vector3 leftpos = new Vector3(35,0,-1);
	
	void Start()
	{
		// Assigned first so other objects can reach the controller as soon as Start runs.
		instant=this;
		curRoleId = 1;
		UIClass.BagNewItem = false;	//不加这玩意，之后点装备回来后为新的
		_initBagSceneBackground();
		// Must precede _initRightPackagePanel, which places the package panel at the adjusted
		// rightPos.
		_initLeftPanelPosition();
		// A coroutine runs synchronously up to its first yield, so the captain icon and
		// captainIconSprite exist only a frame later.
		StartCoroutine("_initUserRoleList");
		// Resets the return marker that Button_GoOnClick sets when leaving for another scene.
		if(UIClass.BackToMeNum == "Bag-iphone")
		{
			UIClass.BackToMeNum = "Mainmap2D-iphone";
		}
		//初始右边按钮点击
		foreach(UIEventListener equipmentButton in equipmentButtons)
		{
			equipmentButton.onClick = equipmentButtonClickDelegate;
		}
		//初始右侧子人物表
		roleListShowHideBtn.onClick = showHideRoleListDelegate;
		// Runs after the handlers are wired and loads the captain (role 1) as the initial
		// selection.
		changeRole(curRoleId);
		// _initRightPackagePanel has only one yield, at its end, so rightPackagePanel and csb are
		// set before this call returns.
		StartCoroutine("_initRightPackagePanel");
		//拖动人物
		UIEventListener EL = UIEventListener.Get(modelClick);
       EL.onDrag = modelOnDrag;
	   // Runs NewGuide with a 0.05 second delay instead of immediately.
	   Invoke("NewGuide",0.05f);
	}
	
	/// <summary>
	/// Order matters: refreshRoleEquipments sets CurDressID, princessDressEquipmentId and
	/// roleWeaponEquipmentId, which the property labels and the model coroutine then read.
	/// </summary>
	public void changeRole(int roleId)
	{
		curRoleId = roleId;
		//装备操作
		refreshRoleEquipments();
		//属性操作
		updateRolePropertyLabels();
		//模型
		StartCoroutine("updateRoleModel");
		//全部带入当前人物装备
		if(UISmithyEquipmentController.UISmithyEquipmentControllerInstant != null)
		{
			UISmithyEquipmentController.UISmithyEquipmentControllerInstant.UpdateCurrentEquipmentList(0);
		}
	}
	
	/// <summary>
	/// Replaces the onClick of every package icon listener with this controller's handler; does
	/// nothing while rightPackagePanel is null.
	/// </summary>
	public void initPackagePanelEquipmentClick()
	{
		if(rightPackagePanel != null)
		{
			List<UIEventListener> packageEquipmentClickItems = rightPackagePanel.gameObject.GetComponent<UISmithyEquipmentController>().equipmentIconListens;
			foreach(UIEventListener myOnClickListen in packageEquipmentClickItems)
			{
				myOnClickListen.onClick = packageEquipmentClickDelegate;
			}
		}
	}
	
	/// <summary>
	/// Role 1 may equip anything. Other roles reject type 99, accept type 98, and otherwise need
	/// the item type to equal the role's equipment_type_id; for example a role with type "3" may
	/// take type 3 but not type 5, which shows systemAlertArr[1]. int.Parse throws if
	/// equipment_type_id is not numeric.
	/// </summary>
	public void changeRoleEquipmentId(int id)
	{
		if(curRoleId != 1)	//主角没有限制，因为要装备多种装备，不光是武器
		{
            EquiptmentToShowStruct temp = EquipmentClass.GetCurrentEquiptToShowDetail(id);
            Debug.Log(SysFunctionClass.GetRoleById(curRoleId.ToString()).equipment_type_id);
            if (temp.TypeId == 99 || (temp.TypeId != 98 && temp.TypeId != int.Parse(SysFunctionClass.GetRoleById(curRoleId.ToString()).equipment_type_id)))
			{
                ShowAlertPopUp(ChineseConfig.systemAlertArr[1]);
                return;
			}
		}
		StartCoroutine(changeRoleEquipmentData(id));
	}
	
	/// <summary>
	/// Posts user, role and owned-item id. A transport error shows systemAlertArr[0]; a reply with
	/// error 0 reloads basic and equipment data, then redraws the captain icon and the current
	/// role; any other reply shows its msg. Loading is hidden on every path.
	/// </summary>
	IEnumerator changeRoleEquipmentData(int id)
	{
		ShowLoading();
        string postString = "userid=" + PlayerClass.Global_UserId + "&roleid=" + curRoleId.ToString() + "&id=" + id.ToString();
        WWW http = Http.FilterPostData("http://game-server.example/change/change", postString);
        yield return http;
		SysFunctionClass.TORVEFEN("bag $#### " + http.text);
		if (http.error != null)
        {
            ShowAlertPopUp(ChineseConfig.systemAlertArr[0]);
            ShowLoading(false);
            yield break;
        }
        JSONObject getBackJson = JSONObject.Parse(http.text);
        // JSON numbers parse as doubles, so success is tested against 0.0.
        if (getBackJson["error"].Number == 0.0)
        {
            LoadData.LoadBasic(getBackJson["basic"].Array);
            LoadData.LoadEquipment(getBackJson["equipment"].Array, 2);
			// Uses captainIconSprite, which exists only after the role list coroutine has passed
			// its first yield.
			captainIconSprite.spriteName = PlayerClass.Global_CaptainId.ToString()+"_l";
			changeRole(curRoleId);
        }
        else
        {
            ShowAlertPopUp(getBackJson["msg"].Str);
        }
		ShowLoading(false);
	}
	
	public void sellUserEquipment(int id)
	{
		StartCoroutine(sellUserEquipmentData(id));
	}
	
	/// <summary>
	/// Sells one owned item by id; on success the basic data (including gold) is reloaded first, so
	/// the coin label set afterwards shows the new total.
	/// </summary>
	IEnumerator sellUserEquipmentData(int id)
	{
		ShowLoading();
        string postString = "userid=" + PlayerClass.Global_UserId + "&id=" + id.ToString();
        WWW http = Http.FilterPostData("http://game-server.example/shop/sell", postString);
        yield return http;
        if (http.error != null)
        {
            ShowAlertPopUp(ChineseConfig.systemAlertArr[0]);
            ShowLoading(false);
            yield break;
        }
        JSONObject getBackJson = JSONObject.Parse(http.text);
        if (getBackJson["error"].Number == 0.0)
        {
            LoadData.LoadBasic(getBackJson["basic"].Array);
            // The reply lists the removed equipment under equipment_resume, not under equipment.
            LoadData.RemoveEquipment(getBackJson["equipment_resume"].Array);
            UISmithyEquipmentController.UISmithyEquipmentControllerInstant.UpdateCurrentEquipmentList(0);
            BasicUIController.instat.CoinLabel.text = PlayerClass.Global_Gold.ToString();
        }
        else
        {
            ShowAlertPopUp(getBackJson["msg"].Str);
        }
		ShowLoading(false);
	}
	
	/// <summary>
	/// When the selection holds a high-star entry, shows a two-button popup with code 38 instead of
	/// selling; otherwise sells at once.
	/// </summary>
	public void CheckSellMoreClick(GameObject o)
	{
		if(csb.HaveHighStar())
			Http.ShowDoublePop(ChineseConfig.BagSellText[1],transform,38);
		else
			SellMoreFunction();
	}
	public void SellMoreFunction()
	{
		// csb.SellDate supplies the rest of the query string, which is appended right after
		// userid.
		string url_str = string.Empty;
		url_str = csb.SellDate();
		StartCoroutine("SellMoreEquipment",url_str);
	}
	
	IEnumerator SellMoreEquipment(string str)
	{
		ShowLoading();
		string postString = "userid=" + PlayerClass.Global_UserId + str;
        WWW http = Http.FilterPostData("http://game-server.example/shop/sell", postString);
        yield return http;
        if (http.error != null)
        {
            ShowAlertPopUp(ChineseConfig.systemAlertArr[0]);
            ShowLoading(false);
            yield break;
        }
        JSONObject getBackJson = JSONObject.Parse(http.text);
        if (getBackJson["error"].Number == 0.0)
        {
            LoadData.LoadBasic(getBackJson["basic"].Array);
			// Item data is reloaded only when the query sold items, detected by the "&item="
			// parameter.
			if(str.Contains("&item="))
				LoadData.LoadItem(getBackJson["item"].Array);
            LoadData.RemoveEquipment(getBackJson["equipment_resume"].Array);
			// Clears the selection after a successful sale so sold entries are not sent again.
			csb.InitCSB();
            UISmithyEquipmentController.UISmithyEquipmentControllerInstant.UpdateCurrentEquipmentList(0);
            BasicUIController.instat.CoinLabel.text = PlayerClass.Global_Gold.ToString();
        }
        else
        {
            ShowAlertPopUp(getBackJson["msg"].Str);
        }
		ShowLoading(false);
	}

	public void ShowAlertPopUp(string contentInfo)
	{
		// Each call creates a new popup under this transform; nothing here removes earlier ones.
		GameObject systemPopObj = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/Common/SystemPopUp"));
		systemPopObj.transform.parent = transform;
		systemPopObj.transform.localScale = new Vector3(1f,1f,1f);
		systemPopObj.transform.localPosition = new Vector3(0f,0f,-1000f);
		string temp = contentInfo;
		systemPopObj.GetComponent<UISystemPopUp>().Content.text = temp;
		systemPopObj.GetComponent<UISystemPopUp>().ResetSingleType();
	}
	
	/// <summary>
	/// The role list's x sign is the state: x &gt; 0 (shown at 220) slides it to -190 and brings
	/// the package panel back to rightPos; otherwise the list goes to 220 and the package panel
	/// moves one screen width right. The toggle icon swaps atlas and sprite to match.
	/// </summary>
	public void showHideRoleListDelegate(GameObject go)
	{
		if(roleListPanel.localPosition.x > 0)
		{
			TweenPosition.Begin(roleListPanel.gameObject,0.3f,new Vector3(-190, 0f,0f));
			TweenPosition.Begin(rightPackagePanel.gameObject,0.3f,rightPos);
			changeIcon.atlas = man;
			changeIcon.spriteName = "beibao049";
		}
		else
		{
			TweenPosition.Begin(roleListPanel.gameObject,0.3f,new Vector3(220, 0f,0f));
			TweenPosition.Begin(rightPackagePanel.gameObject,0.3f,new Vector3(rightPos.x+Screen.width,rightPos.y,0));
			changeIcon.atlas = bag;
			changeIcon.spriteName = "xuanguan091";
		}
	}
	
	/// <summary>
	/// Role ids come from icon names "roleIcon_&lt;id&gt;", so "roleIcon_1" selects the captain;
	/// the highlight is reparented under the clicked icon.
	/// </summary>
	public void changeRoleDelegate(GameObject go)
	{
		if(xuanZhong)
		{
			xuanZhong.transform.parent = go.transform;
			xuanZhong.transform.localPosition = Vector3.zero;
		}
		string[] roleId = go.name.Split('_');
		changeRole(int.Parse(roleId[1]));
	}
	
	/// <summary>
	/// Names other than the three slot names are ignored.
	/// </summary>
	private void equipmentButtonClickDelegate(GameObject go)
	{
		switch(go.name)
		{
		case "CurDress":
		{
			_showCurrentEquipInfo(CurDressID);
			break;
		}
		case "CurEquip":
		{
			_showCurrentEquipInfo(CurEquipID);
			break;
		}
		case "CurWeapon":
		{
			_showCurrentEquipInfo(CurWeaponID);
			break;
		}
		default:
			break;
		}
	}
	
	/// <summary>
	/// Icon names are "&lt;kind&gt;_&lt;id&gt;" with kind equipment, item or bonus. In show mode a
	/// click opens the matching detail popup; in sell mode equipment toggles in and out of the sell
	/// list with its highlight, items open a count picker, and bonus clicks do nothing.
	/// </summary>
	private void packageEquipmentClickDelegate(GameObject go)
	{
		// Stored globally so SellItem can update this icon's highlight after the count picker
		// closes.
		UIClass.CurrentSmithyEquip = go.GetComponent<UISmithyEquip>();
		
		string[] temp = go.name.Split('_');
		switch(bState)
		{
			case BagState.ShowEquipment:
			{
				if(temp[0] == "equipment")
				{
					_showCurrentEquipInfo(int.Parse(temp[1]));
				}
				else if(temp[0] == "item")
				{
					// The item amount is read back from the icon's label text, so that text must
					// be a plain integer.
					_showCurrentItemInfo(int.Parse(temp[1]),int.Parse(go.GetComponent<UISmithyEquip>().AmountLabel.text));
				}
				else if(temp[0] == "bonus")
				{
					_showCurrentBonusInfo(go);
				}
			}
			break;
			case BagState.SellEquipment:
			{
				if(temp[0] == "equipment")
				{
					if(csb.ListHave(GetShowInfo(go),false))
					{
						csb.ListRemove(GetShowInfo(go),false);
						UIClass.CurrentSmithyEquip.SetNormalStatus();
					}
					else
					{
						csb.ListAdd(GetShowInfo(go),false);
						UIClass.CurrentSmithyEquip.SetUsingStatus();
					}
				}
				else if(temp[0] == "item")
				{
					chooseInfo = GetShowInfo(go,true);
					GameObject chooseNumBox = NGUITools.AddChild(gameObject,Resources.Load("Prefabs/BagScenePrefab/PopInfo")as GameObject);
					// The picker is capped at the owned amount and starts at the count already
					// queued for sale.
					chooseNumBox.GetComponent<ChooseNumbox>().maxNum = UIClass.CurrentSmithyEquip.ItemAmount;
					chooseNumBox.GetComponent<ChooseNumbox>().ChangeValue(csb.GetSellNum(chooseInfo));
				}
				else if(temp[0] == "bonus")
				{
				}
			}
			break;
		}
	}
	
	
	/// <summary>
	/// Records the background path in the shared UIClass field and places the background under this
	/// object's parent at z 1.
	/// </summary>
	private void _initBagSceneBackground()
	{
		UIClass.MainBG_Str = "Prefabs/Mainmap2D/BG_Morning";
		GameObject bgBG = (GameObject)Instantiate(Resources.Load(UIClass.MainBG_Str));
		bgBG.transform.parent = transform.parent.transform;
		bgBG.transform.localPosition = new Vector3(0f,0f,1f);
		bgBG.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// At width 1024 both offsets hit their caps: (1136-1024)*2.38 = 266.56 clamps to 47, giving
	/// leftpos.x 82, and 112*-2.48 = -277.76 clamps to -45, giving rightPos.x -90. Other sizes
	/// scale x by 686h/(384w); at 1136x640 that is about 1.0065, giving leftpos.x about 35.2. The
	/// += steps would compound if this ran twice.
	/// </summary>
	private void _initLeftPanelPosition()
	{
		if(Screen.width==1024)
		{
			float offset = (1136-Screen.width)*2.38f;
			if( offset > 47)
				offset =47;
			leftpos += new Vector3(offset,0,0);
			float offset2 = (1136-Screen.width)*-2.48f;
			if( offset2<-45)
				offset2 = -45;
			rightPos +=new Vector3(offset2,0,0);
		}
		else
		{
			leftpos = new Vector3(leftpos.x*(686/((float)Screen.width)/(384/((float)Screen.height))),leftpos.y,leftpos.z);
			rightPos = new Vector3(rightPos.x*(686/((float)Screen.width)/(384/((float)Screen.height))),rightPos.y,0);
		}
		panelLeft.transform.localPosition = leftpos;
	}
	
	/// <summary>
	/// Builds the package panel, the sell-all button and the sell box in one pass; every step
	/// finishes before the single yield at the end.
	/// </summary>
	private IEnumerator _initRightPackagePanel()
	{
		GameObject package = NGUITools.AddChild(gameObject,Resources.Load("Prefabs/nornetro/SmithyCenter/PackagePanel") as GameObject);
		rightPackagePanel = package.transform;
		rightPackagePanel.localPosition = rightPos;
		rightPackagePanel.localScale = Vector3.one;
		GameObject tempBagIcon = Resources.Load("Prefabs/BagScenePrefab/AllSellButton")as GameObject;
		GameObject bagIcon = NGUITools.AddChild(package,tempBagIcon);
		bagIcon.transform.localScale = Vector3.one*1.2f;
		bagIcon.transform.localPosition = bagIconPos;
		foreach(BoxCollider bc in bagIcon.GetComponentsInChildren<BoxCollider>())
		{
			// A new listener is added to each collider under the sell-all button, so every one of
			// them toggles sell mode.
			bc.gameObject.AddComponent<UIEventListener>().onClick = _AllSell;
		}
		sellBox = NGUITools.AddChild(package,Resources.Load("Prefabs/BagScenePrefab/SellBox")as GameObject);
		sellBox.transform.localPosition = Vector3.right*350;
		sellBox.transform.localScale = Vector3.one*1.2f;
		csb = sellBox.GetComponent<CheckSellBox>();
		initPackagePanelEquipmentClick();
		yield return sellBox;
	}
	/// <summary>
	/// sellBox.x below 350 means sell mode is open: the left panel and sell box slide back, the
	/// state returns to ShowEquipment, the selection is cleared and the list refreshed. Otherwise
	/// the left panel slides a screen width left, the sell box moves to x -140 and sell mode
	/// starts. The button label switches between BagSellText[2] and [3].
	/// </summary>
	private void _AllSell(GameObject o)
	{
		if(sellBox.transform.localPosition.x < 350)
		{
			TweenPosition.Begin(panelLeft.gameObject,0.2f,leftpos);
			TweenPosition.Begin(sellBox,0.2f,Vector3.right*350);
			bState = BagState.ShowEquipment;
			csb.InitCSB();
			UISmithyEquipmentController.UISmithyEquipmentControllerInstant.UpdateCurrentEquipmentList(0);
			o.transform.GetChild(0).GetComponent<UILabel>().text = ChineseConfig.BagSellText[2];
		}
		else
		{
			TweenPosition.Begin(panelLeft.gameObject,0.2f,new Vector3(leftpos.x-Screen.width,leftpos.y,0));
			TweenPosition.Begin(sellBox,0.2f,Vector3.left*140);
			bState = BagState.SellEquipment;
			o.transform.GetChild(0).GetComponent<UILabel>().text = ChineseConfig.BagSellText[3];
		}
	}
	/// <summary>
	/// Places the captain icon first at (-215, 166) as "roleIcon_1", with the highlight and a
	/// second marker as children, then lays out one icon per role in Global_RoleList.
	/// </summary>
	private IEnumerator _initUserRoleList()
	{
		GameObject roleIcon = Resources.Load("Prefabs/BagScenePrefab/roleIcon") as GameObject;
		yield return roleIcon;
		GameObject role = NGUITools.AddChild(roleListPanel.gameObject,roleIcon);
		role.transform.localPosition = new Vector3(-215, 166, -0.5f);
		role.transform.localScale = new Vector3(0.55f,0.55f,1f);
		captainIconSprite = role.GetComponent<UISprite>();
		captainIconSprite.spriteName = PlayerClass.Global_CaptainId.ToString()+"_l";
		role.GetComponent<UIEventListener>().onClick = changeRoleDelegate;
		role.name = "roleIcon_1";
		yield return role;
		GameObject xuanZhong_Temp = Resources.Load("Prefabs/BagScenePrefab/XuanZhong")as GameObject;
		xuanZhong = NGUITools.AddChild(role,xuanZhong_Temp);
		xuanZhong.transform.localScale *= 2;
		yield return xuanZhong;
		GameObject lingDui_Icon = Resources.Load("Prefabs/BagScenePrefab/LingDui_Icon")as GameObject;
		GameObject lingDui = NGUITools.AddChild(role,lingDui_Icon);
		lingDui.transform.localPosition = new Vector3(-35,60,0);
		lingDui.transform.localScale *= 2;
		yield return lingDui;
		int roleTotalNum = 1;
		foreach(StructPlayerRoleList roleInfo in PlayerClass.Global_RoleList)
		{
			//新由预设读取
			role = NGUITools.AddChild(roleListPanel.gameObject,roleIcon);
			// Grid of three columns 125 apart and rows 105 down; the counter starts at 1, so the
			// first role sits beside the captain. For example counter 4 gives x = -215 + 125 =
			// -90, y = 166 - 105 = 61.
			role.transform.localPosition = new Vector3((-215+125*(roleTotalNum %3)),(166-Mathf.FloorToInt(roleTotalNum/3)*105),-0.5f);
			role.transform.localScale = new Vector3(0.55f,0.55f,1f);
			
			role.GetComponent<UISprite>().spriteName = roleInfo.role_id.ToString();
			role.GetComponent<UIEventListener>().onClick = changeRoleDelegate;
			role.name = "roleIcon_"+roleInfo.role_id.ToString();
			roleTotalNum++;
		}
		yield return 0;
	}
	
	/// <summary>
	/// id is an owned-item id; 0 (an empty slot) opens nothing.
	/// </summary>
	public void _showCurrentEquipInfo(int id)
	{
		if(id==0)
			return;
		GameObject equipObj = (GameObject) Instantiate(Resources.Load("Prefabs/renbenex/NewPrefab/equipItemBox"));
		equipObj.transform.parent = this.gameObject.transform;
		equipObj.transform.localPosition = new Vector3(0,0,-1500);
		equipObj.transform.localScale = Vector3.one;
		equipItemBox equipInfoBox = equipObj.GetComponent<equipItemBox>();
		equipInfoBox.setEquipID(id,true);
	}
	
	private void _showCurrentItemInfo(int id,int amount)
	{
		GameObject itemObj = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/Enhance/ItemDetailInfo"));
		itemObj.transform.parent = this.gameObject.transform;
		itemObj.transform.localPosition = new Vector3(0,0,-1500);
		itemObj.transform.localScale = Vector3.one;
		UIItemDetailInfo itemInfo = itemObj.GetComponent<UIItemDetailInfo>();
		itemInfo.SetItemDetail(id,amount);
	}
	
	public void _showCurrentBonusInfo(GameObject go)
	{
		GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/ActivityCenter/BonusDetailInfo"));
		obj.transform.parent = this.gameObject.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = new Vector3(0,0,-1500);
		UIBonusDetailInfo bonusInfo = obj.GetComponent<UIBonusDetailInfo>();
		// The bonus data is taken from the UIBonusLibaoController on the clicked icon.
		bonusInfo.SetCurrentLibao(go.GetComponent<UIBonusLibaoController>().currentBonus);
	}
	
	/// <summary>
	/// Loads "Prefabs/UIModel/&lt;id&gt;", where id is curRoleId, or "&lt;captainId&gt;_l" for role
	/// 1. The previous model is destroyed first, and the weapon id comes from roleWeaponEquipmentId
	/// set by refreshRoleEquipments.
	/// </summary>
	IEnumerator updateRoleModel()
	{
		string model_id = curRoleId.ToString();
		if(curRoleId == 1)
		{
			model_id = PlayerClass.Global_CaptainId+"_l";
			princessModel.DressId = princessDressEquipmentId.ToString();
		}
		else
		{
			princessModel.DressId = string.Empty;
		}
		if(soldierModel!=null){
			NGUITools.Destroy(soldierModel);
		}
		soldierModel = NGUITools.AddChild(soldierModelPanel,Resources.Load("Prefabs/UIModel/"+model_id)as GameObject);
		soldierModel.transform.localPosition = Vector3.zero;
		soldierModel.transform.localScale = Vector3.one;
		modelselfItem soldierModelScript = soldierModel.GetComponent<modelselfItem>();
		if(curRoleId!=1)
			soldierModelScript.roleid = curRoleId.ToString();
		else
			soldierModelScript.roleid = PlayerClass.Global_CaptainId.ToString();
		soldierModelScript.weaponid = roleWeaponEquipmentId.ToString();
		yield return soldierModel;
	}
	
	/// <summary>
	/// Role 1 is looked up through the captain id with the flag set. The profession name uses
	/// equipment_type_id minus 1 as its index, so type 1 picks entry 0. Label index 2 is not
	/// written here, and only the captain shows a dress bonus, taken from CurDressID.
	/// </summary>
	private void updateRolePropertyLabels()
	{
		int roleId = curRoleId;
		bool isTuboys = false;
		if(roleId == 1)
		{
			isTuboys = true;
			roleId = PlayerClass.Global_CaptainId;
		}
		StructPlayerTeamMember curRoleDetail = PlayerFunctionClass.GetRoleDetailById(roleId.ToString(),isTuboys);
		zhiyeLabel.text = ChineseConfig.ChineseString_RoleName[int.Parse(SysFunctionClass.GetRoleById(roleId.ToString()).equipment_type_id)-1];
		rolePropertyLabels[0].text = curRoleDetail.level+ChineseConfig.MissionTarget[22];
		rolePropertyLabels[1].text = curRoleDetail.atk;
		rolePropertyLabels[3].text = curRoleDetail.hp;
		if(isTuboys)
		{
			EquiptmentToShowStruct fuzhuang = EquipmentClass.GetCurrentEquiptToShowDetail(CurDressID);
			rolePropertyLabels[4].text = _clothPropertiesInfo(fuzhuang.Property)  + "+" + fuzhuang.PropertyValue;
		}
		else
		{
			rolePropertyLabels[4].text = "---";
		}
		// Values outside 0 to 3 leave the previous sprite in place.
		switch(int.Parse(curRoleDetail.role_property))
		{
		case 0:
			roleProfessionProperty.spriteName = "duiwu";
			break;
		case 1:
			roleProfessionProperty.spriteName = "tongyong075";
			break;
		case 2:
			roleProfessionProperty.spriteName = "tongyong076";
			break;
		case 3:
			roleProfessionProperty.spriteName = "tongyong077";
			break;
		}
		roleProfessionProperty.MakePixelPerfect();
	}
	
	/// <summary>
	/// Hides all three slots and zeroes every id, then sorts each equipped item by its template
	/// type_id: "99" into slot 2, "98" into slot 1, anything else into the weapon slot 0. A later
	/// item of the same kind overwrites an earlier one, and level labels appear only for levels
	/// above 0.
	/// </summary>
	private void refreshRoleEquipments()
	{
		for(int i=0;i<3;i++)
		{
			NGUITools.SetActive(equipmentLevelLabels[i].transform.parent.gameObject,false);
			NGUITools.SetActive(equipmentIconItems[i].gameObject,false);
		}
		CurDressID = CurEquipID = CurWeaponID = 0;
		princessDressEquipmentId = 0;
		roleWeaponEquipmentId = 0;
		List<StructPlayerEquipmentList> roleEquipments = PlayerFunctionClass.GetEquipmentByUsedRoleId(curRoleId.ToString(),true);
		if(roleEquipments.Count >0)
		{
			foreach(StructPlayerEquipmentList rolequip in roleEquipments)
			{
				StructEquipmentListStruct sse = SysFunctionClass.GetEquipmentById(rolequip.equipment_id);
				if(sse.type_id == "99")	//fu
				{
					CurDressID = int.Parse(rolequip.id);
					princessDressEquipmentId = int.Parse(rolequip.equipment_id);
					equipmentIconItems[2].equipmentID = int.Parse(rolequip.equipment_id);
					NGUITools.SetActive(equipmentIconItems[2].gameObject,true);
					if(int.Parse(rolequip.equipment_level) > 0)
					{
						equipmentLevelLabels[2].text = "+"+rolequip.equipment_level;
						NGUITools.SetActive(equipmentLevelLabels[2].transform.parent.gameObject,true);
					}
				}
				else if(sse.type_id == "98")	//dun
				{
					CurEquipID = int.Parse(rolequip.id);
					equipmentIconItems[1].equipmentID = int.Parse(rolequip.equipment_id);
					NGUITools.SetActive(equipmentIconItems[1].gameObject,true);
					if(int.Parse(rolequip.equipment_level) > 0)
					{
						equipmentLevelLabels[1].text = "+"+rolequip.equipment_level;
						NGUITools.SetActive(equipmentLevelLabels[1].transform.parent.gameObject,true);
					}
				}
				else	//wu
				{
					CurWeaponID = int.Parse(rolequip.id);
					roleWeaponEquipmentId = int.Parse(rolequip.equipment_id);
					equipmentIconItems[0].equipmentID = int.Parse(rolequip.equipment_id);
					NGUITools.SetActive(equipmentIconItems[0].gameObject,true);
					if(int.Parse(rolequip.equipment_level) > 0)
					{
						equipmentLevelLabels[0].text = "+"+rolequip.equipment_level;
						NGUITools.SetActive(equipmentLevelLabels[0].transform.parent.gameObject,true);
					}
				}
			}
		}
		// The slot 2 frame is shown only for the captain.
		NGUITools.SetActive(equipmentIconItems[2].transform.parent.gameObject, curRoleId == 1);
	}
	
	/// <summary>
	/// Maps property types 3, 4, 5, 6 to ClothEffection indexes 1, 0, 3, 2; any other type falls
	/// back to index 4.
	/// </summary>
	private string _clothPropertiesInfo(int p_PropertiesType)
	{
		string temp = string.Empty;
		switch(p_PropertiesType)
		{
		case 3:
			temp = ChineseConfig.ClothEffection[1];
			break;
		case 4:
			temp = ChineseConfig.ClothEffection[0];
			break;
		case 5:
			temp = ChineseConfig.ClothEffection[3];
			break;
		case 6:
			temp = ChineseConfig.ClothEffection[2];
			break;
		default:
			temp = ChineseConfig.ClothEffection[4];
			break;
		}
		return temp;
	}
	
	/// <summary>
	/// Works only while this object sits within 1.5 units of its origin. A 10 px drag to the right
	/// sets a target 20 degrees lower on y, and at 60 fps the Lerp factor of about 0.33 moves
	/// roughly a third of the way each frame.
	/// </summary>
	private void modelOnDrag(GameObject go, Vector2 deta)
    {
        if(Vector3.Distance(this.transform.localPosition, Vector3.zero) <= 1.5f)
        {
          Vector3 c = new Vector3(0, modelsParentPanel.localEulerAngles.y + -deta.x * 2, 0);
          modelsParentPanel.localEulerAngles = Vector3.Lerp(modelsParentPanel.localEulerAngles, c, (Time.deltaTime * 20));
        }
    }
	
	/// <summary>
	/// Marks this scene as the return point, clears the static instance and loads the Transition
	/// scene asynchronously.
	/// </summary>
	private void Button_GoOnClick(GameObject o)
	{
		UIClass.BackToMeNum = "Bag-iphone";
		UIClass.NextSceneName = "MemberInfo-iphone";
		instant = null;
		Application.LoadLevelAsync("Transition");
	}
	
	public void BuyBagFunction()
	{
		string tempStr = ChineseConfig.BuyBag[0];
		// Shows a two-button popup with code 33 under this transform.
		Http.ShowDoublePop(tempStr,transform,33);
	}
	
	public void ShowLoading(bool b=true)
	{
		Load_Obj.SetActive(b);
	}
	
	/// <summary>
	/// Under four stage entries the role list toggle is grayed and its collider disabled. Of keys
	/// H16, H17 and H18, only the first missing one is acted on, and only H16 is written here, so
	/// the others repeat until set elsewhere. H17 needs exactly one bonus, and H27 and H39 need
	/// exactly 4 and 15 stage entries.
	/// </summary>
	private void NewGuide()
	{
		if(PlayerClass.Global_StageHistory.Count<4)
		{
			roleListShowHideBtn.transform.GetComponent<UISprite>().color = Color.gray;
			roleListShowHideBtn.transform.GetComponent<BoxCollider>().enabled = false;
			roleListShowHideBtn.transform.GetChild(0).gameObject.SetActive(false);
		}
		
		if( !PlayerPrefs.HasKey(PlayerClass.Global_UserId +"H16"))
		{
			UITutorialController.ShowCurrentTutorial("BagHelp2",transform.parent.gameObject);
			PlayerPrefs.SetInt(PlayerClass.Global_UserId +"H16",1);
		}
		else if( !PlayerPrefs.HasKey(PlayerClass.Global_UserId +"H17"))
		{
			if(PlayerClass.Global_BonusList.Count==1){
				newGuide.SetActive(true);
				newGuide.SendMessage("GuideOpenBonusBag");
			}
		}
		else if( !PlayerPrefs.HasKey(PlayerClass.Global_UserId +"H18"))
		{
			newGuide.SetActive(true);
			newGuide.SendMessage("ShowSword");
		}
		if(PlayerClass.Global_StageHistory.Count==4 && !PlayerPrefs.HasKey(PlayerClass.Global_UserId +"H27"))
		{
			newGuide.SetActive(true);
			UITutorialController.ShowCurrentTutorial("BagHelp6",transform.parent.gameObject);
		}
		if(PlayerClass.Global_StageHistory.Count==15 && !PlayerPrefs.HasKey(PlayerClass.Global_UserId +"H39"))
		{
			UITutorialController.ShowCurrentTutorial("BagHelp4",transform.parent.gameObject);
			PlayerPrefs.SetInt(PlayerClass.Global_UserId +"H39",1);
		}
	}
	/// <summary>
	/// A nonzero count queues chooseInfo with that count and highlights the icon; zero removes it.
	/// Relies on chooseInfo and UIClass.CurrentSmithyEquip set by the item click.
	/// </summary>
	public void SellItem(int num)
	{
		if(num!=0)
		{
			chooseInfo.sellNum = num;
			csb.ListAdd(chooseInfo,true);
			UIClass.CurrentSmithyEquip.SetUsingStatus();
		}
		else
		{
			csb.ListRemove(chooseInfo,true);
			UIClass.CurrentSmithyEquip.SetNormalStatus();
		}
	}
	/// <summary>
	/// Equipment fills sid, the template sell price and a count of 1. Items take their id, price
	/// and star from the item table and leave sid and sellNum at defaults; SellItem sets sellNum
	/// later.
	/// </summary>
	public ShowInfo GetShowInfo(GameObject o,bool isItem=false)
	{
		ShowInfo info = new ShowInfo();
		UISmithyEquip us = o.GetComponent<UISmithyEquip>();
		if(!isItem)
		{
			EquiptmentStruct equip = EquipmentClass.GetCurrentEquipInfo(us.EquipID);
			info.sid = us.SpecialID;
			info.id = us.EquipID;
			info.name = equip.Name;
			info.sellCoin = equip.PriceSellValue;
			info.sellNum = 1;
			info.star = us.StarLevel;
		}
		else
		{
			StructItemList item = SysFunctionClass.GetItemById(us.EquipID.ToString());
			info.id = int.Parse(item.item_id);
			info.name = item.item_name;
			info.sellCoin = int.Parse(item.sell_price);
			info.star = int.Parse(item.item_star);
		}
		return info;
	}
	
	/// <summary>
	/// Switched only by _AllSell; read by packageEquipmentClickDelegate.
	/// </summary>
	private enum BagState
	{
		ShowEquipment = 0,
		SellEquipment = 1,
	}
}

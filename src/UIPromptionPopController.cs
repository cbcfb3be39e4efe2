/*
 * Shows one of several reward popups: an equipment reaching max level, a player level-up, an
 * acquired item or equipment, or a recruited hero. Each Set method fills and activates one panel,
 * spawns explosion particles, sets the star row, and shows or hides the share panel. The two
 * equipment/item methods also create an icon object and track it in templeObj. Callers set the
 * three Settle flags beforehand. On confirm, those flags decide what the settlement screen is
 * told. The popup is then either hidden and reset for reuse, or destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPromptionPopController : MonoBehaviour {
	public GameObject LevelInfoPanel;	//升级信息显示界面
	public GameObject RoleInfoPanel;    //英雄信息显示界面 

	public GameObject EqupInfoPanle;	//装备信息界面

	public UILabel PromptionTitle;      //获得标题
	
    public UIEventListener PromptionConfrim;  //确认按钮

	public Animation DDAnimation;

	//结算界面升级之后需要先关闭
	public bool SettlementLevelUp;

	//结算界面上宝箱弹出框
	public bool SettleBoxShow;

	//结算界面上招募英雄
	public bool SettleRoleShow;

	/// <summary>
	/// Level-up, hero and 4+ star award popups configure and show this. Award popups below four
	/// stars hide it. SetMaxPromption leaves it as it was.
	/// </summary>
	public UIShareController ShareController;

    /// <summary>
    /// Icon objects created under BG's parent. Each icon-creating call destroys the earlier ones
    /// through _clearCurrentSelection before adding its own, so one remains after the call.
    /// </summary>
    private List<GameObject> templeObj = new List<GameObject>();

	#region 装备信息界面

	/// <summary>
	/// SingleProperty, DoubleAddProperty and DesProperty are alternative layouts. Every branch that
	/// picks a layout activates one of them and hides the other two.
	/// </summary>
	public GameObject SingleProperty;
	
	public UISprite AddIndex;
	
	public UILabel AddIndexDes;

	public UISprite AddIndexCH;
	
	public UILabel AddValue;

	public GameObject DoubleAddProperty;
	
	public UILabel AtkAddValue;
	
	public UILabel HPAddValue;

	public UILabel ClothDstp;

	public GameObject DesProperty;

	public UILabel DesInfo;

	public UISprite BG;
	
	public UILabel Name;

	public UILabel AddLevel;

	public UIStarController StarsController;


	public GameObject MaxIndex;
	
	#endregion

	#region 达到最高属性界面

	public UILabel LevelValue;
	
	public UILabel AtkValue1;
	
	public UILabel AtkValue2;
	
	public UILabel HpValue1;
	
	public UILabel HpValue2;
	
	public UILabel DeritValue1;
	
	public UILabel DeritValue2;

	public UISprite LeaderIcon;

	#endregion

	#region 英雄信息

	public UISprite RoleIcon;

	public UILabel RoleName;


	#endregion

	void Start()
	{
		MusicCtrl.PlayEffect ("pop");
		//注册按钮点击事件
        this.PromptionConfrim.onClick = EventHandle;
	}



	/// <summary>
	/// 获得怪盗面板
	/// </summary>
	public void ResetCurrentPromptionAction()
	{
		MusicCtrl.PlayEffect ("pop");
		//初始化信息
		this.gameObject.SetActive (true);
		
		this.DDAnimation.Play ();
	}


	/// <summary>
	/// 装备属性达到最大的回调
	/// </summary>
	public void SetMaxPromption(string valueTitle, string returnValue, string bgname, string name, int starnum, int id, int type, int speicaid = 0)
	{
		//初始化界面布局
		this.StarsController.transform.localPosition = new Vector3(0,50f,0);
		// These positions match the below-four-star layout in SetAwardPromption. SetStarStation
		// later snaps the star row's x back to 0 but keeps y at 50.
		this.EqupInfoPanle.transform.localPosition = new Vector3 (0, -40f, 0);

		this.generateParticle();

		this.EqupInfoPanle.gameObject.SetActive(true);

		this.MaxIndex.gameObject.SetActive(true);
		this.AddLevel.gameObject.SetActive(true);

		this.PromptionTitle.text = ChineseConfig.TKVar[2];
		
		// Types 1 and 2 use the single-value row and differ only in the icon sprite. Type 3 uses
		// the double row. Any other type leaves the layout from the previous show in place.
		if(type == 1)
		{
			if(this.DoubleAddProperty.gameObject.activeSelf)
			{
				this.DoubleAddProperty.gameObject.SetActive(false);
			}

			if(this.DesProperty.gameObject.activeSelf)
			{
				this.DesProperty.gameObject.SetActive(false);
			}

			if(!this.SingleProperty.gameObject.activeSelf)
			{
				this.SingleProperty.gameObject.SetActive(true);
			}

			this.AddIndex.spriteName = "tongyong072";

			this.AddIndexDes.text = valueTitle;

			this.AddIndex.MakePixelPerfect();
			
			this.AddValue.text = "+" + returnValue;

		}else if(type == 2)
		{
			if (this.DoubleAddProperty.gameObject.activeSelf)
			{
				this.DoubleAddProperty.gameObject.SetActive(false);
			}

			if(this.DesProperty.gameObject.activeSelf)
			{
				this.DesProperty.gameObject.SetActive(false);
			}
			
			if(!this.SingleProperty.gameObject.activeSelf)
			{
				this.SingleProperty.gameObject.SetActive(true);
			}
			
			this.AddIndex.spriteName = "tongyong071";
			this.AddIndexDes.text = valueTitle;
			
			this.AddIndex.MakePixelPerfect();
			
			this.AddValue.text = "+" + returnValue;

		}else if(type == 3)
		{
			if(!this.DoubleAddProperty.gameObject.activeSelf)
			{
				this.DoubleAddProperty.gameObject.SetActive(true);
			}
			
			if(this.DesProperty.gameObject.activeSelf)
			{
				this.DesProperty.gameObject.SetActive(false);
			}
			
			if(this.SingleProperty.gameObject.activeSelf)
			{
				this.SingleProperty.gameObject.SetActive(false);
			}
			
			// The cloth description comes from the equipment id, and only the HP label is written.
			// AtkAddValue keeps whatever text it already had.
			this.ClothDstp.text = UIGlobalEquipmentController.GetCurrentClothPropety(id);

			this.HPAddValue.text = "+" + returnValue;
		}
		
		this.BG.spriteName = bgname;

		this.Name.text = name;

		// The equipment is looked up by speicaid, so the default of 0 queries sid "0". int.Parse
		// throws if equipment_level is not an integer string.
		int eqLevel = int.Parse(PlayerFunctionClass.GetEquipmentBySid(speicaid.ToString()).equipment_level);	//获得当前装备的等级

		// For example, a level of "3" shows "+3", while "0" leaves the label empty.
		if(eqLevel > 0)
		{
			this.AddLevel.text = "+" + eqLevel.ToString();
		}else
		{
			this.AddLevel.text = string.Empty;
		}

		StarsController.SetStarStation(starnum);
		
		//装备图标 发光，基本信息暂时未设定
		this._clearCurrentSelection();

        // The icon is a sibling of BG, placed at BG's x/y with z 0. Its depth is BG.depth + 1 so
        // it draws over the frame, which requires the returned object to carry a UISprite.
        GameObject currentObj = UIGlobalEquipmentController.ShowCurrentEquipmentIcon(id, this.BG.transform.parent.transform);
        currentObj.gameObject.name = "templeObj";
		currentObj.transform.localScale = Vector3.one;
		currentObj.transform.localPosition = new Vector3(this.BG.transform.localPosition.x, this.BG.transform.localPosition.y, 0);
		currentObj.GetComponent<UISprite>().depth = this.BG.depth + 1;
		//保存当前获得的资源
		this.templeObj.Add(currentObj);
	}
	
	

	/// <summary>
	/// 角色升级成功显示回调
	/// </summary>
	public void SetLevelUpPromptoin(int level, int atkV1, int atkV2, int hpV1, int hpV2)
	{
		//设置可以分享的内容
		UIClass.CurrentShareID = PlayerClass.Global_Level.ToString();
		// The share content and the pool values below use PlayerClass.Global_Level, while the
		// labels use the level parameter. The global level must therefore already be raised when
		// this is called.
		this.ShareController.SetCurrentShareInfo(2, true, PlayerClass.Global_Level.ToString(), PlayerClass.Global_InviteInfo.invite_id);
		this.ShareController.gameObject.SetActive(true);

		this.generateParticle();

        LevelValue.text = level.ToString() + ChineseConfig.MissionTarget[22];

		AtkValue1.text = atkV1.ToString();

		AtkValue2.text = atkV2.ToString();
		
		HpValue1.text = hpV1.ToString();
		
		HpValue2.text = hpV2.ToString();


		//进度
		StructUserLevelProperty tempV1 = SysFunctionClass.GetCaptainPropertyByLevel((PlayerClass.Global_Level - 1).ToString());
		// Rows for the previous and the current level are compared. With Global_Level 10, rows "9"
		// and "10" supply the before/after max_pool values.
		StructUserLevelProperty tempV2 = SysFunctionClass.GetCaptainPropertyByLevel((PlayerClass.Global_Level).ToString());

		DeritValue1.text = tempV1.max_pool;

		DeritValue2.text = tempV2.max_pool;
	
		// The sprite name is the captain id plus "_l", so captain 1003 uses "1003_l".
		this.LeaderIcon.spriteName = PlayerClass.Global_CaptainId.ToString() + "_l";

		this.LevelInfoPanel.gameObject.SetActive(true);


	}

	#region 获得道具信息

	/// <summary>
	/// 获得道具回调界面
	/// </summary>
	public void SetAwardPromption(int id, int pType)
	{
        //如果获得一个道具 标记需要显示道具红点
        UIClass.BagNewItem = true;

		this.generateParticle();

		this.EqupInfoPanle.gameObject.SetActive(true);

		this.MaxIndex.gameObject.SetActive(false);

		this.AddLevel.gameObject.SetActive(false);

		// If pType is neither 1 nor 2, this stays 5 and tempName stays empty. The popup then shows
		// a five-star frame with no name.
		string tempName = string.Empty;
		//光效
		int tempLigth = 5;

		//装备、衣服、药水
		if(pType == 2)
		{
			EquiptmentStruct propertyS = EquipmentClass.GetCurrentEquipInfo(id);

			// TypeId below 98 and exactly 98 use the single-value row with different sprites and
			// titles. 99 uses the description layout. Above 99, no title or layout is set, but the
			// star level and name are still taken.
			if(propertyS.TypeId < 98)
			{
				//装备类信息
				this.PromptionTitle.text = ChineseConfig.TKVar[3];
				
				//信息属性
				if(this.DoubleAddProperty.gameObject.activeSelf)
				{
					this.DoubleAddProperty.gameObject.SetActive(false);
				}
				
				if(this.DesProperty.gameObject.activeSelf)
				{
					this.DesProperty.gameObject.SetActive(false);
				}
				
				if(!this.SingleProperty.gameObject.activeSelf)
				{
					this.SingleProperty.gameObject.SetActive(true);
				}

				this.AddIndex.spriteName = "tongyong072";
				this.AddIndexDes.text = ChineseConfig.equipmentProperty[0];
				
				this.AddIndex.MakePixelPerfect();
				
				this.AddValue.text = "+" + propertyS.PropertyValue;

			}else if(propertyS.TypeId == 98)
			{
				this.PromptionTitle.text = ChineseConfig.TKVar[4];

				if(this.DoubleAddProperty.gameObject.activeSelf)
				{
					this.DoubleAddProperty.gameObject.SetActive(false);
				}
				
				if(!this.SingleProperty.gameObject.activeSelf)
				{
					this.SingleProperty.gameObject.SetActive(true);
				}

				if(this.DesProperty.gameObject.activeSelf)
				{
					this.DesProperty.gameObject.SetActive(false);
				}

				this.AddIndex.spriteName = "tongyong071";
				this.AddIndexDes.text = ChineseConfig.equipmentProperty[1];
				
				this.AddIndex.MakePixelPerfect();

				this.AddValue.text = "+" + propertyS.PropertyValue;

			}else if(propertyS.TypeId == 99)
			{
				this.PromptionTitle.text = ChineseConfig.TKVar[5];

				List<string> tempPropertyList = this._clothPropertiesInfo(id);

				if(this.DoubleAddProperty.gameObject.activeSelf)
				{
					this.DoubleAddProperty.gameObject.SetActive(false);
				}

				if(this.SingleProperty.gameObject.activeSelf)
				{
					this.SingleProperty.gameObject.SetActive(false);
				}

				if(!this.DesProperty.gameObject.activeSelf)
				{
					this.DesProperty.gameObject.SetActive(true);
				}

				// _clothPropertiesInfo returns two entries, for example an effect name and "12",
				// which give "name    +12".
				this.DesInfo.text = tempPropertyList[0] + "    +" + tempPropertyList[1];
			}

            tempLigth = propertyS.StarLevel;
			
			tempName = propertyS.Name;


		}else if(pType == 1)
		{
			//其他道具信息
			this.PromptionTitle.text = ChineseConfig.TKVar[6];

			//获得当前item的属性
			StructItemList tempData = SysFunctionClass.GetItemById(id.ToString());

            // The item star string is parsed with int.Parse, which throws on a non-integer value.
            tempLigth = int.Parse(tempData.item_star);

			if(this.DoubleAddProperty.gameObject.activeSelf)
			{
				this.DoubleAddProperty.gameObject.SetActive(false);
			}

			if(this.SingleProperty.gameObject.activeSelf)
			{
				this.SingleProperty.gameObject.SetActive(false);
			}

			if(!this.DesProperty.gameObject.activeSelf)
			{
				this.DesProperty.gameObject.SetActive(true);
			}

			this.DesInfo.text = tempData.item_desc;
			
			tempName = tempData.item_name;

		}

		//光效
		string bottonName = string.Empty;

		// Star levels 1–5 pick a frame sprite, and any other value falls back to the first.
		// SetStarStation still receives the raw value, so 0 shows the fallback frame with no
		// stars.
		switch(tempLigth)
		{
			case 1:
				bottonName = "ICON_One_D";
				break;
			
			case 2:
				bottonName = "ICON_Two_D";
				break;
			
			case 3:
				bottonName = "ICON_Three_D";
				break;
			
			case 4:
				bottonName = "ICON_Four_D";
				break;
			
			case 5:
				bottonName = "ICON_Five_D";
				break;
			
			default:
				bottonName = "ICON_One_D";
				break;

		}

		BG.spriteName = bottonName;

		this.Name.text = tempName;

		//初始化星星
		this.StarsController.SetStarStation(tempLigth);

		// At four stars or more, the share panel takes space, so the info panel moves up to y 10
		// and the star row to y 100. Below four, they sit at -40 and 50. The star row's x set by
		// SetStarStation is kept.
		if(tempLigth >= 4)
		{
			UIClass.CurrentShareID = id.ToString();
			this.ShareController.SetCurrentShareInfo(5, true, tempName, PlayerClass.Global_InviteInfo.invite_id);
			this.ShareController.gameObject.SetActive(true);

			this.EqupInfoPanle.transform.localPosition = new Vector3 (0, 10f, 0);

			StarsController.transform.localPosition = new Vector3(StarsController.transform.localPosition.x, 100f, 0);
		}else
		{
			this.ShareController.gameObject.SetActive(false);

			this.EqupInfoPanle.transform.localPosition = new Vector3 (0, -40f, 0);
			
			StarsController.transform.localPosition = new Vector3(StarsController.transform.localPosition.x, 50f, 0);
		}

		//装备图标 发光，基本信息暂时未设定
		this._clearCurrentSelection();

        GameObject currentObj = UIGlobalEquipmentController.ShowCurrentEquipmentIcon(id, this.BG.transform.parent.transform);
        currentObj.gameObject.name = "templeObj";
		currentObj.transform.localScale = Vector3.one;
		currentObj.transform.localPosition = new Vector3(this.BG.transform.localPosition.x, this.BG.transform.localPosition.y, 0);
		currentObj.GetComponent<UISprite>().depth = this.BG.depth + 1;
		//保存当前获得的资源
		this.templeObj.Add(currentObj);

	}
	#endregion

	#region 获得英雄的信息

	/// <summary>
	/// 获得英雄信息
	/// </summary>
	public void SetAwardRolePromption(string roleID)
	{
		// Both the share entry and the icon use the role id. Ids outside "1001"–"1008" give an
		// empty name.
		UIClass.CurrentShareID = roleID;

		string tempcurrentName = this._getCurrentMemberCareen(roleID);

		this.ShareController.SetCurrentShareInfo(1, true, tempcurrentName, PlayerClass.Global_InviteInfo.invite_id);
		this.ShareController.gameObject.SetActive(true);

		this.generateParticle();

		this.RoleInfoPanel.gameObject.SetActive(true);

		this.RoleIcon.spriteName = roleID;

		this.RoleIcon.MakePixelPerfect();

		this.RoleName.text = tempcurrentName;

	}

    #endregion

    /// <summary>
    /// 确认按钮点击回调
    /// </summary>
    private void EventHandle(GameObject pt)
    {
		// mainMenu becomes true whenever a settlement controller instance exists. In that case the
		// popup is only hidden and reset, not destroyed.
		bool mainMenu = false;
		
		//招募升级不可以反弹
		if(SettlementController.SettlementControllerInstant != null)
		{
			//宝箱显示回调选择，一些处理过程置入这些事件结尾处理
			if(!SettlementController.SettlementControllerInstant.BoxSetShow && this.SettleBoxShow)
			{
				this.SettleBoxShow = false;
				// The box flag is one-shot. It is cleared here, and the settlement's BoxSetShow is
				// set 0.2 seconds later by _activeSettleMentBoxShow, which Invoke finds by its
				// name string.
				Invoke("_activeSettleMentBoxShow", 0.2f);
			}
			
			// Clearing levelUpAction before UpdatePlayerExpData lets the settlement screen
			// continue its experience update after the level-up popup closes.
			if(this.SettlementLevelUp)
			{
				this.SettlementLevelUp = false;
				
				SettlementController.SettlementControllerInstant.levelUpAction = false;
				
				SettlementController.SettlementControllerInstant.UpdatePlayerExpData();
			}
			
			if(this.SettleRoleShow)
			{
				this.SettleRoleShow = false;
				
				//显示结算界面当前获得的最终结果
				SettlementController.SettlementControllerInstant.SettleFinished();
			}
			
			mainMenu = true;
			
		}
		
		if(LotteryController.instant != null && LotteryController.instant.TutorialShowAction)	//是否需要显示新手教程
		{
			//抽卡画面上，如果新手引导模式结束，需要弹出对应的提示
			LotteryController.instant.LoteryTutorialExit();
		}

        // Only the smithy instance is null-checked. The engulf controller's static instance is
        // then used directly.
        if (UISmithyController.UISmithyControllerInstant != null && UISmithyController.UISmithyControllerInstant.EngulfTutorial)
        {
            UISmithyEngulfController.UISmithyEngulfControllerInstant.SetNextTutorial();
        }
		
		//结算界面中只隐藏并重置当前的界面
		if(mainMenu)
		{
			this.gameObject.SetActive(false);
			
			this._resetPromptionStation();
			
		}else
		{
			// Outside the settlement screen, each popup is single-use, so showing another needs a
			// new instance.
			Destroy(this.gameObject);
		}


    }


	#region 创建一个爆炸的粒子效果

	/// <summary>
	/// 生成一个对应粒子效果
	/// </summary>
	private void generateParticle()
	{
		// Two explosion prefabs are loaded from Resources and parented to the popup at mirrored
		// positions (300,150) and (-300,-150), both at z -435. They are not added to templeObj, so
		// each Set call adds two more children.
		GameObject temple = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/Settlement/ExplosionProfab"));
		
		temple.transform.parent = this.transform ;
		temple.transform.localPosition = new Vector3(300f, 150f, -435f);
		temple.transform.localScale = Vector3.one ;
        
        GameObject temple2 = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/Settlement/ExplosionProfab"));
        
        temple2.transform.parent = this.transform ;
        temple2.transform.localPosition = new Vector3(-300f, -150f, -435f);
        temple2.transform.localScale = Vector3.one ;
	}
	
	#endregion


	//清空当前的对象
	private void _clearCurrentSelection()
	{
		// Unity's Destroy takes effect at the end of the frame, so the old icons still exist
		// briefly beside the new one created right after this call.
		if(this.templeObj.Count > 0)
		{
			foreach(GameObject item in this.templeObj)
			{
				Destroy(item.gameObject);
			}

			this.templeObj.Clear();
		}
	}


	//解析当前衣服部分
	private List<string> _clothPropertiesInfo(int clothID)
	{
		// Property codes 3, 4, 5 and 6 map to ClothEffection indices 1, 0, 3 and 2, and any other
		// code maps to 4. The second entry is the EquitAdded value looked up with enhance level
		// "0". The list always holds two entries, which SetAwardPromption reads as [0] and [1].
		EquiptmentStruct tempCloth = EquipmentClass.GetCurrentEquipInfo(clothID);

		int tempProperty = tempCloth.Property;

        List<string> tempStr = new List<string>();

		switch(tempProperty)
		{
			case 3:
				tempStr.Add(ChineseConfig.ClothEffection[1]);
				break;

			case 4:
				tempStr.Add(ChineseConfig.ClothEffection[0]);
				break;

			case 5:
				tempStr.Add(ChineseConfig.ClothEffection[3]);
				break;

			case 6:
				tempStr.Add(ChineseConfig.ClothEffection[2]);
				break;

			default:
				tempStr.Add(ChineseConfig.ClothEffection[4]);
				break;
		}

        int tempAdd = 0 ;

        //获得当前衣服升级的属性
        EquiptmentEnhanceStruct tempEnhance = EquipmentClass.GetCurrentEquiptEnhanceDetail(clothID, tempAdd.ToString());

        tempStr.Add(tempEnhance.EquitAdded.ToString());

        return tempStr;

	}

	#region 获得英雄的名字

	/// <summary>
	/// Captain ids are offset by 1000 and then by one more. For example, captain 1003 gives 3 and
	/// reads index 2.
	/// </summary>
	private string _getCurrentCaptainName()
	{
		string tempStr = string.Empty;
		
		//获得目前队长的种类
		int temperoID = PlayerClass.Global_CaptainId - 1000;
		
		tempStr = ChineseConfig.ChineseString_RoleName[temperoID-1];
		
		return tempStr;
	}

	#endregion

	/// <summary>
	/// 当界面消失时，需要重置里面的属性
	/// </summary>
	private void _resetPromptionStation()
	{
		//清除星星
		this.StarsController.SetStarStation(0);

		// Stars are cleared to 0, which also snaps the row's x to 0, and all three panels are
		// hidden. The share panel, MaxIndex and the icon objects stay as they are until the next
		// Set call overwrites them.
		if(this.LevelInfoPanel.gameObject.activeSelf)
		{
			this.LevelInfoPanel.gameObject.SetActive(false);
		}
		
		if(this.EqupInfoPanle.gameObject.activeSelf)
		{
			this.EqupInfoPanle.gameObject.SetActive(false);
		}
		
		if(this.RoleInfoPanel.gameObject.activeSelf)
		{
			this.RoleInfoPanel.gameObject.SetActive(false);
		}
	}


	private void _activeSettleMentBoxShow()
	{
		//激活宝箱显示
		SettlementController.SettlementControllerInstant.BoxSetShow = true;
	}
	
	private void _activeMaterialPromptionShow()
	{
		//物品展示画面
		UIClass.MaterialSettleMentPromptionShow = true;
	}
	
	private void _activeChestPromptionShow()
	{
		//宝箱显示
		UIClass.ChestSettleMentPromptionShow = true;
	}


	//生成需要分享的内容
	private string _getCurrentMemberCareen(string id)
	{
		// Role ids "1001" to "1008" map to name indices 0–7, so "1004" reads index 3. Any other id
		// returns an empty string.
		string temp = string.Empty;
		
		switch(id)
		{
			case "1001":
                temp = ChineseConfig.ChineseString_RoleName[0];
                break;

			case "1002":
                temp = ChineseConfig.ChineseString_RoleName[1];
                break;

			case "1003":
                temp = ChineseConfig.ChineseString_RoleName[2];
                break;

			case "1004":
                temp = ChineseConfig.ChineseString_RoleName[3];
                break;

			case "1005":
                temp = ChineseConfig.ChineseString_RoleName[4];
                break;

			case "1006":
                temp = ChineseConfig.ChineseString_RoleName[5];
                break;

			case "1007":
                temp = ChineseConfig.ChineseString_RoleName[6];
                break;

			case "1008":
                temp = ChineseConfig.ChineseString_RoleName[7];
                break;

			default:
				break;
		}
		
		return temp;
	}

}

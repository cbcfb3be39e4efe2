/*
 * Builds and pages a four-column grid of equipment, treasure-item and bonus tiles, both in the bag
 * (when UIBagController.instant exists) and in the smithy's recharge, engulf and evolution
 * stations. resetAllWeaponList filters and orders the global player lists into allWeaponList and
 * allEquipmentList, resetTotalPageSize turns the active tab into totalPage, and
 * _generateEnhanceEquipList spawns one tile for each entry of the current 20-slot page. The paging
 * and tab methods share currentPage, totalPage and equpmentListType, and they wait while
 * bagItemAmountToCreate is non-zero. Half a second after each rebuild the station statuses are
 * applied, and GetCurrentBestEngulfMaterialList greedily fills the engulf panel's selections.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Start stores each instance in the static UISmithyEquipmentControllerInstant, so that field
/// refers to whichever instance started last; all other state is per instance.
/// </summary>
public class UISmithyEquipmentController : MonoBehaviour
{
    /// <summary>
    /// Its child named Background holds the arrow sprite: tongyong018 is set when page 1 is reached
    /// and tongyong010 when a later page is reached.
    /// </summary>
    public GameObject LeftButton;                   //向左按钮                      声明目的:处理按钮按钮效果
    /// <summary>
    /// Uses the same Background child as LeftButton: tongyong018 on the last page or an empty tab,
    /// and tongyong010 whenever more pages follow.
    /// </summary>
    public GameObject RightButton;                  //向右按钮                      声明目的:处理按钮按钮效果
    /// <summary>
    /// Shows "currentPage/totalPage" and is written only by _updateCurrentPageNum.
    /// </summary>
    public UILabel CurrentPageNum;                  //当前页数                      声明目的:处理按钮按钮效果
    /// <summary>
    /// Parent of every spawned tile. Tiles are placed by local position under it, and
    /// resetLeftTypeButtonSprite moves it back to the origin on a tab switch.
    /// </summary>
    public GameObject UIGrid;                       //UIGrid坐标体
    /// <summary>
    /// UIEventListener of each tile on the current page, in spawn order. It is cleared at the start
    /// of every rebuild, and in the bag initPackagePanelEquipmentClick is called right after each
    /// rebuild.
    /// </summary>
    public List<UIEventListener> equipmentIconListens;       //目前的装备列表

    public static UISmithyEquipmentController UISmithyEquipmentControllerInstant = null;           //当前 UISmithyEquipmentController 实体
    /// <summary>
    /// Five tab sprites in the order all, weapon, ring, cloth, other; the Show* methods index them
    /// by equpmentListType minus one.
    /// </summary>
    public UISprite[] LeftTypeButtonsSprite;             //左边按钮-图表

    /// <summary>
    /// Click target on the lock panel. Its parent GameObject is the panel that the paging and
    /// bag-purchase methods show, hide, fade and restore.
    /// </summary>
    public UIEventListener lockPanelClick;               //解锁面板

    /// <summary>
    /// Read only in Start. When it is true, the grid origin and spacing switch to the smithy layout
    /// before any tile is placed.
    /// </summary>
    public bool UISmithy = false;                     //在铁匠铺中

    /// <summary>
    /// One-based. It is reset to 1 on each tab switch and moved one step at a time by the arrow
    /// buttons.
    /// </summary>
    private int currentPage = 1;                        //当前页数                      声明目的：页数
    /// <summary>
    /// Recomputed by resetTotalPageSize. It can be 0 for an empty tab until _updateCurrentPageNum
    /// raises it to 1, and buyBagChangeTotalPage adds one page directly.
    /// </summary>
    private int totalPage = 1;                          //总共页数                      声明目的：页数
    /// <summary>
    /// Cleared while a tab switch runs and set again at the end of _generateEnhanceEquipList; a
    /// Show* call made while it is false does nothing.
    /// </summary>
    private bool exchangeCurrentType = true;            //当前菜单栏动态锁

    /// <summary>
    /// Page size. With four columns it gives five rows per page.
    /// </summary>
    private int wholePageNum = 20;                      //整页装备数 
    /// <summary>
    /// Next grid index to hand out. _clearCurrentEquipmentList resets it and each queued tile takes
    /// one, so equipment, items and bonuses on one page share a single running sequence of cells.
    /// </summary>
    private int equipAmount;
    /// <summary>
    /// Raised and lowered around the tile coroutines; the arrow and tab methods act only when it is
    /// 0.
    /// </summary>
    private int bagItemAmountToCreate;
    private int chargedType = 1;                        //1:ALL 2:Ring 3:Cloth 4:Other

    /// <summary>
    /// Local X of grid column 0; column c sits at xGapStartAt + xGap * c. Example: index 5 is
    /// column 1, so x = -165 + 82 = -83.
    /// </summary>
    private float xGapStartAt = -165;                   //X轴开始点
    /// <summary>
    /// Local Y of grid row 0; row r sits at yGapStartAt - yGap * r. Example: index 5 is row 1, so y
    /// = 209 - 87 = 122.
    /// </summary>
    private float yGapStartAt = 209;                    //Y轴开始点
    private float xGap = 82;                            //间隔
    private float yGap = 87;                            //间隔
    private float pageGap = 435;                        //切换页面间隔

    /// <summary>
    /// Tile components currently in the grid, including bonus tiles. The status setters and the
    /// Find* lookups walk this list.
    /// </summary>
    private List<UISmithyEquip> currentSmithyEquipList = new List<UISmithyEquip>();         //列表
    /// <summary>
    /// Active tab: 1 all, 2 weapon, 3 ring, 4 cloth, 5 other, as set by the Show* methods. It
    /// starts at 10 so that the first ShowAllEquip from Start passes its != 1 guard.
    /// </summary>
    private int equpmentListType = 10;                                                      //用来确定显示装备的类别

    /// <summary>
    /// Weapons picked by resetAllWeaponList. They feed the weapon tab, the weapon page count and
    /// the weapon candidates for auto-select.
    /// </summary>
    private List<StructPlayerEquipmentList> allWeaponList = new List<StructPlayerEquipmentList>();
    /// <summary>
    /// In the bag this holds unused weapons, rings and cloth; in the smithy it holds every
    /// equipment entry in a station-dependent order. It feeds tab 1 and, outside the bag, tabs 3
    /// and 4.
    /// </summary>
    private List<StructPlayerEquipmentList> allEquipmentList = new List<StructPlayerEquipmentList>();

    /// <summary>
    /// Equipment candidates for auto-select. Each entry is removed as it is picked, so it can be
    /// chosen only once.
    /// </summary>
    private List<UISmithyEquip> currentActionSmithyEquipList = new List<UISmithyEquip>();
    /// <summary>
    /// Treasure-item candidates for auto-select, consumed the same way as the equipment candidates.
    /// </summary>
    private List<UISmithyEquip> currentActionSmithyItemList = new List<UISmithyEquip>();
    /// <summary>
    /// The order matters here. Spacing must be set before any tile is placed, and the lists must be
    /// built before ShowAllEquip sizes and slices them; lockPanelClick must be assigned for the
    /// last line.
    /// </summary>
    void Start()
    {
        if (UISmithy)
        {
            // Smithy layout: index 5 lands at x = -116 + 77 = -39 and y = 153 - 77 = 76.
            xGapStartAt = -116f; xGap = 77;
            yGapStartAt = 153f; yGap = 77;
         }
        UISmithyEquipmentControllerInstant = this;
        // Outside the bag this reads UISmithyController.UISmithyControllerInstant, which must
        // already exist when Start runs.
        resetAllWeaponList();

        // Passes its guard because equpmentListType is still 10 and bagItemAmountToCreate is 0.
        ShowAllEquip();
        lockPanelClick.onClick = new UIEventListener.VoidDelegate(packageLockPanelClickDelegate);
    }

    #region 变量切换
    /// <summary>
    /// Moves one page back and rebuilds the grid. It does nothing on page 1 or while
    /// bagItemAmountToCreate is non-zero.
    /// </summary>
    private void ButtonLeftClick()                  //向左按钮                      声明目的:处理按钮按钮效果
    {
        if (currentPage > 1 && bagItemAmountToCreate == 0)
        {
            // Leaving page 2 lands on page 1, so the left arrow gets the page-1 sprite.
            if (currentPage == 2)
                LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
            // Any step back leaves at least one page to the right.
            RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
            --currentPage;
            _generateEnhanceEquipList(equpmentListType);
            _updateCurrentPageNum();
            // Only the last page can show the lock panel, so it is hidden after stepping back.
            NGUITools.SetActive(lockPanelClick.transform.parent.gameObject, false);
        }
    }

    /// <summary>
    /// Moves one page forward and rebuilds the grid. It does nothing on the last page or while
    /// tiles are pending.
    /// </summary>
    private void ButtonRightClick()                 //向右按钮                      声明目的:处理按钮按钮效果
    {
        if (currentPage < totalPage && bagItemAmountToCreate == 0)
        {
            // This step reaches the last page. In the bag's all tab that page is the extra page
            // resetTotalPageSize adds, so the lock panel is shown over it.
            if (currentPage == totalPage - 1)
            {
                if (UIBagController.instant != null && equpmentListType == 1)
                {
                    NGUITools.SetActive(lockPanelClick.transform.parent.gameObject, true);
                }
                RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
            }
            LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
            ++currentPage;
            _generateEnhanceEquipList(equpmentListType);
            _updateCurrentPageNum();
        }
    }

    /// <summary>
    /// Outside the bag a click on the lock panel does nothing. Inside the bag it hands over to
    /// UIBagController.instant.BuyBagFunction.
    /// </summary>
    private void packageLockPanelClickDelegate(GameObject go)
    {
        if (UIBagController.instant != null)
        {
            Debug.Log("show confirm alert and buy bag space");
            UIBagController.instant.BuyBagFunction();
        }
    }

    /// <summary>
    /// Gives using status to the first tile whose SpecialID matches. Later duplicates are left
    /// alone, and a missing id changes nothing.
    /// </summary>
    public void FindCurrentSelectEquipment(int speicalID)
    {
        foreach (UISmithyEquip o in currentSmithyEquipList)
        {
            if (o.SpecialID == speicalID)
            {
                o.SetUsingStatus();
                break;
            }
        }
    }

    /// <summary>
    /// Same as FindCurrentSelectEquipment but matched on EquipID, which on item tiles is the item
    /// id.
    /// </summary>
    public void FindCurrentSelectItem(int ID)
    {
        foreach (UISmithyEquip o in currentSmithyEquipList)
        {
            if (o.EquipID == ID)
            {
                o.SetUsingStatus();
                break;
            }
        }
    }

    /// <summary>
    /// Returns the first tile with this SpecialID to normal status.
    /// </summary>
    public void FindLastSelectEquipment(int specialID)
    {
        foreach (UISmithyEquip o in currentSmithyEquipList)
        {
            if (o.SpecialID == specialID)
            {
                o.SetNormalStatus();
                break;
            }
        }
    }

    /// <summary>
    /// Recharge-station pass. Items (SmithyType 4) get EngulfEquipStation 1 and useless status, and
    /// equipment is graded by its experience.
    /// </summary>
    public void SetCurrentEquipmentListChargeStation()
    {
        foreach (UISmithyEquip o in currentSmithyEquipList)
        {
            if (o.SmithyType == 4) {
                setCurrentItemChargeStation(o);
            }
            else
            {
                setCurrentEquimentChargeStation(o);
            }
        }
    }

    private void setCurrentItemChargeStation(UISmithyEquip currEquip)
    {
        currEquip.EngulfEquipStation = 1;
        currEquip.SetUselessStatus();
    }

    /// <summary>
    /// Compares the instance's current ExpValue with the exp stored in Global_EquipmentAddition
    /// under the key "EquipID_EquipLevel", for example "1203_2". Equal values give 0 with useless
    /// status; anything else gives 2 with normal status. The table must hold that key, and its exp
    /// must parse as an int.
    /// </summary>
    private void setCurrentEquimentChargeStation(UISmithyEquip currEquip)
    {
        ObtainedEquiptmentStruct obtainedEquip = EquipmentClass.GetCurrentObtainedEquiptEnhanceDetail(currEquip.SpecialID);
        int currentEquipLead = obtainedEquip.ExpValue;
        StructEquipmentLevelAdded structEquipLevelAdded = (StructEquipmentLevelAdded)SysConfigClass.Global_EquipmentAddition[currEquip.EquipID.ToString()+"_"+currEquip.EquipLevel.ToString()];
        int exp = int.Parse(structEquipLevelAdded.exp);
        if(currentEquipLead == exp)
        {
            currEquip.EngulfEquipStation = 0;
            currEquip.SetUselessStatus();
        }else{
            currEquip.EngulfEquipStation = 2;
            currEquip.SetNormalStatus();
        }
       
    }

    /// <summary>
    /// Engulf-station pass for when no target has been graded yet. Items get 0 with useless status,
    /// and equipment goes through the exp test.
    /// </summary>
    public void SetCurrentEquipmentListEngulfStation()
    {
        foreach (UISmithyEquip o in currentSmithyEquipList)
        {
            if (o.SmithyType == 4)
            {
                setCurrentItemEngulfStation(o);
            }
            else
            {
                setCurrentEquimentEngulfStation(o);
            }
        }
    }

    private void setCurrentItemEngulfStation(UISmithyEquip currEquip)
    {
        currEquip.EngulfEquipStation = 0;
        currEquip.SetUselessStatus();
    }

    /// <summary>
    /// Same exp comparison as the recharge pass, except that an equal exp gives 3 instead of 0.
    /// </summary>
    private void setCurrentEquimentEngulfStation(UISmithyEquip currEquip)
    {
        ObtainedEquiptmentStruct obtainedEquip = EquipmentClass.GetCurrentObtainedEquiptEnhanceDetail(currEquip.SpecialID);
        int currentEquipLead = obtainedEquip.ExpValue;
        StructEquipmentLevelAdded structEquipLevelAdded = (StructEquipmentLevelAdded)SysConfigClass.Global_EquipmentAddition[currEquip.EquipID.ToString() + "_" + currEquip.EquipLevel.ToString()];
        int exp = int.Parse(structEquipLevelAdded.exp);
        if (currentEquipLead == exp)
        {
            currEquip.EngulfEquipStation = 3;
            currEquip.SetUselessStatus();
        }
        else
        {
            currEquip.EngulfEquipStation = 2;
            currEquip.SetNormalStatus();
        }

    }

    /// <summary>
    /// Grades every tile against the chosen engulf target. Items whose type is 0 or equals the
    /// target's equipment type stay usable (2), the target tile itself gets 1 with using status,
    /// and other equipment is usable only when its equipment type matches. CurrentEngulfEquip must
    /// be non-null.
    /// </summary>
    public void SetCurrentEquipmentListEngulfMaterialStation()
    {
        foreach (UISmithyEquip o in currentSmithyEquipList)
        {
            int currEquipType = UIGlobalEquipmentController.GetCurrentEquipmentType(UISmithyEngulfController.UISmithyEngulfControllerInstant.CurrentEngulfEquip.EquipID);
            if (o.SmithyType == 4)
            {
                int currItemType = UIGlobalEquipmentController.GetCurrentItemType(o.EquipID);
                if (currItemType != currEquipType && currItemType != 0)
                {
                    o.EngulfMaterialStation = 0;
                    o.SetUselessStatus();
                }
                else
                {
                    o.EngulfMaterialStation = 2;
                    o.SetNormalStatus();
                }
            }
            else
            {
                if (o.SpecialID == UISmithyEngulfController.UISmithyEngulfControllerInstant.CurrentEngulfEquip.SpecialID)
                {
                    o.EngulfMaterialStation = 1;
                    o.SetUsingStatus();
                }
                else
                {      
                    int findCurrEquipType = UIGlobalEquipmentController.GetCurrentEquipmentType(o.EquipID);
                    if (findCurrEquipType != currEquipType)
                    {
                        o.EngulfMaterialStation = 0;
                        o.SetUselessStatus();
                    }
                    else
                    {
                        o.EngulfMaterialStation = 2;
                        o.SetNormalStatus();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Evolution-station pass. Items get 1 with useless status, and the equipment test is reversed:
    /// only equipment whose exp equals its level's table exp is usable (2), and the rest get 0.
    /// </summary>
    public void SetCurrentEquipmentListEvolutionStation()
    {
        foreach (UISmithyEquip o in currentSmithyEquipList)
        {
            if (o.SmithyType == 4)
            {
                setCurrentItemEvolutionStation(o);
            }
            else
            {
                setCurrentEquimentEvolutionStation(o);
            }
        }
    }

    private void setCurrentItemEvolutionStation(UISmithyEquip currEquip)
    {
        currEquip.EngulfEquipStation = 1;
        currEquip.SetUselessStatus();
    }

    private void setCurrentEquimentEvolutionStation(UISmithyEquip currEquip)
    {
        ObtainedEquiptmentStruct obtainedEquip = EquipmentClass.GetCurrentObtainedEquiptEnhanceDetail(currEquip.SpecialID);
        int currentEquipLead = obtainedEquip.ExpValue;
        StructEquipmentLevelAdded structEquipLevelAdded = (StructEquipmentLevelAdded)SysConfigClass.Global_EquipmentAddition[currEquip.EquipID.ToString() + "_" + currEquip.EquipLevel.ToString()];
        int exp = int.Parse(structEquipLevelAdded.exp);
        if (currentEquipLead == exp)
        {
            currEquip.EngulfEquipStation = 2;
            currEquip.SetNormalStatus();
        }
        else
        {
            currEquip.EngulfEquipStation = 0;
            currEquip.SetUselessStatus();
        }
    }

    /// <summary>
    /// Switches to tab 1. resetTotalPageSize comes first because resetLeftTypeButtonSprite reads
    /// totalPage for the right arrow. The reset comes before generation because it sets currentPage
    /// back to 1. The highlight sprite is set last because the reset overwrote all five sprites.
    /// </summary>
    public void ShowAllEquip()                      //菜单列表-所有装备             声明目的:交换显示物品菜单
    {
        if (exchangeCurrentType && equpmentListType != 1 && bagItemAmountToCreate == 0)
        {
            equpmentListType = 1;
            resetTotalPageSize();
            exchangeCurrentType = false;
            resetLeftTypeButtonSprite();
            _generateEnhanceEquipList(equpmentListType);
            LeftTypeButtonsSprite[0].spriteName = "beibao037";
        }
    }

    /// <summary>
    /// Same sequence as ShowAllEquip for tab 2. Repeat clicks, pending tiles and an unfinished
    /// switch are all ignored.
    /// </summary>
    public void ShowWeaponSets()                    //菜单列表-武器精华             声明目的:交换显示物品菜单
    {
        if (exchangeCurrentType && equpmentListType != 2 && bagItemAmountToCreate == 0)
        {
            equpmentListType = 2;
            resetTotalPageSize();
            exchangeCurrentType = false;
            resetLeftTypeButtonSprite();
            _generateEnhanceEquipList(equpmentListType);
            LeftTypeButtonsSprite[1].spriteName = "beibao030";
        }
    }

    /// <summary>
    /// Same sequence for tab 3 (rings).
    /// </summary>
    public void ShowRingSets()                      //菜单列表-饰品精华             声明目的:交换显示物品菜单
    {
        if (exchangeCurrentType && equpmentListType != 3 && bagItemAmountToCreate == 0)
        {
            equpmentListType = 3;
            resetTotalPageSize();
            exchangeCurrentType = false;
            resetLeftTypeButtonSprite();
            _generateEnhanceEquipList(equpmentListType);
            LeftTypeButtonsSprite[2].spriteName = "beibao039";
        }
    }

    /// <summary>
    /// Same sequence for tab 4 (cloth).
    /// </summary>
    public void ShowClothSets()                     //菜单列表-服装精华             声明目的:交换显示物品菜单
    {
        if (exchangeCurrentType && equpmentListType != 4 && bagItemAmountToCreate == 0)
        {
            equpmentListType = 4;
            resetTotalPageSize();
            exchangeCurrentType = false;
            resetLeftTypeButtonSprite();
            _generateEnhanceEquipList(equpmentListType);
            LeftTypeButtonsSprite[3].spriteName = "beibao038";
        }
    }

    /// <summary>
    /// Same sequence for tab 5 (items, plus bonuses in the bag).
    /// </summary>
    public void ShowOtherSets()                     //菜单列表-其他精华             声明目的:交换显示物品菜单
    {
        if (exchangeCurrentType && equpmentListType != 5 && bagItemAmountToCreate == 0)
        {
            equpmentListType = 5;
            resetTotalPageSize();
            exchangeCurrentType = false;
            resetLeftTypeButtonSprite();
            _generateEnhanceEquipList(equpmentListType);
            LeftTypeButtonsSprite[4].spriteName = "beibao040";
        }
    }

    /// <summary>
    /// Sets totalPage by ceiling division by 20. For example, 41 entries give ceil(2.05) = 3 pages,
    /// and 0 entries give 0 pages. The bag branch counts only unused rings and cloth, while the
    /// smithy branch counts whole lists.
    /// </summary>
    private void resetTotalPageSize()
    {
        if (UIBagController.instant != null)
        {
            if (equpmentListType == 1)
            {
                // In the bag, tab 1 is sized by capacity rather than content, plus one extra page.
                // For example, a capacity of 60 gives 3 + 1 = 4 pages, and the extra last page is
                // where the lock panel appears.
                totalPage = Mathf.CeilToInt((PlayerClass.Global_Config_User_Default_Bag_Space  + PlayerClass.Global_Bag_Append)/ (float)wholePageNum)+1;
            }
            else if (equpmentListType == 2)
            {
                // Reads allWeaponList, so resetAllWeaponList must have run first.
                totalPage = Mathf.CeilToInt(allWeaponList.Count / (float)wholePageNum);
            }
            else if (equpmentListType == 3)
            {
                int len = 0;
                foreach (StructPlayerEquipmentList equi in PlayerClass.Global_RingList)//检测这个装备是 否 使用状态
                {
                    if (equi.used_status == "0")
                    {
                        len++;
                    }
                }
                // Counts the same unused rings that the bag branch of _generateEnhanceEquipList
                // shows on tab 3.
                totalPage = Mathf.CeilToInt(len / (float)wholePageNum);
            }
            else if (equpmentListType == 4)
            {
                int len = 0;
                foreach (StructPlayerEquipmentList equi in PlayerClass.Global_ClothList)//检测这个装备是 否 使用状态
                {
                    if (equi.used_status == "0")
                    {
                        len++;
                    }
                }
                totalPage = Mathf.CeilToInt(len / (float)wholePageNum);
            }
            else if (equpmentListType == 5)
            {
                // Items and bonuses share tab 5 here, matching how _generateEnhanceEquipList
                // appends bonuses after the items.
                totalPage = Mathf.CeilToInt((PlayerClass.Global_ItemList.Count + PlayerClass.Global_BonusList.Count) / (float)wholePageNum);
            }
        }
        else
        {
            if (equpmentListType == 1)
            {
                // Smithy tab 1 adds the equipment list to all eleven treasure lists, which are the
                // lists the item part of _generateEnhanceEquipList appends after the equipment.
                int size = PlayerClass.Global_EquipmentList.Count + PlayerClass.Global_EnhanceTeasure.Count + PlayerClass.Global_ClothEnhanceTreasure.Count + PlayerClass.Global_RingEnhanceTreasure.Count + PlayerClass.Global_SwordEnhanceTreasure.Count + PlayerClass.Global_LongBowEnhanceTreasure.Count + PlayerClass.Global_PikeEnhanceTreasure.Count + PlayerClass.Global_StaffEnhanceTreasure.Count + PlayerClass.Global_TachEnhanceTreasure.Count + PlayerClass.Global_SpearEnhanceTreasure.Count + PlayerClass.Global_GlovesEnhanceTreasure.Count + PlayerClass.Global_SickleEnhanceTreasure.Count;
                totalPage = Mathf.CeilToInt(size / (float)wholePageNum);
            }
            else if (equpmentListType == 2)
            {
                totalPage = Mathf.CeilToInt(allWeaponList.Count / (float)wholePageNum);
            }
            else if (equpmentListType == 3)
            {
                totalPage = Mathf.CeilToInt(PlayerClass.Global_RingList.Count / (float)wholePageNum);
            }
            else if (equpmentListType == 4)
            {
                totalPage = Mathf.CeilToInt(PlayerClass.Global_ClothList.Count / (float)wholePageNum);
            }
            else if (equpmentListType == 5)
            {
                // The same eleven treasure lists without the equipment.
                int size = PlayerClass.Global_EnhanceTeasure.Count + PlayerClass.Global_ClothEnhanceTreasure.Count + PlayerClass.Global_RingEnhanceTreasure.Count + PlayerClass.Global_SwordEnhanceTreasure.Count + PlayerClass.Global_LongBowEnhanceTreasure.Count + PlayerClass.Global_PikeEnhanceTreasure.Count + PlayerClass.Global_StaffEnhanceTreasure.Count + PlayerClass.Global_TachEnhanceTreasure.Count + PlayerClass.Global_SpearEnhanceTreasure.Count + PlayerClass.Global_GlovesEnhanceTreasure.Count + PlayerClass.Global_SickleEnhanceTreasure.Count;
                totalPage = Mathf.CeilToInt(size / (float)wholePageNum);
            }
        }

    }
                                                    

    /// <summary>
    /// Besides restoring the five tab sprites, this returns paging to page 1: the grid goes back to
    /// the origin, the lock panel is hidden and the left arrow gets its page-1 sprite. For
    /// totalPage 0 the right arrow first gets tongyong010; _updateCurrentPageNum then raises
    /// totalPage to 1 and switches the arrow to tongyong018.
    /// </summary>
    private void resetLeftTypeButtonSprite()        //重置所有左边菜单栏背景         声明目的:菜单栏颜色
    {
        currentPage = 1;
        UIGrid.transform.localPosition = Vector3.zero;
        NGUITools.SetActive(lockPanelClick.transform.parent.gameObject, false);
        LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
        RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = totalPage == 1 ? "tongyong018" : "tongyong010";
        _updateCurrentPageNum();
        LeftTypeButtonsSprite[0].spriteName = "beibao026";
        LeftTypeButtonsSprite[1].spriteName = "beibao019";
        LeftTypeButtonsSprite[2].spriteName = "beibao028";
        LeftTypeButtonsSprite[3].spriteName = "beibao027";
        LeftTypeButtonsSprite[4].spriteName = "beibao029";
    }

    /// <summary>
    /// Refreshes the grid after the underlying lists change. A curPage of 1 jumps back to page 1
    /// and resets the arrows, while the default 0, or any other value, keeps the current page.
    /// Lists, page count, tiles and label are rebuilt in that order, because each step reads the
    /// result of the one before.
    /// </summary>
    public void UpdateCurrentEquipmentList(int curPage = 0)         //刷新当前装备列表                声明目的:刷新列表
    {
        if (curPage == 1)                     //当升级装备与 宝石时候刷新列表时候调用 如果是一键 默认就第一页
        {
            LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
            if (totalPage > 1)
            {
                RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
            }
            currentPage = curPage;
        }
        resetAllWeaponList();       //更新物品个数
        resetTotalPageSize();       //更新总页数大小
        _generateEnhanceEquipList(equpmentListType);
        _updateCurrentPageNum();
    }
    #endregion

    /// <summary>
    /// Auto-select for the engulf panel. It rebuilds both candidate pools from scratch and then
    /// fills SelectedEngulfMaterial and SelectedEngulfItem.
    /// </summary>
    public void GetCurrentBestEngulfMaterialList()
    {
        currentActionSmithyEquipList.Clear();
        currentActionSmithyItemList.Clear();
        _getCurrentActionSmithyEquipList();
        MakeBestSelect();
    }

    /// <summary>
    /// The points needed are the target's next-level exp minus its current exp. Items get one
    /// attempt first, then equipment is picked one at a time while points remain. Example: with no
    /// items, a need of 100 and equipment worth 30 and 40, nothing matches exactly or exceeds 100,
    /// so the last one (40) is taken, leaving 60; then 30 is taken, leaving 30.
    /// </summary>
    private void MakeBestSelect(){
        UISmithyEngulfController.UISmithyEngulfControllerInstant.SelectedEngulfMaterial.Clear();
        UISmithyEngulfController.UISmithyEngulfControllerInstant.SelectedEngulfItem.Clear();
        // A need of zero or less selects nothing, though both selections have already been cleared
        // above.
        int needPT = UISmithyEngulfController.UISmithyEngulfControllerInstant.CurrentEngulfNextExp - UISmithyEngulfController.UISmithyEngulfControllerInstant.CurrentEngulfEquipCurrentExp;
        if (currentActionSmithyItemList.Count > 0 && needPT > 0)
        {
            needPT = _getRelativeCoordinateItem(needPT);
        }
        SysFunctionClass.NORNETRO("?????????currentActionSmithyItemList.Coun : "+currentActionSmithyItemList.Count);
        // Limits the equipment passes to 6 minus the number of item candidates still unpicked;
        // when 6 or more remain, no equipment is chosen.
        if (currentActionSmithyItemList.Count<6) {
            for (int i = 0; i < 6 - currentActionSmithyItemList.Count; i++)
            {
                if (currentActionSmithyEquipList.Count > 0 && needPT > 0)
                {
                    needPT = _getRelativeCoordinateEquipment(needPT);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds both lists from the global player lists. The bag branch keeps only unused entries
    /// (used_status "0"). The smithy branch keeps every entry and groups it by three filters; for
    /// non-negative used_status these don't overlap, so each entry is added once.
    /// </summary>
    private void resetAllWeaponList(){
        allWeaponList.Clear();
        allEquipmentList.Clear();
        if (UIBagController.instant != null) {
            // Role 1 takes every weapon, roles 1001 to 1008 each take one weapon list, and any
            // other role id adds no weapons.
            if (UIBagController.instant.curRoleId == 1)
            {
                Debug.Log(PlayerClass.Global_allWeaponList.Count);
                foreach (StructPlayerEquipmentList equip in PlayerClass.Global_allWeaponList)
                {
                    if (equip.used_status == "0")
                    {
                        allWeaponList.Add(equip);
                    }
                }
            }
            else
            {
                if (UIBagController.instant.curRoleId == 1001)
                {
                    foreach (StructPlayerEquipmentList equip in PlayerClass.Global_SwordList)
                    {
                        if (equip.used_status == "0")
                        {
                            allWeaponList.Add(equip);
                        }
                    }
                }
                if (UIBagController.instant.curRoleId == 1002)
                {
                    foreach (StructPlayerEquipmentList equip in PlayerClass.Global_LongBowList)
                    {
                        if (equip.used_status == "0")
                        {
                            allWeaponList.Add(equip);
                        }
                    }
                }
                if (UIBagController.instant.curRoleId == 1003)
                {
                    foreach (StructPlayerEquipmentList equip in PlayerClass.Global_PikeList)
                    {
                        if (equip.used_status == "0")
                        {
                            allWeaponList.Add(equip);
                        }
                    }
                }
                if (UIBagController.instant.curRoleId == 1004)
                {
                    foreach (StructPlayerEquipmentList equip in PlayerClass.Global_StaffList)
                    {
                        if (equip.used_status == "0")
                        {
                            allWeaponList.Add(equip);
                        }
                    }
                }
                if (UIBagController.instant.curRoleId == 1005)
                {
                    foreach (StructPlayerEquipmentList equip in PlayerClass.Global_TachiList)
                    {
                        if (equip.used_status == "0")
                        {
                            allWeaponList.Add(equip);
                        }
                    }
                }
                if (UIBagController.instant.curRoleId == 1006)
                {
                    foreach (StructPlayerEquipmentList equip in PlayerClass.Global_SpearList)
                    {
                        if (equip.used_status == "0")
                        {
                            allWeaponList.Add(equip);
                        }
                    }
                }
                if (UIBagController.instant.curRoleId == 1007)
                {
                    foreach (StructPlayerEquipmentList equip in PlayerClass.Global_GlovesList)
                    {
                        if (equip.used_status == "0")
                        {
                            allWeaponList.Add(equip);
                        }
                    }
                }
                if (UIBagController.instant.curRoleId == 1008)
                {
                    foreach (StructPlayerEquipmentList equip in PlayerClass.Global_SickleList)
                    {
                        if (equip.used_status == "0")
                        {
                            allWeaponList.Add(equip);
                        }
                    }
                }
            }
            // Bag tab 1 order: weapons first, then unused rings, then unused cloth.
            allEquipmentList.AddRange(allWeaponList);
            foreach (StructPlayerEquipmentList equip in PlayerClass.Global_RingList)
            {
                if (equip.used_status == "0")
                {
                    allEquipmentList.Add(equip);
                }
            }
            foreach (StructPlayerEquipmentList equip in PlayerClass.Global_ClothList)
            {
                if (equip.used_status == "0")
                {
                    allEquipmentList.Add(equip);
                }
            }
        }
        else if (UISmithyController.UISmithyControllerInstant.CurrentSmithyStation <= 1)
        {
            // Stations 0 and 1 list equipped entries not yet at their level's table exp first,
            // then unequipped ones not at it, then every entry that is at it. Each entry needs a
            // row under "equipment_id_equipment_level" in Global_EquipmentAddition, and its exp
            // strings must parse as ints.
            foreach(StructPlayerEquipmentList equip in PlayerClass.Global_EquipmentList)
            {
                StructEquipmentLevelAdded structEquipLevelAdded = (StructEquipmentLevelAdded)SysConfigClass.Global_EquipmentAddition[equip.equipment_id+"_"+equip.equipment_level];
                if(int.Parse(equip.used_status) >= 1 && int.Parse(equip.current_equipment_exp)!=int.Parse(structEquipLevelAdded.exp)){
                    allEquipmentList.Add(equip);
                }
            }

            foreach(StructPlayerEquipmentList equip in PlayerClass.Global_EquipmentList)
            {
                StructEquipmentLevelAdded structEquipLevelAdded = (StructEquipmentLevelAdded)SysConfigClass.Global_EquipmentAddition[equip.equipment_id + "_" + equip.equipment_level];
                if(int.Parse(equip.used_status) == 0 && int.Parse(equip.current_equipment_exp)!=int.Parse(structEquipLevelAdded.exp)){
                    allEquipmentList.Add(equip);
                }
            }

            foreach(StructPlayerEquipmentList equip in PlayerClass.Global_EquipmentList)
            {
                StructEquipmentLevelAdded structEquipLevelAdded = (StructEquipmentLevelAdded)SysConfigClass.Global_EquipmentAddition[equip.equipment_id + "_" + equip.equipment_level];
                if(int.Parse(equip.current_equipment_exp) == int.Parse(structEquipLevelAdded.exp)){
                    allEquipmentList.Add(equip);
                }
            }


            // The weapon list uses the same three-group order, drawn from Global_allWeaponList.
            foreach(StructPlayerEquipmentList equip in PlayerClass.Global_allWeaponList)
            {
                StructEquipmentLevelAdded structEquipLevelAdded = (StructEquipmentLevelAdded)SysConfigClass.Global_EquipmentAddition[equip.equipment_id + "_" + equip.equipment_level];
                if (int.Parse(equip.used_status) >= 1 && int.Parse(equip.current_equipment_exp) != int.Parse(structEquipLevelAdded.exp))
                {
                    allWeaponList.Add(equip);
                }
            }

            foreach (StructPlayerEquipmentList equip in PlayerClass.Global_allWeaponList)
            {
                StructEquipmentLevelAdded structEquipLevelAdded = (StructEquipmentLevelAdded)SysConfigClass.Global_EquipmentAddition[equip.equipment_id + "_" + equip.equipment_level];
                if (int.Parse(equip.used_status) == 0 && int.Parse(equip.current_equipment_exp) != int.Parse(structEquipLevelAdded.exp))
                {
                    allWeaponList.Add(equip);
                }
            }

            foreach (StructPlayerEquipmentList equip in PlayerClass.Global_allWeaponList)
            {
                StructEquipmentLevelAdded structEquipLevelAdded = (StructEquipmentLevelAdded)SysConfigClass.Global_EquipmentAddition[equip.equipment_id + "_" + equip.equipment_level];
                if (int.Parse(equip.current_equipment_exp) == int.Parse(structEquipLevelAdded.exp))
                {
                    allWeaponList.Add(equip);
                }
            }
        }
        else{
            // Stations above 1 reverse the grouping: entries at their level's table exp come first
            // (equipped, then unequipped), followed by all the rest.
            foreach(StructPlayerEquipmentList equip in PlayerClass.Global_EquipmentList)
            {
                StructEquipmentLevelAdded structEquipLevelAdded = (StructEquipmentLevelAdded)SysConfigClass.Global_EquipmentAddition[equip.equipment_id + "_" + equip.equipment_level];
                if(int.Parse(equip.used_status) >= 1 && int.Parse(equip.current_equipment_exp) == int.Parse(structEquipLevelAdded.exp)){
                    allEquipmentList.Add(equip);
                }
            }
            
            foreach(StructPlayerEquipmentList equip in PlayerClass.Global_EquipmentList)
            {
                StructEquipmentLevelAdded structEquipLevelAdded = (StructEquipmentLevelAdded)SysConfigClass.Global_EquipmentAddition[equip.equipment_id + "_" + equip.equipment_level];
                if(int.Parse(equip.used_status) == 0 && int.Parse(equip.current_equipment_exp) == int.Parse(structEquipLevelAdded.exp)){
                    allEquipmentList.Add(equip);
                }
            }

            foreach(StructPlayerEquipmentList equip in PlayerClass.Global_EquipmentList)
            {
                StructEquipmentLevelAdded structEquipLevelAdded = (StructEquipmentLevelAdded)SysConfigClass.Global_EquipmentAddition[equip.equipment_id + "_" + equip.equipment_level];
                if(int.Parse(equip.current_equipment_exp) != int.Parse(structEquipLevelAdded.exp)){
                    allEquipmentList.Add(equip);
                }
            }

            foreach(StructPlayerEquipmentList equip in PlayerClass.Global_allWeaponList)
            {
                StructEquipmentLevelAdded structEquipLevelAdded = (StructEquipmentLevelAdded)SysConfigClass.Global_EquipmentAddition[equip.equipment_id + "_" + equip.equipment_level];
                if(int.Parse(equip.used_status) >= 1 && int.Parse(equip.current_equipment_exp) ==int.Parse(structEquipLevelAdded.exp)){
                    allWeaponList.Add(equip);
                }
            }
            
            foreach(StructPlayerEquipmentList equip in PlayerClass.Global_allWeaponList)
            {
                StructEquipmentLevelAdded structEquipLevelAdded = (StructEquipmentLevelAdded)SysConfigClass.Global_EquipmentAddition[equip.equipment_id + "_" + equip.equipment_level];
                if(int.Parse(equip.used_status) == 0 && int.Parse(equip.current_equipment_exp) ==int.Parse(structEquipLevelAdded.exp)){
                    allWeaponList.Add(equip);
                }
            }

            foreach(StructPlayerEquipmentList equip in PlayerClass.Global_allWeaponList)
            {
                StructEquipmentLevelAdded structEquipLevelAdded = (StructEquipmentLevelAdded)SysConfigClass.Global_EquipmentAddition[equip.equipment_id + "_" + equip.equipment_level];
                if(int.Parse(equip.current_equipment_exp) != int.Parse(structEquipLevelAdded.exp)){
                    allWeaponList.Add(equip);
                }
            }
        }

    }

    /// <summary>
    /// Makes one equipment pick. An exact point match ends the need and returns 0; otherwise
    /// _getRelativeMinPTEquipment takes a larger candidate or the last one.
    /// </summary>
    private int _getRelativeCoordinateEquipment(int pt){
        if (!_getRightPTEquipment(pt))
        {
            pt = _getRelativeMinPTEquipment(pt);
        }else{
            pt = 0;
        }
        return pt;
    }

    /// <summary>
    /// Makes one item pick, using the same exact-then-larger-then-last order as the equipment pick.
    /// </summary>
    private int _getRelativeCoordinateItem(int pt)
    {
        if (!_getRightPTItem(pt))
        {
            pt = _getRelativeMinPTItem(pt);
        }
        else
        {
            pt = 0;
        }
        return pt;
    }

    /// <summary>
    /// Picks the first candidate whose pt equals the need exactly. RemoveAt is followed at once by
    /// the return, so the foreach never moves past the changed list.
    /// </summary>
    private bool _getRightPTEquipment(int pt){
        int index = 0;
        foreach (UISmithyEquip equip in currentActionSmithyEquipList)
        {
            int itemPT;
            StructEquipmentLevelAdded structItem = SysFunctionClass.GetEquipmentByIdAndLevel(equip.EquipID.ToString(), equip.EquipLevel.ToString());
            itemPT = int.Parse(structItem.pt);
            if (itemPT == pt)
            {
                UISmithyEngulfController.UISmithyEngulfControllerInstant.SelectedEngulfMaterial.Add(equip);
                currentActionSmithyEquipList.RemoveAt(index);
                return true;
            }
            index++;
        }
        return false;
    }

    /// <summary>
    /// Exact match on item_value2, which needs only one unit, so SelectedAmount is 1.
    /// </summary>
    private bool _getRightPTItem(int pt)
    {
        int index = 0;
        foreach (UISmithyEquip equip in currentActionSmithyItemList)
        {
            int itemPT;
            StructItemList structItem = SysFunctionClass.GetItemById(equip.EquipID.ToString());
            itemPT = int.Parse(structItem.item_value2);
            if (itemPT == pt)
            {
                equip.SelectedAmount = 1;
                UISmithyEngulfController.UISmithyEngulfControllerInstant.SelectedEngulfItem.Add(equip);
                currentActionSmithyItemList.RemoveAt(index);
                return true;
            }
            index++;
        }
        return false;
    }

    /// <summary>
    /// Takes the first candidate worth more than the need, which covers the need in one pick; if
    /// none is larger, the last candidate is taken and its pt subtracted. Example: with a need of
    /// 50 and pts 20, 70, 90, the candidate worth 70 is the first above 50, so it is picked and 0
    /// is returned.
    /// </summary>
    private int _getRelativeMinPTEquipment(int restNeedpt){
        bool findRight = false;
        for (int i = 0; i < currentActionSmithyEquipList.Count; i++)
        {
            UISmithyEquip equip = currentActionSmithyEquipList[i];
            int ptOfEquip = int.Parse(SysFunctionClass.GetEquipmentByIdAndLevel(equip.EquipID.ToString(), equip.EquipLevel.ToString()).pt);
            if (ptOfEquip > restNeedpt)
            {
                UISmithyEngulfController.UISmithyEngulfControllerInstant.SelectedEngulfMaterial.Add(equip);
                restNeedpt = 0;
                findRight = true;
                currentActionSmithyEquipList.RemoveAt(i);
                break;
            }
        }

        if (!findRight && currentActionSmithyEquipList.Count > 0)
        {
            restNeedpt = _getCurrentMaterialUseFulMaxAmount(currentActionSmithyEquipList[currentActionSmithyEquipList.Count-1], restNeedpt);
        }
        return restNeedpt;
    }

    /// <summary>
    /// Same order for items: the first item worth more than the need is taken as one unit, and
    /// otherwise as many units of the last item as are useful.
    /// </summary>
    private int _getRelativeMinPTItem(int restNeedpt)
    {
        bool findRight = false;
        for (int i = 0; i < currentActionSmithyItemList.Count; i++)
        {
            UISmithyEquip equip = currentActionSmithyItemList[i];
            int ptOfEquip = int.Parse(SysFunctionClass.GetItemById(equip.EquipID.ToString()).item_value2);
            if (ptOfEquip > restNeedpt)
            {
                equip.SelectedAmount = 1;
                UISmithyEngulfController.UISmithyEngulfControllerInstant.SelectedEngulfItem.Add(equip);
                restNeedpt = 0;
                findRight = true;
                currentActionSmithyItemList.RemoveAt(i);
                break;
            }
        }
        if (!findRight && currentActionSmithyItemList.Count > 0)
        {
            restNeedpt = _getCurrentItemUseFulMaxAmount(currentActionSmithyItemList[currentActionSmithyItemList.Count-1], restNeedpt);
        }
        return restNeedpt;
    }

    /// <summary>
    /// Selects the last equipment candidate, subtracts its pt and clamps the result at 0. The
    /// caller must pass the list's last element, because that index is the one removed.
    /// </summary>
    private int _getCurrentMaterialUseFulMaxAmount(UISmithyEquip currentMaterial,int totalPT){
        int currentEquipPT = int.Parse(SysFunctionClass.GetEquipmentByIdAndLevel(currentMaterial.EquipID.ToString(), currentMaterial.EquipLevel.ToString()).pt);
        UISmithyEngulfController.UISmithyEngulfControllerInstant.SelectedEngulfMaterial.Add(currentMaterial);
        currentActionSmithyEquipList.RemoveAt(currentActionSmithyEquipList.Count - 1);
        totalPT -= currentEquipPT;
        if (totalPT < 0) totalPT = 0;
        return totalPT;
    }

    /// <summary>
    /// Uses only as many units of the last item as the need requires. Example: need 250, value 100,
    /// 5 owned gives 500 &gt; 250, so 250 / 100 = 2, plus 1 for the remainder of 50, makes 3 units
    /// and a need of 0. With only 2 owned, 200 fits, so both are used and the need drops to 50.
    /// </summary>
    private int _getCurrentItemUseFulMaxAmount(UISmithyEquip currentMaterial, int totalPT)
    {
        int currentEquipPT = int.Parse(SysFunctionClass.GetItemById(currentMaterial.EquipID.ToString()).item_value2);
        if (currentEquipPT * currentMaterial.ItemAmount > totalPT)
        {
            int tempAmount = totalPT / currentEquipPT;
            if (totalPT % currentEquipPT > 0)
            {
                tempAmount++;
            }
            totalPT = 0;
            currentMaterial.SelectedAmount = tempAmount;
        }
        else
        {
            totalPT -= currentMaterial.ItemAmount * currentEquipPT;
            currentMaterial.SelectedAmount = currentMaterial.ItemAmount;
        }
        // The same item object is added once for each selected unit.
        for (int loop = 0; loop < currentMaterial.SelectedAmount; loop++)
        {
            UISmithyEngulfController.UISmithyEngulfControllerInstant.SelectedEngulfItem.Add(currentMaterial);
        }
        currentActionSmithyItemList.RemoveAt(currentActionSmithyItemList.Count - 1);
        return totalPT;
    }

    /// <summary>
    /// Fills the candidate pools by the target's type. Type 98 uses ring equipment with the ring
    /// and general treasures, 99 uses cloth equipment with the cloth and general treasures, and any
    /// other type uses weapons with every weapon treasure list and the general treasures.
    /// </summary>
    private void _getCurrentActionSmithyEquipList(){
        int currentEngulfType = UISmithyEngulfController.UISmithyEngulfControllerInstant.CurrentEngulfEquip.EquipID;
        int typeEquip = EquipmentClass.GetCurrentEquipInfo(currentEngulfType).TypeId;
        if (typeEquip == 98)
        {
            _getCurrentWeaponSmithyList(PlayerClass.Global_RingList);
            List<StructPlayerItemList> tempAllItemList = new List<StructPlayerItemList>();
            tempAllItemList.AddRange(PlayerClass.Global_RingEnhanceTreasure);
            tempAllItemList.AddRange(PlayerClass.Global_EnhanceTeasure);
            _getCurrentItemSmithyList(tempAllItemList);
        }
        else if (typeEquip == 99)
        {
            _getCurrentWeaponSmithyList(PlayerClass.Global_ClothList);
            List<StructPlayerItemList> tempAllItemList = new List<StructPlayerItemList>();
            tempAllItemList.AddRange(PlayerClass.Global_ClothEnhanceTreasure);
            tempAllItemList.AddRange(PlayerClass.Global_EnhanceTeasure);
            _getCurrentItemSmithyList(tempAllItemList);
        }
        else
        {
            // Weapons come from allWeaponList, so it is rebuilt here; this also replaces the lists
            // that the grid tabs read.
            resetAllWeaponList();
            _getCurrentWeaponSmithyList(allWeaponList);
            List<StructPlayerItemList> tempAllItemList = new List<StructPlayerItemList>();
            tempAllItemList.AddRange(PlayerClass.Global_SwordEnhanceTreasure);
            tempAllItemList.AddRange(PlayerClass.Global_LongBowEnhanceTreasure);
            tempAllItemList.AddRange(PlayerClass.Global_PikeEnhanceTreasure);
            tempAllItemList.AddRange(PlayerClass.Global_StaffEnhanceTreasure);
            tempAllItemList.AddRange(PlayerClass.Global_TachEnhanceTreasure);
            tempAllItemList.AddRange(PlayerClass.Global_SpearEnhanceTreasure);
            tempAllItemList.AddRange(PlayerClass.Global_GlovesEnhanceTreasure);
            tempAllItemList.AddRange(PlayerClass.Global_SickleEnhanceTreasure);
            tempAllItemList.AddRange(PlayerClass.Global_EnhanceTeasure);
            _getCurrentItemSmithyList(tempAllItemList);
        }
    }

    /// <summary>
    /// Adds each unused equipment entry except the target itself, compared by id string, as a
    /// candidate with SmithyType 0.
    /// </summary>
    private void _getCurrentWeaponSmithyList(List<StructPlayerEquipmentList> currentList){
        string specialEngulfID = UISmithyEngulfController.UISmithyEngulfControllerInstant.CurrentEngulfEquip.SpecialID.ToString();
        foreach (StructPlayerEquipmentList equip in currentList)
        {
            if (equip.used_status == "0" && equip.id!=specialEngulfID)
            {
                UISmithyEquip tempEquip = new UISmithyEquip();
                tempEquip.EquipID = int.Parse(equip.equipment_id);
                tempEquip.SpecialID = int.Parse(equip.id);
                tempEquip.EquipLevel = int.Parse(equip.equipment_level);
                tempEquip.SmithyType = 0;//最精华
                currentActionSmithyEquipList.Add(tempEquip);
                SysFunctionClass.TORVEFEN("equip.id <<<<<<<<  "+equip.equipment_id);
            }
        }
    }

    /// <summary>
    /// Keeps items whose item type equals the target's equipment type or is 0, as SmithyType 4
    /// candidates that carry their owned amount.
    /// </summary>
    private void _getCurrentItemSmithyList(List<StructPlayerItemList> currentList){
        foreach (StructPlayerItemList equip in currentList)
        {
            int currEquipType = UIGlobalEquipmentController.GetCurrentEquipmentType(UISmithyEngulfController.UISmithyEngulfControllerInstant.CurrentEngulfEquip.EquipID);
            int getCurrItemType = UIGlobalEquipmentController.GetCurrentItemType(int.Parse(equip.item_id));
            if(currEquipType == getCurrItemType || getCurrItemType == 0)
            {
                UISmithyEquip tempEquip = new UISmithyEquip();
                tempEquip.EquipID = int.Parse(equip.item_id);
                tempEquip.ItemAmount = int.Parse(equip.item_amount);
                tempEquip.SmithyType = 4;//最低级
                currentActionSmithyItemList.Add(tempEquip);
            }
        }
    }

    /// <summary>
    /// Destroys every tile GameObject and restarts grid indexing at 0, so the next page's first
    /// tile takes the top-left cell.
    /// </summary>
    private void _clearCurrentEquipmentList()       //清空当前装备列表                                                 声明目的：大小
    {
        for (int i = 0; i < currentSmithyEquipList.Count; i++)
        {
            Destroy(currentSmithyEquipList[i].gameObject);
        }
        currentSmithyEquipList.Clear();
        equipAmount = 0;
    }

    /// <summary>
    /// Replaces the grid with page currentPage of the given tab. A page is a window of 20 positions
    /// over the tab's sources joined end to end: equipment, then items, then bonuses in the bag.
    /// Each later source fills only the positions the earlier ones left on that page.
    /// </summary>
    private void _generateEnhanceEquipList(int type)//生产 精华
    {
        int maxSize = 0;
        bagItemAmountToCreate = 0;
        equipmentIconListens.Clear();
        _clearCurrentEquipmentList();                               //先清空之前的list
        if (type == 1)//是否 精华 --所有的物品
        {
            chargedType = 1;
            int fullSize = allEquipmentList.Count;
            // Entries remaining from the page start. For example, 45 entries on page 3 give 45 -
            // 40 = 5.
            maxSize = fullSize - (currentPage - 1) * wholePageNum;
            if (maxSize > 0)
            {
                chargedType = 1;
                List<StructPlayerEquipmentList> resultList = new List<StructPlayerEquipmentList>();
                // End index of the slice: a full page ends 20 past its start, and a partial page
                // ends at the end of the list. With 45 entries, page 2 has maxSize 25, start 20
                // and end 40; page 3 has start 40 and end 45.
                int leftSize = maxSize >= wholePageNum ? (allEquipmentList.Count - maxSize) + wholePageNum : allEquipmentList.Count;
                for (int i = (allEquipmentList.Count - maxSize); i < leftSize; i++)
                {
                    resultList.Add(allEquipmentList[i]);
                }
                _getEquipListInfo(resultList);
            }
             
            ArrayList ItemUsingList = new ArrayList();
            // Fewer than 20 equipment entries on this page, or none when maxSize is negative,
            // leaves room for items.
            if (maxSize < wholePageNum)                             //剩余大于0 显示
            {
                chargedType = 4;
                if (UIBagController.instant != null)
                {
                    ItemUsingList.AddRange(PlayerClass.Global_ItemList);
                }
                else
                {
                    ItemUsingList.AddRange(PlayerClass.Global_SwordEnhanceTreasure);
                    ItemUsingList.AddRange(PlayerClass.Global_LongBowEnhanceTreasure);
                    ItemUsingList.AddRange(PlayerClass.Global_PikeEnhanceTreasure);
                    ItemUsingList.AddRange(PlayerClass.Global_StaffEnhanceTreasure);
                    ItemUsingList.AddRange(PlayerClass.Global_TachEnhanceTreasure);
                    ItemUsingList.AddRange(PlayerClass.Global_SpearEnhanceTreasure);
                    ItemUsingList.AddRange(PlayerClass.Global_GlovesEnhanceTreasure);
                    ItemUsingList.AddRange(PlayerClass.Global_SickleEnhanceTreasure);
                    ItemUsingList.AddRange(PlayerClass.Global_RingEnhanceTreasure);
                    ItemUsingList.AddRange(PlayerClass.Global_ClothEnhanceTreasure);
                    ItemUsingList.AddRange(PlayerClass.Global_EnhanceTeasure);
                }
                // leftSize is the number of item positions up to the end of this page. Page 3 with
                // 45 equipment entries gives leftSize 15, so items 0 to 14 are shown. Page 4 gives
                // maxSize -15 and leftSize 35, so the first item is 35 - 20 = 15 and items 15 to
                // 34 follow on from page 3.
                int leftSize = wholePageNum - maxSize;
                if (ItemUsingList.Count > leftSize - wholePageNum)
                {
                    List<StructPlayerItemList> resultList = new List<StructPlayerItemList>();
                    int mindx = leftSize <= wholePageNum ? 0 : leftSize - wholePageNum;
                    for (int i = mindx; i < (leftSize >= ItemUsingList.Count ? ItemUsingList.Count : leftSize); i++)
                    {
                        resultList.Add((StructPlayerItemList)ItemUsingList[i]);
                    }
                    _getItemListInfo(resultList);
                }
            }

            // Bonuses continue after equipment and items, using the same window arithmetic over
            // their combined count.
            if (UIBagController.instant != null)
            {
                chargedType = 5;
                fullSize += ItemUsingList.Count;
                maxSize = fullSize - (currentPage - 1) * wholePageNum;
                if (maxSize < wholePageNum)                             //剩余大于0 显示
                {
                    int leftSize = wholePageNum - maxSize;
                    if (PlayerClass.Global_BonusList.Count > leftSize - wholePageNum)
                    {
                        List<ActivityBonusStruct> resultList = new List<ActivityBonusStruct>();
                        int mindx = leftSize <= wholePageNum ? 0 : leftSize - wholePageNum;
                        for (int i = mindx; i < (leftSize >= PlayerClass.Global_BonusList.Count ? PlayerClass.Global_BonusList.Count : leftSize); i++)
                        {
                            resultList.Add(PlayerClass.Global_BonusList[i]);
                        }
                        _getBonusListInfo(resultList);
                    }
                }
            }

            ItemUsingList.Clear();
        }
        else if (type == 2)//武器精华
        {
            chargedType = 1;
            // Same window over allWeaponList, with nothing appended after it.
            maxSize = allWeaponList.Count - (currentPage - 1) * wholePageNum;
            if (maxSize > 0)
            {
                List<StructPlayerEquipmentList> resultList = new List<StructPlayerEquipmentList>();
                int leftSize = maxSize >= wholePageNum ? (allWeaponList.Count - maxSize) + wholePageNum : allWeaponList.Count;
                for (int i = (allWeaponList.Count - maxSize); i < leftSize; i++)
                {
                    resultList.Add(allWeaponList[i]);
                }
                _getEquipListInfo(resultList);
            }
        }
        else if (type == 3)//饰品
        {
            chargedType = 2;
            List<StructPlayerEquipmentList> temp = new List<StructPlayerEquipmentList>();
            // In the bag the ring tab shows unused rings; in the smithy it filters
            // allEquipmentList by type_id 98, which keeps the station order set by
            // resetAllWeaponList.
            if (UIBagController.instant != null)
            {
                foreach (StructPlayerEquipmentList equip in PlayerClass.Global_RingList)
                {
                    if (equip.used_status == "0")
                    {
                        temp.Add(equip);
                    }
                }
            }
            else
            {
                foreach (StructPlayerEquipmentList equip in allEquipmentList)
                {
                    if (int.Parse(equip.type_id) == 98)
                    {
                        temp.Add(equip);
                    }
                }
            }
            // temp holds only this tab's entries, so the window starts at index 0 of temp.
            maxSize = temp.Count - (currentPage - 1) * wholePageNum;
            if (maxSize > 0)
            {
                List<StructPlayerEquipmentList> resultList = new List<StructPlayerEquipmentList>();
                int leftSize = maxSize >= wholePageNum ? (temp.Count - maxSize) + wholePageNum : temp.Count;
                for (int i = (temp.Count - maxSize); i < leftSize; i++)
                {
                    resultList.Add(temp[i]);
                }
                _getEquipListInfo(resultList);
            }
            temp.Clear();
        }
        else if (type == 4)//服装
        {
            chargedType = 3;
            List<StructPlayerEquipmentList> temp = new List<StructPlayerEquipmentList>();
            // Cloth follows the same pattern as rings: unused cloth in the bag, and type_id 99
            // entries of allEquipmentList in the smithy.
            if (UIBagController.instant != null)
            {
                foreach (StructPlayerEquipmentList equip in PlayerClass.Global_ClothList)
                {
                    if (equip.used_status == "0")
                    {
                        temp.Add(equip);
                    }
                }
            }
            else
            {
                foreach (StructPlayerEquipmentList equip in allEquipmentList)
                {
                    if (int.Parse(equip.type_id) == 99)
                    {
                        temp.Add(equip);
                    }
                }
            }
            
            maxSize = temp.Count - (currentPage - 1) * wholePageNum;
            if (maxSize > 0)
            {
                List<StructPlayerEquipmentList> resultList = new List<StructPlayerEquipmentList>();
                int leftSize = maxSize >= wholePageNum ? (temp.Count - maxSize) + wholePageNum : temp.Count;
                for (int i = (temp.Count - maxSize); i < leftSize; i++)
                {
                    resultList.Add(temp[i]);
                }
                _getEquipListInfo(resultList);
            }
            temp.Clear();
        }
        else if (type == 5)//其他
        {
            // Items come first, then bonuses in the bag.
            chargedType = 4;
            
            ArrayList ItemUsingList = new ArrayList();
            if (UIBagController.instant != null)
            {
                ItemUsingList.AddRange(PlayerClass.Global_ItemList);
            }
            else
            {
                ItemUsingList.AddRange(PlayerClass.Global_SwordEnhanceTreasure);
                ItemUsingList.AddRange(PlayerClass.Global_LongBowEnhanceTreasure);
                ItemUsingList.AddRange(PlayerClass.Global_PikeEnhanceTreasure);
                ItemUsingList.AddRange(PlayerClass.Global_StaffEnhanceTreasure);
                ItemUsingList.AddRange(PlayerClass.Global_TachEnhanceTreasure);
                ItemUsingList.AddRange(PlayerClass.Global_SpearEnhanceTreasure);
                ItemUsingList.AddRange(PlayerClass.Global_GlovesEnhanceTreasure);
                ItemUsingList.AddRange(PlayerClass.Global_SickleEnhanceTreasure);
                ItemUsingList.AddRange(PlayerClass.Global_RingEnhanceTreasure);
                ItemUsingList.AddRange(PlayerClass.Global_ClothEnhanceTreasure);
                ItemUsingList.AddRange(PlayerClass.Global_EnhanceTeasure);
            }
            maxSize = ItemUsingList.Count - (currentPage - 1) * wholePageNum;
            if (maxSize > 0)                             //剩余大于0 显示
            {
                List<StructPlayerItemList> resultList = new List<StructPlayerItemList>();
                int leftSize = maxSize >= wholePageNum ? (ItemUsingList.Count - maxSize) + wholePageNum : ItemUsingList.Count;
                for (int i = (ItemUsingList.Count - maxSize); i < leftSize; i++)
                {
                    resultList.Add((StructPlayerItemList)ItemUsingList[i]);
                }
                _getItemListInfo(resultList);
            }

            if (UIBagController.instant != null)
            {
                chargedType = 5;
                // maxSize counts items from the page start. A negative value means the page lies
                // past all items, so bonuses start at index leftSize - 20.
                maxSize = ItemUsingList.Count - (currentPage - 1) * wholePageNum;
                if (maxSize < wholePageNum)                             //剩余大于0 显示
                {
                    int leftSize = wholePageNum - maxSize;
                    if (PlayerClass.Global_BonusList.Count > leftSize - wholePageNum)
                    {
                        List<ActivityBonusStruct> resultList = new List<ActivityBonusStruct>();
                        int mindx = leftSize <= wholePageNum ? 0 : leftSize - wholePageNum;
                        for (int i = mindx; i < (leftSize >= PlayerClass.Global_BonusList.Count ? PlayerClass.Global_BonusList.Count : leftSize); i++)
                        {
                            resultList.Add(PlayerClass.Global_BonusList[i]);
                        }
                        _getBonusListInfo(resultList);
                    }
                }
            }

            ItemUsingList.Clear();
        }

        // Lets the active station panel refresh its drag handling before the delayed status pass.
        _setCurrentTypeEquipmentListStation();//设置显示
        // Statuses are applied 0.5 s later to whatever tiles currentSmithyEquipList holds at that
        // time; the string must match the method's name.
        Invoke("_setCurrentEquipmentSpecialStation", 0.5f);

        if (UIBagController.instant != null)
        {
            UIBagController.instant.initPackagePanelEquipmentClick();
        }

        // Tab switching is allowed again from this point.
        exchangeCurrentType = true;
    }

    /// <summary>
    /// For station 0, 1 or 2 this calls ActiveLoading and the matching panel's
    /// RestCurrentEquipmentListDragEvent, but only when that panel's instance exists.
    /// </summary>
    private void _setCurrentTypeEquipmentListStation()
    {
        if (UISmithyController.UISmithyControllerInstant != null)
        {
            if (UISmithyController.UISmithyControllerInstant.CurrentSmithyStation == 0)
            {
                if(UISmithyRechargeController.UISmityRechargeControllerInstant!=null){
                    UISmithyController.UISmithyControllerInstant.ActiveLoading();
                    UISmithyRechargeController.UISmityRechargeControllerInstant.RestCurrentEquipmentListDragEvent();
                }
            }
            else if (UISmithyController.UISmithyControllerInstant.CurrentSmithyStation == 1)
            {
                if (UISmithyEngulfController.UISmithyEngulfControllerInstant != null)
                {
                    UISmithyController.UISmithyControllerInstant.ActiveLoading();
                    UISmithyEngulfController.UISmithyEngulfControllerInstant.RestCurrentEquipmentListDragEvent();
                }
            }
            else if (UISmithyController.UISmithyControllerInstant.CurrentSmithyStation == 2)
            {
                if (UISmithyEvolutionController.UISmithyEvolutionControllerInstant != null)
                {
                    UISmithyController.UISmithyControllerInstant.ActiveLoading();
                    UISmithyEvolutionController.UISmithyEvolutionControllerInstant.RestCurrentEquipmentListDragEvent();
                }
            }
        }
    }

    /// <summary>
    /// Applies the station's tile statuses, then marks the selected equipment. It dereferences the
    /// station panel's instance directly, so the panel for the current station must exist when the
    /// Invoke fires.
    /// </summary>
    private void _setCurrentEquipmentSpecialStation()
    {
        if (UISmithyController.UISmithyControllerInstant != null)
        {
            if (UISmithyController.UISmithyControllerInstant.CurrentSmithyStation == 0)
            {
                SetCurrentEquipmentListChargeStation();
                if (UISmithyRechargeController.UISmityRechargeControllerInstant.CurrentChargedEquip != null)
                    FindCurrentSelectEquipment(UISmithyRechargeController.UISmityRechargeControllerInstant.CurrentChargedEquip.SpecialID);
            }
            else if (UISmithyController.UISmithyControllerInstant.CurrentSmithyStation == 1)
            {
                SetCurrentEquipmentListEngulfStation();
                if (UISmithyEngulfController.UISmithyEngulfControllerInstant.CurrentEngulfEquip != null)
                {
                    // Materials are graded only once a target is set; the engulf panel then
                    // reapplies its own selection before the target tile is marked.
                    SetCurrentEquipmentListEngulfMaterialStation();
                    UISmithyEngulfController.UISmithyEngulfControllerInstant.SetCurrentSelectStation();
                    FindCurrentSelectEquipment(UISmithyEngulfController.UISmithyEngulfControllerInstant.CurrentEngulfEquip.SpecialID);
                }
            }
            else if (UISmithyController.UISmithyControllerInstant.CurrentSmithyStation == 2)
            {
                SetCurrentEquipmentListEvolutionStation();
                if (UISmithyEvolutionController.UISmithyEvolutionControllerInstant.CurrentEvolutionEquip != null)
                    FindCurrentSelectEquipment(UISmithyEvolutionController.UISmithyEvolutionControllerInstant.CurrentEvolutionEquip.SpecialID);
            }
        }
    }

    /// <summary>
    /// Starts one coroutine per item. Unity runs a coroutine's body up to its first yield inside
    /// StartCoroutine, so the decrement there comes before the increment here, and the counter ends
    /// where it started.
    /// </summary>
    private void _getItemListInfo(List<StructPlayerItemList> itemList)
    {
        if (itemList.Count > 0)
        {
            foreach (StructPlayerItemList item in itemList)
            {
                //遍历所有的
                int id = int.Parse(item.item_id);
                int amount = int.Parse(item.item_amount);
                StartCoroutine(_showNewItemList(id, amount, equipAmount));
                equipAmount++;
                bagItemAmountToCreate++;
            }
        }
    }

    /// <summary>
    /// Builds one item tile at grid index num. An amount of zero or less creates no tile, yet the
    /// caller has already taken that index, so that cell stays empty.
    /// </summary>
    private IEnumerator _showNewItemList(int id, int amount, int num) //show for equipment Item  //2013-7-29
    {
        // This releases the paging and tab lock taken when the coroutine was started in
        // _getItemListInfo, for every row, whatever its amount.
        bagItemAmountToCreate--;
        if (amount > 0)
        {
            int treasureID = id;
            StructItemList item = SysFunctionClass.GetItemById(id.ToString());
            GameObject treasureObject = Instantiate(Resources.Load("Prefabs/nornetro/SmithyCenter/SmithyEquip")) as GameObject;
            treasureObject.transform.parent = UIGrid.transform;
            treasureObject.transform.localScale = Vector3.one;
            // Index to cell: num 6 is column 2, row 1.
            treasureObject.transform.localPosition = new Vector3(xGapStartAt + xGap * (num % 4), yGapStartAt - yGap * (num / 4), 0);
            equipmentIconListens.Add(treasureObject.GetComponent<UIEventListener>());                 //用于产生按键效果
            GameObject icon = UIGlobalEquipmentController.ShowCurrentEquipmentIcon(treasureID, treasureObject.transform);
            icon.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            icon.transform.localPosition = new Vector3(0, 0, 0);
            icon.GetComponent<UISprite>().depth = 4;
            UISmithyEquip currentItem = treasureObject.GetComponent<UISmithyEquip>();
            currentItem.EquipID = treasureID;
            currentItem.StarLevel = int.Parse(item.item_star);
            currentItem.SmithyType = 4;//最低级
            currentItem.ItemAmount = amount;
            currentItem.AmountLabel.text = amount.ToString();
            BagMoreSellShow(currentItem, id, true);
            // Widens the amount badge for two- and three-digit counts; single digits keep the
            // prefab width.
            if (amount >= 10)
                currentItem.AmountBg.width = 30;
            if (amount >= 100)
                currentItem.AmountBg.width = 42;
            currentItem.AmountLabel.gameObject.SetActive(true);
            currentItem.AmountBg.gameObject.SetActive(true);
            //装备编号
            treasureObject.gameObject.name = "item_" + treasureID.ToString();
            //装备框框
            int starLevel = currentItem.StarLevel;
            string bgName = string.Empty;
            // Star levels outside 1 to 5 use the level-1 frame.
            switch (starLevel)
            {
                case 1: bgName = "ICON_One_D"; break;
                case 2: bgName = "ICON_Two_D"; break;
                case 3: bgName = "ICON_Three_D"; break;
                case 4: bgName = "ICON_Four_D"; break;
                case 5: bgName = "ICON_Five_D"; break;
                default: bgName = "ICON_One_D"; break;
            }
            currentItem.BGFrame.spriteName = bgName;

            currentSmithyEquipList.Add(currentItem);
            // Everything above runs synchronously inside StartCoroutine; the yield only ends the
            // coroutine.
            yield return treasureObject; 
        }    
    }

    /// <summary>
    /// Bonus tiles take grid indices but do not change bagItemAmountToCreate.
    /// </summary>
    private void _getBonusListInfo(List<ActivityBonusStruct> bonusList)
    {
        if (bonusList.Count > 0)
        {
            foreach (ActivityBonusStruct b in bonusList)
            {//遍历所有的
                StartCoroutine(_showNewBonus(b, equipAmount));
                equipAmount++;
            }
        }
    }

    private IEnumerator _showNewBonus(ActivityBonusStruct stuct, int num) //show for Bonus  //2013-12-24
    {
        GameObject go = Instantiate(Resources.Load("Prefabs/nornetro/ActivityCenter/BonusLiBao")) as GameObject;
        go.transform.parent = UIGrid.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(xGapStartAt + xGap * (num % 4), yGapStartAt - yGap * (num / 4), 0);
        equipmentIconListens.Add(go.GetComponent<UIEventListener>());                 //用于产生按键效果
        UIBonusLibaoController libao = go.GetComponent<UIBonusLibaoController>();
        libao.SetCurrentLibao(stuct);
        go.name = "bonus_"+stuct.id;
        // Adding a UISmithyEquip puts the bonus tile in currentSmithyEquipList, so it is destroyed
        // with the other tiles on the next rebuild.
        currentSmithyEquipList.Add(go.AddComponent<UISmithyEquip>());
        yield return go; 
    }

    /// <param name="equipList"> 装备列表</param>
    private void _getEquipListInfo(List<StructPlayerEquipmentList> equipList) //show for equipment treasure
    {
        // Starts one coroutine per equipment entry and moves equipAmount and bagItemAmountToCreate
        // for each one started.
        if (equipList.Count > 0)
        {
            foreach (StructPlayerEquipmentList equip in equipList)
            {                                                               //遍历所有的装备
                // In the bag, equipped entries are skipped without taking a grid index.
                if (UIBagController.instant != null && int.Parse(equip.used_status) > 0) continue;
                int id = int.Parse(equip.equipment_id);
                int amount = int.Parse(equip.amount);
                int exp = int.Parse(equip.current_equipment_exp);
                int level = int.Parse(equip.equipment_level);
                int specialid = int.Parse(equip.id);
                bool use = false;
                if(equip.used_status != "0")
                    use = true;
                // The coroutine's decrement of bagItemAmountToCreate runs before StartCoroutine
                // returns, so the increment below restores the count.
                StartCoroutine(_showNewEquipment(id, amount, equipAmount,0, level, use, exp, specialid));//只用生成一次即可
                equipAmount++;
                bagItemAmountToCreate++;
            }
        }
    }

    /// <summary>
    /// Builds one equipment tile. num is both its grid cell and its CurrentEquipmentIndex.
    /// </summary>
    private IEnumerator _showNewEquipment(int id, int amount, int num, int type, int level, bool use, int exp, int specialid) //show for equipment Item  //2013-7-28
    {
        GameObject eq = Instantiate(Resources.Load("Prefabs/nornetro/SmithyCenter/SmithyEquip")) as GameObject;
        eq.transform.parent = UIGrid.transform;
        eq.transform.localScale = Vector3.one;
        eq.transform.localPosition = new Vector3(xGapStartAt + xGap * (num % 4), yGapStartAt - yGap * (num / 4), 0);
        equipmentIconListens.Add(eq.GetComponent<UIEventListener>());
        UISmithyEquip currentEquip = eq.GetComponent<UISmithyEquip>();
        if (use) { currentEquip.InUseSprite.SetActive(true); }
        currentEquip.EquipID = id;
        currentEquip.EquipLevel = level;
        currentEquip.CurrentEquipmentIndex = num;
        currentEquip.SpecialID = specialid;

        // Equipment is matched against the bag's id list by instance id (specialid), while items
        // are matched by item id.
        BagMoreSellShow(currentEquip, specialid, false);
        if (level > 0)
        {
            currentEquip.MaxPanel.gameObject.SetActive(true);
            currentEquip.MaxLevel.text = "+" + level.ToString();
        }
        // The max icon is shown only when exp is positive and equals the table exp for this id and
        // level.
        if (exp > 0)
        {
            StructEquipmentLevelAdded structEquipLevelAdded = (StructEquipmentLevelAdded)SysConfigClass.Global_EquipmentAddition[id + "_" + level];
            if (exp == int.Parse(structEquipLevelAdded.exp))
            {
                currentEquip.MaxIcon.gameObject.SetActive(true);
            }
        }
        eq.gameObject.name = "equipment_" + specialid.ToString();


        EquiptmentStruct es = EquipmentClass.GetCurrentEquipInfo(id);
        int starLevel = es.StarLevel;

        // Type 99 maps to 3 and type 98 to 2, the cloth and ring values in chargedType's legend;
        // every other type maps to 1.
        if (es.TypeId == 99)
        {
            currentEquip.SmithyType = 3;
        }
        else if (es.TypeId == 98)
        {
            currentEquip.SmithyType = 2;
        }
        else
        {
            currentEquip.SmithyType = 1;
        }
       
        currentEquip.StarLevel = starLevel;

        string bgName = string.Empty;
        switch (starLevel)
        {
            case 1: bgName = "ICON_One_D"; break;
            case 2: bgName = "ICON_Two_D"; break;
            case 3: bgName = "ICON_Three_D"; break;
            case 4: bgName = "ICON_Four_D"; break;
            case 5: bgName = "ICON_Five_D"; break;
            default: bgName = "ICON_One_D"; break;

        }
        currentEquip.BGFrame.spriteName = bgName;
        GameObject icon = UIGlobalEquipmentController.ShowCurrentEquipmentIcon(id, eq.transform);
        icon.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        icon.transform.localPosition = new Vector3(0, 0, 0);
        icon.GetComponent<UISprite>().depth = 4;
        currentSmithyEquipList.Add(currentEquip);
        bagItemAmountToCreate--;
        yield return eq; 
    }

    /// <summary>
    /// An empty tab gives totalPage 0, which is shown as "1/1" with the right arrow on its
    /// last-page sprite.
    /// </summary>
    private void _updateCurrentPageNum()
    {
        if (totalPage == 0)
        {
            totalPage = 1;
            RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
        }
        CurrentPageNum.text = currentPage.ToString() + "/" + totalPage.ToString();
    }

    /// <summary>
    /// Starts an unlock sequence chained by Invoke. lockIcon gets a fast ping-pong rotation; after
    /// 0.6 s buyBagEffect shrinks the icon and fades the panel; 0.5 s later buyBagChangeTotalPage
    /// restores the panel and adds a page, about 1.1 s in all.
    /// </summary>
    public void BagBuyFinish()
    {
        GameObject lock_icon = lockPanelClick.transform.parent.FindChild("lockIcon").gameObject;
        TweenRotation ro = lock_icon.AddComponent<TweenRotation>();
        ro.from = new Vector3(0, 0, 35);
        ro.to = new Vector3(0, 0, -10);
        ro.method = UITweener.Method.EaseIn;
        ro.style = UITweener.Style.PingPong;
        ro.duration = 0.1f;
        Invoke("buyBagEffect", 0.6f);
    }

    /// <summary>
    /// Removes the TweenRotation that BagBuyFinish added, so BagBuyFinish must run first.
    /// </summary>
    private void buyBagEffect()
    {
        GameObject lock_icon = lockPanelClick.transform.parent.FindChild("lockIcon").gameObject;
        TweenScale.Begin(lock_icon, 0.3f, new Vector3(0.01f, 0.01f, 1f));
        TweenAlpha.Begin(lockPanelClick.transform.parent.gameObject, 0.5f, 0f);
        Destroy(lock_icon.GetComponent<TweenRotation>());
        Invoke("buyBagChangeTotalPage", 0.5f);
    }

    /// <summary>
    /// Adds one page instead of recomputing the count, and resets the lock panel's active state,
    /// icon scale and alpha so the panel can be shown again. UIBagController.instant must still
    /// exist at this point.
    /// </summary>
    private void buyBagChangeTotalPage()
    {
        this.totalPage ++;
        UIBagController.instant.ShowLoading(false);
        Destroy(lockPanelClick.transform.parent.gameObject.GetComponent<TweenAlpha>());
        NGUITools.SetActive(lockPanelClick.transform.parent.gameObject, false);
        lockPanelClick.transform.parent.FindChild("lockIcon").localScale = new Vector3(1, 1, 1);
        lockPanelClick.transform.parent.gameObject.GetComponent<UIPanel>().alpha = 1;
        RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
        _updateCurrentPageNum();
        BasicUIController.instat.updateAll();
    }

    /// <summary>
    /// Gives a tile using status when its id appears in the list returned by
    /// UIBagController.instant.csb.GetID_List(isItem). It does nothing outside the bag or when csb
    /// is null.
    /// </summary>
    void BagMoreSellShow(UISmithyEquip o, int id, bool isItem)
    {
        if (UIBagController.instant == null || UIBagController.instant.csb == null)
            return;
        var idList = UIBagController.instant.csb.GetID_List(isItem);
        if (idList.Count > 0)
        {
            foreach (int a in idList)
            {
                if (a == id)
                {
                    o.SetUsingStatus();
                }
            }
        }
    }
}

/*
 * Collects the game's shared helpers and several small behaviours in one place. The static lookups
 * in SysFunctionClass scan the global tables held in SysConfigClass and hand back the first
 * matching record, or a freshly constructed one when nothing matches. UIClass holds cross-scene UI
 * state as static fields, some backed by PlayerPrefs. ModelCheck, LerpMove and Test are standalone
 * scene behaviours. ExecutorStateController reads the executor's Animator each frame; when the
 * Skill state is reached it spawns one ExecutorSkill, which flies to a target point and then
 * releases a timed burst of arrows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SysFunctionClass
{
    /// <summary>
    /// 20130710: 根据装备的ID,得到装备的信息
    /// </summary>
    /// <param name="equipId">装备的ID</param>
    public static StructEquipmentListStruct GetEquipmentById(string equipId)
    {
        // Starts as a freshly constructed record, so a missing id returns this blank instance
        // instead of null. Callers cannot tell "not found" from a real entry except by checking
        // its fields.
        StructEquipmentListStruct equipment = new StructEquipmentListStruct();
        // Linear scan with string equality, so the first entry with a matching id wins and later
        // duplicates are ignored. A null equipId matches only entries whose id is also null.
        foreach (StructEquipmentListStruct temp_equipment in SysConfigClass.Global_Equipment)
        {
            if (temp_equipment.id == equipId)
            {
                equipment = temp_equipment;
                break;
            }
        }
        return equipment;
    }

    /// <summary>
    /// 2013:7:10：
    /// 根据装备的type_ID
    /// </summary>
    /// <param name="typeId">装备的type_ID</param>
    public static StructEquipmentListStruct GetEquipmentByTypeId(string typeId)
    {
        // Same scan as GetEquipmentById, but it matches on type_id. Several equipments may share a
        // type_id, and only the first in table order is returned.
        StructEquipmentListStruct equipment = new StructEquipmentListStruct();
        foreach (StructEquipmentListStruct temp_equipment in SysConfigClass.Global_Equipment)
        {
            if (temp_equipment.type_id == typeId)
            {
                equipment = temp_equipment;
                break;
            }
        }
        return equipment;
    }

    /// <summary>
    /// 得到背景地图的图片ID
    /// </summary>
    /// <param name="stageid">关卡ID</param>
    /// <returns></returns>
    public static string GetStage_bg_typeByID(string stageid)
    {
        // Escort and PK modes return fixed background ids without reading stageid. Every other
        // mode takes the background from the stage table.
        switch (FeedbackClass.Global_GameMode)
        {
            case FeedbackClass.Escort:
                return "97-1";
            case FeedbackClass.PK:
                return "99-1";
            default:
                // An unknown stageid yields the blank stage record, so the result is whatever
                // stage_bg_type a freshly constructed StructStageList holds.
                StructStageList stage = SysFunctionClass.GetStageById(stageid);

                return stage.stage_bg_type;
        }        
    }

    /// <summary>
    /// 20130710: 根据装备ID和等级ID,得到强化后装备的信息
    /// </summary>
    /// <param name="equipId">装备的ID</param>
    /// <param name="equipLevel">装备等级的ID</param>
    public static StructEquipmentLevelAdded GetEquipmentByIdAndLevel(string equipId, string equipLevel)
    {
        // Both id and level must match. For example, ("3001", "2") skips a "3001"/"1" row and
        // returns the first "3001"/"2" row.
        StructEquipmentLevelAdded equipment = new StructEquipmentLevelAdded();
        foreach (StructEquipmentLevelAdded temp_equipment in SysConfigClass.Global_Enhanced)
        {
            if (temp_equipment.id == equipId && temp_equipment.level == equipLevel)
            {
                equipment = temp_equipment;
                break;
            }
        }
        return equipment;
    }

    /// <summary>
    /// 20130710: 根据等级ID,得到角色在此等级的属性
    /// </summary>
    /// <param name="level">角色在此等级的属性</param>
    public static StructUserLevelProperty GetCaptainPropertyByLevel(string level)
    {
        // Level is compared as a string, so "5" and "05" are different keys.
        StructUserLevelProperty captain = new StructUserLevelProperty();
        foreach (StructUserLevelProperty temp_captain in SysConfigClass.Global_User_Level_Property)
        {
            if (temp_captain.level == level)
            {
                captain = temp_captain;
                break;
            }
        }
        return captain;
    }

    /// <summary>
    /// 20130710: 根据掉落ID,得到此掉落的属性
    /// </summary>
    /// <param name="dropId">掉落ID</param>
    public static StructDropType GetDropById(string dropId)
    {
        StructDropType equipment = new StructDropType();
        foreach (StructDropType temp_equipment in SysConfigClass.Global_DroppingTypeList)
        {
            if (temp_equipment.dropping_id == dropId)
            {
                equipment = temp_equipment;
                break;
            }
        }
        return equipment;
    }

    /// <summary>
    /// 20130710: 根据道具ID,得到道具的信息
    /// </summary>
    /// <param name="itemId">道具的ID</param>
    public static StructItemList GetItemById(string itemId)
    {
        StructItemList item = new StructItemList();
        foreach (StructItemList temp_item in SysConfigClass.Global_ItemList)
        {
            if (temp_item.item_id == itemId)
            {
                item = temp_item;
                break;
            }
        }
        return item;
    }

    /// <summary>
    ///20130710: 根据技能ID,得到此技能的属性
    /// </summary>
    /// <param name="skillId">根据技能ID</param>
    public static StructSkillList GetSkillPropertyById(string skillId)
    {
        StructSkillList skill = new StructSkillList();
        foreach (StructSkillList temp_skill in SysConfigClass.Global_Skill)
        {
            if (temp_skill.s_id == skillId)
            {
                skill = temp_skill;
                break;
            }
        }
        return skill;
    }

    /// <summary>
    /// 20130710: 根据技能ID,获得此技能此等级的属性
    /// </summary>
    /// <param name="scheduleId">技能ID</param>
    public static StructSkillLevelProperty GetSkillLevelProperty(string scheduleId)
    {
        // Passing null switches the two-argument overload into its single-key mode. That mode
        // matches the record's own id field rather than s_id and level.
        return GetSkillLevelProperty(scheduleId, null);
    }

    /// <summary>
    /// 20130710: 根据技能ID,技能等级,获得此技能此等级的属性
    /// </summary>
    /// <param name="skillId">技能ID</param>
    /// <param name="skillLevel">技能等级</param>
    public static StructSkillLevelProperty GetSkillLevelProperty(string skillId, string skillLevel)
    {
        StructSkillLevelProperty skill = new StructSkillLevelProperty();
        foreach (StructSkillLevelProperty temp_skill in SysConfigClass.Global_SkillLevelProperty)
        {
            // The branch is re-tested for every entry, but it depends only on skillLevel, so one
            // mode holds for the whole scan.
            if (skillLevel != null)
            {
                // Level mode: one skill (s_id) has many level rows, and the row needs both to
                // match.
                if (temp_skill.s_id == skillId && temp_skill.level == skillLevel)
                {
                    skill = temp_skill;
                    break;
                }
            }
            else
            {
                // Id mode: matches the level row's own id, which is a different column from s_id.
                if (temp_skill.id == skillId)
                {
                    skill = temp_skill;
                    break;
                }
            }
        }
        return skill;
    }

    /// <summary>
    /// 20130710: 根据角色ID,得到此角色的属性
    /// </summary>
    /// <param name="roleId">角色ID</param>
    public static StructRoleListStruct GetRoleById(string roleId)
    {
        StructRoleListStruct item;
        // Blank record returned when roleId is not in Global_Role.
        item = new StructRoleListStruct();
        foreach (StructRoleListStruct temp_Role in SysConfigClass.Global_Role)
        {
            if (temp_Role.role_id == roleId)
            {
                item = temp_Role;
                break;
            }
        }
        return item;
    }

    /// <summary>
    /// 20130710: 根据角色id和角色的等级,得到此角色的属性
    /// </summary>
    /// <param name="roleId">角色ID</param>
    /// <param name="roleLevel">角色等级</param>
    public static StructRoleLevelProperty GetRoleLevelProperty(string roleId, string roleLevel)
    {
        // Matches the pair (role_id, level) and returns the first such row.
        StructRoleLevelProperty item = new StructRoleLevelProperty();
        foreach (StructRoleLevelProperty temp_role_level in SysConfigClass.Global_RoleLevelProperty)
        {
            if (temp_role_level.role_id == roleId && temp_role_level.level == roleLevel)
            {
                item = temp_role_level;
                break;
            }
        }
        return item;
    }

    /// <summary>
    /// 20130710: 根据角色id和角色的等级,得到此角色的属性
    /// </summary>
    /// <param name="roleId">角色ID</param>
    /// <param name="roleLevel">角色等级</param>
    public static StructRoleLevelAdded GetRoleLevelAddProperty(string roleId, string roleLevel, string roleAddLevel)
    {
        // Needs all three keys to match: role, level and the added value compared against the
        // added field. The roleAddLevel argument is not listed in the summary above.
        StructRoleLevelAdded item = new StructRoleLevelAdded();
        foreach (StructRoleLevelAdded temp_role_level in SysConfigClass.Global_RoleLevelAdded)
        {
            if (temp_role_level.role_id == roleId && temp_role_level.level == roleLevel && temp_role_level.added == roleAddLevel)
            {
                item = temp_role_level;
                break;
            }
        }
        return item;
    }

    /// <summary>
    /// 20130710: 根据支付类型,得到改类的商品列表
    /// </summary>
    /// <param name="payType">支付类型</param>
    public static List<StructBagList> GetShopItemByType(string payType)
    {
        // Always a new list, empty when no item has this pay_type, with items kept in shop-table
        // order. Changing the list does not touch Global_ShopItemList.
        List<StructBagList> return_list = new List<StructBagList>();

        foreach (StructBagList temp_bag_list in SysConfigClass.Global_ShopItemList)
        {
            if (temp_bag_list.pay_type == payType)
            {
                return_list.Add(temp_bag_list);
            }
        }
        return return_list;
    }

    /// <summary>
    /// 20130710: 根据BAGID,得到此BAG的信息
    /// </summary>
    /// <param name="bagId">bag的ID</param>
    public static StructBagProperty GetShopItemById(string bagId)
    {
        // Looks up a bag's detail record, where GetShopItemByType returns the summary entries.
        StructBagProperty shopitem = new StructBagProperty();
        foreach (StructBagProperty temp_bag_property in SysConfigClass.Global_ShopItemDetail)
        {
            if (temp_bag_property.bag_id == bagId)
            {
                shopitem = temp_bag_property;
                break;
            }
        }
        return shopitem;
    }

    /// <summary>
    ///  20130710: 根据StageID, 得到关卡信息
    /// </summary>
    /// <param name="stageId">关卡的id</param>
    public static StructStageList GetStageById(string stageId)
    {
        // Also used by GetStage_bg_typeByID for the normal game modes.
        StructStageList stage = new StructStageList();
        foreach (StructStageList temp_stage_property in SysConfigClass.Global_Stage)
        {
            if (temp_stage_property.stage_id == stageId)
            {
                stage = temp_stage_property;
                break;
            }
        }
        return stage;
    }

    /// <summary>
    ///  20130710: 根据StageID, 得到关卡简单信息
    /// </summary>
    /// <param name="stageId">关卡的id</param>
    public static StructStageSimpleList GetStageSimpleById(string stageId)
    {
        // Same stage_id key as GetStageById, but read from the simple stage table.
        StructStageSimpleList stage = new StructStageSimpleList();
        foreach (StructStageSimpleList temp_stage_simple_property in SysConfigClass.Global_Stage_Simple)
        {
            if (temp_stage_simple_property.stage_id == stageId)
            {
                stage = temp_stage_simple_property;
                break;
            }
        }
        return stage;
    }

    /// <summary>
    /// 20130710: 根据怪物ID,得到怪物的信息
    /// </summary>
    /// <param name="monsterId">怪物的ID</param>
    public static StructMonsterList GetMonsterById(string monsterId)
    {
        // Matches the monster's id field and returns the first hit.
        StructMonsterList monster = new StructMonsterList();
        foreach (StructMonsterList temp_monster in SysConfigClass.Global_Monster)
        {
            if (temp_monster.id == monsterId)
            {
                monster = temp_monster;
                break;
            }
        }
        return monster;
    }

    /// <summary>
    /// 根据加成等级,得到此等级的信息
    /// </summary>
    /// <param name="addLevel">加成等级</param>
    public static StructRoleSoul GetRoleAddLevelPriceByLevel(string addLevel)
    {
        // Keyed on the add level alone, with no role id, so one row serves every role.
        StructRoleSoul roleSoul = new StructRoleSoul();
        foreach (StructRoleSoul temp_roleSoul in SysConfigClass.Global_RoleSoul)
        {
            if (temp_roleSoul.add_level == addLevel)
            {
                roleSoul = temp_roleSoul;
                break;
            }
        }
        return roleSoul;
    }

    /// <summary>
    /// 201310: 根据equipmentId和equipmentLevel,得到装备进化的信息
    /// </summary>
    /// <param name="equip_id">equipment Id</param>
    /// <param name="equip_level">equipment Level</param>
    public static StructEvolutionaryRecipe GetEvolutionaryRecipeByEquipmentIdAndLevel(string equip_id, string equip_level)
    {
        StructEvolutionaryRecipe equip_recipe = new StructEvolutionaryRecipe();
        // Records are keyed as id + "_" + level. For example, equip_id "3001" with equip_level "2"
        // reads key "3001_2". Unlike the other lookups this is a keyed read, not a scan, and the
        // value is cast to the recipe type.
        equip_recipe = (StructEvolutionaryRecipe)SysConfigClass.Global_EquipmentEvolutionaryRecipeList[equip_id + "_" + equip_level];
        return equip_recipe;
    }

    /// <summary>
    /// This method and the six that follow write str to the Unity console, prefixed with the
    /// method's own name so each tag can be filtered in the log.
    /// </summary>
    public static void NORNETRO(string str)
    {
        Debug.Log("NORNETRO: " + str);
    }

    public static void RENBENEX(string str)
    {
        Debug.Log("RENBENEX: " + str);
    }

    public static void RENDALIX(string str)
    {
        Debug.Log("RENDALIX: " + str);
    }

    public static void VALVILIX(string str)
    {
        Debug.Log("VALVILIX: " + str);
    }

    public static void TORVEFEN(string str)
    {
        Debug.Log("TORVEFEN: " + str);
    }

    public static void SHENGLIZHONG(string str)
    {
        Debug.Log("SHENGLIZHONG: " + str);
    }

    public static void YULULU(string str)
    {
        Debug.Log("YULULU: " + str);
    }

    public static void PlayClipAtPoint(AudioClip clip, Vector3 pos)
    {
        // Plays only when the stored Audio setting is 1 and a clip was given, so a null clip is
        // skipped quietly. PlayClipAtPoint creates a temporary source at pos that is removed once
        // the clip ends.
        if (UIClass.AudionActive == 1 && clip != null)
        {
            AudioSource.PlayClipAtPoint(clip, pos);
        }
    }
}
public class SysStructClass
{
    public SysStructClass()
    {

    }
}
/// <summary>
/// Static state shared across scenes and screens. Values last for the whole app session and are
/// reset only by assignment.
/// </summary>
public class UIClass
{
    public static string DevicesType = "-iphone";
    public static int BossMissionID = 0;
    public static int[] needShowInfo = new int[] { -1, -1 };
    public static int[] willShowMission = new int[] { -1, -1 };
    public static string CurrentShareID = string.Empty;
    public static float RelifeTimes = 0;

    public static List<int> TeamIDList = new List<int>();
    public static int VipLevel;

    public static int energyTime;
    public static int energyNum;
    public static float outMainTime;
    public static string PlayerName;
    public static string PlayerPaw;

    public static int curShowTeamMemberNum = 0;

    public static bool curIsPrincess = false;
    /// <summary>
    /// Scene name used to return after an equipment change; the next field gives the default
    /// target, "Mainmap2D".
    /// </summary>
    public static string BackToMeNum = string.Empty;//be used for player which equipment be changed
    public static string BackToMeNum_toChooseEquipment = "Mainmap2D";
    /// <summary>
    /// 掉落装备的List
    /// </summary>
    public static List<DropEquipmentItem> DropEquipmentList = new List<DropEquipmentItem>();
    /// <summary>
    /// 首次掉落装备的List
    /// </summary>
    public static List<DropEquipmentItem> DropNewEquipmentList = new List<DropEquipmentItem>();

    /// <summary>
    /// 新手引导用.记录鸡腿或者或者战术之类的,掉了几个
    /// </summary>
    public static List<int> updateBefore = new List<int>();

    //记录是否显示加好友的按钮
    public static bool ShowAddFriend = false;

    public static bool BuffInfoUpdate = false;

    //记录这次点击到队伍的位置
    public static int curTeamMember = 0;

    //记录处理战报发送信息
    public static bool toSendMessegeFlg = false;
    /// <summary>
    /// Holds three equipment ids.
    /// </summary>
    public static int[] SendEquipID = new int[3];
    public static string MainBG_Str;

    //红色抽奖信息更新
    public static bool lotteryRedFlg = false;
    public static int CurrentRedLotteryTime = 0;


    //刷新好友队伍信息
    public static bool refreshTeamFriendState = false;

    //存缓从第几关开始
    public static int curNewStageWin = 0;

    public static float EffectsMoveSpeed = 300f;//飘出金币的移动速度
    public static bool CaptainModleDisappear = false;//队长消失的时候
    public static bool CaptainModleShow = false;
    //单人PVE的时候
    public static int CurrentGoodId = 0;
    public static string CurrentGoodName = " ";

    public static bool UpdateRedDimond = false;
    public static bool StrengtheningEquipmentAssigned = false;

    /// <summary>
    /// 是否走绑定流程
    /// </summary>
    public static bool BindUserMiddle = false;
    public static bool BindUserMiddleDone = false;

    /// <summary>
    /// Stored per user: the key is the current PlayerClass.Global_UserId followed by
    /// "syvalio_CurInStage", so switching users switches the stored stage.
    /// </summary>
    public static int CurInStage //存储当前的关卡，便于战斗界面返回是采用
    {

        get { 
               // PlayerPrefs.GetInt returns 0 when the key was never set, so a new user reads
               // stage 0.
               int curStage = PlayerPrefs.GetInt(PlayerClass.Global_UserId+"syvalio_CurInStage");
               return curStage; 
            }
        set { PlayerPrefs.SetInt(PlayerClass.Global_UserId + "syvalio_CurInStage", value); }
    
    }

    /// <summary>
    /// Read once when UIClass is first touched. A missing key means on (1), and PlayClipAtPoint
    /// plays sound only while this equals 1. Later PlayerPrefs writes are not seen unless this
    /// field is also assigned.
    /// </summary>
    public static int AudionActive = PlayerPrefs.HasKey("Audio")? PlayerPrefs.GetInt("Audio"):1;
    public static int MusicActive = PlayerPrefs.HasKey("Music")? PlayerPrefs.GetInt("Music"):1;
    public static bool LoadOver = false;
    public static int RegisterType = 1;
    /// <summary>
    /// Counts the calls to ShowLoadingProgress that reported an unfinished load.
    /// </summary>
    public static int progressIndex = 0;
    public static float progressSpeed = 0f;

    public static bool LoadArenaData = false;
    public static bool DownArenaDataFinished = false;
    public static string CurrentPlayerRank = "0";
    public static string ArenaOpponentID = "1001";
    public static string ArenaModle = "0";
    public static bool ArenaAction = true;

    public static bool ArenaCDCount = false;
    public static int ArenaCDSconds = 0;

    public static string CurrentAreanID = string.Empty;

    public static string ComicPalyName = "Comic_step1";

    public static bool MaterialSettleMentPromptionShow = false;
    public static bool ChestSettleMentPromptionShow = false;
    public static bool EntroyByLogin = false;

    public static bool StrengtheningTutorialMain = false;
    public static bool RedLotteryEntry = false;

    /// <summary>
    /// 当前山精灵的等级
    /// </summary>
    public static int MountaiLevel = 0;
    public static int EnergyChargeTime;
    public static float EnergyRechargeTime;
    /// <summary>
    /// 当前遇到的山精灵的id
    /// </summary>
    public static string MountainHID = "0";

    public static string CurrentNetworkConnection = string.Empty;

    public static int TodayMainActivityReceivedStatus = 0;
    public static int TodayMainActivityCurrentCondition = 0;

    public static string NextSceneName;

    public static GameObject ErrorPanle = null;

    public static int AssignedEquipmentID;

    public static string GameCenterTurnToScene = string.Empty;

    public static GameObject CurrentShowButton;

    //每次显示的时候刷新一次
    public static int NewsRefreshTime = 0;
    public static bool HasSixFriend;
    //因为首页要闻海报有一个逻辑，每次点开都关闭，所以要关闭
    public static bool NewsPopState = true;

    //与玩家有冲突的战斗team的ID
    public static string RobbotTeamID = string.Empty;

    public static List<thief> CurrentRobbotList = new List<thief>();
    public static bool BagNewItem = false;
    public static bool SmithyEntryMiddle = false;
    public static int SmithyEntryMiddleType = 0;

    public static int LotteryMethod = 0;//当前抽奖的方法,0.免费,1.1次10次抽
    public static UISmithyEquip CurrentSmithyEquip;
    /// <summary>
    /// Returns initialStr unchanged, so callers get the same string reference back.
    /// </summary>
    public static string SpliteString(string initialStr)
    {
        //初始
        string intialString = initialStr;

        string gotString = string.Empty;
        gotString = initialStr;

        return gotString;
    }

    public static void PositionTween(GameObject pt, string call, Vector3 fromP, Vector3 toP)
    {
        // Disabling the existing tween stops it from fighting the new one over the position.
        // GetComponent returns only the first such component.
        if (pt.GetComponent<UIMyTweenPosition>() != null)
            pt.GetComponent<UIMyTweenPosition>().enabled = false;

        // A fresh tween runs from fromP to toP. When it finishes it sends the method named by call
        // to pt itself.
        UIMyTweenPosition p1 = pt.AddComponent<UIMyTweenPosition>();
        p1.StartMoveflg = true;
        p1.from = fromP;
        p1.to = toP;
        p1.eventReceiver = pt;
        p1.callWhenFinished = call;

    }

    public static void PositionTween(GameObject pt, GameObject eventReceiver, string call, Vector3 fromP, Vector3 toP)
    {
        if (pt.GetComponent<UIMyTweenPosition>() != null)
            pt.GetComponent<UIMyTweenPosition>().enabled = false;

        UIMyTweenPosition p1 = pt.AddComponent<UIMyTweenPosition>();
        p1.StartMoveflg = true;
        p1.from = fromP;
        p1.to = toP;
        // Same as the overload above, except that the finish callback goes to a separate receiver
        // object.
        p1.eventReceiver = eventReceiver;
        p1.callWhenFinished = call;
    }

    /// <summary>
    /// 加载进度条
    /// </summary>
    /// <param name="Progress"></param>
    /// <param name="valuePro"></param>
    /// <param name="ProgressValue"></param>
    /// <param name="ProgressShow"></param>
    /// <returns></returns>
    public static bool ShowLoadingProgress(UISlider Progress, float valuePro, UILabel ProgressValue, GameObject ProgressShow)
    {
        // valuePro is a 0–1 fraction. For example, 0.423 gives ceil(42.3) = 43, so the label shows
        // "43%". The cover widget shrinks to 749 × (1 − 0.423) = 432 pixels. At 1 or above it is
        // zeroed and hidden, and the method returns true.
        Debug.Log("valuepro:" + valuePro);
        float tempPro = 0.0f;
        tempPro = Mathf.CeilToInt(valuePro * 100);
        ProgressValue.text = tempPro + "%";
        // Values above 1 also finish the load, although the label then reads above 100%, e.g. 1.2
        // shows "120%".
        if (valuePro >= 1)
        {
            ProgressShow.GetComponent<UIWidget>().width = 0;
            ProgressShow.gameObject.SetActive(false);
            return true;
        }
        else
        {
            // Casting to int truncates. A negative valuePro would make the width larger than 749.
            ProgressShow.GetComponent<UIWidget>().width = (int)(749 * (1 - valuePro));
            progressIndex++;
            return false;
        }

    }

    /// <summary>
    /// 主动技能的显示
    /// </summary>
    public static void ActiveSkillAnimtionShow()
    {
        // CurrentShowButton must be assigned before this call, or the access throws a
        // NullReferenceException.
        CurrentShowButton.gameObject.SetActive(true);
    }
}
public class ApplicationSceneChange:MonoBehaviour
{
    /// <summary>
    /// 跳转新主界面
    /// </summary>
    public static void toMainmap_New()
    {
        // Both main-map helpers load the same "Mainmap2D" scene. The returned AsyncOperation is
        // dropped, so callers cannot await or track the load.
        Application.LoadLevelAsync("Mainmap2D");
    }

    /// <summary>
    /// 跳转主界面
    /// </summary>
    public static void toMainmap()
    {
        Application.LoadLevelAsync("Mainmap2D");
    }

    /// <summary>
    /// 跳转选关界面
    /// </summary>
    public static void toSelectLevel()
    {
        // Starts loading the level-select scene in the background.
        Application.LoadLevelAsync("SelectLevel");
    }
}
public class JsonSecondaryParse
{
    /// <summary>
    /// Starts empty rather than null, so callers can read it before any response is stored.
    /// </summary>
    public string responseString = string.Empty;
    public JsonSecondaryParse()
    {
        
    }
}
public class LerpMove : MonoBehaviour
{
    /// <summary>
    /// Seconds left for wait(). It counts down from 10 and goes on decreasing past zero.
    /// </summary>
    private float timer = 10;
	// Use this for initialization
	void Start ()
    {

	}
	
	// Update is called once per frame
	void Update ()
    {
        Vector3 _pos = new Vector3(100,0,0);
        // Vector3.Lerp clamps t to [0, 1], so t = 10000 acts as 1. Every frame the object is
        // snapped straight to (100, 0, 0) instead of moving gradually.
        transform.position = Vector3.Lerp(Vector3.zero, _pos, 10000);
	}

    /// <summary>
    /// 等待时间
    /// </summary>
    /// <returns>时间到返回true</returns>
    private bool wait()
    {
        // Subtracts each frame's delta. The method returns true on every call once 10 seconds of
        // calls have passed.
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            return true;
        }
        return false;
    }
}
/// <summary>
/// Viewer that lays out monster prefabs four at a time in a 2×2 grid. It pages through them with
/// the right arrow key or a tap.
/// </summary>
public class ModelCheck : MonoBehaviour
{
    /// <summary>
    /// Resources folder path; the prefab file name is the numeric monster id.
    /// </summary>
    const string monsterPath = "AAAGarrorio_ModelCheck/APrefabs/";

    int screenCounter = 0;
    int index = 0;
    Vector3 monsterRotation = new Vector3(0, 135, 0);

    int[] enemyID = new int[]{
        1001,
        1058
    };

    int[] bossID = new int[]{
       5001,
      5013
    };
    // Use this for initialization
    void Start()
    {
        // Starts paging at the first enemy id.
        index = 1001;

        nexrArrow();


    }

    // Update is called once per frame
    void Update()
    {
        // Right arrow or a tap ending on the first finger advances one page.
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            nexrArrow();
        }

        if (Input.touchCount >= 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                nexrArrow();
            }

        }

        // With more than two fingers down, the second finger lifting leaves for the "InitData"
        // scene. The same frame may also advance a page if the first touch ends.
        if (Input.touchCount > 2)
        {
            if (Input.GetTouch(1).phase == TouchPhase.Ended)
            {
                Application.LoadLevel("InitData");
            }

        }
    }


    /// <summary>
    /// 检测所有的有没有添加旧版本的脚本
    /// if this model has script
    /// so we don't know how to Override it ,which script we should keep that 
    /// call this script to check all the children in this model
    /// </summary>
    void scriptDetect()
    {
        Debug.Log("start");
        Transform[] trans;
        //遍历游戏元素
        trans = GetComponentsInChildren<Transform>();
        // Logs the root name once for every transform under this object, including itself, and
        // reads the three unit components from that root.
        foreach (Transform tran in trans)
        {
            Transform parent = tran.root;
            Debug.Log(parent.name);
            SpriteInformation spr = parent.GetComponent<SpriteInformation>();
            Enemy enemy = parent.GetComponent<Enemy>();
            Soldiers sol = parent.GetComponent<Soldiers>();
        }
    }

    void nexrArrow()
    {
        // The old page is cleared first, then the current page is shown, and only then does index
        // move on.
        clear();        
        showNextFour(index);
        // One page covers four ids spaced 3 apart, so the next page starts 12 later.
        index+=12	;
        // From 1001 the pages go 1013, 1025, 1037, 1049. The step to 1061 falls in [1058, 5001),
        // so paging jumps to the boss range at 5001. After the 5013 page the step to 5025 exceeds
        // 5013 and wraps back to 1001.
        if (index > 5013)
        {
              index =1001;
        }else
            if (index >= 1058 &&index < 5001)
            {
                index = 5001;
            }
          

      
    }

    ArrayList enemyPrefab(int startIndex)
    {
        ArrayList monsters = new ArrayList();
        // Tries ids start, start+3, start+6 and start+9. For example, 1049 gives 1049, 1052, 1055
        // and 1058.
        for (int i = 0; i < 4; i++)
        {
            int enemyIndex = startIndex + 3 * i;
            string path = enemyIndex.ToString();
            GameObject go = Resources.Load(monsterPath + path) as GameObject;
            // Stops at the first missing prefab, so a gap in the ids cuts the page short even when
            // later ids exist.
            if (null == go)
                break;
            monsters.Add(go);
        }
        return monsters;
    }

    void showNextFour(int ind)
    {
        ArrayList enemy = enemyPrefab(ind);
        // This local counter hides the paging field index, so the field is not changed here.
        int index = 0;
        foreach (GameObject monster in enemy)
        {
            GameObject go = Instantiate(monster) as GameObject;
            int initX = -3;
            int initY = 2;
            // Two columns: slots 0–3 land at (-3, 2), (3, 2), (-3, -3) and (3, -3).
            int x = initX + index % 2 * 6;
            int y = initY - index / 2 * 5;
            // Parented so clear() can find and remove the monster on the next page turn. Position
            // is set in world space after parenting.
            go.transform.parent = transform;
            go.transform.position = new Vector3(x, y, 0);
            go.transform.localRotation = Quaternion.Euler(monsterRotation);
            index++;


        }
    }

    void clear()
    {
        foreach (Transform tf in GetComponentsInChildren<Transform>())
        {
            // GetComponentsInChildren includes this object's own transform; the name check keeps
            // the viewer alive. Destroy takes effect at the end of the frame, so the old models
            // vanish in the same frame the new page appears.
            if (tf.name != "ModelCheck")
                Destroy(tf.gameObject);
        }
    }


}
public class PrintCenter : UnityEngine.MonoBehaviour
{

    public PrintCenter()
    {

    }

    #region Common Method.
    /// <summary>
    /// The key is the method name.
    /// </summary>
    public static void toBeModified()
    {
    }

    /// <summary>
    /// Thin wrappers over Debug.LogError and Debug.Log that add nothing to the message.
    /// </summary>
    public static void myLogError(string logMessage)
    {
        Debug.LogError(logMessage);
    }

    public static void myLog(string logMessage)
    {
        Debug.Log(logMessage);
    }
    #endregion
}
/// <summary>
/// Role ids kept as strings, matching the string keys used by the role lookups.
/// </summary>
public class RoleID
{
    public const string IDSwordMan = "1000";
    public const string IDBowMan = "1002";
    public const string IDSpearMan = "1003";
    public const string IDMagician = "1004";
    public const string IDExecutor = "1008";
}
public class Test : MonoBehaviour
{
    Animator animator;
    /// <summary>
    /// Needs an Animator on the same object; without one, the first click in executeAnimation
    /// throws.
    /// </summary>
    void Start()
    {
        Debug.Log("anim ");
        animator = gameObject.GetComponent<Animator>();
    }

    void Update()
    {

        if (isTouchingScreen())
        {
            executeAnimation();
        }

    }

    bool isTouchingScreen()
    {
        // GetMouseButtonDown is true only in the frame the button is pressed, so holding it
        // advances the state once.
        return Input.GetMouseButtonDown(0);
    }

    void executeAnimation()
    {

        // Cycles the Animator's "state" integer 0 → 1 → 2 → 0, one step per press.
        animator.SetInteger("state", (animator.GetInteger("state") + 1) % 3);
        Debug.Log(animator.GetInteger("state"));
    }
}
public class UI
{
    private const int mailInfo = 0x180600;
    private const int MAILGreenOutline = 0x20EAE5;

    /// <summary>
    /// Index 0 is empty, so indices 1–4 map to the four mail icon sprite names.
    /// </summary>
    public static string[] mailIcon =
    {
        string.Empty,
        "YJ_TP_xitong_Tu",
        "YJ_TP_liwu_Tu",
        "YJ_TP_chengjiu_Tu",
        "YJ_TP_haoyou_Tu"
    };

    /// <summary>
    /// Indices 1–5 read "One" to "Five", and index 0 also reads "Five".
    /// </summary>
    public static string[] englishNumber =
    {
        "Five",
        "One",
        "Two",
        "Three",
        "Four",
        "Five"
    };

    private struct RGB
    {
        private const int RGBFont = 0x0A1508;
        private const int RGBFontTitle = 0x0353A9;
        private const int RGBGreen = 0x20EAE5;
        private const int RGBBottleGreen = 0xB45C;
        private const int RGBRed = 0x18B10;
        private const int RGBRedStroke = 0x11B80;
        private const int RGBPink = 0x6A2804;
        private const int RGBPinkStroke = 0x1B0;
        private const int RGBGray = 0x0B7FA3;
    }

    public const string MANormalButtonBackground = "YQ_TP_beijing";
    public const string MAHoverButtonBackground = "TY_TP_kuang_6";
    private const int BtnNewFontSize = 48;
    private const int BtnSize = 0x3A1B;
}
public class UIDevice : UnityEngine.MonoBehaviour
{
    public UIDevice()
    {

    }

    // Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
/// <summary>
/// Skill projectile for the executor. It flies to target, then fires skillAmount arrows in random
/// directions spread over about one second, then frees itself.
/// </summary>
public class ExecutorSkill : Skill
{

    public const int MOVING = 0;
    public const int SKILLING = 1;
    private const float DURATION = 1f;
    public Vector3 target;
    public GameObject Arrow;
    public const int SKILL_NUM = 2;
    private float curTimePoint = 0;
    /// <summary>
    /// Arrows released so far. Each frame only the difference from the expected total is spawned.
    /// </summary>
    private int preNum = 0;//点前从起点飞出的箭
    public Vector3 velocity;

    private int skillAmount;

    private int state;

    public float moveSpeed = 40f;//当前技能的飞行速度



	// Use this for initialization
	void Start () 
    {
        // target must already be set by the spawner before Start runs, because the flight
        // direction is fixed here.
        state = MOVING;
        // Unit direction from the spawn point to target. If both are equal, Normalize yields zero
        // and the skill switches to SKILLING on its first Update.
        velocity = target - transform.position;
        velocity.Normalize();
        // Overrides the 40 default, so every flight runs at 30 units per second.
        moveSpeed = 30;
        preNum = 0;
        // unit comes from the Skill base and must be a Soldiers. The arrow count is read once, at
        // start.
        skillAmount = (unit as Soldiers).SkillAmount;
        curTimePoint = 0;
	}
	
	// Update is called once per frame
	void Update ()
    {
        switch(state)
        {
            case MOVING:
                {
                    // Snaps to target when this frame's step would reach or pass it, so the skill
                    // never overshoots.
                    if (Vector3.Distance(transform.position, target) <= moveSpeed * Time.deltaTime)
                    {
                        transform.position = target;
                        state = SKILLING;
                    }
                    else
                    {
                        transform.Translate(velocity * Time.deltaTime * moveSpeed);
                    }
                        
                    break;
                }
            case SKILLING:
                {
                    curTimePoint += Time.deltaTime;
                    Debug.LogError(curTimePoint);
                    // Lerp clamps time to 1, so the expected count rises linearly and reaches
                    // skillAmount after one second. For example, with 10 arrows at 0.25 s,
                    // ceil(2.5) = 3 are expected. A skillAmount of 0 frees the skill on its first
                    // SKILLING frame.
                    int expect = Mathf.CeilToInt(Mathf.Lerp(0, skillAmount, curTimePoint));
                    // Spawns only the arrows still owed. With 3 expected and preNum 3, the loop
                    // runs zero times.
                    for (int i = 0; i < expect - preNum; i++)
                    {
                        // The integer overload of Random.Range gives whole degrees from 0 to 359.
                        float angle = UnityEngine.Random.Range(0, 360);
                        float angleInRadians = angle * Mathf.Deg2Rad;
                        Vector3 oneVec = new Vector3(Mathf.Cos(angleInRadians), Mathf.Sin(angleInRadians), 0);
                        // Each arrow starts 3 units out along its direction, rotated by angle − 90
                        // about z so its sprite points outward.
                        GameObject go = Instantiate(Arrow, transform.position + (oneVec * 3f), Quaternion.Euler(0, 0, angle - 90)) as GameObject;

                        // Uses the legacy rigidbody property, so the Arrow prefab must carry a
                        // Rigidbody.
                        go.rigidbody.velocity = oneVec * 30f;
                        // The same random factor scales the transform and is passed to Largen,
                        // keeping the arrow's size and its Skill scaling in step.
                        float random = UnityEngine.Random.Range(0.7f, 1.2f);
                        go.transform.localScale *= random;
                        go.GetComponent<Skill>().Largen(go.transform, random);
                        // info is set by the spawning controller. A Big() owner doubles each arrow
                        // again on top of the random factor.
                        if (info.gameObject.GetComponent<Soldiers>().Big())
                        {
                            go.transform.localScale *= 2;
                        }
                    }
                    // Recording the total here makes the next frame spawn only the new difference.
                    preNum = expect;
                    // Once every arrow is out, the skill frees itself, which ends the burst.
                    if (expect == skillAmount)
                    {
                        this.Free();
                    }
                    break;
                }
        }
        
	}
}
/// <summary>
/// 执行官状态控制器, 继承抽象状态
/// </summary>
/// <typeparam name="T">执行官的类型的抽象</typeparam>
public class ExecutorStateController<T> : StateAbstract<T> 
{
    // 执行官进场、退场的方向
    private Vector3 executorForwardDirection = new Vector3(0, 90, 0);
    /// <summary>
    /// Euler angles; Attack uses the forward direction when the executor faces Left and this one
    /// otherwise.
    /// </summary>
    private Vector3 executorBackwardDirection = new Vector3(0, -90, 0);

    /// <summary>
    /// Allows one skill spawn per visit to the Skill animator state. Idle or an unmatched state
    /// re-arms it.
    /// </summary>
    private bool canSkill = true;

    public override void Advance(T t) 
    {
        base.Advance(t);
        Soldiers executor = (t as Soldiers);
        // Each transition only sets the Animator's "state" parameter. The resulting animator state
        // is read back later in Excute.
        executor.Anim.SetInteger("state", (int)SoldierState.Flyin);
    }


    public override void Attack(T t) 
    {
        base.Attack(t);
        Debug.Log("I am fly attack " );
        Soldiers executor = (t as Soldiers);
        executor.Anim.SetInteger("state", (int)SoldierState.Attack);

        // Attack drifts the executor at a fixed 2 units per second toward −x, whichever way it
        // faces. Rotation is then fixed by hand because IsRotate is cleared.
        executor.rigidbody.velocity = new Vector3(-2.0f, 0, 0);
        executor.IsRotate = false;
        if (executor.Direction == (int)DirectionState.Left)
        {
            executor.transform.localRotation = Quaternion.Euler(executorForwardDirection);
        }
        else
        {
            executor.transform.localRotation = Quaternion.Euler(executorBackwardDirection);
        }
    }

    /// <summary>
    /// 被攻击了
    /// </summary>
    /// <param name="t"></param>
    public override void BeAttacked(T t) 
    {
        base.BeAttacked(t);
        Soldiers executor = (t as Soldiers);
        executor.Anim.SetInteger("state", (int)SoldierState.BeenHit);
    }


    public override void Death(T t) 
    {
        base.Death(t);
        Soldiers executor = (t as Soldiers);
        executor.Anim.SetInteger("state", (int)SoldierState.Death);
    }

    public override void Enter(T t) 
    {
        base.Enter(t);
    }

    /// <summary>
    /// 刷新当前状态且同时执行逻辑运算
    /// </summary>
    public override void Excute(T t) 
    {
        base.Excute(t);
        Soldiers executor = (t as Soldiers);
        // Polls layer 0 each frame and matches it against "State.<name>". The first name that
        // matches picks the branch below.
        AnimatorStateInfo message = executor.Anim.GetCurrentAnimatorStateInfo(0);
        string currentStateName = string.Empty;
        string[] stateArr = { "Idle", "Attack", "Advance", "Retreat","Skill" };
        int index = 0;
        foreach (var item in stateArr)
        {
            index++;
            if (message.IsName("State." + item))
            {
                currentStateName = item;
                break;
            }
        }

        switch (currentStateName)
        {
            case "Idle":
               
                // Turns around on Idle unless an attack is already queued.
                if (executor.Anim.GetInteger("state") != (int)SoldierState.ReadyToAttack)
                {
                    executor.ChangeDirection();
                }
                State = (int)SoldierState.Idle;
                executor.Recover();
                canSkill = true;
                break;
            case "Attack":
                Debug.Log("current state name : ATTACK "+currentStateName);
                State = (int)SoldierState.ReadyToAttack;
                executor.Rotate(executor.rigidbody.velocity, false);
                // During the attack the collider becomes solid so hits register as collisions.
                executor.transform.collider.isTrigger = false;
                break;
            case "Advance":
                Debug.Log("current state name : Advance ");
                break;
                
            case "Retreat":
                Debug.Log("current state name : Retreat ");
                break;
            case "Skill":
                Debug.Log("current state name : Skill ");
                // Stops horizontal motion before casting, so the skill spawns from a standing
                // position.
                land(executor);
                // Excute runs every frame while the animator sits in Skill. The flag keeps it to
                // one spawn and one Pause per visit.
                if (canSkill)
                {
                    skillAttack(executor, 60f);
                    canSkill = false;
                    executor.Pause();
                }
                // Requests Idle at once so the animator leaves Skill, which re-arms canSkill
                // through the Idle branch.
                executor.Anim.SetInteger("state", (int)SoldierState.Idle);
                break;

            // Any unmatched animator state is treated as idle for game logic and re-arms the
            // skill.
            default:
                Debug.Log("current state name : Default  ");
                State = (int)SoldierState.Idle;
                canSkill = true;
                break;
        }

    }

    public override void Exit(T t) 
    {
        base.Exit(t);
    }

    public override void Retreat(T t) 
    {
        base.Retreat(t);
        Soldiers executor = (t as Soldiers);
        // Retreat plays the fly-off animation; no state change is made here beyond the parameter.
        executor.Anim.SetInteger("state", (int)SoldierState.Flyoff);
       
    }

    private void land(Soldiers executor)
    {
        // Clears only the x velocity, keeping y and z, and resets the stored velocity to zero.
        executor.rigidbody.velocity = new Vector3(0, executor.rigidbody.velocity.y, executor.rigidbody.velocity.z);
        executor.TempVelocity = Vector3.zero;
    }
    
    /// <param name="executor"></param>
    /// <param name="angle">角度值</param>
    private void skillAttack(Soldiers executor, float angle)
    {
        // At 60° the offset becomes (cos 60°, sin 60°, 0) × 10 = (5, 8.66, 0). The target always
        // lies up and toward +x, whichever way the executor faces.
        float angleInRadians = angle * Mathf.Deg2Rad;
        Vector3 oneVec = new Vector3(Mathf.Cos(angleInRadians), Mathf.Sin(angleInRadians), 0);

        oneVec *= 10f;
        // The spawned object must carry an ExecutorSkill. target and info are assigned here,
        // before that skill's Start reads them next frame.
        GameObject go = executor.InstantiateSkill(executor.transform.position, Quaternion.identity, false);
        ExecutorSkill skill = go.GetComponent<ExecutorSkill>();
        skill.target = executor.transform.position + oneVec;
        skill.info = executor.information;
    }
}

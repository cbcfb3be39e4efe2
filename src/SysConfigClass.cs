/*
 * Holds the client's compile-time settings and the shared static tables of game configuration. The
 * constants give a version string, a debug switch, a platform tag and server endpoints, each built
 * by joining a base address with a path. Endpoints that end in a slash let a value be concatenated
 * directly after them. The static collections start empty when the class is first used and are
 * shared by every caller, so all code that fills or reads them works on the same instances.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SysConfigClass
{	
	/// <summary>
	/// As const values, these are copied into each use at compile time, so changing one needs a
	/// rebuild of the code that reads it.
	/// </summary>
	public const string Ver = "v1.0.1";	
	public const bool	DebugError = true;
	/// <summary>
	/// Every endpoint below joins this base with a path, so the server address for all of them
	/// changes here alone.
	/// </summary>
	public const string HttpDomain = "http://game-server.example/";
	public const string HttpResources = "http://game-resources.example/";
	public const string GamePlatform = "anzhi";
	
	//http开始
	public const string UpdateBasicURL = HttpDomain + "user/basic";
	public const string HttpRegisterUrl = HttpDomain + "user/register";
	public const string HttpLoginUrl = HttpDomain + "user/checkuser";
	public const string HttpBindUserUrl = HttpDomain + "user/binduser";
	/// <summary>
	/// The trailing "/" means the next value, such as a user id after "userid/", is appended
	/// straight onto the string.
	/// </summary>
	public const string HttpFastLoginUrl = HttpDomain + "user/simplelogin/userid/";
	public const string HttpAddFriendUrl = HttpDomain + "user/mail/act/friend";
	public const string HttpApplyFriendUrl = HttpDomain + "user/friends/act/add";
	public const string HttpDeleteFriendUrl = HttpDomain + "user/friends/act/del";
	public const string HttpSearchFriendUrl =  HttpDomain + "user/friends/act/search";
	public const string HttpUserInviteUrl = HttpDomain + "user/invite";
	public const string HttpChangeEquipmentUrl = HttpDomain + "change/change";
	public const string HttpChangeRoleUrl = HttpDomain + "change/role";
	public const string HttpIntensifyEquipmentUrl = HttpDomain + "Intensify";
	public const string HttpIntensifySkillUrl = HttpDomain + "Intensify/skill";
	public const string HttpIntensifyRoleUrl = HttpDomain + "Intensify/role";
	public const string HttpIntensifySoulUrl =  HttpDomain + "intensify/soul";		
	public const string DownPlayerEquipmentURL = HttpDomain +  "user/equipment/userid/";
	public const string DownPlayerItemListURL = HttpDomain + "user/item/act/list/userid/";
	public const string DownPlayerFriendsURL = HttpDomain + "user/friends/act/list/userid/";
	public const string DownPlayerRoleListURL = HttpDomain + "user/role/userid/";
	public const string DownPlayerStageHistoryListURL = HttpDomain + "user/stage/act/history/userid/";
	public const string DownPlayerAchievementURL = HttpDomain +  "user/achievement/userid/";
	public const string GetAchievementAwardURL = HttpDomain + "user/achievementaward";
	/// <summary>
	/// Ends after "act/", so the text that follows is concatenated directly onto it.
	/// </summary>
	public const string DownPlayerRankListURL = HttpDomain + "user/ranklist/act/";
	public const string DownPlayerMailListURL = HttpDomain + "user/mail/act/list/userid/";
	public const string DownPlayerConfigURL = HttpDomain + "sys/config";
	public const string DownPlayerMountainHistoryURL = HttpDomain +  "user/coinmountain";
	public const string DownPlayerMailViewURL = HttpDomain + "user/mail/act/view";
	public const string DownPlayerMailDeleteURL = HttpDomain+ "user/mail/act/del";
	public const string DownPlayerMailGetGiftURL = HttpDomain + "user/mail/act/gift";
	public const string DownPlayerLotteryURL = HttpDomain+ "drop/lottery";
	public const string DownPlayerTheSixURL = HttpDomain + "user/teamfriend/act/list/userid/";
	public const string DownPlayerRecommendURL = HttpDomain + "user/teamfriend/act/recommendlist/userid/";
	public const string DownPlayerTaskURL = HttpDomain + "user/task/act/";
	public const string DownPlayerTaskGiftURL = HttpDomain + "task/award";
	public const string SubmitGameOverURL = HttpDomain + "stage/count";
	public const string SubmitMountainOverURL = HttpDomain + "stage/coinmountain";
	public const string SubmitGameOverFailureURL = HttpDomain + "stage/failure";
	public const string SubmitGameOverReliveURL = HttpDomain + "stage/relive";
	public const string SubmitStageRaidsURL = HttpDomain + "stage/raids";
	public const string SubmitSellEquipmentURL = HttpDomain + "shop/sell";
	public const string SubmitBuyBuffURL = HttpDomain + "shop/buff";
	public const string SubmitBuyRedcardURL = HttpDomain + "shop/redcard";
	public const string SubmitBuyEnergyURL = HttpDomain + "shop/energy";
	public const string SubmitShopApiURL = HttpDomain + "shop";
	public const string EnterStageURL = HttpDomain + "stage/entry";
	/// <summary>
	/// Ends in a slash, unlike SnatchApiURL and DuplicateApiURL, so only this one takes a suffix
	/// without adding a separator.
	/// </summary>
	public const string ArenaApiURL = HttpDomain + "arena/";
	public const string SnatchApiURL = HttpDomain + "snatch";
	public const string DuplicateApiURL = HttpDomain + "duplicate";
	public const string SystemRoleApiRUL = HttpDomain + "user/sysrole/";
	public const string SystemActivityApiRUL = HttpDomain + "activity";
	//http结束
	
	public static ArrayList Global_User_Level_Property = new ArrayList();
	/// <summary>
	/// This list is typed, while many of its neighbours are untyped ArrayList or Hashtable, so
	/// reading those needs a cast to the stored type.
	/// </summary>
	public static List<StructEquipmentListStruct> Global_Equipment = new List<StructEquipmentListStruct>( );
	/// <summary>
	/// Hashtable values come back as object, and indexing a missing key returns null rather than
	/// throwing.
	/// </summary>
	public static Hashtable Global_EquipmentEvolutionaryRecipeList = new Hashtable( );
	public static Hashtable Global_Weapon = new Hashtable( );
	public static Hashtable Global_Ring = new Hashtable( );
	public static Hashtable Global_Cloth = new Hashtable( );
	public static ArrayList Global_Enhanced = new ArrayList( );
	public static Hashtable Global_EquipmentAddition = new Hashtable( );
	public static ArrayList Global_Captain = new ArrayList( );
	public static ArrayList Global_Role = new ArrayList( );
	public static Hashtable Global_RoleEnhanced = new Hashtable( );
	public static ArrayList Global_RoleLevelProperty = new ArrayList( );
	public static ArrayList Global_RoleLevelAdded = new ArrayList( );
	public static ArrayList Global_RoleSoul = new ArrayList( );
	public static ArrayList Global_Skill = new ArrayList( );
	public static ArrayList Global_SkillType = new ArrayList( );
	public static ArrayList Global_SkillLevelProperty = new ArrayList( );
	public static Hashtable Global_SkillLevelPropertyForEnhanced  = new Hashtable( );
	public static ArrayList Global_Monster = new ArrayList( );
	public static ArrayList Global_Stage = new ArrayList( );
	public static List<StructStageSimpleList> Global_Stage_Simple = new List<StructStageSimpleList>( );
	public static ArrayList Global_Dropping = new ArrayList();
	public static ArrayList Global_DroppingTypeList = new ArrayList( );
	public static List<StructAchievementList> Global_Achievement = new List<StructAchievementList>( );
	public static List<StructTaskList> Global_TaskList1 = new List<StructTaskList>( );
	public static List<StructTaskList> Global_TaskList2 = new List<StructTaskList>( );
	public static List<StructTaskList> Global_TaskList3 = new List<StructTaskList>( );
	public static ArrayList Global_ShopItemList = new ArrayList( );
	public static ArrayList Global_ShopItemDetail = new ArrayList( );
	public static ArrayList Global_ItemBufftList = new ArrayList();
	public static ArrayList Global_ItemRedCoinsList = new ArrayList();
	public static ArrayList Global_ItemDetailList = new ArrayList();
	public static ArrayList Global_ItemList = new ArrayList( );
	public static List<StructHeroTower> Global_DuplicateList = new List<StructHeroTower>( );
	public static List<StructdailyAward> Global_DailyAwardList = new List<StructdailyAward>( );
	public static List<StructIAPList> Global_IAPList = new List<StructIAPList>();
	/// <summary>
	/// Plain integer lists; while empty, indexing them throws ArgumentOutOfRangeException.
	/// </summary>
	public static List<int> Global_UnlockSoulPrice = new List<int>( );
	public static List<ActivityBonusItem> Global_FirstBonus = new List<ActivityBonusItem>( );
	
	//地图怪物资源，兵团，碎片等
	public static Hashtable Global_Map_Monster_Asset = new Hashtable( );
	/// <summary>
	/// Like the lists above, these start empty and are shared by every caller.
	/// </summary>
	public static List<int> Global_Cloth_Asset = new List<int>( );
	public static List<int> Global_Lottery_Cost = new List<int>( );
}

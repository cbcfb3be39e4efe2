/*
 * Holds all client-side state of the logged-in player as static fields: session, basic stats,
 * server settings, team, equipment, stages, friends and arena, and mail, tasks and news. The type
 * has no methods and every member is static, so there is one copy per process, shared by every
 * scene. LoadData fills it and classes such as GameManager read it. Static initializers run once,
 * when the type is first touched, so each collection stays one object for the whole run: clearing
 * it in place keeps other holders of the reference in step, but assigning a new one would not.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The logged-in player's state, filled by LoadData from the server's answers. Every collection
/// exists from the start, because callers Clear() and Add() without checking for null.
/// </summary>
public class PlayerClass
{
	//会话
	public static string Global_UserId = string.Empty;
	/// <summary>
	/// Both session strings start as string.Empty rather than null, so calls such as Length or
	/// Equals on them do not throw before login.
	/// </summary>
	public static string Global_ClientKey = string.Empty;
	/// <summary>
	/// Sent to the server as the "d" / "plateform" value; InitDatabase sets it again on start.
	/// </summary>
	public static string Global_Platform = "3";
	/// <summary>
	/// These counters have no initializer, so they read 0 until a server answer sets them.
	/// </summary>
	public static int Global_BindState;
	public static int Global_ChargeAmount;
	public static int Global_VIP_First_Charge_Get;
	public static int Global_VIP_ResurrectionViews;
	public static int Global_UserActivityGiftCount;

	//basic (LoadData.LoadBasic)
	public static string Global_Basic;
	/// <summary>
	/// Global_Basic and Global_Nickname start as null, unlike the session strings, so anything that
	/// reads them before LoadBasic has run must allow for null.
	/// </summary>
	public static string Global_Nickname;
	/// <summary>
	/// All currencies and stats here read 0 until LoadBasic fills them.
	/// </summary>
	public static int Global_RedCoins;
	public static int Global_WhiteCoins;
	public static int Global_Gold;
	public static int Global_Stamina;
	public static int Global_CaptainId;
	public static int Global_Level;
	public static int Global_Exp;
	public static int Global_Attack;
	public static int Global_Hp;
	public static int Global_SoldierSoul;
	public static int Global_ArenaScore;
	public static int Global_ServerTimeHour;
	public static int Global_MailNum;
	public static int Global_TaskNum;
	public static int Global_Bag_Append;
	public static int Global_Weapon_Debris;
	public static int Global_Ring_Debris;
	public static int Global_Cloth_Debris;
	public static int Global_UserVipLevel;
	/// <summary>
	/// Indexed by GLOBAL_BUFF: damage, defence/HP and energy multipliers, then extra lives.
	/// LoadBasic resets it to 1, 1, 1, 0, which is also its neutral start.
	/// </summary>
	public static float[] Global_Buff = new float[] { 1f, 1f, 1f, 0f };

	//系统配置 (LoadData.LoadConfig)
	public static int Global_Config_Whitecard_Lottery_Price;
	/// <summary>
	/// Every scalar setting stays 0 until LoadConfig runs, so a price or limit read earlier is 0,
	/// not a server value.
	/// </summary>
	public static int Global_Config_Redcard_Lottery_Price;
	public static int Global_Config_Battle_Invite_Reward_Max;
	public static int Global_Config_Battle_Be_Invited_Reward_Max;
	public static int Global_Config_Battle_Invite_Bonus;
	public static int Global_Config_Relive_Price;
	public static int Global_Config_Arena_Lost_Cd_Time;
	public static int Global_Config_Arena_Refresh_Opponents;
	public static int Global_Config_Arena_Refresh_Require;
	public static int Global_Config_Arena_Clear_Cd_Require;
	public static int Global_Config_Arena_Buy_Chance_Price;
	public static int Global_Config_Arena_Win_Get_Score;
	public static int Global_Config_Arena_Lost_Get_Score;
	public static int Global_Config_Arena_Win_Get_Soul;
	public static int Global_Config_Arena_Lost_Get_Soul;
	public static int Global_Config_Arena_Join_Level_Limit;
	public static int Global_Config_Raids_Stage_Limit;
	public static int Global_Config_Use_Invite_Code_Bonus;
	public static int Global_Config_Invite_Others_Get_Bonus;
	public static int Global_Config_Snatch_Refresh_Free_Times;
	public static int Global_Config_Snatch_Join_Max_Times;
	public static int Global_Config_Mountain_Entry_Times;
	public static int Global_Config_Energy_buy_max_times;
	public static int Global_Config_User_Default_Bag_Space;
	/// <summary>
	/// These float settings start at 0f, not at the neutral 1f that Global_Buff starts with.
	/// </summary>
	public static float Global_Config_Attacker_Harm_Addition;
	public static float Global_Config_Attacker_Hp_Addition;
	public static float Global_Config_Defender_Harm_Addition;
	public static float Global_Config_Defender_Hp_Addition;
	public static float Global_Config_Defender_Hp_Extra_Addition;
	/// <summary>
	/// The asset bundle version numbers also read 0 until LoadConfig sets them.
	/// </summary>
	public static int Global_Config_Assetboundle_Version_Xml;
	public static int Global_Config_Assetboundle_Version_Moster;
	public static int Global_Config_Assetboundle_Version_Music;
	public static int Global_Config_Assetboundle_Version_Background;
	public static int Global_Config_Assetboundle_Version_Equipment;
	/// <summary>
	/// Unlike the scalar settings, the two list settings exist from the start, empty.
	/// Global_Config_Mountain_Cost holds only the outer list; whoever adds a row must create its
	/// inner list.
	/// </summary>
	public static List<int> Global_Config_Model_Open_Level_Inc = new List<int>( );
	public static List<List<int>> Global_Config_Mountain_Cost = new List<List<int>>( );

	//队伍
	public static ArrayList Global_RoleList = new ArrayList( );
	/// <summary>
	/// Global_RoleList is an untyped ArrayList, so readers cast its elements themselves.
	/// Global_RoleDetailList is typed, and nothing in this class keeps the two lists aligned.
	/// </summary>
	public static List<StructPlayerTeamMember> Global_RoleDetailList = new List<StructPlayerTeamMember>( );
	/// <summary>
	/// Role ids of the team, as strings.
	/// </summary>
	public static ArrayList Global_Team = new ArrayList( );
	/// <summary>
	/// Global_TeamProperty is a separate list from Global_Team; nothing here ties the order of one
	/// to the other.
	/// </summary>
	public static List<StructPlayerTeamMember> Global_TeamProperty = new List<StructPlayerTeamMember>( );
	public static string Global_TeamToString;
	public static int Global_TeamLevelToString;
	/// <summary>
	/// Both flags start false until the team is loaded.
	/// </summary>
	public static bool Global_CaptainInTeam;
	public static bool Global_FriendInTeam;
	/// <summary>
	/// The skill fields read 0 until a team is loaded.
	/// </summary>
	public static int Global_SkillId;
	public static int Global_SkillLevel;
	public static float Global_SkillAtk;

	//装备
	public static List<StructPlayerEquipmentList> Global_EquipmentList = new List<StructPlayerEquipmentList>( );
	/// <summary>
	/// Global_ItemList is untyped like Global_RoleList; its elements must be cast when read.
	/// </summary>
	public static ArrayList Global_ItemList = new ArrayList( );
	/// <summary>
	/// Global_CurrentWeaponId starts at 0, not at the -1 the ring id uses for nothing worn.
	/// </summary>
	public static int Global_CurrentWeaponId;
	/// <summary>
	/// -1 means no ring is worn (GameManager and UIGameOverController test for it).
	/// </summary>
	public static int Global_CurrentRingId = -1;
	/// <summary>
	/// The cloth ids also start at 0.
	/// </summary>
	public static int Global_CurrentClothId;
	public static int Global_CurrentClothModelId;
	/// <summary>
	/// Slot 0 is the player's own cloth buff, slot 1 the helper's or the opponent's.
	/// </summary>
	public static PrincessBuff[] Global_ClothBuffQueue = new PrincessBuff[2];
	/// <summary>
	/// Global_allWeaponList and the per-kind lists below are separate List objects. Nothing in this
	/// class copies entries between them or keeps them in step with Global_EquipmentList.
	/// </summary>
	public static List<StructPlayerEquipmentList> Global_allWeaponList = new List<StructPlayerEquipmentList>( );
	public static List<StructPlayerEquipmentList> Global_SwordList = new List<StructPlayerEquipmentList>( );
	public static List<StructPlayerEquipmentList> Global_TachiList = new List<StructPlayerEquipmentList>( );
	public static List<StructPlayerEquipmentList> Global_SpearList = new List<StructPlayerEquipmentList>( );
	public static List<StructPlayerEquipmentList> Global_PikeList = new List<StructPlayerEquipmentList>( );
	public static List<StructPlayerEquipmentList> Global_LongBowList = new List<StructPlayerEquipmentList>( );
	public static List<StructPlayerEquipmentList> Global_StaffList = new List<StructPlayerEquipmentList>( );
	public static List<StructPlayerEquipmentList> Global_GlovesList = new List<StructPlayerEquipmentList>( );
	public static List<StructPlayerEquipmentList> Global_SickleList = new List<StructPlayerEquipmentList>( );
	public static List<StructPlayerEquipmentList> Global_RingList = new List<StructPlayerEquipmentList>( );
	public static List<StructPlayerEquipmentList> Global_ClothList = new List<StructPlayerEquipmentList>( );
	/// <summary>
	/// The enhance lists are likewise one independent list per kind, empty at start.
	/// </summary>
	public static List<StructPlayerItemList> Global_EnhanceTeasure = new List<StructPlayerItemList>( );
	public static List<StructPlayerItemList> Global_SwordEnhanceTreasure = new List<StructPlayerItemList>( );
	public static List<StructPlayerItemList> Global_TachEnhanceTreasure = new List<StructPlayerItemList>( );
	public static List<StructPlayerItemList> Global_SpearEnhanceTreasure = new List<StructPlayerItemList>( );
	public static List<StructPlayerItemList> Global_PikeEnhanceTreasure = new List<StructPlayerItemList>( );
	public static List<StructPlayerItemList> Global_LongBowEnhanceTreasure = new List<StructPlayerItemList>( );
	public static List<StructPlayerItemList> Global_StaffEnhanceTreasure = new List<StructPlayerItemList>( );
	public static List<StructPlayerItemList> Global_GlovesEnhanceTreasure = new List<StructPlayerItemList>( );
	public static List<StructPlayerItemList> Global_SickleEnhanceTreasure = new List<StructPlayerItemList>( );
	public static List<StructPlayerItemList> Global_RingEnhanceTreasure = new List<StructPlayerItemList>( );
	public static List<StructPlayerItemList> Global_ClothEnhanceTreasure = new List<StructPlayerItemList>( );
	public static List<ActivityBonusStruct> Global_BonusList = new List<ActivityBonusStruct>( );

	//关卡
	public static List<StructPlayerHistoryStage> Global_StageHistory = new List<StructPlayerHistoryStage>( );
	/// <summary>
	/// Both stage maps are keyed by int. Dictionary.Add throws on a key already present, so
	/// refilling them needs Clear first or the indexer.
	/// </summary>
	public static Dictionary<int, StageStruct> Global_NomalStageDic = new Dictionary<int, StageStruct>( );
	public static Dictionary<int, StageStruct> Global_ActivityStageDic = new Dictionary<int, StageStruct>( );
	/// <summary>
	/// Global_CurrentStage reads 0 until a stage is chosen.
	/// </summary>
	public static int Global_CurrentStage;
	public static List<int> Global_Mountain_History = new List<int>( );

	//好友,排行,竞技
	public static List<StructPlayerFriendList> Global_FriendList = new List<StructPlayerFriendList>( );
	/// <summary>
	/// Each friend and rank list is its own object; filling one does not touch the others.
	/// </summary>
	public static List<StructPlayerFriendList> Global_TheSixList = new List<StructPlayerFriendList>( );
	public static List<StructPlayerFriendList> Global_Recommend = new List<StructPlayerFriendList>( );
	public static List<StructPlayerRankList> Global_FriendRankList = new List<StructPlayerRankList>( );
	public static List<StructPlayerRankList> Global_TotalRankList = new List<StructPlayerRankList>( );
	public static List<StructPlayerRankList> Global_FiendArenaList = new List<StructPlayerRankList>( );
	public static List<StructPlayerRankList> Global_TotalArenaList = new List<StructPlayerRankList>( );
	/// <summary>
	/// Global_Opponent has no initializer, so it holds its type's default until an opponent is
	/// loaded.
	/// </summary>
	public static OpponentInfo Global_Opponent;
	public static List<StructPlayerTeamMember> Global_OpponentTeamProperty = new List<StructPlayerTeamMember>( );
	/// <summary>
	/// Only the outer list exists at start; each inner team list is created by whoever adds it.
	/// </summary>
	public static List<List<StructPlayerTeamMember>> Global_OpponentTeamPropertyList = new List<List<StructPlayerTeamMember>>( );
	public static List<StructPlayerEquipmentList> Global_OpponentEquipmentList = new List<StructPlayerEquipmentList>( );
	/// <summary>
	/// The opponent's cloth buffs are a growable List, whereas the player's own
	/// Global_ClothBuffQueue is a fixed two-slot array.
	/// </summary>
	public static List<PrincessBuff> Global_OpponentClothBuffQueue = new List<PrincessBuff>( );
	public static InviteInfo Global_InviteInfo;
	/// <summary>
	/// InviteInfoRefreshTime starts at 0f.
	/// </summary>
	public static float InviteInfoRefreshTime;

	//邮件,任务,成就,公告,VIP
	public static List<StructPlayerMailList> Global_MailList = new List<StructPlayerMailList>( );
	/// <summary>
	/// Global_MailNum and Global_TaskNum are separate counters; nothing here keeps them equal to
	/// these lists' Count.
	/// </summary>
	public static List<StructPlayerTask> Global_TaskList = new List<StructPlayerTask>( );
	public static List<StructPlayerAchievement> Global_CompletedArchievementList = new List<StructPlayerAchievement>( );
	public static List<AnnouceDetail> Global_NewsList = new List<AnnouceDetail>( );
	/// <summary>
	/// Global_NewsRecorde holds ints, separate from the news entries in Global_NewsList.
	/// </summary>
	public static List<int> Global_NewsRecorde = new List<int>( );
	public static List<StructVIP> Global_VIPList = new List<StructVIP>( );
}

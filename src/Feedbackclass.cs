/*
 * Keeps a stage's results in static state. FeedbackInformation records one killed enemy with its
 * round and the IDs and counts of fragment and box drops. FeedbackClass holds running totals, the
 * selected game mode and its constants, buff lists and stage conditions, and Reset returns the
 * per-run totals to their starting values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/* 记录关卡怪物击杀情况 */

public struct FeedbackInformation
{
    public int EnemyId;

    public int Type;

    public int Round;
	
	/* 碎片有三种 */
	
	/* 衣服碎片 */
	public int MaterialCloth;

    /* 武器碎片 */
    public int MaterialWeapon;

    /* 饰品碎片 */
    public int MaterialAccessories;
	
	/* 木箱 */
	
    public int WoodBoxNum;

    public int WoodBoxID;
	
	/* 红箱 */

    public int RedBoxNum;

    public int RedBoxID;
	
	/* 金箱 */

    public int GoldBoxNum;

    public int GoldBoxID;



    public FeedbackInformation(int ID, int t, int  r, int wid, int rid, int gid)
    {
        this.EnemyId = ID;
        this.Type = t;
        this.Round = r;
        // Only the identifying fields come from the arguments; every fragment and box count starts
        // at zero for the caller to raise.
        this.WoodBoxID = wid;
        this.RedBoxID = rid;
        this.GoldBoxID = gid;
		
		this.MaterialCloth = 0;
        this.MaterialWeapon = 0;
        this.MaterialAccessories = 0;
		
        this.WoodBoxNum = 0;
        this.RedBoxNum = 0;
        this.GoldBoxNum = 0;
    }
}


public class FeedbackClass
{
    /* 全局ID，为确定当前关卡信息 */
    public static int CurrentStageID = 0;
    /* 全局金币 */
    public static int Global_Coin = 0;
    /* 全局波数 */
    public static int  Global_Round = 0;

    /// <summary>
    /// One entry per recorded kill; Reset empties it.
    /// </summary>
    public static List<FeedbackInformation> Global_Feedback = new List<FeedbackInformation>();

    /// <summary>
    /// Reset sets this to int.MinValue &gt;&gt; 1, which is -1073741824, far below any ordinary
    /// attack value.
    /// </summary>
    public static int Global_Max_Atk;

    /* 当前挑战关卡名 */
    public static string StageName = " ";

    /* 当前使用buff的id */
    public static List<int> Global_BuffIDList = new List<int>();

    /* 最大掉落金币 */
    public static int Global_MaxCoin = 0;

    /* 隐藏怪物击杀数 */
    public static int Global_Hide = 0;

    /* 金币怪物击杀数 */
    public static int Global_GoldMonster = 0;
    /* 通关时间 */

    public static float Global_ClearTime = 0;
	
	/* 衣服碎片 */

    public static int Global_MaterialCloth = 0;

    /* 武器碎片 */

    public static int Global_MaterialWeapon = 0;

    /* 配饰碎片 */

    public static int Global_MaterialAccessories = 0;
	
	/* 木箱数量 */

    public static int Global_WoodBoxNum = 0;
	
	/* 红箱数量 */

    public static int Global_RedBoxNum = 0;
	
	/* 金箱数量 */

    public static int Global_GoldBoxNum = 0;

    public static int Global_FieldNum = 0;

    public static int Global_CrownToCoinProportion = 0;

    /* 冲刺模式 单兵种数 */

    public static int Global_OnlyOneTypeSoldiers = 0;

    /// <summary>
    /// Starts at 1, and Reset returns it to 1 rather than 0.
    /// </summary>
    public static int Global_Harm = 1;

    /* 游戏模式选择 */

    public static int Global_GameMode = ADVENTURES;
    /* 游戏关卡(金山) */
    public const int ADVENTURES = 0;

    /// <summary>
    /// Mode values for Global_GameMode; UnitAbstract checks PK, Escort, GOLD_MOUNTAIN and SKILLDEMO
    /// to change how hits are handled and shown.
    /// </summary>
    public const int PK = 1;

    public const int GOLD_MOUNTAIN = 2;

    public const int Escort = 3;

    public const int SKILLDEMO = 4;

    public const int GuideID1002 = 1002;

    public const int ACTIVITY = 5;

    /* PK 模式中使用的Buff */
    public static int Global_PKUseBuffSelf = 0;

    public static int Global_PKUseBuffOther = 0;

    /* 使用的活动ID */
    public static int Global_ActivityID = 0;

    public static int Global_CoinCondition = 0;

    public static int Global_RoundCondition = 0;
    /* 杀死的怪物信息 */
    public static List<string> ftimes = new List<string>();
    /* 使用过的buff id */
    public static List<int> AppliedBuffID = new List<int>();

    /* 全局恢复 */
    public static void Reset()
    {
        // Only run totals are cleared here; the stage ID, stage name, game mode, buff lists,
        // activity ID, coin and round conditions and ftimes are not touched.
        Global_Harm = 1;
        Global_OnlyOneTypeSoldiers = 0;
        Global_Max_Atk = int.MinValue >> 1;
        Global_FieldNum = 0;
        Global_Coin = 0;
        Global_Round = 0;
        Global_Feedback.Clear();
        Global_Hide = 0;
        Global_GoldMonster = 0;
        Global_ClearTime = 0;
        Global_MaterialCloth = 0;
        Global_MaterialWeapon = 0;
        Global_MaterialAccessories = 0;
        Global_RedBoxNum = 0;
        Global_WoodBoxNum = 0;
        Global_GoldBoxNum = 0;
    }
}

/// <summary>
/// Indices into PlayerClass.Global_Buff.
/// </summary>
public enum GLOBAL_BUFF
{
	Damage_up = 0,
	Def_up = 1,
	Energy_up = 2,
	Is_OneMoreLife = 3
}

/// <summary>
/// Cloth property codes (EquiptmentStruct.Property 3 to 6).
/// </summary>
public enum RolePropertyType
{
	Fire = 3,
	Wind = 4,
	Earth = 5,
	Leid = 6
}

/// <summary>
/// The following three name the PrincessBuff.buffType that cloth properties 3 to 6 give, in that
/// order. RankManager applies only the PrincessBuff flags, so each maps to one of them.
/// </summary>
public enum ClothBuffRework
{
	HP = PrincessBuff.hpAdd,
	ATK = PrincessBuff.atkAdd,
	ElementA = PrincessBuff.coinAdd,
	ElementB = PrincessBuff.goldBoxAdd
}

/// <summary>
/// The helper's cloth buff, by the cloth's RolePropertyType.
/// </summary>
public enum WindStageInnerID
{
	FireBuff = PrincessBuff.hpAdd,
	WindBuff = PrincessBuff.atkAdd,
	EarthBuff = PrincessBuff.coinAdd,
	WaterBuff = PrincessBuff.goldBoxAdd
}

public class BuffAndParmSet
{
	public enum PricessBuffType
	{
		BUFF_FS = PrincessBuff.hpAdd,
		BUFF_AVOIDDAMAGE = PrincessBuff.atkAdd,
		BUFF_SKILLNOEFFECTED = PrincessBuff.coinAdd,
		BUFF_ATTACKENDHP = PrincessBuff.goldBoxAdd
	}
}

/// <summary>
/// The swipes of TouchAnalysis.TouchState().
/// </summary>
public enum TouchState
{
	MoveLeft = TouchAnalysis.TOUCHMoveLeft,
	MoveRight = TouchAnalysis.TOUCHMoveRight
}

/// <summary>
/// Stages 7001 to 7999 are the activity stages: FeedbackClass.Global_GameMode 5.
/// </summary>
public enum StageMode
{
	Youpin = FeedbackClass.ACTIVITY
}

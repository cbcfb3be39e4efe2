/// <summary>
/// Skill level row. Attack and area are floats, and the others are ints.
/// </summary>
public struct SkillLevelStruct
{
	public int SkillScheduleID;
	public int SkillID;
	public int SkillLevel;
	public float SkillAtk;
	public float SkillAtkArea;
	public int SkillAtkAmount;
	public int SkillUpgrateCoins;
}

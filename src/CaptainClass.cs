/// <summary>
/// Captain value types: skill identity and icon, per-level skill attack, area, amount and upgrade
/// price, and the captain's level values.
/// </summary>
public struct CaptainSkillStruct
{
	public int SkillId;
	public int SkillTypeId;
	public string SkillName;
	public string SkillIconName;
}

public struct CaptainSkillUpgradeStruct
{
	public int SkillId;
	public int SkillLevel;
	public float SkillAttackValue;
	public float SkillAttackArea;
	public int SkillAttackAmount;
	public int SkillUpgradePrice;
}

public struct CaptainStruct
{
	public int CaptainLevel;
	public int CaptainAttackLevel;
	public int CaptainHpLevel;
	public int CaptainEnhanceExpValue;
}

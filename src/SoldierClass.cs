/// <summary>
/// Soldier value types: per-enhancement bonuses, per-level attack, HP and upgrade price, and base
/// role data. All fields are ints except the names, the icon and e_type_id.
/// </summary>
public struct SoldierEnhanceStruct
{
	public int EnhanceLevel;
	public int EnhanceAttackAdded;
	public int EnhanceHpAdded;
}
public struct SoldierLevelStruct
{
	public int RoleId;
	public int EquipId;
	public int RoleLevel;
	public int AttackValue;
	public int HpValue;
	public int UpgradePrice;
	public int ScheduleID;
}
public struct SoldierStruct
{
	public int RoleId;
	public int SkillId;
	public string RoleName;
	public int RoleProperty;
	public string RoleIconName;
	public string e_type_id;
}

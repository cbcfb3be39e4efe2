/// <summary>
/// String rows. StructRoleLevelAdded and StructRoleLevelProperty hold per-level atk and hp for a
/// role_id, and the latter also holds e_id, s_id and price. StructRoleListStruct holds role
/// definitions, and StructRoleSoul holds add_level with a price.
/// </summary>
public struct StructRoleLevelAdded
{
	public string role_id;
	public string level;
	public string added;
	public string atk;
	public string hp;
}
public struct StructRoleLevelProperty
{
	public string role_id;
	public string e_id;
	public string s_id;
	public string level;
	public string atk;
	public string hp;
	public string price;
}
public struct StructRoleListStruct
{
	public string role_id;
	public string skill_id;
	public string equipment_type_id;
	public string name;
	public string property;
	public string icon;
	public string atk_long;
}
public struct StructRoleSoul
{
	public string add_level;
	public string price;
}

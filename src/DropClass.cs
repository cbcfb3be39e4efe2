/// <summary>
/// Role and drop records with no behaviour. Most ids and levels are ints, while names, icon names,
/// UserID, DropEquipment.Num and every DropEquipmentItem field are strings.
/// </summary>
public struct CurHaveRoleInfoStruct
{
	public int role_id;
	public string UserID;
	public int role_level;
	public int role_value_added_level;
	public int current_skill_level;
	public int atk_order;
}
public struct DropChestBoxStruct
{
	public int ID;
	public int TypeID;
}
public struct DropEquipment
{
    public string Name;
    public string Num;
    public int StarLevel;
}
public struct DropEquipmentItem
{
	public string EquipId;
	public string EquipType;
	public string EquipNum;
	public string BoxID;
}
public struct DropInfo
{
	public string IconName;
	public int ID;
	public int TypeID;
	public int StarLevel;
}

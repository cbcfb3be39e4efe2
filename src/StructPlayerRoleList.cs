/// <summary>
/// Records for a player's roles, tasks and team members, with string fields. The one exception is
/// StructPlayerTeamMember.is_leader, which is a bool. StructPlayerRoleList carries the same five
/// fields as CurHaveRoleInfoStruct, which adds UserID and holds the rest as ints. StructPlayerTask
/// pairs task_schedule_value with sys_task_target_value. StructPlayerTeamMember has id and sid
/// fields for weapon, ring and cloth, plus a mod id for cloth.
/// </summary>
public struct StructPlayerRoleList
{
	public string role_id;
	public string role_level;
	public string role_value_added_level;
	public string current_skill_level;
	public string atk_order;
}
public struct StructPlayerTask
{
	public string id;
	public string task_schedule_value;
	public string is_done;
	public string type_id;
	public string sys_task_target_value;
	public string task_name;
	public string task_description;
	public string bonus_type;
	public string bonus_id;
	public string bonus_amount;
	public string task_target_description;
    public string user_task_id;
}
public struct StructPlayerTeamMember
{
    public string role_id;
    public bool is_leader;
    public string atk_order;
    public string atk;
    public string level;
    public string hp;
    public string role_property;
    public string role_icon;
    public string equip_id;
    public string equip_model_id;
    public string equip_icon;
    public string weapon_id;
    public string weapon_sid;
    public string ring_id;
    public string ring_sid;
    public string cloth_id;
    public string cloth_mod_id;
    public string cloth_sid;
    public string skill_atk;
    public string skill_id;
    public string skill_level;
    public string add_level;
}

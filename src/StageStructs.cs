/// <summary>
/// Stage value types. PassStageStruct wraps an int array that stays null until assigned.
/// StageSimpleStruct and StageStruct hold ids, names and types as strings and counts as ints.
/// </summary>
public struct PassStageStruct
{
	public int[] startNum;
}
public struct StageSimpleStruct
{
	public string stage_id;
	public int energy;
	public string stage_name;
	public int stage_area;
	public string stage_type;
	public int is_boss;
}
public struct StageStruct
{
	public string stage_id;
	public int energy;
	public int stage_order;
    public string world_type;
    public string stage_type;
    public int crown_cost;
	public string stage_name;
	public int stage_area;
	public int stage_arount;
	public int stage_crown;
	public int award_num;
	public int award_itemid;
	public int material_multiple;
}

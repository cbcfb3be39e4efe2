/// <summary>
/// Stage table rows in which every field is a string, so numbers must be parsed before use.
/// StructStageList holds per-stage costs and requirements. It also holds a min and max pair of
/// material values and of drop values for each of four enemy kinds (monster, little boss, big boss
/// and special boss), plus an amount for each kind and ticket and display fields.
/// StructStageSimpleList has the same six fields as StageSimpleStruct, with energy, stage_area and
/// is_boss as strings instead of ints.
/// </summary>
public struct StructStageList
{
	public string stage_id;
	public string energy;
	public string map_id;
	public string item_id;
	public string item_amount;
	public string stage_order;
	public string world_type;
	public string stage_type;
	public string round_require;
	public string crown_require;
	public string rare_monster;
	public string crown_cost;
	public string gold_ship;
	public string monster_material_min;
	public string monster_material_max;
	public string little_boss_material_min;
	public string little_boss_material_max;
	public string big_boss_material_min;
	public string big_boss_material_max;
	public string special_boss_material_min;
	public string special_boss_material_max;
	public string monster_drop_min;
	public string monster_drop_max;
	public string little_boss_drop_min;
	public string little_boss_drop_max;
	public string big_boss_drop_min;
	public string big_boss_drop_max;
	public string special_boss_drop_min;
	public string special_boss_drop_max;
	public string material_multiple;
	public string monster_amount;
	public string little_boss_amount;
	public string big_boss_amount;
	public string coin_amount;
	public string ticket_type;
	public string ticket_amount;
	public string stage_name;
	public string stage_area;
	public string special_boss_amount;
	public string star_count;
	public string is_boss;
    public string stage_bg_type;
}
public struct StructStageSimpleList
{
	public string stage_id;
	public string energy;
	public string stage_name;
	public string stage_area;
	public string stage_type;
	public string is_boss;
}

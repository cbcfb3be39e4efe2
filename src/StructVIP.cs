/// <summary>
/// VIP tier row of int counts and costs. arena_get_soul_added, battle_get_material_added, both
/// coins_reduce values and registration_award_added are floats. UIVIPController lists each perk
/// field from buy_energy_times_added onward only when it is positive.
/// </summary>
public struct StructVIP
{
	public int level;
	public int user_nickname_color;
	public int vip_tips_Material;
    public int rmb_cost;
	public int buy_energy_times_added;
	public int coin_mountain_times_added;
	public int arena_cd_time_reduce;
	public float arena_get_soul_added;
	public float battle_get_material_added;
	public float engulf_need_coins_reduce;
	public float evolution_need_coins_reduce;
	public int snatch_times_added;
	public int redcard_lottery_free_times;
	public int relive_free_times;
	public float registration_award_added;
}

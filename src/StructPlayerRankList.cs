/// <summary>
/// Rank row of strings, holding both the current rank and last_time_rank.
/// </summary>
public struct StructPlayerRankList
{
	public string rank;
	public string last_time_rank;
	public string nickname;
	public string user_atk;
	public string user_hp;
	public string user_level;
	public string role_id;
}

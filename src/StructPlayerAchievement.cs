/// <summary>
/// Player achievement state in which is_done and get_bonus are strings, not bools.
/// </summary>
public struct StructPlayerAchievement
{
	public string id;
	public string target;
	public string is_done;
	public string get_bonus;
	public string is_done_time;
}

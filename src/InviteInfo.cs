/// <summary>
/// Value type with two string codes and two int counters.
/// </summary>
public struct InviteInfo
{
	public string invite_id;
	public int code_used_times;
	public int get_bonus_times;
	public string invited_code;
}

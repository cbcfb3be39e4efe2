/// <summary>
/// Friend row of strings: user stats, role, three equipment ids with levels, skill values and
/// invited. atk is separate from user_atk.
/// </summary>
public struct StructPlayerFriendList
{
	public string user_id;
	public string nickname;
	public string user_level;
	public string user_atk;
	public string user_hp;

    public string atk;

	public string role_id;
	public string cloth;
	public string cloth_level;
	public string ring;
	public string ring_level;
	public string weapon;
	public string weapon_level;
    public string skill;
    public string skillLevel;
    public string skillAtk;

    public string invited;
}

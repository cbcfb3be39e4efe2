/// <summary>
/// Skill level row of strings, atk_area and skillTime included.
/// </summary>
public struct StructSkillLevelProperty
{
	public string id;
	public string s_id;
	public string level;
	public string atk;
	public string atk_area;
	public string atk_amount;
	public string coins;
    public string skillTime;
}

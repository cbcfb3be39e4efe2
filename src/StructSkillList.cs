/// <summary>
/// Skill row of four strings: s_id, type_id, name and icon.
/// </summary>
public struct StructSkillList
{
	public string s_id;
	public string type_id;
	public string name;
	public string icon;
}

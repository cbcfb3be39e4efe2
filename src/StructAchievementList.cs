/// <summary>
/// Achievement list row in which every field is a string, value1, value2 and the item reward fields
/// included.
/// </summary>
public struct StructAchievementList
{
	public string id;
	public string type_id;
	public string name;
	public string value1;
	public string value2;
	public string desc;
	public string icon;
	public string item_type;
	public string item_id;
	public string item_amount;
}

/// <summary>
/// Drop table rows held as strings, so rate, drop_min and drop_max need parsing before use.
/// StructDropType shares dropping_id.
/// </summary>
public struct StructDropList
{
	public string id;
	public string drop_item_type;
	public string dropping_id;
	public string drop_item_id;
	public string rate;
	public string drop_min;
	public string drop_max;
	public string drop_name;
}
public struct StructDropType
{
	public string dropping_id;
	public string dropping_type;
	public string icon;
}

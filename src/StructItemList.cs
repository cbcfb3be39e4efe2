/// <summary>
/// Item rows. PropertyStruct keeps item_id and item_type_id as ints. StructItemList keeps every
/// field as a string and adds item_desc and sell_price.
/// </summary>
public struct PropertyStruct
{
	public int item_id;
	public int item_type_id;
	public string item_name;
	public string item_value1;
	public string item_value2;
	public string item_value3;
	public string item_star;
	public string item_icon;
}
public struct StructItemList
{
	public string item_id;
	public string item_type_id;
	public string item_name;
	public string item_value1;
	public string item_value2;
	public string item_value3;
	public string item_star;
	public string item_icon;
    public string item_desc;
    public string sell_price;
}

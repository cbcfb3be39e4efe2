/// <summary>
/// Bag list row in which price and for_sale stay strings.
/// </summary>
public struct StructBagList
{
	public string bag_id;
	public string for_sale;
	public string bag_name;
	public string pay_type;
	public string price;
	public string bag_icon;
	public string description;
}

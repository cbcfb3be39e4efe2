/// <summary>
/// Links a bag_id to one item type, item id and amount.
/// </summary>
public struct StructBagProperty
{
	public string bag_id;
	public string item_type;
	public string item_id;
	public string item_amount;
}

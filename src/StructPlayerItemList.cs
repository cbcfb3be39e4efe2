/// <summary>
/// Pairs an item_id with its item_amount, both kept as strings.
/// </summary>
public struct StructPlayerItemList
{
	public string item_id;
	public string item_amount;
}

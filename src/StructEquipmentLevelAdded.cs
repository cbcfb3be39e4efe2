/// <summary>
/// String rows for equipment level bonuses and equipment definitions. StructEquipmentListStruct has
/// a string counterpart for every EquiptmentStruct field, for example star for StarLevel.
/// </summary>
public struct StructEquipmentLevelAdded
{
	public string id;
	public string level;
	public string added;
	public string exp;
	public string pt;
	public string price;
	public string redcard;
}
public struct StructEquipmentListStruct
{
	public string id;
	public string type_id;
	public string property;
	public string name;
	public string star;
	public string property_value;
	public string sell_price;
	public string model_id;
	public string level_limit;
	public string evolution_id;
	public string evolution_price;
	public string max_level;
}

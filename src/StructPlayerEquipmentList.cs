/// <summary>
/// Owned equipment row, all strings, with equipment_id and a separate id field.
/// </summary>
public struct StructPlayerEquipmentList
{
	public string equipment_id;
	public string equipment_level;
	public string current_equipment_exp;
	public string amount;
	public string used_status;
	public string id;
	public string model_id;
	public string equipment_star;
	public string type_id;
}

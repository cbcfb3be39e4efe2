/// <summary>
/// Purchase list row in which cny and recard are kept as strings.
/// </summary>
public struct StructIAPList
{
	public string iap_id;
	public string name;
	public string cny;
	public string recard;
}

/// <summary>
/// Opponent record whose role_id, name and level are all strings.
/// </summary>
public struct OpponentInfo
{
	public string role_id;
	public string name;
	public string level;
}

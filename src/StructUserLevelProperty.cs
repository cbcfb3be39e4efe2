/// <summary>
/// Row of five strings for one level: level, atk, hp, exp and max_pool.
/// </summary>
public struct StructUserLevelProperty
{
	public string level;
	public string atk;
	public string hp;
	public string exp;
	public string max_pool;
}

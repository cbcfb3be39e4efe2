/// <summary>
/// Per-level record of four ints: level, atk, hp and exp.
/// </summary>
public struct LeaderLevelInfo
{
	public int level;
	public int atk;
	public int hp;
   public  int exp;
}

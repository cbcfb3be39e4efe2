/// <summary>
/// Arena value types with no behaviour. ArenaAward spans the ranks from MinRank to MaxRank with
/// three string award amounts. ArenaBasic keeps its counts as strings but CDRestTime as an int.
/// </summary>
public struct ArenaAward
{
	public int MinRank;
	public int MaxRank;
	public string AwardNum1;
	public string AwardNum2;
	public string AwardNum3;
	public string Type;
}
public struct ArenaBasic
{
	public string JoinTimes;
	public string BuyChanceTimes;
	public string RemainTimes;
	public string SelfRank;
	public int CDRestTime;
}
public struct ArenaHistory
{
	public int ArenaIndex;
	public string OpponentID;
	public string OpponentName;
	public string Result;
}
public struct ArenaOpponent
{
	public string OpponentID;
	public string OpponentRoleID;
	public string OpponentName;
	public string OpponentLevel;
	public string OpponentRank;
}

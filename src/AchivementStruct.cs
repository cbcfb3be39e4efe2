/// <summary>
/// Value type with no behaviour. Ids and progress are ints, while texts, finishedTime and all three
/// award fields are strings.
/// </summary>
public struct AchivementStruct
{
	public int typeId;
	public int achiveId;
	public string achiveName;
	public string achiveDescription;
	public string achiveIcon;
	public int achiveFinishedStation;
	public string finishedTime;
	public int finishedProgress;
	public string sharedType;
	public string awardID;
	public string awardType;
	public string awardNum;
}

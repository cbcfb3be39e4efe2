/*
 * Activity, announcement and bonus records with no behaviour. Their List fields are references, so
 * copies of a struct share one list, and a default struct holds null there.
 */
using System.Collections.Generic;

public struct ActivityBonusItem
{
	public string itemid;
	public string type;
	public string amount;
}
public struct ActivityBonusStruct
{
    public string id;
    public string icon;
    public string name;
    public List<ActivityBonusItem> bonuslist;
}
public struct ActivityDetail
{
    public string activityID;
    public string title;
    public string desp;
    public string condition_type;
    public List<AwardDetail> bonusList;
}
public struct AnnouceDetail
{
	public string annouceID;
	public string title;
	public string desp;
}
public struct AwardDetail
{
	public string condition;
	public string icon;
	public string isGet;
	public string fetch;
	public string conditionTrue;
	public List<ActivityBonusItem> bonus;
}
/// <summary>
/// Unlike the item lists above, bonus here holds plain ints.
/// </summary>
public struct StructdailyAward
{
    public string condition;
    public List<int> bonus;
}

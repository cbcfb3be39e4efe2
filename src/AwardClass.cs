/// <summary>
/// Plain award records. AwardStruct keeps count and ids as strings, beside isNew and starLevel.
/// </summary>
public struct AwardBox
{
    public string Value;
}
public struct AwardStruct
{
    public string count;
    public string awardID;
    public string awardType;
    public bool isNew;
    public int starLevel;
}

/// <summary>
/// Buff record in which Value is a float and ItemValue1 is an int.
/// </summary>
public struct SystemBuffStruct
{
	public int ID;
	public int TypeID;
	public string Name;
	public float Value;
    public int StarLevel;
    public string IconName;
    public int ItemValue1;
}

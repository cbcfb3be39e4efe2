/// <summary>
/// Equipment value types with no behaviour. EquiptmentStruct holds fixed stats as ints, and
/// EquiptmentEnhanceStruct holds one row of per-level enhancement values. EquiptmentToShowStruct
/// combines level, exp, proficiency and property with Status and EquipNum, and keeps PropertyValue
/// as a float where EquiptmentStruct uses an int. Id fields are spelled EquipId, EquitId and
/// Equipid in different structs, so matching them needs care. GoodsItemStruct and
/// ObtainedEquiptmentStruct add amounts and status codes.
/// </summary>
public struct EquiptmentEnhanceStruct
{
    public int EquitId;
    public int EquitLevel;
    public int EquitAdded;
    public int EquitProficiency;
    public int EnhancePtValue;
    public int EnhancePriceValue;
    public int EnhanceRedRecord;
}
public struct EquiptmentStruct
{
    public int EquipId;
    public int TypeId;
    public string Name;
    public int StarLevel;
    public int Property;
    public int PropertyValue;
    public int PriceSellValue;
    public int ModelId;
    public int LevelLimit;
    public int EvolutionId;
    public int EvolutionPrice;
    public int MaxLevel;
}
public struct EquiptmentToShowStruct
{
    public int Equipid;
    public string Name;
    public int TypeId;
    public int StarLevel;
    public int EquitLevel;
    public int ExpValue;
    public int EquitProficiency;
    public float PropertyValue;
    public int Property;
    public int Status;
    public int EquipNum;
    public int maxLevel;
}
public struct GoodsItemStruct
{
	public int GoodsID;
	public int Status;
	public int Amount;
    public string Name;
    public int PayType;
    public int Price;
    public string Desciption;
    public string Icon;
}
public struct ObtainedEquiptmentStruct
{
	public int EquitId;
	public int RoleId;
	public int EquitLevel;
	public int ExpValue;
	public int Amount;
	public int Status;
	public int SpecialID;
}

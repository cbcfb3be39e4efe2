/// <summary>
/// Three plain records. fightStruct and SoliderDetail hold numeric stats, and thief holds four
/// string fields.
/// </summary>
public struct fightStruct
{
    public int level;
    public int atk;
    public int hp;
    public int EquipId;
    public int TypeId;
}
public struct SoliderDetail
{
    public int Property;
    public float Atk;
    public int HP;
    public int Level;
    public string IconName;
}
public struct thief
{
    public string ID;
    public string Name;
    public string Level;
    public string RoleID;
}

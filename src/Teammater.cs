/// <summary>
/// Teammate snapshot made mostly of ints: level, hp, atk, and item and skill ids. The icon names
/// and lblName are strings, and SkillAtk is a float.
/// </summary>
public struct Teammater
{
    public string UserID;
    public int RoleID;
    public int lblLV;
    public string lblName;
    public int lblHP;
    public int lblATK;
    public int ClothID;
    public int ClothLevel;
    public int WeaponID;
    public int SkillID;
    public int RingID;
    public int Invited;
    public string WeaponIconName;
    public string ClothIconName;
    public string RingIconName;
    public string SkillIconName;
    public string RoleIconName;
    public int SkillLevel;
    public float SkillAtk;
    public int Property;
}

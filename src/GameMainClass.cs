/*
 * PrincessBuff pairs a bit-flag buffType with a float amount. RaidsResult holds string totals and
 * a drop list.
 */
using System.Collections.Generic;

public struct PrincessBuff
{
    /// <summary>
    /// Only the sign bit is set, so none never overlaps the four flags. For example, atkAdd |
    /// coinAdd is 5.
    /// </summary>
    public const int none = unchecked((int)0x80000000);
     
    public const int atkAdd = 1 << 0;
     
    public const int hpAdd = 1 << 1;
     
    public const int coinAdd = 1 << 2;
     
    public const int goldBoxAdd = 1 << 3;

    public int buffType;
    public float num;//添加的数量 攻击添加比例量，生命值添加量
}
public struct RaidsResult
{
    public string RaidsTimes;
    public string CoinsValue;

    public string WeaponNum;
    public string RingNum;
    public string ClothNum;
    public List<DropEquipment> RaidsEquipmentList;
}

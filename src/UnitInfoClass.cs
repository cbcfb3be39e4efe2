/*
 * Holds a unit's map position, its Number and a LongDis flag that defaults to false.
 */
using UnityEngine;

/// <summary>
/// 单位信息
/// </summary>
public class UnitInfoClass
{
    public Vector2 Position;
    public int Number;
    public bool LongDis;

    public UnitInfoClass(Vector2 pos, int number, bool lDis = false)
    {
        Position = pos;
        Number = number;
        LongDis = lDis;
    }
}

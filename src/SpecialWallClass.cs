/*
 * Plain holder pairing a map position with an integer hit-point count.
 */
using UnityEngine;

/// <summary>
/// 特殊墙
/// </summary>
public class SpecialWallClass
{
    public Vector2 Position;
    public int HP;

    public SpecialWallClass(Vector2 pos, int hp)
    {
        Position = pos;
        HP = hp;
    }
}

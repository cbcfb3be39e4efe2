/*
 * Plain holder pairing a map position with the attack value parsed for it.
 */
using UnityEngine;

/// <summary>
/// 落石
/// </summary>
public class RockClass
{
    public Vector2 Position;
    public float Atk;

    public RockClass(Vector2 position, float damage)
    {
        Position = position;
        Atk = damage;
    }
}

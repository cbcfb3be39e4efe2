using UnityEngine;

/// <summary>
/// A weak point of an enemy: a child collider tagged "Weakness" (Enemy.SetupWeaknesses adds this
/// component). While it has HP, a hit on it hurts the enemy DAMAGEFACTOR times as much; the hit
/// also wears its HP down, and at 0 it breaks: its collider goes off, so later hits land on the body.
/// RankManager sets HP for bosses from the monster table (hp1..hp3).
/// </summary>
public class EnemyWeakness : MonoBehaviour
{
	public const float DAMAGEFACTOR = 3f;

	public float HP = 100;

	/// <summary>
	/// Takes a hit of the given damage and answers the damage the enemy itself takes.
	/// </summary>
	public float Hit(float damage)
	{
		if (HP <= 0)
		{
			return damage;
		}
		HP -= damage;
		if (HP <= 0)
		{
			HP = 0;
			if (collider != null)
			{
				collider.enabled = false;
			}
		}
		return damage * DAMAGEFACTOR;
	}
}

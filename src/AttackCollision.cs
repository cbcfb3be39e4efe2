using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On every child of a unit tagged "AtkBox" (UnitAbstract sets it up, with a trigger collider).
/// While the owner's attack is live, that is while it has READYTOATTACK (a soldier flying after the
/// princess's kick), each hostile body or weak point the box touches is hit once.
/// Clear forgets what was hit, so the next attack can hit it again; Reset also switches the box
/// back on.
/// </summary>
public class AttackCollision : MonoBehaviour
{
	private UnitAbstract owner;
	private List<Transform> hitList = new List<Transform>();

	public void Reset()
	{
		Clear();
		owner = null;
		if (collider != null)
		{
			collider.enabled = true;
		}
	}

	public void Clear()
	{
		hitList.Clear();
	}

	void OnTriggerEnter(Collider c)
	{
		if (owner == null)
		{
			owner = transform.root.GetComponent<UnitAbstract>();
		}
		if (owner == null || owner.information == null || owner.Die() || !owner.ReadyToAttack())
		{
			return;
		}
		Transform t = c.transform;
		if (t.tag == "AtkBox" || !owner.Hostile(t))
		{
			return;
		}
		// A body counts once whichever of its colliders is touched; each weak point counts once
		// on its own.
		Transform key = t.tag == "Weakness" ? t : t.root;
		if (hitList.Contains(key))
		{
			return;
		}
		if (Strike(t, owner.information, 1f, transform.position))
		{
			hitList.Add(key);
		}
	}

	/// <summary>
	/// One hit of attacker on the unit that owns t: the damage of NumericalAnalysis.Damage times
	/// rate, raised by the weak point when t is one. Answers false when there is no living unit to hit.
	/// </summary>
	public static bool Strike(Transform t, SpriteInformation attacker, float rate, Vector3 pos)
	{
		if (t == null || attacker == null)
		{
			return false;
		}
		UnitAbstract target = t.root.GetComponent<UnitAbstract>();
		if (target == null || target.Die())
		{
			return false;
		}
		float damage = NumericalAnalysis.Damage(attacker, target.information) * rate;
		if (t.tag == "Weakness")
		{
			EnemyWeakness weakness = t.GetComponent<EnemyWeakness>();
			if (weakness != null)
			{
				damage = weakness.Hit(damage);
			}
		}
		target.BeAttacked(damage, attacker, pos);
		return true;
	}
}

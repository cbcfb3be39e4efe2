using UnityEngine;

/// <summary>
/// Base of the soldiers' role states (Magician, GunMessager and the roles below). Excute refreshes
/// stateinfo from the soldier's Animator every frame, so a subclass switches on the clip playing.
/// The roles written on it share one flow (runRole):
///  - kicked by the princess the soldier flies in the "Attack" clip, turned along its flight;
///  - a tap in the air (Soldiers.TransformOnAir) calls AttackOnAir, which casts: Attack sets the
///    animator's state, and once the "Skill" clip plays, cast runs once and skilling every frame
///    until the role sets the state back to Idle;
///  - back in "Idle" the soldier faces its foes and is ready to cast on its next flight.
/// Walking forward or back plays Flyin or Flyoff; a hit on the ground plays BeenHit for HURTTIME.
/// </summary>
public class SoldierStateClass<T> : StateAbstract<T>
{
	private const float HURTTIME = 0.5f;
	private static readonly string[] roleStates = new string[] { "Idle", "Attack", "Advance", "Retreat", "Skill" };

	protected Soldiers s;
	protected AnimatorStateInfo stateinfo;

	private float hurtUntil = -1f;
	private bool canSkill = true;
	private float castTime;

	public override void Enter(T t)
	{
		base.Enter(t);
		s = t as Soldiers;
	}

	public override void Excute(T t)
	{
		base.Excute(t);
		if (s == null)
		{
			s = t as Soldiers;
		}
		if (s == null || s.Anim == null)
		{
			return;
		}
		stateinfo = s.Anim.GetCurrentAnimatorStateInfo(0);
		if (hurtUntil >= 0f && Time.time >= hurtUntil)
		{
			hurtUntil = -1f;
			if (s.Anim.GetInteger("state") == (int)SoldierState.BeenHit)
			{
				s.Anim.SetInteger("state", (int)SoldierState.Idle);
			}
		}
	}

	/// <summary>
	/// The tap in the air; each role casts here.
	/// </summary>
	public virtual void AttackOnAir(T t)
	{
	}

	public override void Advance(T t)
	{
		base.Advance(t);
		Soldiers soldier = t as Soldiers;
		soldier.Anim.SetInteger("state", (int)SoldierState.Flyin);
	}

	public override void Retreat(T t)
	{
		base.Retreat(t);
		Soldiers soldier = t as Soldiers;
		soldier.Anim.SetInteger("state", (int)SoldierState.Flyoff);
	}

	/// <summary>
	/// Only a soldier standing on the ground plays the hurt clip; one in the air keeps flying.
	/// </summary>
	public override void BeAttacked(T t)
	{
		base.BeAttacked(t);
		Soldiers soldier = t as Soldiers;
		if (soldier == null || soldier.Die() || soldier.ReadyToAttack() || soldier.IsPause)
		{
			return;
		}
		State = (int)SoldierState.BeenHit;
		soldier.Anim.SetInteger("state", (int)SoldierState.BeenHit);
		hurtUntil = Time.time + HURTTIME;
	}

	public override void Death(T t)
	{
		base.Death(t);
		State = (int)SoldierState.Death;
	}

	/// <summary>
	/// The roles' common Excute (see the class summary).
	/// </summary>
	protected void runRole(Soldiers soldier)
	{
		string clip = string.Empty;
		foreach (string name in roleStates)
		{
			if (stateinfo.IsName("State." + name))
			{
				clip = name;
				break;
			}
		}
		switch (clip)
		{
		case "Idle":
			// Just kicked (state ReadyToAttack) the soldier keeps the heading of its flight.
			if (soldier.Anim.GetInteger("state") != (int)SoldierState.ReadyToAttack)
			{
				soldier.Turn();
			}
			State = (int)AnimatorState.Idle;
			soldier.Recover();
			canSkill = true;
			break;
		case "Attack":
			State = (int)AnimatorState.Attack1;
			soldier.Rotate(soldier.rigidbody.velocity);
			break;
		case "Advance":
		case "Retreat":
			break;
		case "Skill":
			if (canSkill)
			{
				canSkill = false;
				castTime = Time.time;
				soldier.Pause();
				cast(soldier);
			}
			skilling(soldier, Time.time - castTime);
			break;
		default:
			State = (int)AnimatorState.Idle;
			canSkill = true;
			break;
		}
	}

	/// <summary>
	/// Casts the role's skill, once per pass through the "Skill" clip. The soldier hangs in the air
	/// (Soldiers.Pause) until it is back in "Idle".
	/// </summary>
	protected virtual void cast(Soldiers soldier)
	{
	}

	/// <summary>
	/// Every frame of the "Skill" clip, elapsed seconds after the cast.
	/// </summary>
	protected virtual void skilling(Soldiers soldier, float elapsed)
	{
	}

	/// <summary>
	/// The common start of a cast: the animator goes to the skill, the soldier stops turning with
	/// its flight and faces its foes.
	/// </summary>
	protected void beginAttack(Soldiers soldier, int animatorState)
	{
		soldier.Anim.SetInteger("state", animatorState);
		soldier.IsRotate = false;
		soldier.Turn();
	}

	/// <summary>
	/// A skill object cast from the soldier, moving along velocity when it has a Rigidbody, and
	/// turned (about z) to that heading.
	/// </summary>
	protected GameObject shoot(Soldiers soldier, Vector3 position, Vector3 velocity)
	{
		float angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
		GameObject skill = soldier.InstantiateSkill(position, Quaternion.Euler(0f, 0f, angle));
		if (skill.rigidbody != null)
		{
			skill.rigidbody.velocity = velocity;
		}
		return skill;
	}

	/// <summary>
	/// +x when the soldier faces right, -x when it faces left.
	/// </summary>
	protected static float facing(Soldiers soldier)
	{
		return soldier.Direction == UnitAbstract.RIGHT ? 1f : -1f;
	}
}

/// <summary>
/// The roles that follow runRole's flow as they are (swordsman, archer, ninja, gunner, monk): a tap in
/// the air attacks, and the attack starts the role's pattern.
/// </summary>
public class RoleStateClass<T> : SoldierStateClass<T>
{
	public override void Excute(T t)
	{
		base.Excute(t);
		runRole(t as Soldiers);
	}

	public override void AttackOnAir(T t)
	{
		base.AttackOnAir(t);
		Attack(t);
	}

	public override void Attack(T t)
	{
		base.Attack(t);
		Soldiers soldier = t as Soldiers;
		beginAttack(soldier, pattern(soldier));
	}

	protected virtual int pattern(Soldiers soldier)
	{
		return (int)SoldierState.Attack;
	}
}

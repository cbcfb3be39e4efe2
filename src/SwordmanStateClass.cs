using UnityEngine;

/// <summary>
/// The swordsman (1001). Its cast picks a swing by the distance to its foe, as SwordmanConfigure
/// lays the bands out: a retreat attack when closer than minAttackArea, an advance attack when
/// farther than maxAttackArea, a jump attack between. It hangs in the air with the sword skill
/// in front of it for the swing, SkillTime - 1.5 seconds (the wait Controller gives 1001), then
/// strikes down (state 13, on which SwordSkill deals its damage) and stands again.
/// </summary>
public class SwordmanStateClass<T> : RoleStateClass<T>
{
	private const int ANJumpAttack = 10;
	private const int ANRetreatAttack = 11;
	private const int ANAdvanceAttack = 12;
	private const int ANDownSword = 13;
	private const float MINSWING = 0.5f;
	private const float DOWNTIME = 0.3f;

	private bool downed;

	protected override int pattern(Soldiers swordman)
	{
		if (swordman.AttackTarget == Vector3.zero)
		{
			return ANJumpAttack;
		}
		float distance = Mathf.Abs(swordman.AttackTarget.x - swordman.transform.position.x);
		if (distance < SwordmanConfigure.minAttackArea)
		{
			return ANRetreatAttack;
		}
		if (distance > SwordmanConfigure.maxAttackArea)
		{
			return ANAdvanceAttack;
		}
		return ANJumpAttack;
	}

	protected override void cast(Soldiers swordman)
	{
		downed = false;
		Vector3 offset = new Vector3(SwordmanConfigure.skillWidth * facing(swordman), SwordmanConfigure.skillHeight / 3f, 0f);
		shoot(swordman, swordman.transform.position + offset, Vector3.zero);
	}

	protected override void skilling(Soldiers swordman, float elapsed)
	{
		float swing = swordman.SkillTime - 1.5f > MINSWING ? swordman.SkillTime - 1.5f : MINSWING;
		if (!downed && elapsed >= swing)
		{
			downed = true;
			swordman.Anim.SetInteger("state", ANDownSword);
		}
		else if (downed && elapsed >= swing + DOWNTIME)
		{
			swordman.Anim.SetInteger("state", (int)SoldierState.Idle);
		}
	}
}

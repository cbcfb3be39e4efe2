using UnityEngine;

/// <summary>
/// The archer (1002). Its cast looses SkillAmount arrows at once, fanned out ahead and downward
/// between 15 and 60 degrees below the horizon.
/// </summary>
public class ArcherStateClass<T> : RoleStateClass<T>
{
	private const float ARROWSPEED = 60f;
	private const float HIGHANGLE = -15f;
	private const float LOWANGLE = -60f;

	protected override void cast(Soldiers archer)
	{
		int amount = archer.SkillAmount > 1 ? archer.SkillAmount : 1;
		for (int i = 0; i < amount; i++)
		{
			float part = amount == 1 ? 0.5f : (float)i / (amount - 1);
			float angle = Mathf.Lerp(HIGHANGLE, LOWANGLE, part) * Mathf.Deg2Rad;
			Vector3 dir = new Vector3(Mathf.Cos(angle) * facing(archer), Mathf.Sin(angle), 0f);
			shoot(archer, archer.transform.position + dir * 3f, dir * ARROWSPEED);
		}
		archer.Anim.SetInteger("state", (int)SoldierState.Idle);
	}
}

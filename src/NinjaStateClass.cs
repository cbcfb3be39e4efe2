using UnityEngine;

/// <summary>
/// The ninja (1005). Its cast throws SkillAmount shurikens at its foe (AttackTarget), each one
/// turned a little further aside, alternately above and below the straight line.
/// </summary>
public class NinjaStateClass<T> : RoleStateClass<T>
{
	private const float SHURIKENSPEED = 50f;
	private const float SPREAD = 8f;

	protected override void cast(Soldiers ninja)
	{
		Vector3 toTarget = ninja.AttackTarget - ninja.transform.position;
		toTarget.z = 0f;
		if (ninja.AttackTarget == Vector3.zero || toTarget.magnitude < 0.01f)
		{
			toTarget = new Vector3(facing(ninja), -1f, 0f);
		}
		float baseAngle = Mathf.Atan2(toTarget.y, toTarget.x) * Mathf.Rad2Deg;
		int amount = ninja.SkillAmount > 1 ? ninja.SkillAmount : 1;
		for (int i = 0; i < amount; i++)
		{
			// 0, +8, -8, +16, -16 ... degrees from the line to the target.
			float offset = ((i + 1) / 2) * SPREAD * (i % 2 == 0 ? -1f : 1f);
			float angle = (baseAngle + offset) * Mathf.Deg2Rad;
			Vector3 dir = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f);
			shoot(ninja, ninja.transform.position + dir * 2f, dir * SHURIKENSPEED);
		}
		ninja.Anim.SetInteger("state", (int)SoldierState.Idle);
	}
}

using UnityEngine;

/// <summary>
/// The gunner (1006). Its cast fires SkillAmount bullets straight ahead, one every INTERVAL
/// seconds, hanging in the air until the last is out.
/// </summary>
public class GunerStateClass<T> : RoleStateClass<T>
{
	private const float BULLETSPEED = 80f;
	private const float INTERVAL = 0.1f;

	private int fired;

	protected override void cast(Soldiers guner)
	{
		fired = 0;
	}

	protected override void skilling(Soldiers guner, float elapsed)
	{
		int amount = guner.SkillAmount > 1 ? guner.SkillAmount : 1;
		// The first bullet leaves at once, then one every INTERVAL.
		while (fired < amount && elapsed >= fired * INTERVAL)
		{
			Vector3 dir = new Vector3(facing(guner), 0f, 0f);
			shoot(guner, guner.transform.position + dir * 3f + Vector3.up, dir * BULLETSPEED);
			fired++;
		}
		if (fired >= amount)
		{
			guner.Anim.SetInteger("state", (int)SoldierState.Idle);
		}
	}
}

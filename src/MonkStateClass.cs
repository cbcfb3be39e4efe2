using UnityEngine;

/// <summary>
/// The monk (1007). Its cast sets off one blast (the MonkSkill object) just below it, and the
/// monk hangs in the air for BLASTTIME seconds while it works.
/// </summary>
public class MonkStateClass<T> : RoleStateClass<T>
{
	private const float BLASTTIME = 0.5f;

	protected override void cast(Soldiers monk)
	{
		shoot(monk, monk.transform.position + Vector3.down * 2f, Vector3.zero);
	}

	protected override void skilling(Soldiers monk, float elapsed)
	{
		if (elapsed >= BLASTTIME)
		{
			monk.Anim.SetInteger("state", (int)SoldierState.Idle);
		}
	}
}

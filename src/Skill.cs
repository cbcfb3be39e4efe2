using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of every skill object a unit casts (Magic, Spear, SwordSkill, ExecutorSkill).
/// UnitAbstract.InstantiateSkill gives it the caster (unit, info) and its sounds. A subclass
/// picks its targets (canAttack, then addTarget) and ends itself with Free.
/// addTarget plans a number of hits on one target: the first lands at once, the others one every
/// DamageRate seconds; asking again for a target already planned only raises its total, so a
/// subclass may register its whole list again and again. After Free the skill takes no new target,
/// is hidden, and goes once its planned hits are done.
/// </summary>
public class Skill : MonoBehaviour
{
	public enum DamageType
	{
		Normal
	}

	private class TargetRecord
	{
		public Transform target;
		public int planned;
		public int done;
		public bool boom;
		public Vector3[] damagePos;
	}

	public SpriteInformation info;
	public UnitAbstract unit;
	public SkillSoundsClass skillSounds;

	/// <summary>
	/// Seconds between two hits on one target.
	/// </summary>
	protected float DamageRate = 0.1f;

	/// <summary>
	/// The hit effect (chosen by chooseHitEffect).
	/// </summary>
	protected GameObject beijizhong;

	private bool boomOnTarget = false;
	private bool freed = false;
	private List<TargetRecord> targets = new List<TargetRecord>();

	public void PlayShoot()
	{
		if (skillSounds != null)
		{
			SysFunctionClass.PlayClipAtPoint(skillSounds.Shoot, transform.position);
		}
	}

	public void PlayProcess()
	{
		if (skillSounds != null)
		{
			SysFunctionClass.PlayClipAtPoint(skillSounds.Process, transform.position);
		}
	}

	/// <summary>
	/// Scales the skill and the particles under it by scale.
	/// </summary>
	public void Largen(Transform t, float scale)
	{
		t.localScale *= scale;
		foreach (ParticleSystem p in t.GetComponentsInChildren<ParticleSystem>())
		{
			p.startSize *= scale;
		}
	}

	/// <summary>
	/// Subclasses call this first from their own OnTriggerEnter: a touched target sounds the hit.
	/// </summary>
	protected void OnTriggerEnter(Collider c)
	{
		if (canAttack(c.transform) && skillSounds != null)
		{
			SysFunctionClass.PlayClipAtPoint(skillSounds.Hit, c.transform.position);
		}
	}

	/// <summary>
	/// Hides the skill when it is freed: colliders off, particles stopped.
	/// </summary>
	protected virtual void hide(Skill self)
	{
		foreach (Collider c in self.GetComponentsInChildren<Collider>())
		{
			c.enabled = false;
		}
		foreach (ParticleSystem p in self.GetComponentsInChildren<ParticleSystem>())
		{
			p.Stop();
		}
	}

	/// <summary>
	/// Ends the skill.
	/// </summary>
	protected void Free()
	{
		if (freed)
		{
			return;
		}
		freed = true;
		hide(this);
		Invoke("_release", DamageRate);
	}

	/// <summary>
	/// A living hostile unit, or a weak point, not yet planned, while the skill is not freed.
	/// </summary>
	protected bool canAttack(Transform t)
	{
		if (freed || t == null || unit == null || _find(t) != null)
		{
			return false;
		}
		UnitAbstract target = t.root.GetComponent<UnitAbstract>();
		if (target == null || target.Die())
		{
			return false;
		}
		return t.tag == "Weakness" || unit.Hostile(t);
	}

	/// <summary>
	/// Picks the hit effect by the caster's element.
	/// </summary>
	protected void chooseHitEffect()
	{
		int property = info != null ? info.Properties : 0;
		beijizhong = ResourcesManagerClass.GetInstance().Load("beijizhong" + property, "Prefabs/Effect_Battle/Hit/beijizhong" + property, true) as GameObject;
	}

	/// <summary>
	/// true: every hit also shows the hit effect on its target.
	/// </summary>
	protected void SetBoomOnTarget(bool b)
	{
		boomOnTarget = b;
	}

	/// <summary>
	/// Plans amount hits on t; boom shows the hit effect on it with each hit.
	/// damageType is DamageType.Normal, the only kind there is.
	/// </summary>
	protected void addTarget(Transform t, int amount, int damageType, bool boom)
	{
		_addTarget(t, amount, boom, null);
	}

	/// <summary>
	/// As above, with the hits shown at damagePos (one point per hit, the last one repeating).
	/// </summary>
	protected void addTarget(Transform t, int amount, Vector3[] damagePos, int damageType)
	{
		_addTarget(t, amount, false, damagePos);
	}

	private void _addTarget(Transform t, int amount, bool boom, Vector3[] damagePos)
	{
		if (t == null || amount <= 0)
		{
			return;
		}
		TargetRecord r = _find(t);
		if (r != null)
		{
			if (amount > r.planned)
			{
				r.planned = amount;
			}
			_startHits();
			return;
		}
		r = new TargetRecord();
		r.target = t;
		r.planned = amount;
		r.boom = boom;
		if (damagePos != null)
		{
			r.damagePos = (Vector3[])damagePos.Clone();
		}
		targets.Add(r);
		_hit(r);
		_startHits();
	}

	private TargetRecord _find(Transform t)
	{
		for (int i = 0; i < targets.Count; i++)
		{
			if (targets[i].target == t)
			{
				return targets[i];
			}
		}
		return null;
	}

	private bool _pending()
	{
		for (int i = 0; i < targets.Count; i++)
		{
			if (targets[i].done < targets[i].planned)
			{
				return true;
			}
		}
		return false;
	}

	private void _startHits()
	{
		if (_pending() && !IsInvoking("_nextHits"))
		{
			InvokeRepeating("_nextHits", DamageRate, DamageRate);
		}
	}

	private void _nextHits()
	{
		for (int i = 0; i < targets.Count; i++)
		{
			if (targets[i].done < targets[i].planned)
			{
				_hit(targets[i]);
			}
		}
		if (!_pending())
		{
			CancelInvoke("_nextHits");
		}
	}

	/// <summary>
	/// One hit; a target that is gone or dead gets no more.
	/// </summary>
	private void _hit(TargetRecord r)
	{
		if (r.target == null || info == null)
		{
			r.done = r.planned;
			return;
		}
		Vector3 pos = r.target.position;
		if (r.damagePos != null && r.damagePos.Length > 0)
		{
			pos = r.damagePos[r.done < r.damagePos.Length ? r.done : r.damagePos.Length - 1];
		}
		float rate = 1f;
		Soldiers caster = unit as Soldiers;
		if (caster != null && caster.SkillCoefficient > 0)
		{
			rate = caster.SkillCoefficient;
		}
		if (!AttackCollision.Strike(r.target, info, rate, pos))
		{
			r.done = r.planned;
			return;
		}
		r.done++;
		if (r.boom || boomOnTarget)
		{
			if (beijizhong == null)
			{
				chooseHitEffect();
			}
			if (beijizhong != null)
			{
				Destroy(Instantiate(beijizhong, pos, Quaternion.identity), 2f);
			}
		}
	}

	private void _release()
	{
		if (_pending())
		{
			Invoke("_release", DamageRate);
			return;
		}
		Destroy(gameObject);
	}
}

using UnityEngine;

/// <summary>
/// A soldier of the player's team (or, in PK and arena, of the opponent's: IsEnemy).
/// Its life in a wave: it waits in line behind the princess, INVINCIBLE so no enemy picks it;
/// when it is the current soldier (SoldiersQueueClass.CurrentSoldiers) the player drags it and the
/// princess kicks it (PrincessMono.Kick sets READYTOATTACK and its velocity). It flies, turned
/// along its flight, drawing its path, hitting the enemies it touches (AttackCollision); a tap in
/// the air casts its skill once (TransformOnAir). It lands on a road and stands there; on its
/// turns it strikes the nearest foe within its range (MinArea..MaxArea). Dead, it is hidden and
/// stays in the queue until Revive brings it back for the next wave.
/// Walking (ChangeTarget) is used to line up, to swap places and to gather at the end.
/// </summary>
public class Soldiers : UnitAbstract
{
	private const float WALKSPEED = 25f;
	private const float BIGSCALE = 1.3f;
	private const float LINESTEP = 3f;
	private const float TURNTIME = 0.8f;
	private const float HIDETIME = 2f;

	public int ID;
	public int SkillLevel;
	public int SkillAmount;
	public float SkillCoefficient = 1f;
	public float SkillTime;
	public float Spacing;
	public float OriginSpacing;
	public float MinArea;
	public float MaxArea;

	public bool IsLeader;
	public bool IsFriend;
	public bool IsEnemy;
	public bool IsLong;
	public bool IsRotate;
	public bool IsPause;
	public bool SwapComplete = true;

	/// <summary>
	/// The weapon prefab (set before Start); MyWeapon is the copy in the soldier's hand.
	/// </summary>
	public GameObject Weapon;
	public GameObject MyWeapon;

	/// <summary>
	/// Where the weapon goes; the soldier itself when unset.
	/// </summary>
	public Transform WeaponPoint;

	/// <summary>
	/// The velocity kept while the soldier hangs in the air (Pause), given back by Recover.
	/// </summary>
	public Vector3 TempVelocity;

	private Vector3 originScale;
	private bool walking;
	private Vector3 walkTarget;
	private bool flying;
	private bool acting;
	private bool deathHandled;
	private GameObject lineObject;
	private LineRenderer line;
	private int linePoints;
	private Vector3 lastLinePoint;

	void Start()
	{
		originScale = transform.localScale;
		OriginSpacing = Spacing;
		soundsResources = new UnitSoundsClass("Soldiers", ID);
		setupSounds();
		_attachWeapon();
		if (FeedbackClass.Global_GameMode == FeedbackClass.SKILLDEMO)
		{
			return;
		}
		if (!IsEnemy)
		{
			BasicState |= INVINCIBLE;
			rigidbody.isKinematic = true;
			rigidbody.useGravity = false;
		}
		manager.AddGameObject(gameObject);
	}

	private void _attachWeapon()
	{
		if (MyWeapon != null)
		{
			return;
		}
		Transform hand = WeaponPoint != null ? WeaponPoint : transform;
		if (Weapon != null)
		{
			MyWeapon = Instantiate(Weapon) as GameObject;
		}
		else
		{
			MyWeapon = new GameObject("Weapon");
		}
		MyWeapon.transform.parent = hand;
		MyWeapon.transform.localPosition = Vector3.zero;
		MyWeapon.transform.localRotation = Quaternion.identity;
	}

	void Update()
	{
		if (CurState != null)
		{
			CurState.Excute(this);
		}
		if (FeedbackClass.Global_GameMode == FeedbackClass.SKILLDEMO || Die())
		{
			return;
		}
		if (walking)
		{
			_walk();
		}
		if (ReadyToAttack())
		{
			if (!flying)
			{
				_startFlight();
			}
			_flying();
		}
		else
		{
			flying = false;
		}
		if (ControlPower && !acting)
		{
			_takeTurn();
		}
	}

	void OnCollisionEnter(Collision c)
	{
		if (CurState != null)
		{
			CurState.OnCollisionEnter(this, c);
		}
		if (ReadyToAttack() && !IsPause && c.transform.tag.Contains("Road"))
		{
			_land();
		}
	}

	void OnTriggerEnter(Collider c)
	{
		if (CurState != null)
		{
			CurState.OnTriggerEnter(this, c);
		}
	}

	#region Flight
	private void _startFlight()
	{
		flying = true;
		DestroyLine();
		lineObject = new GameObject("FlyLine");
		line = lineObject.AddComponent<LineRenderer>();
		line.material = ResourcesManagerClass.GetInstance().Load("Parabolic", "Prefabs/Dorlerex/Stage/Materials/Parabolic", true) as Material;
		line.SetWidth(1f, 1f);
		linePoints = 0;
		_addLinePoint();
	}

	private void _flying()
	{
		if (!IsPause)
		{
			if (Vector3.Distance(transform.position, lastLinePoint) >= LINESTEP)
			{
				_addLinePoint();
			}
			look();
		}
		// Out of the map: the soldier is lost.
		if (transform.position.y < GameManager.KillZ)
		{
			_land();
			HP = 0;
			BasicState |= DIE;
			PlayDeath();
			manager.FindAndDestoryObject(gameObject);
			_onDeath();
		}
	}

	private void _addLinePoint()
	{
		if (line == null)
		{
			return;
		}
		linePoints++;
		line.SetVertexCount(linePoints);
		line.SetPosition(linePoints - 1, transform.position);
		lastLinePoint = transform.position;
	}

	private void _land()
	{
		BasicState &= ~READYTOATTACK;
		flying = false;
		IsRotate = false;
		IsPause = false;
		TempVelocity = Vector3.zero;
		rigidbody.useGravity = true;
		rigidbody.velocity = Vector3.zero;
		Anim.SetInteger("state", (int)SoldierState.Idle);
		ChangeDirection();
	}

	/// <summary>
	/// The tap in the air: casts the skill, once a flight. Answers whether it was cast now.
	/// </summary>
	public bool TransformOnAir()
	{
		if (!ReadyToAttack() || Skill() || IsPause || Die())
		{
			return false;
		}
		BasicState |= SKILL;
		SoldierStateClass<UnitAbstract> role = CurState as SoldierStateClass<UnitAbstract>;
		if (role != null)
		{
			role.AttackOnAir(this);
		}
		else
		{
			Attack();
		}
		return true;
	}

	/// <summary>
	/// Turns the soldier to its flight: facing the way it goes, nose along the flight.
	/// </summary>
	public void Rotate(Vector3 velocity)
	{
		Rotate(velocity, true);
	}

	/// <summary>
	/// pitch false only faces the way it goes.
	/// </summary>
	public void Rotate(Vector3 velocity, bool pitch)
	{
		if (!IsRotate || Mathf.Abs(velocity.x) + Mathf.Abs(velocity.y) < 0.01f)
		{
			return;
		}
		Direction = velocity.x >= 0 ? RIGHT : LEFT;
		float yaw = Direction == RIGHT ? 90 - RotateAngle : -90 - RotateAngle;
		float angle = 0;
		if (pitch)
		{
			angle = -Mathf.Atan2(velocity.y, Mathf.Abs(velocity.x)) * Mathf.Rad2Deg;
		}
		transform.localRotation = Quaternion.Euler(angle, yaw, 0);
	}

	/// <summary>
	/// Hangs in the air: the velocity is kept in TempVelocity and gravity is off.
	/// </summary>
	public void Pause()
	{
		if (IsPause)
		{
			return;
		}
		IsPause = true;
		TempVelocity = rigidbody.velocity;
		rigidbody.velocity = Vector3.zero;
		rigidbody.useGravity = false;
	}

	/// <summary>
	/// Ends Pause: gravity on, and the kept velocity back.
	/// </summary>
	public void Recover()
	{
		if (!IsPause)
		{
			return;
		}
		IsPause = false;
		rigidbody.useGravity = true;
		rigidbody.velocity = TempVelocity;
	}

	public void DestroyLine()
	{
		if (lineObject != null)
		{
			Destroy(lineObject);
		}
		lineObject = null;
		line = null;
	}
	#endregion

	#region Turn
	/// <summary>
	/// Its turn in the queue: it strikes the nearest living foe whose distance along x is within
	/// MinArea..MaxArea, then hands control back.
	/// </summary>
	private void _takeTurn()
	{
		acting = true;
		UnitAbstract foe = _foeInRange();
		if (foe == null)
		{
			_endTurn();
			return;
		}
		Direction = foe.transform.position.x > transform.position.x ? RIGHT : LEFT;
		Turn();
		AttackCollision.Strike(foe.transform, information, 1f, foe.transform.position);
		Invoke("_endTurn", TURNTIME);
	}

	private UnitAbstract _foeInRange()
	{
		QueueAbstract foes = IsEnemy ? (QueueAbstract)manager.SoldiersQueue : manager.EnemyQueue;
		UnitAbstract best = null;
		float bestDistance = float.MaxValue;
		for (int i = 0; i < foes.QueueList.Count; i++)
		{
			UnitAbstract u = foes.QueueList[i].GetComponent<UnitAbstract>();
			if (u == null || u.Die() || u.Invincible())
			{
				continue;
			}
			float d = Mathf.Abs(u.transform.position.x - transform.position.x);
			if (d >= MinArea && d <= MaxArea && d < bestDistance)
			{
				best = u;
				bestDistance = d;
			}
		}
		return best;
	}

	private void _endTurn()
	{
		acting = false;
		Transfer();
	}

	public override void Reform()
	{
		CancelInvoke("_endTurn");
		acting = false;
		ControlPower = false;
	}
	#endregion

	#region Walking
	/// <summary>
	/// Walks to pos (forward or back), ignoring physics; SwapComplete is false on the way. On
	/// arrival it stands facing right and counts in its queue's CompleteNum.
	/// </summary>
	public void ChangeTarget(Vector3 pos)
	{
		walkTarget = pos;
		walking = true;
		SwapComplete = false;
		rigidbody.velocity = Vector3.zero;
		rigidbody.isKinematic = true;
		Direction = pos.x >= transform.position.x ? RIGHT : LEFT;
		Turn();
		if (CurState != null)
		{
			if (Direction == RIGHT)
			{
				CurState.Advance(this);
			}
			else
			{
				CurState.Retreat(this);
			}
		}
	}

	private void _walk()
	{
		transform.position = Vector3.MoveTowards(transform.position, walkTarget, WALKSPEED * Time.deltaTime);
		if (transform.position != walkTarget)
		{
			return;
		}
		walking = false;
		SwapComplete = true;
		Anim.SetInteger("state", (int)SoldierState.Idle);
		Direction = IsEnemy ? LEFT : RIGHT;
		Turn();
		if (parent is SoldiersQueueClass)
		{
			(parent as SoldiersQueueClass).CompleteNum++;
		}
	}
	#endregion

	/// <summary>
	/// Back in line for a wave, at pos (ChangeTarget has given it where to walk): it waits again,
	/// small and invincible, and a dead soldier lives again with full HP. revive (the paid
	/// relive) also heals the living.
	/// </summary>
	public void Revive(Vector3 pos, bool revive)
	{
		CancelInvoke("_hide");
		CancelInvoke("_endTurn");
		gameObject.SetActive(true);
		transform.position = pos;
		if (revive || Die())
		{
			BasicState &= ~DIE;
			deathHandled = false;
			HP = MaxHP;
			SetLayer(transform, SOLDIERSLAYER);
			HideBlood();
		}
		BasicState &= ~(READYTOATTACK | SKILL | BIG | BEENHURT);
		BasicState |= INVINCIBLE;
		transform.localScale = originScale;
		IsRotate = false;
		IsPause = false;
		flying = false;
		acting = false;
		ControlPower = false;
		TempVelocity = Vector3.zero;
		rigidbody.velocity = Vector3.zero;
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
		DestroyLine();
		if (!walking)
		{
			Anim.SetInteger("state", (int)SoldierState.Idle);
		}
	}

	/// <summary>
	/// A heart: heals part (1 = all) of MaxHP.
	/// </summary>
	public void EatHeart(float part)
	{
		if (Die())
		{
			return;
		}
		HP = Mathf.Min(MaxHP, HP + MaxHP * part);
	}

	/// <summary>
	/// A mushroom: the soldier grows BIGSCALE times for the rest of the wave (its skills grow too).
	/// </summary>
	public void EatSweet()
	{
		if (Big() || Die())
		{
			return;
		}
		BasicState |= BIG;
		transform.localScale = originScale * BIGSCALE;
	}

	public void SetAtkAmount(int amount)
	{
		SkillAmount = amount;
	}

	public override void BeAttacked(float damage, SpriteInformation info, Vector3 atk_pos)
	{
		base.BeAttacked(damage, info, atk_pos);
		if (Die() && !deathHandled && FeedbackClass.Global_GameMode != FeedbackClass.SKILLDEMO)
		{
			_onDeath();
		}
	}

	private void _onDeath()
	{
		deathHandled = true;
		walking = false;
		acting = false;
		BasicState &= ~READYTOATTACK;
		SetLayer(transform, SOLDIERSDEATHLAYER);
		HideBlood();
		if (IsEnemy)
		{
			Invoke("DestroyMe", HIDETIME);
			return;
		}
		if (GameUItoMoveSoldier.instant != null)
		{
			GameUItoMoveSoldier.instant.meDie(GetInstanceID().ToString());
		}
		Invoke("_hide", HIDETIME);
	}

	private void _hide()
	{
		if (Die())
		{
			gameObject.SetActive(false);
		}
	}
}

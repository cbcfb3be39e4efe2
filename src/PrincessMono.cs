using UnityEngine;

/// <summary>
/// The princess who kicks the soldiers into battle. She stands at OriginPos, the current soldier
/// KICKGAP in front of her. While the player drags the soldier she draws back (Back) as far as
/// the pull; on release Controller sets Force and she kicks (Kick): the soldier flies off with
/// that velocity, the queue moves on to the next soldier, and she walks back to OriginPos.
/// Her Animator's "state" takes the actions below.
/// Offset holds the x offsets, from her, of the soldiers gathered round her when the stage is won
/// (CameraWinState), one per queue place.
/// </summary>
public class PrincessMono : MonoBehaviour
{
	public const int WALK = 0;
	public const int STAND = 1;
	public const int PULL = 2;
	public const int LOSE = 3;
	public const int KICK = 4;
	public const int WIN = 5;

	/// <summary>
	/// Distance in front of her where the current soldier stands.
	/// </summary>
	public const float KICKGAP = 4f;

	private const float KICKTIME = 0.4f;

	public float[] Offset = new float[] { 8f, -8f, 14f, -14f, 20f, -20f, 26f, -26f };

	public Soldiers FireSoldiers;
	public Vector3 Force;
	public Vector3 OriginPos;

	/// <summary>
	/// How far she steps back at the strongest pull.
	/// </summary>
	public float BackDistance = 3f;
	public float MoveSpeed = 20f;

	private Animator anim;
	private bool originSet;
	private bool moving;
	private bool kicking;
	private Vector3 target;
	private float speed;
	private int arriveAction;

	void Start()
	{
		anim = GetComponent<Animator>();
		if (!originSet)
		{
			OriginPos = transform.position;
			originSet = true;
		}
		SetAction(STAND);
	}

	void Update()
	{
		if (!moving)
		{
			return;
		}
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		if (transform.position == target)
		{
			moving = false;
			SetAction(arriveAction);
		}
	}

	public void SetAction(int action)
	{
		if (anim == null)
		{
			anim = GetComponent<Animator>();
		}
		if (anim != null)
		{
			anim.SetInteger("state", action);
		}
	}

	/// <summary>
	/// She can kick when she stands still and is not kicking already.
	/// </summary>
	public bool ReadyKick()
	{
		return !moving && !kicking;
	}

	/// <summary>
	/// Draws back for a pull of multiple (0..1) of the strongest.
	/// </summary>
	public void Back(float multiple)
	{
		if (moving || kicking)
		{
			return;
		}
		transform.position = OriginPos + Vector3.left * BackDistance * multiple;
		SetAction(PULL);
	}

	/// <summary>
	/// Kicks FireSoldiers off with Force: it leaves the line (no longer INVINCIBLE), its physics
	/// take over and it flies (READYTOATTACK), its skill ready again.
	/// </summary>
	public void Kick()
	{
		if (FireSoldiers == null || kicking)
		{
			return;
		}
		kicking = true;
		moving = false;
		SetAction(KICK);
		Soldiers s = FireSoldiers;
		s.BasicState &= ~(UnitAbstract.INVINCIBLE | UnitAbstract.SKILL);
		s.BasicState |= UnitAbstract.READYTOATTACK;
		s.IsRotate = true;
		s.IsPause = false;
		s.rigidbody.isKinematic = false;
		s.rigidbody.useGravity = true;
		s.rigidbody.velocity = Force;
		s.Anim.SetInteger("state", (int)SoldierState.ReadyToAttack);
		GameManager.Instance.NextSoldiers();
		Invoke("_afterKick", KICKTIME);
	}

	private void _afterKick()
	{
		kicking = false;
		FireSoldiers = null;
		ChangeTarget(OriginPos, MoveSpeed, STAND);
	}

	/// <summary>
	/// Her new place (a new wave): she walks there and stands.
	/// </summary>
	public void ChangeTarget(Vector3 pos)
	{
		OriginPos = pos;
		originSet = true;
		ChangeTarget(pos, MoveSpeed, STAND);
	}

	/// <summary>
	/// Walks to pos at speed and takes action on arrival.
	/// </summary>
	public void ChangeTarget(Vector3 pos, float speed, int action)
	{
		target = pos;
		this.speed = speed;
		arriveAction = action;
		moving = true;
		SetAction(WALK);
	}
}

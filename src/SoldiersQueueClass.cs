using UnityEngine;

/// <summary>
/// The player's soldiers in battle, front first (QueueAbstract keeps them sorted by x). The first
/// CurSoldiers of them have been kicked into battle; QueueList[CurSoldiers] is the current
/// soldier, standing in front of the princess, and the rest wait behind her.
/// A turn: the player kicks the current soldier (PrincessMono.Kick calls NextSoldiers); when it
/// has landed GameManager gives each queue control in turn: here the soldiers kicked before it
/// each take a turn (QueueAbstract), then the enemies, then the traps; then NextMove brings the
/// next soldier forward. No current soldier left while enemies live loses the stage.
/// Dead soldiers stay in the queue (hidden) until the next wave revives them.
/// </summary>
public class SoldiersQueueClass : QueueAbstract
{
	private GameObject princess;
	private int curSoldiers = 0;
	private int completeNum = 0;

	public SoldiersQueueClass(GameManager m) : base(m)
	{
	}

	public GameObject Princess
	{
		get { return princess; }
		set { princess = value; }
	}

	/// <summary>
	/// How many soldiers of the queue have been kicked this wave.
	/// </summary>
	public int CurSoldiers
	{
		get { return curSoldiers; }
		set { curSoldiers = value; }
	}

	/// <summary>
	/// How many soldiers have arrived where they were sent to walk (the win gathering waits for all).
	/// </summary>
	public int CompleteNum
	{
		get { return completeNum; }
		set { completeNum = value; }
	}

	/// <summary>
	/// The soldier to kick next; null when all have been kicked.
	/// </summary>
	public Soldiers CurrentSoldiers()
	{
		if (curSoldiers < 0 || curSoldiers >= QueueList.Count)
		{
			return null;
		}
		return QueueList[curSoldiers].GetComponent<Soldiers>();
	}

	/// <summary>
	/// The current soldier has been kicked: the next one becomes current, and the squad bar moves
	/// the kicked one to its end.
	/// </summary>
	public void NextSoldiers()
	{
		Soldiers kicked = CurrentSoldiers();
		if (kicked == null)
		{
			return;
		}
		curSoldiers++;
		if (GameUItoMoveSoldier.instant != null)
		{
			GameUItoMoveSoldier.instant.removeCurChild(kicked.ID);
		}
	}

	/// <summary>
	/// Moves the waiting line up by one place once the place in front of the princess is empty:
	/// the current soldier walks there and each one behind it to the place of the one before.
	/// </summary>
	public void NextMove()
	{
		Soldiers current = CurrentSoldiers();
		if (princess == null || current == null)
		{
			return;
		}
		Vector3 place = princess.GetComponent<PrincessMono>().OriginPos + Vector3.right * PrincessMono.KICKGAP;
		if (Vector3.Distance(current.transform.position, place) < 0.1f)
		{
			return;
		}
		for (int i = curSoldiers; i < QueueList.Count; i++)
		{
			Soldiers s = QueueList[i].GetComponent<Soldiers>();
			Vector3 next = s.transform.position;
			s.ChangeTarget(place);
			place = next;
		}
	}

	/// <summary>
	/// The player picked a waiting soldier to go next: it swaps places with the current one.
	/// </summary>
	public void Swap(Transform targetTransform)
	{
		Swap(CurrentSoldiers(), targetTransform.root.GetComponent<Soldiers>());
	}

	/// <summary>
	/// Two waiting soldiers swap their places in the queue and in the line (walking there) and the
	/// spacing of their places.
	/// </summary>
	public void Swap(Soldiers s1, Soldiers s2)
	{
		if (s1 == null || s2 == null || s1 == s2)
		{
			return;
		}
		int i1 = QueueList.IndexOf(s1.gameObject);
		int i2 = QueueList.IndexOf(s2.gameObject);
		if (i1 < curSoldiers || i2 < curSoldiers)
		{
			return;
		}
		QueueList[i1] = s2.gameObject;
		QueueList[i2] = s1.gameObject;
		Vector3 p1 = s1.transform.position;
		Vector3 p2 = s2.transform.position;
		s1.ChangeTarget(p2);
		s2.ChangeTarget(p1);
		float spacing = s1.Spacing;
		s1.Spacing = s2.Spacing;
		s2.Spacing = spacing;
	}

	/// <summary>
	/// The wave can be won once no soldier is still in the air.
	/// </summary>
	public bool CanWin()
	{
		for (int i = 0; i < QueueList.Count; i++)
		{
			Soldiers s = QueueList[i].GetComponent<Soldiers>();
			if (!s.Die() && (s.ReadyToAttack() || s.IsPause))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// A wave won, more to come: the living soldiers cheer.
	/// </summary>
	public void Win()
	{
		_cheer();
	}

	/// <summary>
	/// The stage passed, everyone gathered round the princess: all cheer.
	/// </summary>
	public void Pass()
	{
		_cheer();
		if (princess != null)
		{
			princess.GetComponent<PrincessMono>().SetAction(PrincessMono.WIN);
		}
	}

	private void _cheer()
	{
		for (int i = 0; i < QueueList.Count; i++)
		{
			Soldiers s = QueueList[i].GetComponent<Soldiers>();
			if (!s.Die())
			{
				s.Anim.SetInteger("state", (int)AnimationStateClass.STATE.WIN);
			}
		}
	}

	/// <summary>
	/// A dead soldier stays in the queue (to come back next wave).
	/// </summary>
	public override bool FindAndDestory(GameObject obj)
	{
		return false;
	}
}

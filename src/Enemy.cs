using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A monster of a stage. RankManager fills in its numbers from the monster table (Type: 0
/// monster, 1 little boss, 2 boss, 3 hidden monster, 4 treasure monster) and its drops from the
/// stage table. On its turn in the enemy queue it strikes the nearest living soldier that is not
/// INVINCIBLE (the waiting soldiers are): it plays its attack and the hit lands STRIKEDELAY later,
/// with the monster's skill object, when it has one, shown on the target.
/// A treasure monster drops a coin each time it is hit. When it dies its drops are rolled and
/// written to FeedbackClass (the settlement sends them to the server), and it is removed.
/// </summary>
public class Enemy : UnitAbstract
{
	public const int HIDDEN = 3;
	public const int TREASURE = 4;
	private const float STRIKEDELAY = 0.4f;
	private const float TURNTIME = 1.2f;
	private const float REMOVETIME = 2.5f;

	public int ID;
	public int MonsterID;
	public int ModelID;
	public int tga;
	public int WoodBoxID;
	public int RedBoxID;
	public int GoldBoxID;
	public int DropWoodPercent;
	public int DropRedPercent;
	public int DropGoldPercent;
	public int RealMaterial;
	public int RealBox;
	public bool Fly;

	private bool acting;
	private bool deathHandled;
	private UnitAbstract strikeTarget;

	void Start()
	{
		soundsResources = new UnitSoundsClass("Enemy", MonsterID);
		setupSounds();
		if (CurState == null)
		{
			ChangeState(new StateAbstract<UnitAbstract>());
		}
		if (manager != null)
		{
			manager.AddGameObject(gameObject);
		}
	}

	void Update()
	{
		if (CurState != null)
		{
			CurState.Excute(this);
		}
		if (ControlPower && !acting)
		{
			_takeTurn();
		}
	}

	/// <summary>
	/// Gives every child tagged "Weakness" its EnemyWeakness.
	/// </summary>
	public void SetupWeaknesses(Transform root)
	{
		if (root.tag == "Weakness" && root.GetComponent<EnemyWeakness>() == null)
		{
			root.gameObject.AddComponent<EnemyWeakness>();
		}
		for (int i = 0; i < root.childCount; i++)
		{
			SetupWeaknesses(root.GetChild(i));
		}
	}

	/// <summary>
	/// The index-th weak point under root, counting from 1 depth first; null when there are fewer.
	/// </summary>
	public Transform GetWeaknesses(Transform root, int index)
	{
		List<Transform> found = new List<Transform>();
		_collectWeaknesses(root, found);
		if (index < 1 || index > found.Count)
		{
			return null;
		}
		return found[index - 1];
	}

	private void _collectWeaknesses(Transform t, List<Transform> found)
	{
		if (t.tag == "Weakness")
		{
			found.Add(t);
		}
		for (int i = 0; i < t.childCount; i++)
		{
			_collectWeaknesses(t.GetChild(i), found);
		}
	}

	/// <summary>
	/// A hit on a treasure monster drops a coin: one more coin for the stage, shown as the crowns
	/// it is worth.
	/// </summary>
	public void SetupDropCoin()
	{
		Number number = (Instantiate(NumberSet, transform.position + new Vector3(0, 5, -30), Quaternion.identity) as GameObject).GetComponent<Number>();
		number.coin = true;
		number.SetUp(FeedbackClass.Global_CrownToCoinProportion.ToString(), 3);
		FeedbackClass.Global_Coin += 1;
		manager.UpdateDrop();
	}

	#region Turn
	private void _takeTurn()
	{
		acting = true;
		strikeTarget = _nearestSoldier();
		if (strikeTarget == null || Die())
		{
			_endTurn();
			return;
		}
		ChangeDirection();
		Anim.SetInteger("state", (int)AnimationStateClass.STATE.SKILL);
		Invoke("_strike", STRIKEDELAY);
		Invoke("_endTurn", TURNTIME);
	}

	/// <summary>
	/// The nearest soldier by the rule of ChangeDirection: alive and not INVINCIBLE.
	/// </summary>
	private UnitAbstract _nearestSoldier()
	{
		UnitAbstract best = null;
		float bestDistance = float.MaxValue;
		for (int i = 0; i < manager.SoldiersQueue.QueueList.Count; i++)
		{
			UnitAbstract u = manager.SoldiersQueue.QueueList[i].GetComponent<UnitAbstract>();
			if (u == null || u.Die() || u.Invincible())
			{
				continue;
			}
			Vector3 pos = u.transform.position;
			pos.z = transform.position.z;
			float d = Vector3.Distance(pos, transform.position);
			if (d < bestDistance)
			{
				best = u;
				bestDistance = d;
			}
		}
		return best;
	}

	private void _strike()
	{
		if (Die() || strikeTarget == null || strikeTarget.Die() || strikeTarget.Invincible())
		{
			return;
		}
		Vector3 pos = strikeTarget.transform.position;
		if (SkillObject != null)
		{
			Destroy(Instantiate(SkillObject, pos, Quaternion.identity), 2f);
		}
		AttackCollision.Strike(strikeTarget.transform, information, 1f, pos);
	}

	/// <summary>
	/// Always hands control back, or the queue would wait for it forever.
	/// </summary>
	private void _endTurn()
	{
		acting = false;
		strikeTarget = null;
		if (!Die())
		{
			Anim.SetInteger("state", (int)AnimationStateClass.STATE.DEFAULT);
		}
		Transfer();
	}

	public override void Reform()
	{
		CancelInvoke("_strike");
		CancelInvoke("_endTurn");
		acting = false;
		ControlPower = false;
	}
	#endregion

	public override void BeAttacked(float damage, SpriteInformation info, Vector3 atk_pos)
	{
		base.BeAttacked(damage, info, atk_pos);
		if (Die() && !deathHandled)
		{
			_onDeath();
		}
	}

	private void _onDeath()
	{
		deathHandled = true;
		SetLayer(transform, DEATHLAYER);
		HideBlood();
		if (Type == HIDDEN)
		{
			FeedbackClass.Global_Hide++;
		}
		else if (Type == TREASURE)
		{
			FeedbackClass.Global_GoldMonster++;
		}
		_drop();
		Invoke("DestroyMe", REMOVETIME);
	}

	/// <summary>
	/// RealMaterial fragments, each a weapon, accessory or cloth one at random, and RealBox boxes,
	/// each rolled out of 100: gold below DropGoldPercent, then red for the next DropRedPercent,
	/// then wood for the next DropWoodPercent, else nothing.
	/// </summary>
	private void _drop()
	{
		FeedbackInformation fb = new FeedbackInformation(ID, Type, FeedbackClass.Global_Round, WoodBoxID, RedBoxID, GoldBoxID);
		for (int i = 0; i < RealMaterial; i++)
		{
			switch (Random.Range(0, 3))
			{
			case 0:
				fb.MaterialWeapon++;
				FeedbackClass.Global_MaterialWeapon++;
				break;
			case 1:
				fb.MaterialAccessories++;
				FeedbackClass.Global_MaterialAccessories++;
				break;
			default:
				fb.MaterialCloth++;
				FeedbackClass.Global_MaterialCloth++;
				break;
			}
		}
		for (int i = 0; i < RealBox; i++)
		{
			int roll = Random.Range(0, 100);
			if (roll < DropGoldPercent)
			{
				fb.GoldBoxNum++;
				FeedbackClass.Global_GoldBoxNum++;
			}
			else if (roll < DropGoldPercent + DropRedPercent)
			{
				fb.RedBoxNum++;
				FeedbackClass.Global_RedBoxNum++;
			}
			else if (roll < DropGoldPercent + DropRedPercent + DropWoodPercent)
			{
				fb.WoodBoxNum++;
				FeedbackClass.Global_WoodBoxNum++;
			}
		}
		FeedbackClass.Global_Feedback.Add(fb);
		_showDrop("Weapon", fb.MaterialWeapon);
		_showDrop("Accessories", fb.MaterialAccessories);
		_showDrop("Cloth", fb.MaterialCloth);
		_showDrop("WoodBox", fb.WoodBoxNum);
		_showDrop("RedBox", fb.RedBoxNum);
		_showDrop("GoldBox", fb.GoldBoxNum);
		manager.UpdateDrop();
	}

	/// <summary>
	/// The falling drop of one kind (the prefabs RankManager.SetupRank keeps under these keys).
	/// </summary>
	private void _showDrop(string key, int count)
	{
		if (count <= 0)
		{
			return;
		}
		GameObject prefab = ResourcesManagerClass.GetInstance().Load(key, "Prefabs/Dorlerex/Fall/" + key, true) as GameObject;
		if (prefab != null)
		{
			Destroy(Instantiate(prefab, transform.position + Vector3.up * 3f, Quaternion.identity), 2f);
		}
	}
}

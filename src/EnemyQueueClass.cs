using UnityEngine;

/// <summary>
/// The enemies of the wave, left to right; each takes a turn after the soldiers. Dead ones leave
/// the queue, and the wave is won when it is empty. It keeps the UI's enemy HP bar (their HP
/// left of MaxHP) and switches the bars over their heads on and off with the camera.
/// </summary>
public class EnemyQueueClass : QueueAbstract
{
	private bool bloodEnable = false;
	private int maxEnemy = 0;

	public EnemyQueueClass(GameManager m) : base(m)
	{
	}

	/// <summary>
	/// Shows or hides the HP bars over the enemies.
	/// </summary>
	public bool BloodEnable
	{
		get { return bloodEnable; }
		set
		{
			bloodEnable = value;
			for (int i = 0; i < QueueList.Count; i++)
			{
				UnitAbstract u = QueueList[i].GetComponent<UnitAbstract>();
				if (u.information == null || u.information.BloodObj == null)
				{
					continue;
				}
				if (value)
				{
					u.ShowBlood();
				}
				else
				{
					u.HideBlood();
				}
			}
		}
	}

	/// <summary>
	/// How many enemies the wave began with.
	/// </summary>
	public int MaxEnemy
	{
		get { return maxEnemy; }
		set { maxEnemy = value; }
	}

	public void UpdateBlood()
	{
		if (GameUIController.instant == null)
		{
			return;
		}
		GameUIController.instant.updateBlood(MaxHP > 0 ? CurrentHP() / MaxHP : 0f);
	}
}

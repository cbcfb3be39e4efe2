using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A lightning strike of the thunder trap (the "Prefabs/Shenlizhong/Stage/Thunder" prefab that
/// TrapManager spawns among the units): it hurts every unit, soldier or enemy, whose collider
/// touches its trigger, each once, by Atk, shakes the camera and is gone after LIFETIME seconds.
/// Atk is the stage's thunder damage, set by RankManager.SetupTrap.
/// </summary>
public class Thunder : MonoBehaviour
{
	public static float Atk = 0;

	/// <summary>
	/// The strike's element: Thunder in PropertiesTableClass.
	/// </summary>
	public const int PROPERTY = 4;

	private const float LIFETIME = 1.5f;

	private SpriteInformation info;
	private List<UnitAbstract> struck = new List<UnitAbstract>();

	void Awake()
	{
		// The strike is the attacker that BeAttacked is given. The component stays disabled, so it
		// never starts and draws no HP bar of its own.
		info = gameObject.AddComponent<SpriteInformation>();
		info.enabled = false;
		info.Atk = Atk;
		info.Properties = PROPERTY;
		info.hitMove = false;
	}

	void Start()
	{
		CameraFollow.Shake(0.5f);
		Destroy(gameObject, LIFETIME);
	}

	void OnTriggerEnter(Collider c)
	{
		UnitAbstract unit = c.transform.root.GetComponent<UnitAbstract>();
		if (unit == null || unit.Die() || struck.Contains(unit))
		{
			return;
		}
		struck.Add(unit);
		unit.BeAttacked(Atk, info, c.transform.position);
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The sounds of one skill, by the skill prefab's name: Shoot when it is cast, Process while it
/// works, Hit when it touches a target. They load from Resources "Sounds/Skill/Shoot/NAME" and so
/// on, in the way UnitSoundsClass loads a unit's sounds; a missing clip is null and is not played.
/// Loaded clips are kept for the whole game.
/// </summary>
public class SkillSoundsClass
{
	/// <summary>
	/// The soldiers' skill prefabs that RankManager loads.
	/// </summary>
	private static readonly string[] allSkills = new string[] { "sword_Ground", "Arrow", "Spear", "Magic", "NinjaSkill", "Bullet", "MonkSkillBeta", "BlackHole" };

	private static Dictionary<string, AudioClip[]> loaded = new Dictionary<string, AudioClip[]>();

	private AudioClip[] clips;

	public AudioClip Shoot
	{
		get { return clips[0]; }
	}

	public AudioClip Process
	{
		get { return clips[1]; }
	}

	public AudioClip Hit
	{
		get { return clips[2]; }
	}

	public SkillSoundsClass(string skillName)
	{
		clips = _load(skillName);
	}

	/// <summary>
	/// Loads the sounds of every soldier skill ahead of the battle; later calls do nothing.
	/// </summary>
	public static void SetupAllSounds()
	{
		foreach (string name in allSkills)
		{
			_load(name);
		}
	}

	private static AudioClip[] _load(string skillName)
	{
		AudioClip[] c;
		if (!loaded.TryGetValue(skillName, out c))
		{
			c = new AudioClip[3];
			c[0] = Resources.Load("Sounds/Skill/Shoot/" + skillName) as AudioClip;
			c[1] = Resources.Load("Sounds/Skill/Process/" + skillName) as AudioClip;
			c[2] = Resources.Load("Sounds/Skill/Hit/" + skillName) as AudioClip;
			loaded.Add(skillName, c);
		}
		return c;
	}
}

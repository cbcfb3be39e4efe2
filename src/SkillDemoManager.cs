using UnityEngine;

/// <summary>
/// Gets a soldier model ready to show its skill outside a battle (the skill screens, game mode
/// SKILLDEMO). There UnitAbstract.Awake sets up neither the unit's information nor its state, so
/// SetSoldiersInformation gives it information without an HP bar, the skill's hit count and time
/// for its ID and SkillLevel, and the state of its role; the screen then calls Attack().
/// </summary>
public class SkillDemoManager
{
	private static SkillDemoManager instance;

	public static SkillDemoManager GetInstance()
	{
		if (instance == null)
		{
			instance = new SkillDemoManager();
		}
		return instance;
	}

	public void SetSoldiersInformation(Soldiers s)
	{
		if (s.information == null)
		{
			s.information = s.gameObject.AddComponent<SpriteInformation>();
			// Disabled, it never starts, so it spawns no HP bar.
			s.information.enabled = false;
			s.information.UnitObj = s;
		}
		StructSkillLevelProperty skill_js = SysFunctionClass.GetSkillLevelProperty(s.ID.ToString(), s.SkillLevel.ToString());
		s.SetAtkAmount(int.Parse(skill_js.atk_amount));
		s.SkillTime = float.Parse(skill_js.skillTime);
		SkillSoundsClass.SetupAllSounds();
		if (s.CurState == null)
		{
			s.ChangeState(CreateState(s.ID));
		}
	}

	/// <summary>
	/// The state of a role, by role (or skill) id, as RankManager gives it in a battle.
	/// </summary>
	public static StateAbstract<UnitAbstract> CreateState(int id)
	{
		switch (id)
		{
		case 1001:
			return new SwordmanStateClass<UnitAbstract>();
		case 1002:
			return new ArcherStateClass<UnitAbstract>();
		case 1003:
			return new GunMessagerStateClass<UnitAbstract>();
		case 1004:
			return new MagicianStateClass<UnitAbstract>();
		case 1005:
			return new NinjaStateClass<UnitAbstract>();
		case 1006:
			return new GunerStateClass<UnitAbstract>();
		case 1007:
			return new MonkStateClass<UnitAbstract>();
		case 1008:
			return new ExecutorStateController<UnitAbstract>();
		}
		return null;
	}
}

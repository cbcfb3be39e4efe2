/// <summary>
/// Property names for StringCenter.converProperty2Chinese, indexed by item_value1 of the buff
/// items (1 energy, 2 attack, 3 HP, 4 extra life); 0 is a placeholder like in StringCenter.
/// </summary>
public class HintConfig
{
	public static string[] itemPropertyHint = new string[] { "", "能量", "攻击", "生命", "复活次数：" };
}

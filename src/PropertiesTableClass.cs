/// <summary>
/// The element table that NumericalAnalysis and UnitAbstract read. Elements are numbered from 1
/// in the order the game lists them (ChineseConfig.MemberProperty / DressProperty): 1 Fire,
/// 2 Wind, 3 Earth, 4 Thunder. Table[a-1,b-1] == 1 means a beats b. Each element beats the next
/// one round that list: Fire beats Wind, Wind beats Earth, Earth beats Thunder, Thunder beats Fire.
/// </summary>
public static class PropertiesTableClass
{
	public static int[,] Table = new int[,]
	{
		// Fire Wind Earth Thunder  (defender)
		{  0,   1,   0,    0 },	// Fire
		{  0,   0,   1,    0 },	// Wind
		{  0,   0,   0,    1 },	// Earth
		{  1,   0,   0,    0 }	// Thunder
	};
}

/// <summary>
/// Monster row with every field a string. Each of the three box fields has a matching drop percent
/// field, and hp1 to hp3 sit beside hp.
/// </summary>
public struct StructMonsterList
{
	public string id;
	public string wood_box;
	public string dropWoodPercent;
	public string red_box;
	public string dropRedPercent;
	public string gold_box;
	public string dropGoldPercent;
	public string type;
	public string property;
	public string name;
	public string level;
	public string hp;
	public string atk;
	public string hp1;
	public string hp2;
	public string hp3;
	public string monster_skill;
	public string is_flyer;
	public string monster_model;
	public string monster_tga;
	public string skill_color;
	public string angle_in_scene;
}

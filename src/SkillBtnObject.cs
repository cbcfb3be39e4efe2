using UnityEngine;

/// <summary>
/// 选择兵团界面的技能物件
/// </summary>
public class SkillBtnObject : MonoBehaviour
{
	/// <summary>
	/// 技能等级
	/// </summary>
	public int skill_level_num = 0;
	/// <summary>
	/// 技能图标
	/// </summary>
	public UISprite		skill_icon;
	/// <summary>
	/// 文本-技能等级
	/// </summary>
	public UILabel		skill_level;
	/// <summary>
	/// 图标-兵团遮蔽
	/// </summary>
	public UISprite		select_icon;
	/// <summary>
	/// 技能图标图片名称
	/// </summary>
	public string		skill_icon_name = "jineng006";

	// Use this for initialization
	void Start ()
	{
		skill_icon.spriteName = skill_icon_name;
		// skill_level_num must be a valid index into ChineseConfig.SkillLevel, or this throws.
		skill_level.text = ChineseConfig.SkillLevel[skill_level_num];
	}

	/// <summary>
	/// This repeats what Start does, so the icon and level text can be refreshed after the fields
	/// change at runtime.
	/// </summary>
	public void SetInfo(){
		skill_icon.spriteName = skill_icon_name;
		skill_level.text = ChineseConfig.SkillLevel[skill_level_num];
	}
}

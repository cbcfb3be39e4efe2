/*
 * Fills an award panel with an icon, a star-graded background, a name, an "x" count and star
 * objects, and closes by destroying itself.
 */
using UnityEngine;

public class UIAward : MonoBehaviour 
{
	public UISprite IconBG;						//小bg
	public UISprite AwardIcon;					//图片名
	
	public UILabel DimondName;					//中文名
	public UILabel DimondNum;					//数目
	public GameObject[] StarSets;				//星星
	
	/// <summary>
	/// 显示图片
	/// </summary>
	public void ShowAwardInfo(string iconName,string name,string num,int starLevel)
	{
		string starBGSpriteName = string.Empty;
		// Levels 1 to 5 pick a matching background, and any other level falls back to the one-star
		// sprite.
		switch(starLevel)
		{
		case 1:
			starBGSpriteName = "ICON_One_D";
			break;
		case 2:
			starBGSpriteName = "ICON_Two_D";
			break;
		case 3:
			starBGSpriteName = "ICON_Three_D";
			break;
		case 4:
			starBGSpriteName = "ICON_Four_D";
			break;
		case 5:
			starBGSpriteName = "ICON_Five_D";
			break;
		default:
			starBGSpriteName = "ICON_One_D";
			break;
		}
		
		IconBG.spriteName = starBGSpriteName;                                                                                                                     
		AwardIcon.spriteName = iconName;
		DimondName.text = name;
		DimondNum.text = "x" + num;
		
		IntialUIStar(starLevel);
	}
	
	/// <summary>
	/// Turns on the first starLevel entries and leaves the rest as they are. starLevel must not
	/// exceed StarSets.Length.
	/// </summary>
	private void IntialUIStar(int starLevel)
	{
		for(int i = 0;i < starLevel;i++)
		{
			StarSets[i].gameObject.SetActive(true);
		}
	}
	
	private void ButtonConfirmClick()
	{
		Destroy(this.gameObject);
	}
}

/*
 * Fills one arena reward row: a medal sprite for ranks 1 to 3 or a number label otherwise, three
 * award amounts, and a third icon chosen by award type.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIArenaAward : MonoBehaviour {

	public GameObject LowerLevel;
	public UILabel LowerLevelValue;
	public GameObject HightLevel;
	public UISprite HightLevelIcon;
	public List<UISprite> AwardIcon;
	public List<UILabel> AwardNum;

	/// <summary>
	/// Levels of 0 or below also take the top-three branch but match no sprite name, so the medal
	/// keeps its previous sprite.
	/// </summary>
	public void UpdateCurrentRank(int level, ArenaAward award)
	{
		if (level <= 3) 
		{
			LowerLevel.gameObject.SetActive(false);
			LowerLevelValue.gameObject.SetActive(false);
			HightLevel.gameObject.SetActive(true);
			HightLevelIcon.gameObject.SetActive(true);
			if (level == 1)
			{
				HightLevelIcon.spriteName = "paihangbang 005";
			}
			else if (level == 2)
			{
				HightLevelIcon.spriteName = "paihangbang 006";
			}
			else if (level == 3)
			{
				HightLevelIcon.spriteName = "paihangbang 007";
			}

		} 
		else 
		{
			LowerLevel.gameObject.SetActive(true);
			LowerLevelValue.gameObject.SetActive(true);
			LowerLevelValue.text = level.ToString ();
			HightLevel.gameObject.SetActive(false);
			HightLevelIcon.gameObject.SetActive(false);
		}

		// Both lists need at least three entries; only the third icon changes, and any type other
		// than "1" or "2" uses the last sprite.
		AwardNum [0].text = award.AwardNum1;
		AwardNum [1].text = award.AwardNum2;
		AwardNum [2].text = award.AwardNum3;

		if(award.Type == "1")
		{
			AwardIcon[2].spriteName = "jingjichang028" ;
			AwardIcon[2].MakePixelPerfect();

		}else if(award.Type == "2")
		{
			AwardIcon[2].spriteName = "jingjichang027" ;
			AwardIcon[2].MakePixelPerfect();

		}else
		{
			AwardIcon[2].spriteName = "jingjichang026" ;
			AwardIcon[2].MakePixelPerfect();
		}



	}
}

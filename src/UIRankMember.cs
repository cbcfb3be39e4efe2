/*
 * Fills one ranking row's rank display: the top three ranks get an award sprite, and all others
 * get a plain number.
 */
using UnityEngine;

public class UIRankMember : MonoBehaviour
{
		public GameObject AwardIndexBG;
		public UISprite RankListBG;
		public UISprite AwardIndex;
		public UILabel RankNum;
		public UISprite Icon;
		public UILabel Name;
		public UILabel Level;
		public UILabel AtkValue;
    
    public UIRankMember()
    {
    }
		
		/// <summary>
		/// Ranks 1 to 3 hide the number label and pick one of three award sprites. Rank 4 and up
		/// hide the award sprite and its background and show the number. A rank of 0 or below takes
		/// the first branch and keeps the current sprite.
		/// </summary>
		public void SetRankListFrame(int rank)
		{
				if (rank < 4)
				{
						RankNum.gameObject.SetActive(false);
						if (rank == 1)
						{
								AwardIndex.spriteName = "paihangbang 005";
						}
						else if (rank == 2)
						{
								AwardIndex.spriteName = "paihangbang 006";
						}
						else if (rank == 3)
						{
								AwardIndex.spriteName = "paihangbang 007";
						}
				}
				else
				{
						AwardIndex.gameObject.SetActive(false);
						AwardIndexBG.gameObject.SetActive(false);
						RankNum.text = rank.ToString();
				}
		}
}

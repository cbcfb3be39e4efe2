/*
 * Half a second after starting, hides the loading indicator and adds one reward row per
 * ArenaAwardList entry under the grid.
 */
using UnityEngine;

public class UIArenaAwardPanel : MonoBehaviour {

	public GameObject UIGrid;
	public GameObject Loading;

	// Use this for initialization
	void Start () 
	{
		// Invoke calls by method name, so renaming _showAwardList breaks the delay without a
		// compile error.
		Invoke ("_showAwardList", 0.5f);	
	}

	public void CloseCurrentPanel()
	{
		Destroy(gameObject);
	}

	private void _generateRankAwardList()
	{
		int index = 0;
		foreach(var item in UIArenaClass.ArenaAwardList)
		{
			_showOpponent(index, item.MinRank, item);
			index++;
		}
	}

	private void _showOpponent(int index, int level, ArenaAward award)
	{
		GameObject rank_award = Instantiate(Resources.Load ("Prefabs/nornetro/ArenaCenter/ArenaAward")) as GameObject;
		rank_award.transform.parent = UIGrid.transform;
		rank_award.name = index.ToString();
		rank_award.transform.localScale = Vector3.one;
		// Rows step down by 115 from 185: index 0 sits at 185, index 1 at 70 and index 2 at -45.
		rank_award.transform.localPosition = new Vector3(0, 185-index*115, 0);
		UIArenaAward uiaa = rank_award.GetComponent<UIArenaAward>();
		uiaa.UpdateCurrentRank(level, award);
	}

	private void _showAwardList()
	{
		Loading.gameObject.SetActive (false);
		_generateRankAwardList();
	}




}

/*
 * Rebuilds the row of arena opponent cards from UIArenaClass.ArenaCurrentOpponent. Cards spawned
 * by an earlier call are destroyed first. Then one Competer prefab is created under the grid for
 * each opponent and filled with its id, name, level, icon and rank. Each card is tracked in
 * opponentList so the next refresh can remove it.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIArenaTeamPanel : MonoBehaviour
{
	public GameObject UIGrid;

	private List<GameObject> opponentList = new List<GameObject>();

	private void Start()
	{
	}

	public void RefreshOpponentList()
	{
		// Removing the old cards keeps repeated refreshes from stacking duplicates on the grid.
		if (this.opponentList.Count > 0)
		{
			int count = this.opponentList.Count;
			for (int i = 0; i < count; i++)
			{
				Object.Destroy(this.opponentList[i].gameObject);
			}
			this.opponentList.Clear();
		}
		int num = 0;
		foreach (ArenaOpponent item in UIArenaClass.ArenaCurrentOpponent)
		{
			string opponentID = item.OpponentID;
			string opponentRoleID = item.OpponentRoleID;
			string opponentName = item.OpponentName;
			string opponentLevel = item.OpponentLevel;
			// The rank label is the configured text at ArenaVar[10] followed by the rank value.
			string opponentRank = ChineseConfig.ArenaVar[10] + item.OpponentRank;
			this._showOpponent(num, opponentID, opponentName, opponentLevel, opponentRoleID, opponentRank);
			num++;
		}
	}

	private void _showOpponent(int index, string id, string name, string level, string icon, string rank)
	{
		GameObject obj = Object.Instantiate(Resources.Load("Prefabs/nornetro/ArenaCenter/Competer")) as GameObject;
		obj.transform.parent = UIGrid.transform;
		// Each card is named after its index in the current list.
		obj.gameObject.name = index.ToString();
		obj.transform.localScale = Vector3.one;
		// Cards are placed 130 units apart starting at x = -400, so index 0 sits at -400 and index
		// 3 at -10.
		obj.transform.localPosition = new Vector3(-400 + index * 130, 0f, 0f);
		UIArenaOpponent component = obj.GetComponent<UIArenaOpponent>();
		component.UserID = id;
		component.Level.text = level + ChineseConfig.MissionTarget[22];
		component.Name.text = name;
		// The opponent's role id is used directly as the sprite name, and the icon is then shrunk
		// to half its pixel-perfect size.
		component.Icon.spriteName = icon;
		component.Icon.MakePixelPerfect();
		component.Rank.text = rank;
		component.Icon.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		this.opponentList.Add(obj);
	}
}

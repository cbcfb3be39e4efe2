/*
 * Rebuilds the battle history list from UIArenaClass.ArenaCurrentHistory. It destroys the previous
 * rows, then creates one Result prefab per entry under UIGrid, 50 units apart starting at y 80.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIArenaResultPanel : MonoBehaviour {

	public GameObject UIGrid;
	private List<GameObject> historyList = new List<GameObject>();
	
	void Start () {

	}

	public void RefreshHistoryList(){
		// Old rows are destroyed and forgotten before rebuilding, so repeated refreshes do not
		// stack entries.
		if(historyList.Count > 0){
			int count = historyList.Count;
			for(int i = 0 ; i < count ; i ++){
				Destroy(historyList[i].gameObject);
			}
			historyList.Clear();
		}

		int index = 0 ;
		foreach(ArenaHistory data in UIArenaClass.ArenaCurrentHistory){
			string opponentID = data.OpponentID;
			string name = data.OpponentName;
			int Result = int.Parse(data.Result);
			bool failure = true ;
			// A result of 2 counts as not failed; any other number counts as failed. int.Parse
			// throws on non-numeric text.
			if(Result == 2){
				failure = false;
			}

			int arenaIndex = data.ArenaIndex;

			// For ArenaIndex 0 the outcome is inverted. For example, result 2 with index 0 becomes
			// a failure and keeps the revenge button.
			if(arenaIndex == 0){
				if(failure){
					failure = false;
				}else{
					failure = true;
				}
			}

			_showOpponent(index,opponentID,name,failure,arenaIndex);
			index ++ ;
		}
	}

	private void _showOpponent(int index,string id,string name,bool failure,int mode){
		GameObject resultPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/ArenaCenter/Result"));
		resultPrefab.transform.parent = this.UIGrid.transform;
		resultPrefab.gameObject.name = index.ToString();
		historyList.Add(resultPrefab);
		resultPrefab.transform.localScale = Vector3.one;
		// Index 0 sits at y 80, index 1 at 30 and index 3 at -70.
		resultPrefab.transform.localPosition = new Vector3(0,80 - index * 50,0f);
		UIArenaResult opponent = resultPrefab.GetComponent<UIArenaResult>();
		opponent.SetCurrentArenaResult(id,name,failure,mode);
	}
}

/*
 * Shows a loading object for half a second, then swaps in the help content; DestroyCurrentPanel
 * removes the whole panel.
 */
using UnityEngine;

public class UIArenaHelpPanel : MonoBehaviour {

	public GameObject ContentPanel,Loading;

	// Use this for initialization
	void Start () {
		Invoke("_showContent",0.5f);
	}

	private void _showContent(){
		Loading.gameObject.SetActive(false);
		ContentPanel.gameObject.SetActive(true);
	}

	public void DestroyCurrentPanel(){
		Destroy(gameObject);
	}
}

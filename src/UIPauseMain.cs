using UnityEngine;

public class UIPauseMain : MonoBehaviour {

	public UIEventListener buttonPause;//暂停按钮

	private GameObject panelPausePF;//暂停游戏界面
	// Use this for initialization
	void Start () {
		// The prefab is loaded once at start, and each pause click makes a new copy.
		panelPausePF=Resources.Load("Prefabs/GarroRio/Pause/panelPause") as GameObject;
		buttonPause.onClick=pauseClick;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void pauseClick(GameObject sender){
		GameObject panelPause=Instantiate(panelPausePF) as GameObject;
		panelPause.transform.parent=transform.parent;
		// z = -1 puts the pause panel in front of the sibling UI it is parented beside.
		panelPause.transform.localPosition=new Vector3(0,0,-1);
		panelPause.transform.localScale=Vector3.one;
	}
}

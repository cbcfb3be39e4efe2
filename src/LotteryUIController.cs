/*
 * Lottery entry menu: sizes the panel by screen width, routes button clicks to a draw method and
 * loads the lottery scene with that method and color set in UIClass.
 */
using UnityEngine;

public class LotteryUIController : MonoBehaviour {
	public Transform TopTrans;
	public GameObject redButton;
	public GameObject UIPanel;
	public UIEventListener[] LotteryEvent;

	private GameObject HandObj;
	// Use this for initialization
	void Start () {
		MusicCtrl.PlayEffect("DownOP");

		// Widths 1024 and 2048 scale to 0.88, 1136 keeps the authored scale, any other width uses
		// 0.97.
		if(Screen.width ==1024 || Screen.width == 2048)
			UIPanel.transform.localScale = new Vector3(0.88f,0.88f,1);
		else if(Screen.width !=1136)
			UIPanel.transform.localScale = new Vector3(0.97f,0.97f,1);

		for(int i=0;i<LotteryEvent.Length;i++){
			LotteryEvent[i].onClick = LotteryEventAction;
		}
		// The hand hint on the red button appears after 0.8 s, only while the H35 key is absent.
		Invoke("init",0.8f);
	}

	private void init(){
		if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H35")){
			addHandShow(redButton);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void LotteryEventAction(GameObject pt){
		// Buttons named 2 and 3 select methods 2 and 3; other names do nothing.
		switch (pt.gameObject.name) {
		case "2":
			UIClass.LotteryMethod = 2;
			_entryLottery();
			break;
		case "3":
			UIClass.LotteryMethod = 3;
			_entryLottery();
			break;
		default:
			break;
		}
	}

	private void ButtonOffOnClick() {
		MusicCtrl.PlayEffect ("close");
		Destroy (this.gameObject);
	}

	private void _entryLottery(){
		MusicCtrl.PlayEffect ("open");
		UIClass.BackToMeNum = "Mainmap2D-iphone";
		// LotteryController.initColor reads this flag in the lottery scene; ButtonZhuanOnClick is
		// the one path here that clears it, with method 0.
		UIClass.lotteryRedFlg = true;
		UIClass.NextSceneName = "Lottery-iphone";
		Application.LoadLevel (UIClass.NextSceneName);
	}

	private void ButtonYaoOnClick(){
		if (!Application.isLoadingLevel) {	
			UIClass.LotteryMethod = 1;
			_entryLottery();
		}
	}
	private void ButtonZhuanOnClick() {
		
		if (!Application.isLoadingLevel) {	
			UIClass.LotteryMethod = 0;
			MusicCtrl.PlayEffect ("open");
			UIClass.BackToMeNum = "Mainmap2D-iphone";
			UIClass.lotteryRedFlg = false;
			UIClass.NextSceneName = "Lottery-iphone";
			Application.LoadLevel (UIClass.NextSceneName);
		}
	}

	private void addHandShow(GameObject button){
		if(HandObj!=null) Destroy(HandObj);
		HandObj = Instantiate(Resources.Load ("Prefabs/renbenex/NewPrefab/HandShow")) as GameObject;
		HandObj.transform.parent = TopTrans;
		HandObj.transform.localScale = Vector3.one;
		HandObj.transform.localPosition = Vector3.zero;
		HandShowController hsc = HandObj.GetComponent<HandShowController>();
		hsc.addButton(button);
	}

}

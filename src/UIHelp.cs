/*
 * Help screen that lays out 20 help entries on a panel and slides itself away when the return
 * button is pressed.
 */
using UnityEngine;

public class UIHelp : MonoBehaviour {

	public GameObject ControlHelpPF;
	public GameObject helpListPanel;
	public UIEventListener buttonReturn;
	private bool clooseflg;
	
	// Use this for initialization
	void Start () {
		clooseflg=false;
		buttonReturn.onClick=buttonReturnClick;
		showHelpList();
	}
	
	private void showHelpList(){
		for(int i=0;i<20;i++){
			// Two columns of ten rows: even i goes left at -385, odd i goes right at 385, and y
			// drops 230 per pair. So i 0 and 1 sit at 320, and i 18 and 19 at -1750.
			float posX=i%2==0?-385:385;
			float posY=320-(i/2)*230;
			GameObject help=NGUITools.AddChild(helpListPanel,ControlHelpPF);
			help.name="controlHelp"+i;
			help.transform.localScale=Vector3.one;
			help.transform.localPosition=new Vector3(posX,posY,-3);
			help.GetComponent<ControlHelp>().buttonHelp.onClick=helpItemClick;
		}
	}
	
	private void buttonReturnClick(GameObject sender){
		moveOut();
	}
	
	private void moveOut(){
		// Tweens the first TweenPosition in the hierarchy from the origin to x 3500 over one
		// second. It sets clooseflg so that movefinish destroys the screen; before that,
		// movefinish does nothing.
		TweenPosition tw=GetComponentInChildren<TweenPosition>();
		tw.from=Vector3.zero;
		tw.to=new Vector3(3500,0,-2);
		tw.duration=1.0f;
		clooseflg=true;
		tw.Play(true);
	}

	private void movefinish(){
		if(clooseflg){
			Destroy(gameObject);
		}
	}
	
	private void helpItemClick(GameObject sender){
		Debug.Log("help click");
	}
}

/*
 * Shows a small info panel while one of three debris icons is held down. Pressing creates the
 * panel beside the icon with the player's current debris of that kind and the level's maximum
 * pool, and releasing destroys it again.
 */
using UnityEngine;

public class UIDebrisController : MonoBehaviour {
    public UIEventListener[] DebrisSets;
	

	// Use this for initialization
	void Start () {
		// Only the first three entries are hooked up, so DebrisSets needs at least three elements.
		for(int i=0;i<3;i++){
			DebrisSets[i].onPress=EventHandleAction;
		}
	}
	
	void EventHandleAction(GameObject pt,bool press){
		// A press made with two or more touches falls into the else branch and removes any panel
		// instead of creating one.
		if(Input.touchCount<2&&press){
			StructUserLevelProperty propertyLevel=SysFunctionClass.GetCaptainPropertyByLevel(PlayerClass.Global_Level.ToString());
			GameObject tempPanel=Instantiate(Resources.Load("Prefabs/nornetro/SmithyCenter/DerilPanel")) as GameObject;
			tempPanel.transform.parent=pt.transform.parent.transform;
			tempPanel.transform.localScale=Vector3.one;
			tempPanel.transform.localPosition=pt.transform.localPosition-new Vector3(100,0,0);
			// The release branch finds the panel to destroy by this name.
			tempPanel.gameObject.name="debris";
			// The pressed object's name must parse as an integer; 0, 1 and 2 pick weapon, ring and
			// cloth debris, and any other number leaves both labels unset.
			int debrTypeIndex=int.Parse(pt.gameObject.name);
			UILabel currDebr=tempPanel.transform.FindChild("currnum").GetComponent<UILabel>();
			UILabel maxPoll=tempPanel.transform.FindChild("max").GetComponent<UILabel>();
			switch(debrTypeIndex){
                case 0:
                currDebr.text=PlayerClass.Global_Weapon_Debris.ToString();
				maxPoll.text=propertyLevel.max_pool;
                break;
                case 1:
                currDebr.text=PlayerClass.Global_Ring_Debris.ToString();
				maxPoll.text=propertyLevel.max_pool;
                break;
                case 2:
                currDebr.text=PlayerClass.Global_Cloth_Debris.ToString();
				maxPoll.text=propertyLevel.max_pool;
                break;
                default:
                break;	
			}
		}else {
			if(pt.transform.parent.FindChild("debris")){
				Destroy(pt.transform.parent.FindChild("debris").gameObject);
			}
		}
	}
}

/*
 * Makes its object clickable and, on the first click while no tutorial pointer exists, forwards a
 * reset or a material selection to the smithy panel chosen by ActionType. It then has the parent
 * UISmithyDoor destroy its child named CurrentGustes.
 */
using UnityEngine;
public class UIAddEventLister : MonoBehaviour {

	public int CurrentID;
	public int CurrentSpeicalID;
	public int SmithyType;
	public string ActionType;
	UIEventListener eventHandle;
	bool eventAction=true;
	// Use this for initialization
	void Start () {
		eventHandle=gameObject.AddComponent<UIEventListener>();
		eventHandle.onClick=ClickEventHandle;
		// The added 100 by 100 collider gives the click listener an area that touches can hit.
		gameObject.AddComponent<BoxCollider>().size=new Vector3(100,100,1);
	}
	
	void ClickEventHandle(GameObject pt){
		if(eventAction&&UISmithyController.UISmithyControllerInstant.TutorialAncleController==null){
			// The flag is never set back, so each instance acts only once.
			eventAction=false;
			_updateRelativeData();
			transform.parent.GetComponent<UISmithyDoor>().ClearCurrentGustes();
		}
	}
	
	void _updateRelativeData(){
		// An ActionType matching none of the four values does nothing here, but the door is still
		// cleared.
		if(ActionType=="0_0"){
			UISmithyRechargeController.UISmityRechargeControllerInstant.ResetCurrentChargedPanel();
		}else if(ActionType=="1_0"){
			UISmithyEngulfController.UISmithyEngulfControllerInstant.ResetEventAction();
		}else if(ActionType=="1_1"){
            UISmithyEngulfController.UISmithyEngulfControllerInstant.UpdateCurrentSelectMaterial(CurrentID,CurrentSpeicalID,SmithyType);
		}else if(ActionType=="2_0"){
			UISmithyEvolutionController.UISmithyEvolutionControllerInstant.ResetCurrentEvolutionPanel();
		}
	}

}

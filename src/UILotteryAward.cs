/*
 * Opens a details popup for one lottery award when its object is clicked. Type 2 opens an
 * equipment box and any other type opens an item detail panel, both parented to the
 * LotteryController instance. A click is ignored while two or more touches are active, while the
 * controller is showing an award, or within half a second of the last accepted click.
 */
using UnityEngine;

public class UILotteryAward : MonoBehaviour {
    
	public int AwardID;
	public int AwardType;
	public int AwardAmount;
	
	UIEventListener eventAction;
	bool actionEvent=true;
	void Start () {
	    // Needs a UIEventListener on the same object, or the next line throws.
	    eventAction=GetComponent<UIEventListener>();
		eventAction.onClick=EventHandleAction;
	}
	
	void EventHandleAction(GameObject pt){
		if(actionEvent&&Input.touchCount<2&&!LotteryController.instant.AwardShowProgerss){
			actionEvent=false;
			// Clicks are disabled and turned back on by this delayed call, so a quick double tap
			// cannot open two popups.
			Invoke("_activeActionEvent",0.5f);
			if(AwardType==2){
				_showCurrentEquipInfo();
			}else{
				_showCurrentItemInfo();
			}
		}
	}
	
	void _showCurrentItemInfo(){
		GameObject uiitemdetailobject=Instantiate(Resources.Load("Prefabs/nornetro/Enhance/ItemDetailInfo")) as GameObject;
		uiitemdetailobject.transform.parent=LotteryController.instant.transform;
		uiitemdetailobject.transform.localScale=Vector3.one;
		uiitemdetailobject.transform.localPosition=new Vector3(0,0,-1500);
		uiitemdetailobject.GetComponent<UIItemDetailInfo>().SetItemDetail(AwardID,AwardAmount);
	}
	
	void _showCurrentEquipInfo(){
		// An AwardID of 0 opens nothing for equipment, though the item branch has no such check.
		if(AwardID==0){
			return;	
		}
		GameObject uiitemdetailobject=Instantiate(Resources.Load("Prefabs/renbenex/NewPrefab/equipItemBox")) as GameObject;
		uiitemdetailobject.transform.parent=LotteryController.instant.transform;
		uiitemdetailobject.transform.localPosition=new Vector3(0,0,-1500);
		uiitemdetailobject.transform.localScale=Vector3.one;
		equipItemBox equipBoxBtn=uiitemdetailobject.GetComponent<equipItemBox>();
		equipBoxBtn.SetCurrentNewEquipInfo(AwardID);
	}
	
	void _activeActionEvent(){
		actionEvent=true;
	}
}

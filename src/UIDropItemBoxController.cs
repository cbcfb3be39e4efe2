/*
 * Drives one drop box on the settlement screen. SettlementController sets its content and later
 * calls showCurrentDropItemInfo when the box's turn comes. The box plays two opening frames,
 * reveals the item icon and closes. It then either opens the award prompt for a new item or, after
 * OpenBoxGap, raises BoxSetShow so the controller opens the next box.
 */
using UnityEngine;

public class UIDropItemBoxController : MonoBehaviour {

	public GameObject IconParent;
	public UISprite IconBG;
	public UISprite BoxIcon;
	public UIEventListener BoxAction;
	public bool NewItem = false;
	
	void Start () {
		
	}
	
	private DropInfo CurrentDropItem;
	private string preIndex = "0";
	
	/// <summary>
	/// Stores the frame prefix and the new flag and shows the closed sprite at half size. It picks
	/// the background by star level (1 to 5; any other value uses the one-star background) and
	/// places the item icon under IconParent.
	/// </summary>
	public void SetCurrentItemDetail(DropInfo currentItem, string name, bool newItem, string pre){
		
		preIndex = pre;
		
		NewItem = newItem;
		
		CurrentDropItem = currentItem;
		BoxIcon.spriteName = name;
		BoxIcon.MakePixelPerfect();
		BoxIcon.transform.localScale = new Vector3(0.5f,0.5f,1);
		//icon背景
		int starLevel = CurrentDropItem.StarLevel;
		string iconBgName = string.Empty;
		
		switch(starLevel){
			case 1:
				iconBgName = "ICON_One_D";
				break;
			case 2:
				iconBgName = "ICON_Two_D";
				break;
			case 3:
				iconBgName = "ICON_Three_D";
				break;
			case 4:
				iconBgName = "ICON_Four_D";
				break;
			case 5:
				iconBgName = "ICON_Five_D";
				break;
			default:
				iconBgName = "ICON_One_D";
				break;
		}
		
		IconBG.spriteName = iconBgName;
		
		GameObject currentIcon = UIGlobalEquipmentController.ShowCurrentEquipmentIcon(CurrentDropItem.ID,IconParent.transform);
		currentIcon.transform.localScale = Vector3.one;
		currentIcon.transform.localPosition = new Vector3(0,0,0);
		currentIcon.GetComponent<UISprite>().depth = 4;
		
	}
	
	public void showCurrentDropItemInfo(){
		// Does nothing while the box sprite is inactive.
		if(BoxIcon.gameObject.activeSelf){	
			showItemDetail();
		}
	}
	
	private int currentIndex = 1;
	
	private void showItemDetail(){
		currentIndex = 1;
		_openCurrentBox();
	}
	
	
	private void _openCurrentBox(){
		
		// Shows frames prefix+1 and then prefix+2, 0.2 s apart, so prefix 1 gives 11 and 12; the
		// item appears 0.2 s after the last frame.
		if(currentIndex <= 2){
			BoxIcon.spriteName = preIndex + currentIndex.ToString();
			BoxIcon.MakePixelPerfect();
			BoxIcon.transform.localScale = new Vector3(0.5f,0.5f,1);
			
			currentIndex ++;
			Invoke("_openCurrentBox",0.2f);
		}else{
			Invoke("_showCurrentBoxItem",0.2f);
		}
	}
	
	private void _showCurrentBoxItem(){
		IconParent.gameObject.SetActive(true);
		
		// WeaponIcon sprites draw at depth 4 and all other icon sprites at depth 5.
		foreach(UISprite icon in IconParent.GetComponentsInChildren<UISprite>()){
			if(icon.name == "WeaponIcon"){
				icon.depth = 4;
			}else{
				icon.depth = 5;
			}
		}
		
		Invoke("BoxIconClose",1);
	}
	
	private void _activeNextBoxShow(){
		SettlementController.SettlementControllerInstant.BoxSetShow = true;
	}
	
	private void _showAwardPromption(){
		SettlementController.SettlementControllerInstant.SettlePromptionController.ResetCurrentPromptionAction();
		SettlementController.SettlementControllerInstant.SettlePromptionController.SettleBoxShow = true;
		SettlementController.SettlementControllerInstant.SettlePromptionController.SetAwardPromption(CurrentDropItem.ID, CurrentDropItem.TypeID);
	}	
	
	private void BoxIconClose(){
		
		BoxIcon.gameObject.SetActive(false);
		// A new item opens the award prompt instead of scheduling the next box.
		if(NewItem){	
			_showAwardPromption();
		}else{
			Invoke("_activeNextBoxShow",SettlementController.SettlementControllerInstant.OpenBoxGap); 
		}
	}
	
}

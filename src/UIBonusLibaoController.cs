/*
 * Holds one gift pack for a list entry: SetCurrentLibao stores the struct, copies its id to
 * LibaoID and sets the icon to "libao" followed by the pack's icon value.
 */
using UnityEngine;


public class UIBonusLibaoController : MonoBehaviour {

	public string LibaoID;
	public UISprite LibaoIcon;
	public ActivityBonusStruct currentBonus;
	
	bool eventActive = false;
	
	public void SetCurrentLibao(ActivityBonusStruct bonus){
		currentBonus = bonus;
		LibaoID = currentBonus.id;
		LibaoIcon.spriteName = "libao" + currentBonus.icon;
	}
	
	void activeEventAction(){
		eventActive = false;
	}
}

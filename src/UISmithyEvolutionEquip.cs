/*
 * Fills one recipe material slot. It places a half-scale icon, sets the amount text and a frame
 * for the star level, and tints the icon red when fill is false. SetSameTypeLevel shows the level
 * badge.
 */
using UnityEngine;

public class UISmithyEvolutionEquip : MonoBehaviour {

	
	public GameObject MaxLevel;
	public UILabel NextLevel;
	public UILabel AmountInfo;
	public UISprite IconBG;
	
	public void SetCurrentEquipInfo(int id,string amount,int starLevel,bool fill){
		GameObject icon=UIGlobalEquipmentController.ShowCurrentEquipmentIcon(id,transform);
		icon.transform.localScale=new Vector3(0.5f,0.5f,1f);
		icon.transform.localPosition=new Vector3(0,0,0);
		icon.GetComponent<UISprite>().depth=6;//reset depth
		AmountInfo.text=amount;
		string bgName=string.Empty;
		// Star levels 1 to 5 each have their own frame; any other value falls back to the one-star
		// frame.
		switch(starLevel){
			case 1:bgName="ICON_One_D";break;
			case 2:bgName="ICON_Two_D";break;
			case 3:bgName="ICON_Three_D";break;
			case 4:bgName="ICON_Four_D";break;
			case 5:bgName="ICON_Five_D";break;
			default:bgName="ICON_One_D";break;
		}
		IconBG.spriteName=bgName;
		if(!fill){
			icon.GetComponent<UISprite>().color=Color.red;
		}
	}
	
	
	public void SetSameTypeLevel(string next){
		MaxLevel.gameObject.SetActive(true);
		NextLevel.text=next;
	}
}

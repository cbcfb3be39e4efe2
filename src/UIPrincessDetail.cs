/*
 * Fills a detail panel for the outfit the player is wearing and opens a fuller equipment view on
 * click. Start wires the click handler and then reads static player and equipment state once,
 * which sets the labels, the star background and a spawned icon. The effect label joins two
 * strings from _clothPropertiesInfo: effect text chosen by property code, and the enhancement
 * bonus for the outfit's current level.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPrincessDetail : MonoBehaviour {
	public UILabel PrincessName;
	public UILabel PrincessCareen;
	public UILabel PrincessEffection;
	public UISprite PrincessClothBG;
	public UIEventListener EventHandle;

	private void Start ()
	{
		EventHandle.onClick = EventHandleAction;
		_initialPrincessDetail ();
	}

	private void _initialPrincessDetail ()
	{
		PrincessName.text = PlayerClass.Global_Nickname;
		PrincessCareen.text=ChineseConfig.ChineseString_RoleName[9];
		List<string>	_cloth_properties_info=_clothPropertiesInfo ();
		// _clothPropertiesInfo always returns exactly two entries, so indexes 0 and 1 exist; an
		// effect text with a bonus of 15 reads as text+15.
		PrincessEffection.text=_cloth_properties_info[0]+"+"+_cloth_properties_info[1];
		_showIconInfo ();
	}

	private void EventHandleAction (GameObject pt)
	{
		// Each click instantiates a new detail object under this panel's parent, at a local z of
		// -1500, and hands it the current cloth id.
		GameObject _equip_detail_obj=(GameObject)Instantiate(Resources.Load ("Prefabs/nornetro/MemberCenter/EquipDetailInfo"));
		_equip_detail_obj.transform.parent=transform.parent.transform;
		_equip_detail_obj.transform.localScale=new Vector3(1,1,1);
		_equip_detail_obj.transform.localPosition=new Vector3(0,0,-1500);
		_equip_detail_obj.transform.GetComponent<UIEquipDetailController> ().setEquipID (PlayerClass.Global_CurrentClothId);
	}

	private void _showIconInfo ()
	{
		int _star_level=EquipmentClass.GetCurrentEquipInfo (PlayerClass.Global_CurrentClothId).StarLevel;
		string _bg_name=string.Empty;
		// Star levels outside 1 to 5, including 0, fall back to the one-star background.
		switch (_star_level) {
		case 1:
			_bg_name="ICON_One_D";
			break;
		case 2:
			_bg_name="ICON_Two_D";
			break;
		case 3:
			_bg_name="ICON_Three_D";
			break;
		case 4:
			_bg_name="ICON_Four_D";
			break;
		case 5:
			_bg_name="ICON_Five_D";
			break;
		default:
			_bg_name="ICON_One_D";
			break;
		}
		PrincessClothBG.spriteName=_bg_name;
		GameObject _obj;
		// Icon prefabs are named by cloth id; if none loads for this id, prefab 31001 is used
		// instead.
		if (Resources.Load ("Prefabs/EquipmentIcon/"+PlayerClass.Global_CurrentClothId.ToString ())) {
			_obj=(GameObject)Instantiate(Resources.Load ("Prefabs/EquipmentIcon/"+PlayerClass.Global_CurrentClothId.ToString ()));
		}
		else {
			_obj=(GameObject)Instantiate(Resources.Load ("Prefabs/EquipmentIcon/31001"));
		}
		_obj.transform.parent=PrincessClothBG.transform.parent.transform;
		_obj.transform.localScale=Vector3.one;
		_obj.GetComponent<UISprite>().depth=4;
		_obj.transform.localPosition=new Vector3(0,0,0);
	}

	private List<string> _clothPropertiesInfo ()
	{
		int _cloth_id=PlayerClass.Global_CurrentClothId;
		EquiptmentStruct _equip_struct=EquipmentClass.GetCurrentEquipInfo(_cloth_id);
		int _equip_property=_equip_struct.Property;
		List<string> _list_property_added=new List<string> ();
		// Property codes 3 to 6 map to effect entries 1, 0, 3 and 2; any other code uses entry 4.
		switch (_equip_property) {
		case 3:
			_list_property_added.Add(ChineseConfig.ClothEffection[1]);
			break;
		case 4:
			_list_property_added.Add(ChineseConfig.ClothEffection[0]);
			break;
		case 5:
			_list_property_added.Add(ChineseConfig.ClothEffection[3]);
			break;		
		case 6: 
			_list_property_added.Add(ChineseConfig.ClothEffection[2]);
			break;
		default:
			_list_property_added.Add(ChineseConfig.ClothEffection[4]);
			break;
		}
		// The enhancement row is looked up by the worn outfit's level turned into a string, so
		// level 2 looks up "2".
		int _equip_level=  EquipmentClass.GetCurrentObtainedEquiptEnhanceDetail (int.Parse (PlayerFunctionClass.GetEquipmentByUsedRoleId ("1").Find (e => e.equipment_id == _cloth_id.ToString ()).id)).EquitLevel ;
		// The level comes from the owned record for role "1" whose equipment_id matches the cloth
		// id, so such a record must exist.
		EquiptmentEnhanceStruct _enhance_struct=EquipmentClass.GetCurrentEquiptEnhanceDetail (_cloth_id,_equip_level.ToString ());
		_list_property_added.Add (_enhance_struct.EquitAdded.ToString ());
		return _list_property_added;
	}
}

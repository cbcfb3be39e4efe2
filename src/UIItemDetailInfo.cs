/*
 * Fills an item or equipment detail popup, runs its close button and sends an item-use request.
 * Either SetItemDetail (plain items) or setEquipID (equipment) fills the labels and records
 * currentID and currentStarLevel. _generateCurrentEquipIcon then reads those two fields to hide
 * extra stars, choose a background sprite and spawn the icon. The close listener destroys the
 * popup. UseFunction posts currentID to the server, reloads basic and item data from the reply,
 * shows the server message and then destroys the popup.
 */
using Boomlagoon.JSON;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIItemDetailInfo : MonoBehaviour
{
	public UILabel nameLabel;
	public GameObject[] starList;
	public UILabel PTValue;
	public UILabel Description;
	public UILabel amountLabel;
	public UISprite IconBG;

	public UIEventListener EventHandle;

	/// <summary>
	/// Set by either setter; read by the icon builder, the cloth-info lookup and the use request.
	/// </summary>
	private int currentID;

    private int currentStarLevel;

	public GameObject useButton;

	// Use this for initialization
	void Start ()
	{
	
		EventHandle.onClick=ClosButtonOnClick;
	}

	/// <summary>
	/// Sets the item detail.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="amount">Amount.</param>
	public void SetItemDetail(int id,int amount=0)
	{
		currentID=id;

		StructItemList info=SysFunctionClass.GetItemById(id.ToString());
		nameLabel.text=info.item_name;

		Description.text=info.item_desc;

        // item_star arrives as a string; int.Parse throws if it is not numeric.
        this.currentStarLevel = int.Parse(info.item_star);

		_generateCurrentEquipIcon();

		// With the default amount of 0, amountLabel keeps whatever text the prefab already has.
		if(amount>0)
		{
			if(id==19000) //船坞免费时间道具
			{
				// For this item id a suffix from NumToChinese[12] follows the number, so amount 3
				// shows "3" plus that entry.
				amountLabel.text= amount.ToString() + ChineseConfig.NumToChinese[12];
			}
			else
			{
				amountLabel.text=amount.ToString();
			}

		}

		// Type ids are compared as strings; every type other than "2" hides the parent object of
		// PTValue, so that row shows only for type "2".
		if(info.item_type_id!="2")
		{
			NGUITools.SetActive(PTValue.transform.parent.gameObject,false);
		}

		else
		{
			//石粒的作用
			PTValue.text=info.item_value2;
		}

		// The use button appears only for type "13" and only while UIBagController.instant exists,
		// because UseFunction calls methods on that instance.
		if(info.item_type_id == "13" && UIBagController.instant)
		{
			//帮助类道具
			useButton.SetActive(true);
		}
	}

	/// <summary>
	/// Sets the equip midtype.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void setEquipID(int id)
	{
        currentID = id;

        EquiptmentStruct _struct = EquipmentClass.GetCurrentEquipInfo(id);


		nameLabel.text = _struct.Name;

        currentStarLevel = _struct.StarLevel;
		// For TypeId below 98 the role name index is TypeId - 1, so TypeId 1 reads entry 0; 98
		// uses entry 8 and 99 uses entry 9. TypeIds above 99 leave Description unchanged.
		if (_struct.TypeId < 98)
		{
			//武器
			Description.text = ChineseConfig.equipmentProperty [0] + "     +" + _struct.PropertyValue.ToString () + "\n" + ChineseConfig.popInfo [8] + "     " + ChineseConfig.ChineseString_RoleName [_struct.TypeId - 1];
		}
		else if (_struct.TypeId == 98)
		{
			//挂件
			Description.text = ChineseConfig.equipmentProperty [1] + "     +" + _struct.PropertyValue.ToString () + "\n" + ChineseConfig.popInfo [8] + "     " + ChineseConfig.ChineseString_RoleName [8];
		}
		else if (_struct.TypeId == 99)
		{
			//战旗类型
			List<string> _info=_clothPropertiesInfo();
			Description.text = _info[0] + "     +" + _info[1] + "\n" + ChineseConfig.popInfo [8] + "     " + ChineseConfig.ChineseString_RoleName [9];
		}

		// Runs after currentID and currentStarLevel are set, because the icon builder reads both.
		_generateCurrentEquipIcon();
	}


	/// <summary>
	/// Clothes the name of the property info number to. (1.伤害+？
	/// 2.暴击+？
	/// 3.自身血量+？
	/// 4.无法被低级怪打败
	/// 5.暴击率翻倍)
	/// </summary>
	/// <returns>The property info.</returns>
	private List<string> _clothPropertiesInfo()
	{

		// Reads currentID, so setEquipID must store the id before calling this.
		int _id = currentID;

		EquiptmentStruct _info = EquipmentClass.GetCurrentEquipInfo (_id);
		
		int _property = _info.Property;
		
		List<string> _tempList = new List<string> ();
		
		// Maps Property to an effect label: 3 gives ClothEffection[1], 4 gives [0], 5 gives [3], 6
		// gives [2], and any other value gives [4].
		switch (_property) {
			case 3://伤害
				_tempList.Add(ChineseConfig.ClothEffection[1]);
				break;
			case 4://暴击
				_tempList.Add(ChineseConfig.ClothEffection[0]);
				break;
			case 5://暴击伤害
				_tempList.Add(ChineseConfig.ClothEffection[3]);
				break;
			case 6:
				_tempList.Add(ChineseConfig.ClothEffection[2]);
				break;
			default:
				_tempList.Add(ChineseConfig.ClothEffection[4]);
				break;
		}
		
		// Finds the obtained enhancement level, then that level's enhancement row, whose
		// EquitAdded becomes the second entry. The result is always [label, bonus].
		int best = EquipmentClass.GetCurrentObtainedEquiptEnhanceDetail (_id).EquitLevel;
		
		EquiptmentEnhanceStruct _detail = EquipmentClass.GetCurrentEquiptEnhanceDetail (_id, best.ToString());
		
		
		_tempList.Add(_detail.EquitAdded.ToString());


		return _tempList;
	}


	private void _generateCurrentEquipIcon()
	{
        // Only deactivates stars above the level and leaves the rest as they are; level 3 hides
        // indexes 3 and 4, and level 0 hides all five.
        for (int ix = 0; ix < 5; ix++)
        {
            if (ix + 1 > this.currentStarLevel)
            {
                starList[ix].SetActive(false);
            }
        }
		// Star levels outside 1–5 keep this default sprite.
		string _bg="ICON_One";
        switch (currentStarLevel)
        {

            case 1:
                _bg = "ICON_One_D";
                break;
            case 2:
                _bg = "ICON_Two_D";
                break;
            case 3:
                _bg = "ICON_Three_D";
                break;
            case 4:
                _bg = "ICON_Four_D";
                break;
            case 5:
                _bg = "ICON_Five_D";
                break;
        }

		IconBG.spriteName = _bg;

		// The icon is parented beside IconBG, placed at its x and y, and drawn one depth above it
		// so it shows over the background.
		GameObject tempObj= UIGlobalEquipmentController.ShowCurrentEquipmentIcon(currentID,IconBG.transform.parent.transform);

		tempObj.gameObject.name="templeObj";

		tempObj.transform.localScale=Vector3.one;
		tempObj.transform.localPosition=new Vector3(IconBG.transform.localPosition.x,IconBG.transform.localPosition.y,0f);
		tempObj.GetComponent<UISprite>().depth = IconBG.depth+1;

	}
	
	/// <summary>
	/// Raises the clos button on click event.
	/// </summary>
	/// <param name="pt">Pt.</param>
	private void ClosButtonOnClick(GameObject pt)
	{
		
		Destroy(gameObject);
	}

	/// <summary>
	/// Click-handler signature; starts the request coroutine by name.
	/// </summary>
	private void UseStaminaBottle(GameObject o)
	{
		StartCoroutine("UseFunction");
	}

	private IEnumerator UseFunction()
	{
		UIBagController.instant.ShowLoading (true);

		string postString = "userid=" + PlayerClass.Global_UserId + "&id=" + currentID;
		WWW http = Http.FilterPostData ( "http://game.example/shop/itemuse", postString );
		yield return http;
		UIBagController.instant.ShowLoading (false);
		
		// On a network error a generic alert is shown and the coroutine stops with the popup still
		// open.
		if (http.error != null) {
			UIBagController.instant.ShowAlertPopUp(ChineseConfig.systemAlertArr[0]);
			yield break;
		}
		
		JSONObject getBackJson = JSONObject.Parse (http.text);
		// Error 0 means success. Basic and item data are reloaded from the reply before the smithy
		// list is refreshed, so the refresh reads the updated data.
		if (getBackJson ["error"].Number == 0) {
			//success
			LoadData.LoadBasic (getBackJson ["basic"].Array);
			LoadData.LoadItem (getBackJson["item"].Array);
			UIBagController.instant.ShowAlertPopUp(getBackJson["msg"].Str);
			if(UISmithyEquipmentController.UISmithyEquipmentControllerInstant){
				UISmithyEquipmentController.UISmithyEquipmentControllerInstant.UpdateCurrentEquipmentList(0);
			}
			else{
				Debug.LogError("No_UISmithyEquipmentController.ins~~");
			}
			gameObject.SetActive(false);
		} else
		{
			UIBagController.instant.ShowAlertPopUp(getBackJson["msg"].Str);
			gameObject.SetActive(false);
			
		}
		
		// Both branches deactivate the popup and then destroy it.
		Destroy(gameObject);
	}
}

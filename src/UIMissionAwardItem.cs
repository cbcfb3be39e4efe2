/*
 * Shows one mission reward as an icon with an amount, plus a popup naming and describing the
 * reward while a press is held on it. SetAwardItem must run first, because it stores the parsed id
 * and type that the press handler reads. On press the handler creates the popup and fills it from
 * item data (type 1) or equipment data (type 2). On release it destroys the popup.
 */
using UnityEngine;

public class UIMissionAwardItem : MonoBehaviour 
{
    public UIEventListener EventHandle=null;

    public UILabel ItemAmount = null;

    private GameObject awardInfo = null;

    private int awardType = 0;

    private int awardID = 0;

    private UIAwardInfo currentAwardInfo = null;

    void Start()
    {
        // Press and release both arrive here, and the press flag tells them apart.
        EventHandle.onPress = EventHandleAction;
    }

    /// <summary>
    /// id and type must be numeric strings, since a non-numeric one makes int.Parse throw.
    /// </summary>
    public void SetAwardItem(string id, string amount, string type)
    {
		GameObject _getIcon = UIGlobalEquipmentController.ShowCurrentEquipmentIcon(int.Parse(id), transform);
        _getIcon.transform.parent = transform;
        _getIcon.transform.localScale = Vector3.one;
		_getIcon.transform.localPosition = new Vector3(0f, 10f, 0f);
        _getIcon.GetComponent<UISprite>().depth = 30;
        // The size is forced to 70 by 70, whatever the sprite's natural size.
        _getIcon.GetComponent<UISprite>().GetComponent<UIWidget>().width = 70;
        _getIcon.GetComponent<UISprite>().GetComponent<UIWidget>().height = 70;

        ItemAmount.text = "+" + amount;

        awardType = int.Parse(type);

        awardID = int.Parse(id);
    }

    private void EventHandleAction(GameObject pt, bool press)
    {
        if (press)
        {
            awardInfo = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/MissionCenter/AwardInfo"));
            // Parenting to this item's parent places the popup in the parent's space, 150 units
            // above its origin.
            awardInfo.transform.parent = transform.parent.transform;
            awardInfo.transform.localScale = Vector3.one;
            awardInfo.transform.localPosition = new Vector3(0f, 150f, 0f);
            currentAwardInfo = awardInfo.GetComponent<UIAwardInfo>();

            // Any other award type leaves the popup's labels as the prefab set them.
            if (awardType == 1)
            {
                _getAwardItemInfo();
            }
            else if (awardType == 2)
            {
                _getAwardEquipmentinfo();
            }
        }
        else 
        {
            if(awardInfo.gameObject)
                Destroy(awardInfo.gameObject);
        }
        
    }

    /// <summary>
    /// Builds a two-entry list for a cloth: first a text chosen by its Property value, then the
    /// enhancement bonus looked up at level "0", since enhanceLevel stays 0.
    /// </summary>
    private System.Collections.Generic.List<string> _clothPropertiesInfo(int clothID)
    {
        EquiptmentStruct _getCurrentEquipInfo = EquipmentClass.GetCurrentEquipInfo(clothID);
        int strengthLevel = _getCurrentEquipInfo.Property;
        int enhanceLevel = 0;
        System.Collections.Generic.List<string> proerties = new System.Collections.Generic.List<string>();
        // Property 3 picks entry 1, 4 picks entry 0, 5 picks entry 3, 6 picks entry 2, and any
        // other value picks entry 4.
        switch (strengthLevel)
        {
            case 3:
                proerties.Add(ChineseConfig.ClothEffection[1]);
                break;

            case 4:
                proerties.Add(ChineseConfig.ClothEffection[0]);
                break;

            case 5:
                proerties.Add(ChineseConfig.ClothEffection[3]);
                break;

            case 6:
                proerties.Add(ChineseConfig.ClothEffection[2]);
                break;

            default:
                proerties.Add(ChineseConfig.ClothEffection[4]);
                break;


        }

        EquiptmentEnhanceStruct _getCurrentEquiptmentEnhanceInfo = EquipmentClass.GetCurrentEquiptEnhanceDetail(clothID, enhanceLevel.ToString());
        proerties.Add(_getCurrentEquiptmentEnhanceInfo.EquitAdded.ToString());

        return proerties;
    }

    private void _getAwardEquipmentinfo()
    {
        EquiptmentStruct _getCurrentEquipInfo = EquipmentClass.GetCurrentEquipInfo(awardID);
        currentAwardInfo.Name.text = _getCurrentEquipInfo.Name;

		// A TypeId below 98 uses the first MaxValue text and 98 uses the second. A TypeId of 99
		// uses the cloth texts, so with Property 4 the description is ClothEffection[0] + "+" +
		// bonus. Above 99, the description keeps its prefab text.
		if (_getCurrentEquipInfo.TypeId < 98)
		{
            currentAwardInfo.Description.text = ChineseConfig.MaxValue[0] + "+" + _getCurrentEquipInfo.PropertyValue.ToString();
        }
		else if (_getCurrentEquipInfo.TypeId == 98)
		{
            currentAwardInfo.Description.text = ChineseConfig.MaxValue[1] + "+" + _getCurrentEquipInfo.PropertyValue.ToString();
        }
		else if (_getCurrentEquipInfo.TypeId == 99)
		{
            System.Collections.Generic.List<string> properties = _clothPropertiesInfo(awardID);
            currentAwardInfo.Description.text = properties[0] + "+" + properties[1];
        }
    }

    private void _getAwardItemInfo()
    {
        // Items are looked up by the id as a string, and their own name and description are shown
        // unchanged.
        StructItemList _getItemInfo = SysFunctionClass.GetItemById(awardID.ToString());
        currentAwardInfo.Name.text = _getItemInfo.item_name;
        currentAwardInfo.Description.text = _getItemInfo.item_desc;
    }
}

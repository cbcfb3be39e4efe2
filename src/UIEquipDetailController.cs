/*
 * Fills an equipment detail panel from the record returned for an equipment id and removes the
 * panel when closed. setEquipID writes the name, hides stars above the star level and blanks the
 * enhancement, experience and other fields with dashes. It then picks the property caption and
 * role text by type id range.
 */
using UnityEngine;

public class UIEquipDetailController : MonoBehaviour {

    public UILabel nameLabel;
    public equipIcon icon;

    public GameObject[] starList;

    public UILabel qhdengjiLabel;

    public UILabel jinyanLabel;
    public UISprite jinyanSprite;
    public UILabel explabel;

    public UISprite IconBG;
    public GameObject InitialIcon;

    public UILabel gongjiShowLabel;
    public UILabel gongjiLabel;
    public UILabel zhiyeLabel;

    public UILabel ptValue;
    public UISprite ptSprite;
    void Start()
    {
       
    }


    public void setEquipID(int id)
    {
        icon.equipmentID = id;
        EquiptmentStruct currentEquipInfo = EquipmentClass.GetCurrentEquipInfo(id);
        nameLabel.text = currentEquipInfo.Name;
        for (int i = 0; i < 5; i++)
        { 
            // Stars are only hidden, never re-shown, so with StarLevel 3 slots 3 and 4 (i+1 = 4,
            // 5) go inactive; starList needs at least five entries.
            if (i+1 >currentEquipInfo.StarLevel )
                starList[i].SetActive(false);
        }
        qhdengjiLabel.gameObject.SetActive(false);
        explabel.text = "----";
        jinyanSprite.gameObject.SetActive(false);
        jinyanLabel.text = "----";

        // Type ids below 98 index role names from zero, so TypeId 1 shows entry 0; 98 and 99 use
        // fixed entries 8 and 9, and higher ids leave these labels as they were.
        if (currentEquipInfo.TypeId< 98)
        {
            //set gongji
            gongjiShowLabel.text = ChineseConfig.equipmentProperty[0] + ":";
            gongjiLabel.text = currentEquipInfo.PropertyValue.ToString();
            zhiyeLabel.text = ChineseConfig.ChineseString_RoleName[currentEquipInfo.TypeId - 1];
        }
        else if (currentEquipInfo.TypeId == 98)
        {
            gongjiShowLabel.text =  ChineseConfig.equipmentProperty[1] + ":";
            gongjiLabel.text = currentEquipInfo.PropertyValue.ToString();
            zhiyeLabel.text = ChineseConfig.ChineseString_RoleName[8];
        }
        else if (currentEquipInfo.TypeId == 99)
        {
            gongjiShowLabel.text = ChineseConfig.equipmentProperty[2] ;
            // Property is offset by 3 to index DressProperty, so Property 3 reads entry 0.
            gongjiLabel.text = ChineseConfig.DressProperty[currentEquipInfo.Property - 3] + "+" + currentEquipInfo.PropertyValue.ToString();
            zhiyeLabel.text = ChineseConfig.ChineseString_RoleName[9];

        }

        ptValue.text = "----";
        ptSprite.gameObject.SetActive(false);
    }

    
    void ClosButtonOnClick()
    {
        // Destroys the whole panel object, not only this component.
        Destroy(this.gameObject);
    }
}

/*
 * Static UI helpers. Some instantiate a prefab from a Resources path under a given parent and
 * reset its transform; the rest map numeric ids and codes to sprite names, equipment categories or
 * localized strings from ChineseConfig. No method reads instance state, so they can be called
 * without the component being placed in a scene. Prefab paths are fixed text, so a renamed asset
 * makes Resources.Load return null and the instantiation fails at runtime.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGlobalEquipmentController : MonoBehaviour
{

    public static GameObject GenerateTutorialAncle(Transform transP)
    {
        // Assigning transform.parent keeps the world position, so scale and local position are
        // reset afterwards to put the object at the parent's origin at unit scale.
        GameObject p_gameObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/nornetro/TutorialCenter/TutorialAncle")) as GameObject;
        p_gameObject.transform.parent = transP;
        p_gameObject.transform.localScale = Vector3.one;
        p_gameObject.transform.localPosition = Vector3.zero;
        return p_gameObject;

    }

    public static GameObject ShowCurrentEquipmentIcon(int id, Transform tranP)
    {
        string p_name = "weapon1";
        // Ranges are half-open: 31000–31999 gives weapon1, and so on up to 37000–37999 for
        // weapon7; 38000–40999 gives weapon8, 41000–50999 ring, 51000–60999 cloth, and anything
        // else, including ids below 31000, gives item. Example: 33512 gives weapon3.
        if (id >= 31000 && id < 32000)
        {
            p_name = "weapon1";
        }
        else if (id >= 32000 && id < 33000)
        {
            p_name = "weapon2";
        }
        else if (id >= 33000 && id < 34000)
        {
            p_name = "weapon3";
        }
        else if (id >= 34000 && id < 35000)
        {
            p_name = "weapon4";
        }
        else if (id >= 35000 && id < 36000)
        {
            p_name = "weapon5";
        }
        else if (id >= 36000 && id < 37000)
        {
            p_name = "weapon6";
        }
        else if (id >= 37000 && id < 38000)
        {
            p_name = "weapon7";
        }
        else if (id >= 38000 && id < 41000)
        {
            p_name = "weapon8";
        }
        else if (id >= 41000 && id < 51000)
        {
            p_name = "ring";
        }
        else if (id >= 51000 && id < 61000)
        {
            p_name = "cloth";
        }
        else
        {
            p_name = "item";
        }


        GameObject p_weaponIconTemp = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/IconPrefabs/" + p_name)) as GameObject;
        p_weaponIconTemp.transform.parent = tranP;
        // The sprite is looked up by the id's decimal text, e.g. "33512". Only scale is reset, so
        // the local position is whatever the reparenting produced.
        p_weaponIconTemp.GetComponent<UISprite>().spriteName = id.ToString();
        p_weaponIconTemp.transform.localScale = Vector3.one;
        return p_weaponIconTemp;
    }

    /// <summary>
    ///  set boder info for current equip
    /// </summary>
    /// <param name="starLevel">current equip's star level</param>
    public static string SetCurrentEquipBGInfo(int starLevel)
    {
        string p_spriteName = string.Empty;
        // Star levels 1 to 5 each have their own frame; any other value, such as 0 or 6, falls
        // back to the one-star frame.
        switch (starLevel)
        {
            case 1:
                p_spriteName = "ICON_One_D";
                break;
            case 2:
                p_spriteName = "ICON_Two_D";
                break;
            case 3:
                p_spriteName = "ICON_Three_D";
                break;
            case 4:
                p_spriteName = "ICON_Four_D";
                break;
            case 5:
                p_spriteName = "ICON_Five_D";
                break;
            default:
                p_spriteName = "ICON_One_D";
                break;
        }
        return p_spriteName;        
    }

    /// <summary>
    /// Get current Cloth's property ,must input cloth's id that shows cloth exist
    /// </summary>
    /// <param name="clothID">cloth's id</param>
    /// <returns>the property strig of current cloth</returns>
    public static string GetCurrentClothPropety(int clothID)
    {
        EquiptmentStruct p_struct = EquipmentClass.GetCurrentEquipInfo(clothID);
        int property = p_struct.Property;
        string p_propertyDes = string.Empty;
        // Codes 3 to 6 map to ClothEffection entries out of order (3→1, 4→0, 5→3, 6→2); any other
        // code uses entry 4.
        switch (property)
        {
            case 3:// avoid death
                p_propertyDes = ChineseConfig.ClothEffection[1];
                break;
            case 4:// bleess
                p_propertyDes = ChineseConfig.ClothEffection[0];
                break;
            case 5:// dodge
                p_propertyDes = ChineseConfig.ClothEffection[3];
                break;
            case 6:// avoid dizVer
                p_propertyDes = ChineseConfig.ClothEffection[2];
                break;
            default:// tongyong
                p_propertyDes = ChineseConfig.ClothEffection[4];
             break;

        }
        return p_propertyDes;
    }

    /// <summary>
    /// get current equip's type,1 is equip ,2 is cloth,3 is ring
    /// </summary>
    /// <param name="ID">equip's id</param>
    /// <returns>current equip's type</returns>
    public static int GetCurrentEquipmentType(int ID)
    {
        int type = EquipmentClass.GetCurrentEquipInfo(ID).TypeId;            
            // A TypeId below 98 becomes 1, 98 becomes 2 and 99 becomes 3; a value above 99 is
            // returned unchanged, e.g. 100 stays 100.
            if (type < 98)
            {
                type = 1;
            }
            else if (type == 98)
            {
                type = 2;
            }
            else if (type == 99)
            {
                type = 3;
            }
        return type;
    }

    public static int GetCurrentItemType(int ID)
    {
        // Same mapping, applied to ItemValue1 of the buff data, except that 0 is tested first and
        // kept as 0; without that test, 0 would fall into the below-98 case and become 1. Negative
        // values become 1.
        int type = EquipmentClass.GetSystemBuffData(ID).ItemValue1;
        if (type == 0)
        {
            type = 0;
        }
        else if (type < 98)
        {
            type = 1;
        }
        else if (type == 98)
        {
            type = 2;
        }
        else if (type == 99)
        {
            type = 3;
        }
        return type;
    }

    public static void ShowAwardItemEffection(string id, string num, Transform transP)
    {
        GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/nornetro/MissionCenter/AwardItemEffects")) as GameObject;
        gameObject.transform.parent = transP;
        gameObject.transform.localScale = Vector3.one;
        gameObject.name = "effection";
        gameObject.transform.localPosition = Vector3.zero;

        // The prefab must carry UIAwardItemEffects, or GetComponent returns null and this call
        // throws a NullReferenceException; id and num are passed on as text.
        gameObject.GetComponent<UIAwardItemEffects>().SetAwardItem(id, num);
    }

    public static string GetCurrentMemberCareen(string id)
    {
        string p_des = string.Empty;
        // Ids "1001" to "1008" map to RoleName entries 0 to 7 (id minus 1001); any other text,
        // including null, returns an empty string.
        switch (id)
        {
            case "1001":
                p_des = ChineseConfig.ChineseString_RoleName[0];
                break;
            case "1002":
                p_des = ChineseConfig.ChineseString_RoleName[1];
                break;
            case "1003":
                p_des = ChineseConfig.ChineseString_RoleName[2];
                break;
            case "1004":
                p_des = ChineseConfig.ChineseString_RoleName[3];
                break;
            case "1005":
                p_des = ChineseConfig.ChineseString_RoleName[4];
                break;
            case "1006":
                p_des = ChineseConfig.ChineseString_RoleName[5];
                break;
            case "1007":
                p_des = ChineseConfig.ChineseString_RoleName[6];
                break;
            case "1008":
                p_des = ChineseConfig.ChineseString_RoleName[7];
                break;

            default:
                break;
        }
        return p_des;
    }

    public static List<string> GetCurrentMemberProperty(int id)
    {
        List<string> p_property = new List<string>();

        // Returns two entries, [localized property text, sprite name]: 1 gives entry 0 with
        // tongyong075, 2 gives entry 1 with tongyong076, 3 gives entry 2 with tongyong077, and 4
        // or any other value gives entry 3 with tongyong077.
        switch (id)
        {
            case 1:
                p_property.Add(ChineseConfig.MemberProperty[0]);
                p_property.Add("tongyong075");
                break;
            case 2:
                p_property.Add(ChineseConfig.MemberProperty[1]);
                p_property.Add("tongyong076");
                break;
            case 3:
                p_property.Add(ChineseConfig.MemberProperty[2]);
                p_property.Add("tongyong077");
                break;
            case 4:
                p_property.Add(ChineseConfig.MemberProperty[3]);
                p_property.Add("tongyong077");
                break;
            default:
                p_property.Add(ChineseConfig.MemberProperty[3]);
                p_property.Add("tongyong077");
                break;
        }
        
        return p_property;
    }

}

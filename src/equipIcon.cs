/*
 * Rebuilds an equipment icon whenever equipmentID is set. Any previous icon is destroyed, a new
 * one is made under this transform at 128 by 128, and the background sprite is chosen by the
 * item's star level.
 */
using UnityEngine;

public class equipIcon : MonoBehaviour
{
    public GameObject icon;
    public UISprite icon_bk;
    private int myID;

    public int equipmentID
    {
        get
        {
            return myID;
        }
        set
        {
            initicon(value);
        }
    }

    private void initicon(int eID)
    {
        myID = eID;
        int starLevel = EquipmentClass.GetCurrentEquipInfo(eID).StarLevel;
        if (icon != null)
        {
            Destroy(icon);
        }
        GameObject mynewicon = UIGlobalEquipmentController.ShowCurrentEquipmentIcon(eID, transform);
        UISprite tempIcon = mynewicon.GetComponent<UISprite>();
        tempIcon.pivot = UIWidget.Pivot.TopLeft;
        tempIcon.MakePixelPerfect();
        tempIcon.width = 128;
        tempIcon.height = 128;
		tempIcon.depth  = 10;
        // The pivot is top-left only when the parent's name contains "UIEquipmentIcon"; either way
        // this overrides the earlier pivot assignment.
        if (transform.parent.name.Contains("UIEquipmentIcon"))
        {
            tempIcon.pivot = UIWidget.Pivot.TopLeft;
        }
		else{
			tempIcon.pivot = UIWidget.Pivot.Center;

		}
        mynewicon.transform.localPosition = new Vector3(0f, 0f, -0.2f);
        icon = mynewicon;
        string bkName = "ICON_One";
        switch (starLevel)
        {
            case 1:
                bkName = "ICON_One_";
                break;
            case 2:
                bkName = "ICON_Two_";
                break;
            case 3:
                bkName = "ICON_Three_";
                break;
            case 4:
                bkName = "ICON_Four_";
                break;
            case 5:
                bkName = "ICON_Five_";
                break;
            default:
                break;
        }
        // Star level 3 gives "ICON_Three_D"; a level outside 1 to 5 keeps the default and gives
        // "ICON_OneD".
        icon_bk.spriteName = bkName + "D";
    }
}

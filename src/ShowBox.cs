/*
 * Fills one row of the sell list. The id range picks the icon atlas, the id itself names the
 * sprite, the star picks the frame, and the labels show the name with its count and the price
 * times the count.
 */
using UnityEngine;

public class ShowBox : MonoBehaviour {

    public UISprite bg;
    public UILabel name;
    public UILabel money;
    public UISprite equip;
    public UIAtlas weapon1;
    public UIAtlas weapon2;
    public UIAtlas weapon3;
    public UIAtlas weapon4;
    public UIAtlas weapon5;
    public UIAtlas weapon6;
    public UIAtlas weapon7;
    public UIAtlas weapon8;
    public UIAtlas ring;
    public UIAtlas cloth;
    public UIAtlas item;

    public void RefreshAll(int id, int star, string iName, int iMoney, int num = 1)
    {
        UIAtlas temp = null;
        // Ranges are half-open and checked in order: id 35010 uses weapon5, 45000 uses ring and
        // 55000 uses cloth. Anything below 31000 or from 61000 up falls to item.
        if (31000 <= id && id < 32000)
            temp = weapon1;
        else if (32000 <= id && id < 33000)
            temp = weapon2;
        else if (33000 <= id && id < 34000)
            temp = weapon3;
        else if (34000 <= id && id < 35000)
            temp = weapon4;
        else if (35000 <= id && id < 36000)
            temp = weapon5;
        else if (36000 <= id && id < 37000)
            temp = weapon6;
        else if (37000 <= id && id < 38000)
            temp = weapon7;
        else if (38000 <= id && id < 41000)
            temp = weapon8;
        else if (41000 <= id && id < 51000)
            temp = ring;
        else if (51000 <= id && id < 61000)
            temp = cloth;
        else
            temp = item;

        if (temp == item && (id < 41000 || id >= 51000))
            bg.gameObject.SetActive(false);
        else
        {
            bg.gameObject.SetActive(true);
            bg.spriteName = UIGlobalEquipmentController.SetCurrentEquipBGInfo(star);
        }
        equip.atlas = temp;
        equip.spriteName = id.ToString();

        string itemNum = string.Empty;
        // A count of 1 adds no suffix. A count of 3 turns the name into the name followed by "x3",
        // and a price of 50 then shows as 150.
        if (num != 1)
            itemNum = "x" + num;
        name.text = iName + itemNum;
        money.text = (iMoney * num).ToString();
    }
}

/*
 * Fills the press-and-hold reward popup with a header line, a blank line, then one "name x amount"
 * line per bonus item. Type "1" is looked up as an item and any other type as equipment by integer
 * id. The trailing newline is removed, and the background is resized to the label 0.05 s later.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UIUpgradeShowBonusInfo : MonoBehaviour {

	public UILabel BonusInfo;
	
	public UISprite BonusBG;
	
	public void SetCurrentBonusDetailInfo(AwardDetail info)
	{
		BonusInfo.text = ChineseConfig.PopUpTitle[1] + "\n\n";
		
		foreach (ActivityBonusItem i in info.bonus)
		{
			string temp = string.Empty;
			if (i.type == "1")
			{
				StructItemList t = SysFunctionClass.GetItemById(i.itemid.ToString());
				temp = t.item_name;
			}else{
				EquiptmentStruct q = EquipmentClass.GetCurrentEquipInfo(int.Parse(i.itemid));
				temp = q.Name;
			}
			
			BonusInfo.text += temp + " x " + i.amount + "\n" ; 
		}
		BonusInfo.text = BonusInfo.text.Remove(BonusInfo.text.Length - 1);
		
		Invoke("setBonusBGHeight" , 0.05f);
	}

	private void setBonusBGHeight()
	{
		// Height is 1.3 times the label height, rounded up, plus 60; a 100-high label gives 190.
		BonusBG.height = Mathf.CeilToInt(BonusInfo.height * 1.3f) + 60 ; 
	}
}

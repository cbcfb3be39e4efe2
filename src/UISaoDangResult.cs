/*
 * Fills one raid result row with the round number, the coin count, the three material counts and
 * up to nine dropped items. Each item is wrapped in an NGUI color tag chosen by its star level.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISaoDangResult : MonoBehaviour 
{
	public UILabel Title;
	public UILabel CoinsValue;
	public UILabel MaterialValue;
	public UILabel EquipValue;
	
	public void ShowCurrentRaidsResult(RaidsResult result){
		Title.text = ChineseConfig.SaoDangVar[0] + result.RaidsTimes + ChineseConfig.SaoDangVar[1];
		CoinsValue.text = result.CoinsValue;
		MaterialValue.text = ChineseConfig.SaoDangVar[2] + result.WeaponNum +
						ChineseConfig.SaoDangVar[5] + ChineseConfig.SaoDangVar[3] +
						result.RingNum + ChineseConfig.SaoDangVar[5] + ChineseConfig.SaoDangVar[4]
						+ result.ClothNum + ChineseConfig.SaoDangVar[5];
		if(result.RaidsEquipmentList.Count > 0){
			int total = result.RaidsEquipmentList.Count;
			// Only the first nine drops are listed.
			if(total > 9){
				total = 9;
			}
			string resultString = string.Empty;
			for (int i=0; i<total;i++ )
			{
				var name = result.RaidsEquipmentList[i].Name;
				var num = result.RaidsEquipmentList[i].Num;
				var starLevel = result.RaidsEquipmentList[i].StarLevel;
				// Star levels outside 1–5 stay white. A 3-star "Sword" with num "2" becomes
				// "[78a3ff]SwordX2[-]" followed by SaoDangVar[5].
				string starString = "[FFFFFF]";
				if(starLevel == 1){
					starString = "[c7beab]";
				}else if(starLevel == 2){
					starString = "[abe6a1]";
				}else if(starLevel == 3){
					starString = "[78a3ff]";
				}else if(starLevel == 4){
					starString = "[bb31c5]";
				}else if(starLevel == 5){
					starString = "[ffbc47]";
				}
				resultString = resultString + starString + name + "X" + num + "[-]" + ChineseConfig.SaoDangVar[5];
			}
			// Remove cuts one character from the end, where the last SaoDangVar[5] was appended.
			if(total > 0)
				resultString = resultString.Remove(resultString.Length - 1);
			EquipValue.text = resultString;
		}else{
			// An empty drop list shows a single space rather than an empty label.
			EquipValue.text = " ";
		}
	}
}

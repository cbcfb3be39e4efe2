/*
 * Popup that lists an item's details and then removes itself. setCurID fills the name and up to
 * three title/value rows: type "2" reads equipment data, and any other type reads item property
 * data. Row 0 uses the template labelObject itself, and further rows are clones of it.
 * backSprite's height is sized from the rows written, and then the one-second countdown starts;
 * Update destroys the popup when it runs out.
 */
using UnityEngine;

public class InfoPop : MonoBehaviour {

	public UILabel labelname;
	public infolabelitem labelObject;
	public UISprite backSprite;
	
	private bool startCut      = false;
	/// <summary>
	/// Seconds left before the popup destroys itself, counted down only once setCurID has run.
	/// </summary>
	private float cutTime      =1f;
	void Start () {
		MusicCtrl.PlayEffect("pop");
	}
	
	void Update () {
		if(startCut){
			cutTime -= Time.deltaTime;
			if(cutTime<=0){
				GameObject.Destroy(gameObject);
				startCut = false;
			}
		}
	}
	
	public void setCurID(string type, string newid){
		// Starts at 36 and drops 36 per row, with extra drops for long text.
		float curHight = 36;
		if(type == "2"){
			EquiptmentStruct curInfo = EquipmentClass.GetCurrentEquipInfo(int.Parse(newid));
			labelname.text = curInfo.Name;
			for(int i=0; i<3;i++){
				string maxInfoStr = string.Empty;
			
				if(i==0){
					labelObject.labeltitle.text = ChineseConfig.popInfo[0];
					labelObject.labelinfo.text = curInfo.StarLevel+ChineseConfig.NumToChinese[13];
					maxInfoStr = labelObject.labelinfo.text;
				}else{
					// Rows 1 and 2 are clones of the template, placed at y 0 and -36.
					GameObject tmpInfo = GameObject.Instantiate(labelObject.gameObject) as GameObject;
					tmpInfo.transform.parent = transform;
					tmpInfo.transform.localScale = Vector3.one;
					tmpInfo.transform.localPosition = new Vector3(0,36-36*i,-1);
					infolabelitem curL = tmpInfo.GetComponent<infolabelitem>();
					if(i==1){
						// TypeId below 98, equal to 98 and equal to 99 pick different property
						// titles; for 99 the DressProperty index is Property minus 3.
						if(curInfo.TypeId < 98){
							curL.labeltitle.text = ChineseConfig.equipmentProperty[0]+":";
							curL.labelinfo.text = curInfo.PropertyValue.ToString();
						}else if(curInfo.TypeId == 98){
							curL.labeltitle.text = ChineseConfig.equipmentProperty[1]+":";
							curL.labelinfo.text = curInfo.PropertyValue.ToString();
						}else if(curInfo.TypeId == 99){
							curL.labeltitle.text = ChineseConfig.equipmentProperty[2]+":";
							curL.labelinfo.text = ChineseConfig.DressProperty[curInfo.Property-3]+"+"+curInfo.PropertyValue.ToString();
						}
					}else if(i==2){
						curL.labeltitle.text = ChineseConfig.popInfo[1];
						if(curInfo.TypeId < 98){
							// TypeId below 98 maps to RoleName[TypeId - 1]; 98 and 99 use entries
							// 8 and 9.
							curL.labelinfo.text = ChineseConfig.ChineseString_RoleName[curInfo.TypeId-1];
						}else if(curInfo.TypeId == 98){
							curL.labelinfo.text = ChineseConfig.ChineseString_RoleName[8];
						}else if(curInfo.TypeId == 99){
							curL.labelinfo.text = ChineseConfig.ChineseString_RoleName[9];
						}
					}
					maxInfoStr = curL.labelinfo.text;
				}
	
				// Example with three short rows: 36 - 3*36 = -72, so the height is 72 + 95 = 167.
				// Text over 7 characters takes 36 more, and text over 14 another 36.
				curHight -= 36;
				if(maxInfoStr.Length > 7){
					if(maxInfoStr.Length > 7*2){
						curHight -= 36;
					}
					curHight -=36;
				}
			}
			backSprite.height = (int)(Mathf.Abs(curHight) + 95);
		}else{
			PropertyStruct curInfo = EquipmentClass.GetPropertyInfo(newid);
			labelname.text = curInfo.item_name;
			
			for(int i=0; i<3;i++){
				string twoStr = string.Empty;
				string oneStr = string.Empty;
				// Item types not listed leave both strings empty.
				switch(curInfo.item_type_id){
					case 1:
						if(i==0){
							twoStr = ChineseConfig.popInfo[2];
							// A null item_value1 falls back to RoleName[0]; otherwise the parsed
							// value minus 1 is the index.
							if(curInfo.item_value1 == null){
								oneStr = ChineseConfig.ChineseString_RoleName[0];
							}else{
								oneStr = ChineseConfig.ChineseString_RoleName[int.Parse(curInfo.item_value1)-1];
							}
						}
						break;
					case 2:
						if(i==0){
							twoStr = ChineseConfig.popInfo[3];
							oneStr = SysFunctionClass.GetItemById(newid).item_desc;
						}else if(i==1){
							twoStr = ChineseConfig.popInfo[6];
							oneStr = curInfo.item_value2;
						}
						break;
					case 3:
						if(i==0){
							twoStr = ChineseConfig.popInfo[3];
							// The EnergyRecharge index is item_value1 plus 5.
							oneStr = ChineseConfig.EnergyRecharge[int.Parse(curInfo.item_value1)+5]+":"+SysFunctionClass.GetItemById(newid).item_desc;
						}
						break;
					case 5:
						if(i==0){
							twoStr = ChineseConfig.popInfo[0];
							oneStr = "1";
						}
						break;
					case 6:
						if(i==0){
							twoStr = ChineseConfig.popInfo[0];
							oneStr = "1" + ChineseConfig.NumToChinese[13];
						}
						break;
					case 7:
						if(i==0){
							twoStr = ChineseConfig.popInfo[0];
							oneStr = "5" + ChineseConfig.NumToChinese[13];
						}
						break;
				}
				
				if(i==0){
					labelObject.labeltitle.text = twoStr;
					labelObject.labelinfo.text = oneStr;
				}else{
					// Rows after the first are cloned only when their title is non-empty, at the
					// current curHight. The height still drops by 36 on every pass, even when no
					// row is made.
					if(twoStr != string.Empty){
						GameObject tmpInfo = GameObject.Instantiate(labelObject.gameObject) as GameObject;
						tmpInfo.transform.parent = transform;
						tmpInfo.transform.localScale = Vector3.one;
						tmpInfo.transform.localPosition = new Vector3(0,curHight,-1);
						infolabelitem curL = tmpInfo.GetComponent<infolabelitem>();

						curL.labeltitle.text = twoStr;
						curL.labelinfo.text = oneStr;
					}
				}
				
				curHight -= 36;
				if(oneStr.Length > 7){
					if(oneStr.Length > 7*2){
						curHight -= 36;
					}
					curHight -=36;
				}
			}
			backSprite.height = (int)(Mathf.Abs(curHight) + 95);
		}
		
		// Starts the self-destroy countdown in Update.
		startCut = true;
	}
}

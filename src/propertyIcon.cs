/*
 * Fills an icon slot for a property id, chosen by the property's item_type_id. Some types add a
 * child prefab, and others reuse the slot's own sprite. The slot's own icon GameObject stays
 * active only for types 5 to 7. Every other type, including 4 and unknown types, deactivates it.
 */
using UnityEngine;

public class propertyIcon : MonoBehaviour {

	public UISprite icon;
	
	GameObject curChild;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void setID(string id)
	{
		PropertyStruct mypro=EquipmentClass.GetPropertyInfo(id);
		
		
		  
		GameObject tempObj;
		bool equipShow=false;
		switch(mypro.item_type_id)
		{
			case 1:   //////道具ICON
				string _strItemAssetName = "Prefabs/EquipmentIcon/"+id;
				// Uses the prefab named after the id, or a fixed default prefab when none exists.
				// It then forces a 128×128 sprite at depth 6.
				if (Resources.Load(_strItemAssetName) == null) { _strItemAssetName = "Prefabs/EquipmentIcon/31001"; }
				tempObj = Instantiate(Resources.Load(_strItemAssetName)) as GameObject;
				tempObj.transform.parent = this.transform;
				tempObj.transform.localPosition=Vector3.zero;
				tempObj.transform.localScale=Vector3.one;
				UISprite uisp=tempObj.GetComponent<UISprite>();
				uisp.depth=6;
				uisp.width=128;
				uisp.height=128;
			break;
		
			case 2:  //////魔法道具
				// Same as type 1, but also disables the slot's own sprite renderer.
				icon.enabled=false;
				string _strItemAssetName1 = "Prefabs/EquipmentIcon/"+id;
				if (Resources.Load(_strItemAssetName1) == null) { _strItemAssetName1 = "Prefabs/EquipmentIcon/31001"; }
				tempObj = Instantiate(Resources.Load(_strItemAssetName1)) as GameObject;
				tempObj.transform.parent = this.transform;
				tempObj.transform.localPosition=Vector3.zero;
				tempObj.transform.localScale=Vector3.one;
				UISprite uisp2=tempObj.GetComponent<UISprite>();
				uisp2.depth=6;
				uisp2.width=128;
				uisp2.height=128;
			break;
			
			case 3:  ///BUFF
				tempObj = Instantiate(Resources.Load("Prefabs/renbenex/NewPrefab/buffIcon")) as GameObject;
				tempObj.transform.parent = this.transform;
				tempObj.transform.localPosition=Vector3.zero;
				tempObj.transform.localScale=Vector3.one;
				UISprite uisp3=tempObj.GetComponent<UISprite>();
				// Four ids get specific sprites, and other buff ids keep the prefab's sprite.
				// MakePixelPerfect then sizes the sprite to its source.
				if(id=="11009")
				{
					uisp3.spriteName="xuanze016";
				}
				else if(id=="11010")
				{
					uisp3.spriteName="xuanze015";
				}
				else if(id=="11011")
				{
					uisp3.spriteName="xuanze010";
				}
				else if(id=="11012")
				{
					uisp3.spriteName="xuanze017";
				}
				uisp3.MakePixelPerfect();
				uisp3.depth=6;
			break;
			
			case 4:  ///角色
			break;
			
			case 5:  ///经验
				// equipShow keeps the slot's own icon visible, repainted with the resource sprite.
				equipShow=true;
				icon.spriteName="tongyong005";
				icon.MarkAsChanged();
			break;
			 
			case 6:  ///金币
				equipShow=true;
				icon.spriteName="tongyong003";
				icon.MarkAsChanged();
			break;
			
			case 7:  ///虾币
				equipShow=true;
				icon.spriteName="tongyong004";
				icon.MarkAsChanged();
			break;
			
		}
		
		
		if(!equipShow)
		{
			icon.gameObject.SetActive(false);
		}
		
		
	}
	
	
	
	
}

/*
 * Shows a popup for the field that opens at the player's current level, choosing its island and
 * name sprites by comparing the level with the first three entries of the open-level table. Clicks
 * on the enter button and on the mask both reach MessageReceive. A mask click only closes the
 * popup. A button click opens the chosen field, either by adding the gold mountain prefab under
 * UIMain or by loading a scene, and then closes the popup. Init sets the field and attaches the
 * listeners, so it must run before any click.
 */
using UnityEngine;

public class FieldShowPopup : MonoBehaviour {

	private enum OpenField
	{
		JinBi=0,
		JingJi=1,
		JieBiao=2
	}	
	private OpenField of;
	public UISprite isLand;
	public UISprite isLand_Name;
	public GameObject mask;
	public GameObject enterButton;
	
	void Start () {
		Init();
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	void Init()
	{
		// If the level matches none of the three entries, of keeps its default value 0, which is
		// JinBi, and the sprites stay as they are in the scene.
		if(PlayerClass.Global_Level ==PlayerClass.Global_Config_Model_Open_Level_Inc[0])
		{
			of = OpenField.JinBi;
			isLand.spriteName = "11";
			isLand_Name.spriteName = "xuanguan041";
			isLand.MakePixelPerfect();
			isLand.transform.localScale = new Vector3(1.3f,1.3f,1);
		}
		else if(PlayerClass.Global_Level ==PlayerClass.Global_Config_Model_Open_Level_Inc[1])
		{
			of = OpenField.JingJi;
			isLand.spriteName = "14";
			isLand_Name.spriteName = "xuanguan039";
			isLand.MakePixelPerfect();
			isLand.transform.localScale = new Vector3(1.3f,1.3f,1);
		}
		else if(PlayerClass.Global_Level ==PlayerClass.Global_Config_Model_Open_Level_Inc[2])
		{
			of = OpenField.JieBiao;
			isLand.spriteName = "13";
			isLand_Name.spriteName = "xuanguan040";
			isLand.MakePixelPerfect();
			isLand.transform.localScale = new Vector3(1.3f,1.3f,1);
		}
		
		enterButton.AddComponent<UIEventListener>().onClick = MessageReceive;
		
		mask.AddComponent<UIEventListener>().onClick = MessageReceive;
		
	}
	
	/// <summary>
	/// 接收消息
	/// </summary>
	void MessageReceive(GameObject o)
	{
		if(o.name !="Mask")
		{
			switch(of)
			{
			case OpenField.JinBi:
				GameObject item = GameObject.Instantiate(Resources.Load("Prefabs/nornetro/GoldMountain/GoldMountain")) as GameObject;
				item.transform.parent = UIMain.instance.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = Vector3.zero;
				
				UIClass.willShowMission = new int[]{-1,-1};
				break;
			case OpenField.JingJi:
				UIClass.willShowMission = new int[]{-1,-1};
				UIClass.NextSceneName = "Arena-iphone";
				UIClass.LoadArenaData=true;
				UIClass.BackToMeNum = "Mainmap2D-iphone";
				Application.LoadLevel("Transition");
				break;
			case OpenField.JieBiao:
				UIClass.willShowMission = new int[]{-1,-1};
				UIClass.NextSceneName = "Robbot-iphone";
				UIClass.BackToMeNum = "Mainmap2D-iphone";
				Application.LoadLevel("Robbot-iphone");
				break;
			}			
			
		}
		Destroy(this.gameObject);
	}
}

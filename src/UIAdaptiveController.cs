/*
 * Adjusts the transform of the object it sits on, and in one case its NGUI clip range, chosen by
 * its GameObject name and by the screen size read in Awake. Awake stores width and height, derives
 * lr_width, and then runs _uiAdaptive once. Most cases act only at particular widths and leave
 * every other width untouched. Some branches apply to every width except 1024 and 2048. Three
 * cases place their object at an offset from lr_width, so the object follows the right edge
 * whatever the width.
 */
using UnityEngine;

public class UIAdaptiveController : MonoBehaviour {
	private float current_ver_width  = 1024;
	private float current_ver_height = 768;
	private float width;
	private float height;
	private float lr_width;

	void Awake()
	{
		width = Screen.width;
		height = Screen.height;
		// Half the screen width expressed in units of a 768-high layout: for 1136x640 the value is
		// 1136 * (768 / 640) / 2 = 681.6.
		lr_width = width*(current_ver_height/height)/2f;
		_uiAdaptive();
	}
	
	
	private void _uiAdaptive()
	{
		switch (gameObject.name)
		{
		case "UISmithyUIPanel":
			if (width == 1024 ||  width == 2048)
			{
				transform.localScale = new Vector3(0.9f, 0.9f, 1);
			}
		
			break;
		case "UISmithyLeft":
			if (width == 960)
			{
				transform.localPosition = new Vector3(10, 21 , 0);
			}
			else if (width == 1024 || width == 2048)
			{
				
				transform.localPosition = new Vector3(10, 21 , 0);
			}
			break;
		case "LeftMainDetail":
			if (width == 960)
			{
				transform.localPosition = new Vector3(56, -40 , 0);
			}
			else if (width == 1024 || width == 2048)
			{
				transform.localPosition = new Vector3(50, -40 , 0);
				transform.localScale = new Vector3(0.9f, 0.9f, 1);
			}
			break;
		case "PackagePanel":
			if (width == 960)
			{
				transform.localPosition = new Vector3(-40, -10  , 0);
			}
			else if (width == 1024 || width == 2048)
			{
				transform.localPosition = new Vector3(-40, -10 , 0);
			}
			break;
		case "TransLoading":
			// The loader sits 500 units left of lr_width; in the 1136x640 example above, x becomes
			// 181.6.
			transform.localPosition = new Vector3(lr_width-500, 0 , 0);
			break;
	
		case "TopLeft":
			if (width == 960)
			{
				transform.localPosition = new Vector3(- 1060, 385, 0);
			}
			else if (width == 1024  || width == 2048)
			{
				transform.localPosition = new Vector3(- 1024, 385, 0);
			}
			break;
		case "MemberBGPanel":
			if (width == 960)
			{
				transform.localPosition = new Vector3(-40, -325, 0);
				transform.localScale = new Vector3(0.85f, 0.85f, 1);

			}
			else if (width == 1024 || width == 2048)
			{
				transform.localPosition = new Vector3(-40, -330, 0);
				transform.localScale = new Vector3(0.75f, 0.75f, 1);
			}
			break;
		case "MemberInfoPanel":
			if (width == 1024 || width == 2048)
			{
				transform.localPosition = new Vector3(-290, 40, -1100);
				transform.localScale = new Vector3(1.2f, 1.2f, 1);
			}
			break;
		case "PlayerPanel":
			if (width == 960)
			{
				transform.localPosition = new Vector3(-360, 110, 0);
				transform.localScale = new Vector3(1.15f, 1.15f, 1);
			}
			else if (width == 1136)
			{
				transform.localPosition = new Vector3(-400, 110, 0);
				transform.localScale = new Vector3(1.2f, 1.2f, 1);
			}
			break;
		case "ArenaTeamPanel":
			if (width == 960)
			{
				transform.localPosition = new Vector3(340, 110, 0);
				transform.localScale = new Vector3(1.15f, 1.15f, 1);
			}
			else if (width == 1136)
			{
				transform.localPosition = new Vector3(370, 110, 0);
				transform.localScale = new Vector3(1.2f, 1.2f, 1);
			}
			break;
		case "ArenaResultPanel":
			// The empty branch keeps the prefab position at 1024 and 2048; every other width,
			// including ones not listed anywhere, gets the fixed position.
			if (width == 1024 || width == 2048)
			{
			}else
			{
				transform.localPosition = new Vector3(220, -240, 0);
			}
			break;
		case "ArenaResultPanel0":
			if (width == 1024 || width == 2048)
			{
			}
			else
			{
				transform.localPosition = new Vector3(220, -240, 0);
			}
			break;
		case "Captain":
			// Captain handles every width: 960 and 1136 get explicit x values, 1024 and 2048 keep
			// the existing position, and any other width falls through to the 1136 values.
			if(width == 960)
			{
				transform.localPosition = new Vector3(-340, -350 , -500);
			}
			else if (width == 1136)
			{
				transform.localPosition = new Vector3(-380, -350 , -500);
			}
			else if (width == 1024 || width == 2048)
			{
			}
			else 
			{
				transform.localPosition = new Vector3(-380, -350 , -500);	
			}
			break;
		case "HelpButton":
			// HelpButton and ClosButton both sit 33 units in from lr_width, mirrored below and
			// above the centre at y -345 and 345.
			transform.localPosition = new Vector3(lr_width-33, -345 , 0);
			break;
		case "ClosButton":
			transform.localPosition = new Vector3(lr_width-33, 345, 0);
			break;
		case "EnhanceInfoPanel":
			if (width == 1024 || width == 2048)
			{
				transform.localPosition = new Vector3(-30, -30 , 0);
			}
			break;
		case "StrengtheningDoor":
			if (width == 960)
			{
				transform.localPosition = new Vector3(-20, 0 , 0);
			}
			else if (width == 1024 || width == 2048) 
			{
				transform.localPosition = new Vector3(10, 0 , 0);
			}
			break;
		case "TemplePanel":
			if (width == 960)
			{
				transform.localPosition = new Vector3(-20, 0 , 0);
			}
			else if (width == 1024 || width == 2048)
			{
				transform.localPosition = new Vector3(10, 0 , 0);
			}
			break;	
		case "UISets":
			if (width == 960)
			{
				transform.localScale = new Vector3(1.1f, 1.1f , 1);
			}
			else if (Screen.width == 1024 || width == 2048) 
			{
				transform.localScale = new Vector3(1f, 1f , 1);
			}
		
			break;
		case "FLButton":
			if (width == 960)
			{
				transform.localScale = new Vector3(0.53f, 0.53f , 1);
			}
			else if (Screen.width == 1024 || width == 2048) 
			{
				transform.localScale = new Vector3(0.48f, 0.48f , 1);
			}
			break;
		case "rightbuttonParent":
			if (Screen.width == 960)
			{
				// The Vector4 converts implicitly to Vector3, dropping its fourth component.
				transform.localPosition = new Vector4(450, 200 , 0);
			}
			else if (Screen.width == 1024 || width == 2048)
			{
				transform.localPosition = new Vector3(410, 185 , 0);
			}
			break;
		case "FLButtonParent":
			if (Screen.width == 960) 
			{
				// Sets the UIPanel clip rectangle (centre x, centre y, width, height) instead of
				// the transform; the object must carry a UIPanel, otherwise GetComponent yields
				// null and this assignment throws.
				GetComponent<UIPanel>().clipRange = new Vector4 (0, -200, 100, 480);
			}
			else if (Screen.width == 1024 || width == 2048) 
			{
				GetComponent<UIPanel>().clipRange = new Vector4 (0, -183, 100, 430);
			}					
			break;
		case "ButtonSETS":
			// This case, like lanren, hongren and ProgressLoading below, changes only widths other
			// than 1024 and 2048; those two keep the prefab values.
			if (width == 1024 || width == 2048) {
			} else {
				 transform.localPosition = new Vector3 (0, -45, 0);
				transform.localScale = new Vector3(1.2f, 1.2f , 1);
			}
			break;
		case "lanren":
			if (width == 1024 || width == 2048) 
			{
			} else 
			{
				transform.localScale = new Vector3 (1.2f, 1.2f, 1);
			}
			break;
		case "hongren":
			if (width == 1024 || width == 2048) 
			{
			} else 
			{
				transform.localScale = new Vector3 (1.2f, 1.2f, 1);
			}
			break;
		case "ProgressLoading":
			if (width == 1024 || width == 2048) 
			{
			} else 
			{
				transform.localScale = new Vector3 (1.2f, 1.2f, 1);
				transform.localPosition = new Vector3 (0, 20, 0);
			}
			break;
		}
	}
}

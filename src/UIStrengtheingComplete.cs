/*
 * Shows the result of an equipment enhancement. SetStrengtheingEquipInfo reads the equipment and
 * its level rows and shows the before and after added values. It also shows a type-specific label
 * or flag effect text, a star-based background, the stars and a spawned icon. After 0.1 s it moves
 * the level label beside the name. Confirming destroys the popup, first advancing the evolution
 * tutorial if the smithy controller says one is running.
 */
using UnityEngine;

public class UIStrengtheingComplete : MonoBehaviour
{
	public UILabel EquipName;
	public UISprite EquipBG;

	public UILabel NextLevel;

	public UILabel Value1;
	public UILabel Value2;
	public UISprite ValueIndex;

	public UIEventListener PromptionConfrim;

	/// <summary>
	/// 战旗描述
	/// </summary>
	public UILabel ClothEffects;

	public UISprite EquipmentPropertyIndex;
	public UILabel AddIndexDes;

	public UIStarController StarController;

	// Use this for initialization
	void Start ()
	{
	
		PromptionConfrim.onClick=EventHandle;
	}

	/// <summary>
	/// Raises the event handle event.
	/// </summary>
	/// <param name="pt">Pt.</param>
	private void EventHandle(GameObject pt)
	{

		// Only the smithy controller is null-checked; the tutorial step fires before the popup is
		// destroyed.
		if(UISmithyController.UISmithyControllerInstant!=null && UISmithyController.UISmithyControllerInstant.EvolutionTutorial)
		{
			UISmithyEvolutionController.UISmithyEvolutionControllerInstant.ShowNextTutorial();
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// Sets the strengtheing equip info.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="nextLevel">Next level.</param>
	/// <param name="same">If set to <c>true</c> same.</param>
	public void SetStrengtheingEquipInfo(int id,int nextLevel,bool same)
	{
		// A nextLevel of 0 or below hides the level label.
		if (nextLevel > 0)
        {
			NextLevel.text = "+" + nextLevel.ToString();
		}
		else
		{
			NextLevel.gameObject.SetActive(false);		
		}
		// Compares the previous level with the next one unless same is true. With nextLevel 4,
		// same false compares levels 3 and 4, and same true reads level 4 twice.
		int _next = nextLevel - 1;
		if (same) {
			_next=nextLevel;
		}
		
		EquiptmentStruct info = EquipmentClass.GetCurrentEquipInfo(id);
		
		// The added values come as strings; int.Parse throws if one is not numeric.
		int _preProperty = int.Parse(SysFunctionClass.GetEquipmentByIdAndLevel(id.ToString(), _next.ToString()).added);
		
		int _nextProperty = int.Parse(SysFunctionClass.GetEquipmentByIdAndLevel(id.ToString(), nextLevel.ToString()).added);
		
		// Below 98 uses property label 0 and sprite tongyong072, 98 uses label 1 and tongyong071,
		// and 99 shows the flag effect text instead. TypeIds above 99 leave the value labels as
		// they are.
		if (info.TypeId < 98)
		{
			this.ClothEffects.gameObject.SetActive(false);
			AddIndexDes.text=ChineseConfig.equipmentProperty[0];
			this.ValueIndex.spriteName = "tongyong072";
			Value1.text = _preProperty.ToString();
			Value2.text =_nextProperty.ToString();
		}
		else if (info.TypeId == 98)
		{
			this.ClothEffects.gameObject.SetActive(false);
			AddIndexDes.text=ChineseConfig.equipmentProperty[1];
			this.ValueIndex.spriteName = "tongyong071";
			Value1.text =_preProperty.ToString();
			Value2.text =_nextProperty.ToString();
		}
		else if (info.TypeId == 99)
		{
			AddIndexDes.gameObject.SetActive(false);
			
			this.ClothEffects.gameObject.SetActive(true);
			this.ValueIndex.gameObject.SetActive(false);
			
			string _clothDescription=_clothPropertiesInfo(id);
			
			this.ClothEffects.text=_clothDescription;
			
			Value1.text = _preProperty.ToString();
			Value2.text = _nextProperty.ToString();
		}
		
		int _starNumber = info.StarLevel;
		string _bg = string.Empty;
		
		switch (_starNumber)
		{

			case 1:
				_bg = "ICON_One_D";
				break;
			case 2:
				_bg = "ICON_Two_D";
				break;
			case 3:
				_bg = "ICON_Three_D";
				break;
			case 4:
				_bg = "ICON_Four_D";
				break;
			case 5:
				_bg = "ICON_Five_D";
				break;

			// Star counts outside 1–5 use the one-star background.
			default:
				_bg = "ICON_One_D";
				break;
		}
		EquipBG.spriteName=_bg;
		EquipName.text = info.Name;
		StarController.SetStarStation(_starNumber);

		GameObject thisEquipIcon= UIGlobalEquipmentController.ShowCurrentEquipmentIcon(id,EquipBG.transform.parent.transform);
		thisEquipIcon.transform.localScale=Vector3.one;
		thisEquipIcon.transform.localPosition=new Vector3(EquipBG.transform.localPosition.x,EquipBG.transform.localPosition.y,0f);
		thisEquipIcon.GetComponent<UISprite>().depth = EquipBG.depth+1;

		// The 0.1 s delay means the position is worked out from EquipName's width after the new
		// name text has been set.
		Invoke ("_setNextLevelPosition",0.1f);
	}

	/// <summary>
	/// fix the next level number display position
	/// </summary>
	private void _setNextLevelPosition()
	{
		// Puts NextLevel 5 units past the name's x plus its width; a name at x -40 with width 120
		// gives x 85.
		NextLevel.transform.localPosition = EquipName.transform.localPosition + new Vector3 (EquipName.width + 5, 0, 0);
	}


	/// <summary>
	/// Cloths the name of the property information. 
	/// 书写各个战旗属性效果
	/// (1.伤害+？
	/// 2.暴击+？
	/// 3.自身血量+？
	/// 4.无法被低级怪打败
	/// 5.暴击率翻倍)
	/// 
	/// </summary>
	/// <returns>The property info.</returns>
	/// <param name="clothID">Cloth I.</param>
	private string _clothPropertiesInfo(int clothID)
	{
		
		
		EquiptmentStruct _info = EquipmentClass.GetCurrentEquipInfo (clothID);
		
		int _property = _info.Property;
		
		
		string _tempList=string.Empty;
		
		// Uses the same Property mapping as the detail popup (3 gives [1], 4 gives [0], 5 gives
		// [3], 6 gives [2], others [4]) but returns only the label.
		switch (_property) {
		case 3://伤害
			_tempList=ChineseConfig.ClothEffection[1];
			break;
		case 4://暴击
			_tempList=ChineseConfig.ClothEffection[0];
			break;
		case 5://暴击伤害
			_tempList=ChineseConfig.ClothEffection[3];
			break;
		case 6:
			_tempList=ChineseConfig.ClothEffection[2];
			break;
		default:
			_tempList=ChineseConfig.ClothEffection[4];
			break;
		}
		
		return _tempList;
	}



}

/*
 * Holds data for one smithy equipment slot and toggles a single cover sprite over it; all the
 * status methods share CoverIcon, so the last one called decides what shows.
 */
using UnityEngine;

public class UISmithyEquip : MonoBehaviour 
{
	public int EquipID=0;
	public int EquipLevel;
	public int StarLevel=0;
	public int SmithyType=0;
	public UISprite FreeIcon;
	public UISprite CoverIcon;
	public UISprite AmountBg;
	public UIEventListener EventHandle;
	public UISprite BGFrame;

	public UILabel MaxLevel;
	public UISprite MaxIcon;
	public GameObject MaxPanel;
	
	public GameObject InUseSprite;

	public UILabel AmountLabel;

	public int CurrentEquipmentIndex=0;
	public int SpecialID;
	public int ItemAmount=0;
	public int SelectedAmount=0;


	public int EngulfMaterialStation=0;
	public int EngulfEquipStation=0;
	
	void Start () 
	{

	}

	/// <summary>
	/// Shows the cover with one sprite name; SetUsingStatus shows the same cover with another.
	/// </summary>
	public void SetUselessStatus()
	{
		CoverIcon.gameObject.SetActive (true);
		CoverIcon.spriteName = "qianghua056";
	}
	
	public void SetUsingStatus()
	{
		CoverIcon.gameObject.SetActive (true);
		CoverIcon.spriteName = "qianghua057";
	}
	
	/// <summary>
	/// Hides the cover, just as DisactiveOtherFrame does.
	/// </summary>
	public void SetNormalStatus()
	{
		CoverIcon.gameObject.SetActive (false);
	}
	
	public void SetHightLightStatus()
	{
	}
	
	public void DisactiveOtherFrame()
	{
		CoverIcon.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Shows the cover but keeps whichever sprite name was last set.
	/// </summary>
	public void ActiveCoverFrame()
	{
		CoverIcon.gameObject.SetActive (true);
	}
}

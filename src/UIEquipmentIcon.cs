using UnityEngine;

/// <summary>
/// Display data for one equipment or soldier icon.
/// </summary>
public class UIEquipmentIcon : MonoBehaviour {
	public UILabel num;
	public equipIcon icon;
	public UISprite choose;
	public UISprite can;
	public UISprite canfree;
	public UISprite max;
	public UILabel Num;
	public UILabel Level;
	public UISprite levelBk;
	public int equipID;
	public int MaxNum;
	/// <summary>
	/// 1 means equipment, 0 means a soldier.
	/// </summary>
	public int typeNum;//1-为装备如果为0则是士兵
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Holds one team slot's member data and drives its icon widgets. UnlockCurrentMember fills the
 * stats from TeamManagerClass and SysFunctionClass lookups keyed by RoldID. RaiseCurrentMember and
 * ResetCurrentMember shift the sprites' depths. ShowScaleEffection and ResetScaleEffection start
 * and stop a grow animation that Update runs. SetEmptySeat and DisActive hide the slot's widgets.
 * UIMemberStrengthening reads IsLock, RoleLevel, AddLevel, HPValue, AtkValue and both prices from
 * an instance of this class.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMemberDetail : MonoBehaviour {
	
	public bool Leader;
	
	public bool Member;
	
	public int RoldID;
	
	public int RoleLevel;
	
	public int HPValue;
	
	public int ExpValue;
	
	public int CareenID;
	
	public int Properties;
	
	public int AtkValue;//传入该角色的攻击力值
	
	public int ClothEffection;
	
	public int SkillID;
	
	public int SkillLevel;
	
	public int AddLevel;
	
	public int UpgradePrice;
	
	public int UpgradeSoulPrice;
	
	public int MemberOrder;
	
	public bool EmptySeat;
	
	public int WeaponID;
	
	public bool IsLock;
	
	public UISprite Icon;
	
	public UISprite Frame;
	
	public UISprite Comming;
	
	public UISprite CommingBG;
	
	private bool scaleEffection;
	
	private void Start () {
		
	}
	
	private void Update () {
	
		// The flag stays set after the target is reached, so the scale is snapped back to 1.2
		// every frame until ResetScaleEffection clears it and restores scale 1.
		if(scaleEffection)
		{
			// The lerp halves the gap each frame until the scale is within 0.05 of the target, then
			// snaps to it.
			if(Vector3.Distance(transform.localScale, new Vector3(1.2f, 1.2f, 1)) > 0.05f)
			{
				transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(1.2f, 1.2f, 1), 0.5f);
			}
			else
			{
				transform.localScale = new Vector3(1.2f, 1.2f, 1);
			}
		}
	}
	
	public void UnlockCurrentMember()
	{
		this.Member = false;
		this.Leader = false;
		this.IsLock = false;
		
		//aready to active ui member detail
		List<int> teamObj = TeamManagerClass.GetPlayerCurrentTeamRole(this.RoldID);
		// teamObj must hold at least four entries. Index 0 is the soldier id used here and in
		// GetSoldierDetail, index 1 is passed on as a string, and index 3 becomes AddLevel.
		SoldierLevelStruct currentObjDetail = TeamManagerClass.GetCurrentSoldierEnhanceDetailInfo(teamObj[0], teamObj[1].ToString());
		
		int currentSkillID = currentObjDetail.ScheduleID;
		this.SkillLevel = TeamManagerClass.GetSkillLevelProperty(currentSkillID).SkillLevel;
		this.AddLevel = teamObj[3];
		this.SkillID = TeamManagerClass.GetSkillLevelProperty(currentSkillID).SkillID;
		
		SoldierStruct soldierObj = TeamManagerClass.GetSoldierDetail(teamObj[0]);
		this.Properties = soldierObj.RoleProperty;
		
		fightStruct currentMemberFight = TeamManagerClass.GetFightStructFotID(this.RoldID);
		this.AtkValue = currentMemberFight.atk;
		this.HPValue = currentMemberFight.hp;
		this.RoleLevel = currentMemberFight.level;
		
		this.UpgradePrice = currentObjDetail.UpgradePrice;
		// The soul price is looked up for the next add level, so AddLevel 3 reads the entry for
		// "4". At 10 or more no lookup is made and UpgradeSoulPrice keeps its previous value.
		if(AddLevel < 10)
			this.UpgradeSoulPrice = int.Parse(SysFunctionClass.GetRoleAddLevelPriceByLevel((AddLevel + 1).ToString()).price);
		this.Comming.gameObject.SetActive(false);
		this.CommingBG.gameObject.SetActive(false);
		this.Icon.spriteName = this.RoldID.ToString();
	}
	
	/// <summary>
	/// Adds 5 to each depth. Pair it with exactly one ResetCurrentMember, which subtracts the same
	/// 5, or the depths drift by 5 for each unpaired call.
	/// </summary>
	public void RaiseCurrentMember()
	{
		this.Icon.depth += 5;
		this.Frame.depth += 5;
		this.Frame.spriteName = "duiwu032";
		this.Comming.depth += 5;
	}
	
	public void ResetCurrentMember()
	{
		this.Icon.depth -= 5;
		this.Frame.depth -= 5;
		this.Frame.spriteName = "duiwu011";
		this.Comming.depth -= 5;
	}
	
	public void ShowScaleEffection()
	{
		scaleEffection = true;
	}
	
	public void ResetScaleEffection()
	{
		if(transform.localScale != Vector3.one)
			transform.localScale = Vector3.one;
		if(scaleEffection)
			scaleEffection = false;
	}
	
	public void SetEmptySeat()
	{
		this.Comming.gameObject.SetActive(false);
		this.Frame.gameObject.SetActive(false);
		this.Icon.gameObject.SetActive(false);
		this.EmptySeat = true;
	}
	
	/// <summary>
	/// Turns off the collider, the button scale, the listener and this component itself, so the
	/// slot stops reacting to input and Update, with any scale animation, stops running. The
	/// Comming sprite is shown while the frame and icon are hidden.
	/// </summary>
	public void DisActive()
	{
		this.Comming.gameObject.SetActive(true);
		this.GetComponent<BoxCollider>().enabled = false;
		this.GetComponent<UIButtonScale>().enabled = false;
		this.GetComponent<UIEventListener>().enabled = false;
		this.GetComponent<UIMemberDetail>().enabled = false;
		
		this.Frame.gameObject.SetActive(false);
		this.Icon.gameObject.SetActive(false);
	}
}

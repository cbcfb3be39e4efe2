/*
 * Runs bag-screen tutorial steps by moving bonus, a clickable overlay, onto the control to press,
 * and hand, a pointer, just above or below it. Each step replaces the overlay's onClick with the
 * next step, chaining GuideOpenBonusBag to openBag, ShowSword to showGuideEquipmentDetail, and
 * ShowChangePlayer through ChangeButtonDown either to Arrow1001 and ChangePeoPle or to
 * showChangeWeapon and Arrow31099. Steps that need UI built elsewhere poll with Invoke until the
 * icon list fills or a popup clone exists. Popup steps disable every collider except the target
 * button. Finish steps save a per-user PlayerPrefs flag and send the overlay's click to the close
 * button.
 */
using UnityEngine;
using System.Collections.Generic;
public class NewGuide_Bag : MonoBehaviour {

	public GameObject bonus;
	public GameObject hand;
	
	/// <summary>
	/// Role icon found by Arrow1001 and read by ChangePeoPle; ChangePeoPle only runs from the click
	/// that Arrow1001 wires, so this is set before it is used.
	/// </summary>
	private Transform tf;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//新手引导古纪亚之证
	private void GuideOpenBonusBag(){
		// The icon listeners come from the equipment controller on the right package panel. While
		// that list is empty, the step re-schedules itself every 0.1 s and keeps polling for as
		// long as it stays empty.
		List<UIEventListener> ListEquips=UIBagController.instant.rightPackagePanel.gameObject.GetComponent<UISmithyEquipmentController>().equipmentIconListens;
		if(ListEquips.Count==0){
			// Invoke looks the method up by its string name, so renaming the method breaks this
			// retry.
			Invoke("GuideOpenBonusBag",0.1f);
			return;
		}
		bonus.SetActive(true);
		hand.SetActive(true);
		// There is no break, so if several icon names contain "bonus_" the overlay ends on the
		// last one. With no match, both objects are still shown but stay where they were.
		foreach(var ui in ListEquips){
			if(ui.gameObject.name.Contains("bonus_")){
				bonus.transform.position=new Vector3(ui.transform.position.x,ui.transform.position.y,bonus.transform.position.z);
				hand.transform.position=bonus.transform.position;
				// The world position is copied first, then the 125 offset is added in the parent's
				// local space, which puts the hand above the icon.
				hand.transform.localPosition+=Vector3.up*125f;
			}
		}
		// Plain assignment replaces whatever handler an earlier step left, so one click advances
		// exactly one step.
		bonus.GetComponent<UIEventListener>().onClick=openBag;
	}

	private void openBag(GameObject go)
	{
		hand.SetActive(false);
		// The list is read again at click time, and the first "bonus_" icon opens its detail
		// popup.
		List<UIEventListener> ListEquips=UIBagController.instant.rightPackagePanel.gameObject.GetComponent<UISmithyEquipmentController>().equipmentIconListens;
		foreach(var ui in ListEquips){
			if(ui.gameObject.name.Contains("bonus_")){
				UIBagController.instant._showCurrentBonusInfo(ui.gameObject);
				break;
			}
		}
	}


	//新手引导查看盘纹
	private void BonusOpen(){
		// The popup is found by its instantiated clone name and polled every 0.5 s until it
		// exists.
		GameObject openObj=GameObject.Find("BonusDetailInfo(Clone)");
		if(openObj==null){
			Invoke("BonusOpen",0.5f);
			return;
		}
		// Only the collider on the object named Open stays enabled. The overlay's own collider is
		// also turned off so the click reaches the real button.
		BoxCollider[] Btns=openObj.GetComponentsInChildren<BoxCollider>();
		foreach(var Btn in Btns){
			if(Btn.gameObject.name!="Open"){
				Btn.enabled=false;
				continue;
			}
			hand.SetActive(true);
			bonus.GetComponent<BoxCollider>().enabled=false;
			hand.transform.position=Btn.transform.position;
			hand.transform.localPosition+=Vector3.up*125f;
		}
	}
	private void GetBonus(){
		hand.SetActive(false);
	}

	//新手引导查看重剑
	private void ShowSword(){
		// Polls like GuideOpenBonusBag, but targets the icon whose UISmithyEquip.EquipID is 34002.
		// It re-enables the overlay collider in case a popup step turned it off.
		List<UIEventListener> ListEquips=UIBagController.instant.rightPackagePanel.gameObject.GetComponent<UISmithyEquipmentController>().equipmentIconListens;
		if(ListEquips.Count==0){
			Invoke("ShowSword",0.1f);
			return;
		}
		bonus.SetActive(true);
		bonus.GetComponent<BoxCollider>().enabled=true;
		hand.SetActive(true);
		foreach(var ui in ListEquips){
			if(ui.gameObject.name.Contains("equipment_")){
				UISmithyEquip tem=ui.gameObject.GetComponent<UISmithyEquip>();
				if(tem.EquipID==34002){
					bonus.transform.position=new Vector3(tem.transform.position.x,tem.transform.position.y,bonus.transform.position.z);
					hand.transform.position=bonus.transform.position;
					hand.transform.localPosition+=Vector3.up*125f;
				}
			}
		}
		bonus.GetComponent<UIEventListener>().onClick=showGuideEquipmentDetail;
	}
	//打开装备详解
    void showGuideEquipmentDetail(GameObject go)
    {
		hand.SetActive(false);
        List<UIEventListener> ListEquips=UIBagController.instant.rightPackagePanel.gameObject.GetComponent<UISmithyEquipmentController>().equipmentIconListens;
        foreach (var ui in ListEquips)
        {
            if (ui.gameObject.name.Contains("equipment_"))
            {
                UISmithyEquip tem = ui.gameObject.GetComponent<UISmithyEquip>();
                if (tem.EquipID == 34002)
                {
                    // The icon name must hold an integer after its first underscore: equipment_12
                    // splits to "equipment" and "12" and opens entry 12. Any other text there
                    // makes int.Parse throw.
                    string[] aa = tem.gameObject.name.Split('_');
                    UIBagController.instant._showCurrentEquipInfo(int.Parse(aa[1]));
                    break;
                }
            }
        }
    }
	//查看装备详解
	private void equipmentDetailOpen()
	{
		GameObject openObj=GameObject.Find("equipItemBox(Clone)");
		if(openObj==null){
			Invoke("equipmentDetailOpen",0.5f);
			return;
		}
		// As in BonusOpen, only the button named useButton keeps its collider.
		BoxCollider[] Btns=openObj.GetComponentsInChildren<BoxCollider>();
		foreach(var Btn in Btns){
			if(Btn.gameObject.name!="useButton"){
				Btn.enabled=false;
				continue;
			}
			hand.SetActive(true);
			bonus.GetComponent<BoxCollider>().enabled=false;
			hand.transform.position=Btn.transform.position;
			hand.transform.localPosition+=Vector3.up*125f;
		}
	}
	private void EquipmentFinish(){
		//主界面不存引导进度
		PlayerPrefs.SetInt(PlayerClass.Global_UserId+"H18",1);
		GameObject ClosButton=BasicUIController.instat.transform.FindChild("ClosButton").gameObject;
		bonus.GetComponent<BoxCollider>().enabled=true;
		// The listener is removed and a UIButtonMessage is added, so the overlay's click now calls
		// ClosButtonOnClick on BasicUIController instead of a tutorial step.
		Destroy(bonus.GetComponent<UIEventListener>());
		bonus.transform.position=new Vector3(ClosButton.transform.position.x,ClosButton.transform.position.y,bonus.transform.position.z);
		UIButtonMessage uibotton=bonus.AddComponent<UIButtonMessage>();
		uibotton.functionName="ClosButtonOnClick";
		uibotton.target=BasicUIController.instat.gameObject;
		hand.transform.position=ClosButton.transform.position;
		// Here the hand is placed 85 below the close button and turned 180 degrees about z, so it
		// points the other way.
		hand.transform.localPosition-=Vector3.up*85;
		hand.transform.rotation=Quaternion.Euler(Vector3.forward*180);
	}
	//玩家引导切换角色
	public void ShowChangePlayer(){
		bonus.SetActive(true);
		hand.SetActive(true);
		hand.transform.position=UIBagController.instant.roleListShowHideBtn.transform.position;
		hand.transform.localPosition-=Vector3.up*125;
		hand.transform.rotation=Quaternion.Euler(Vector3.forward*180);
		bonus.transform.position=UIBagController.instant.roleListShowHideBtn.transform.position;
		bonus.GetComponent<UIEventListener>().onClick=ChangeButtonDown;
	}
	private void ChangeButtonDown(GameObject go){
		hand.SetActive(false);
		bonus.SetActive(false);
		// Both objects are hidden before the list toggles. The branch on curRoleId then picks the
		// next step: after 0.3 s it points at roleIcon_1001 when role 1 is active, otherwise after
		// 0.5 s it moves to the weapon step.
		UIBagController.instant.showHideRoleListDelegate(null);
		if(UIBagController.instant.curRoleId==1)
		{
			Invoke("Arrow1001",0.3f);
		}else{
			Invoke("showChangeWeapon",0.5f);
		}
	}
	private void Arrow1001(){
		tf=UIBagController.instant.roleListPanel.FindChild("roleIcon_1001");
		hand.transform.position=tf.position;
		bonus.transform.position=tf.position;
		hand.transform.localPosition-=Vector3.up*125;
		hand.transform.rotation=Quaternion.Euler(Vector3.forward*180);
		bonus.GetComponent<UIEventListener>().onClick=ChangePeoPle;
		hand.SetActive(true);
		bonus.SetActive(true);
	}
	private void ChangePeoPle(GameObject go){
		if(UIBagController.instant.xuanZhong){
			// If the selection marker exists, it is moved under the chosen icon and centred before
			// the role changes. The guide then returns to ShowChangePlayer to point at the toggle
			// again.
			UIBagController.instant.xuanZhong.transform.parent=tf.transform;
			UIBagController.instant.xuanZhong.transform.localPosition=Vector3.zero;
		}
		UIBagController.instant.changeRole(1001);
		ShowChangePlayer();
	}

	//新手引导更换装备重剑
	void showChangeWeapon(){
		// Unlike the other list steps this one does not poll. With an empty list nothing moves,
		// but the click is still wired. It targets EquipID 31099 and puts the hand below the icon.
		List<UIEventListener> ListEquips=UIBagController.instant.rightPackagePanel.gameObject.GetComponent<UISmithyEquipmentController>().equipmentIconListens;
		foreach (var ui in ListEquips)
		{
			if (ui.gameObject.name.Contains("equipment_"))
			{
				UISmithyEquip tem = ui.gameObject.GetComponent<UISmithyEquip>();
				if(tem.EquipID==31099)
				{
					bonus.transform.position=new Vector3(tem.transform.position.x,tem.transform.position.y,bonus.transform.position.z);
					hand.transform.position=bonus.transform.position;
					hand.transform.localPosition-=Vector3.up*125f;
				}
			}
		}
		bonus.GetComponent<UIEventListener>().onClick = Arrow31099;
		hand.SetActive(true);
		bonus.SetActive(true);
	}
	//新手引导打开重剑48级
    void Arrow31099(GameObject obj)
    {
		hand.SetActive(false);
        List<UIEventListener> ListEquips = UIBagController.instant.rightPackagePanel.gameObject.GetComponent<UISmithyEquipmentController>().equipmentIconListens;
        foreach (var ui in ListEquips)
        {
            if (ui.gameObject.name.Contains("equipment_"))
            {
                UISmithyEquip tem = ui.gameObject.GetComponent<UISmithyEquip>();
                if (tem.EquipID == 31099)
                {
                    string[] aa = tem.gameObject.name.Split('_');
                    UIBagController.instant._showCurrentEquipInfo(int.Parse(aa[1]));
                    break;
                }
            }
        }
    }
	//新手引导装备重剑
	public void Back31099(){
		GameObject openObj=GameObject.Find("equipItemBox(Clone)");
		if(openObj==null){
			Invoke("Back31099",0.5f);
			return;
		}
		// Same as equipmentDetailOpen, except the hand's rotation is reset to identity because
		// earlier steps left it turned 180 degrees.
		BoxCollider[] Btns=openObj.GetComponentsInChildren<BoxCollider>();
		foreach(var Btn in Btns){
			if(Btn.gameObject.name!="useButton"){
				Btn.enabled=false;
				continue;
			}
			hand.SetActive(true);
			bonus.GetComponent<BoxCollider>().enabled=false;
			hand.transform.position=Btn.transform.position;
			hand.transform.rotation=Quaternion.identity;
			hand.transform.localPosition+=Vector3.up*125f;
		}
	}
	public void Finish31099(){
		// Same finish as EquipmentFinish, but the saved flag uses the H27 suffix.
		PlayerPrefs.SetInt(PlayerClass.Global_UserId+"H27",1);
		GameObject ClosButton=BasicUIController.instat.transform.FindChild("ClosButton").gameObject;
		bonus.GetComponent<BoxCollider>().enabled=true;
		Destroy(bonus.GetComponent<UIEventListener>());
		bonus.transform.position=new Vector3(ClosButton.transform.position.x,ClosButton.transform.position.y,bonus.transform.position.z);
		UIButtonMessage uibotton=bonus.AddComponent<UIButtonMessage>();
		uibotton.functionName="ClosButtonOnClick";
		uibotton.target=BasicUIController.instat.gameObject;
		hand.transform.position=ClosButton.transform.position;
		hand.transform.localPosition-=Vector3.up*85;
		hand.transform.rotation=Quaternion.Euler(Vector3.forward*180);
	}
}

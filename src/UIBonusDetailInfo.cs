/*
 * Shows one gift pack's name, icon and contents, and opens the pack through the server.
 * SetCurrentLibao must run first, because it fills the content text and two parallel lists of item
 * ids and amounts. Opening checks bag space, posts the pack id, reloads basic data, items and
 * equipment, removes the pack from PlayerClass.Global_BonusList and sets the tutorial key. It then
 * plays one item effect per entry, one each second, and destroys itself after the last one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UIBonusDetailInfo : MonoBehaviour {

	public UILabel Name;
	public UISprite Icon;
	public UILabel Content;
	public GameObject BonusItemEffection;
	
	/// <summary>
	/// bonusID and bonusNum stay index-aligned: entries are added together and removed together
	/// from the front as effects play.
	/// </summary>
	List<string> bonusID = new List<string>();
	List<string> bonusNum = new List<string>();
	
	ActivityBonusStruct currentBonus;
	bool eventActive = false;
	
	GameObject newGuide_Obj = null;
	
	void Start () {
		Invoke("checkHasFetchNewGuide", 0.5f);
	}
	
	
	/// <summary>
	/// While the per-user tutorial key is unset, the bag's tutorial object is told BonusOpen; the
	/// key is set after a successful open.
	/// </summary>
	void checkHasFetchNewGuide(){
		if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H17")){
			UIBagController.instant.newGuide.SendMessage("BonusOpen");
		}			
	}
	
	public void SetCurrentLibao(ActivityBonusStruct bonus){
		currentBonus = bonus;
		Name.text = currentBonus.name;
		Icon.spriteName = "libao" + currentBonus.icon;
		
		Content.text = string.Empty;
		bonusID.Clear();
		bonusNum.Clear();
		
		foreach(ActivityBonusItem bb in currentBonus.bonuslist){
			string s = string.Empty;
			// Type "1" takes its name from the item table; any other type looks the name up in the
			// equipment table by numeric id.
			if(bb.type == "1"){
				StructItemList mm = SysFunctionClass.GetItemById(bb.itemid.ToString());
				s = mm.item_name;
			}else{
				EquiptmentStruct kk = EquipmentClass.GetCurrentEquipInfo(int.Parse(bb.itemid));
				s = kk.Name;
			}
			
			bonusID.Add(bb.itemid);
			bonusNum.Add(bb.amount);
			
			Content.text += s + "X" + bb.amount + "、";
		}
		
		// Removes the last character, the separator after the final entry: items A and B with
		// amounts 1 and 2 build "AX1、BX2、", which becomes "AX1、BX2".
		Content.text = Content.text.Remove(Content.text.Length-1);
	}
	
	public void OpenCurrentBones(){
		
		// Ignored once a request has started and during multi-touch; a full bag shows a message
		// instead of sending.
		if(!eventActive && Input.touchCount < 2){
			if(PlayerFunctionClass.GetBagSpaceCount() <= 0){
				_showSystemPop(ChineseConfig.SaoDangVar[13]);
				return;
			}
			
			eventActive = true;
			StartCoroutine("UpgradeOpenBonusConnection");
		}
	}
	
	public void Exit(){
		if(newGuide_Obj != null)
			newGuide_Obj.SendMessage("ShowSword");
		Destroy(gameObject);
	}
	
	IEnumerator UpgradeOpenBonusConnection(){
		
		string postString = "userid=" + PlayerClass.Global_UserId + "&id=" + currentBonus.id;
		WWW http = Http.FilterPostData("http://game-server.example/activity/openbag", postString);
		yield return http;
		SysFunctionClass.NORNETRO("activityBonusReceive : " + http.text);
		
		if(http.error != null){
			UIClass.CurrentNetworkConnection = "UpgradeOpenBonusConnection";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject getBackJson = JSONObject.Parse (http.text);
		if(getBackJson["error"].Number == 0){
			
			LoadData.LoadBasic(getBackJson["basic"].Array);
			LoadData.LoadItem(getBackJson["item"].Array);
			LoadData.LoadEquipment(getBackJson["equipment"].Array);	
			
			PlayerClass.Global_BonusList.Remove(currentBonus);
			
			if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H17")){
				PlayerPrefs.SetInt(PlayerClass.Global_UserId+"H17",1);			
			}
			
			// The effects start 0.5 seconds after the reply.
			Invoke("_showBonusItemEffections",0.5f);
			if(UISmithyEquipmentController.UISmithyEquipmentControllerInstant != null)
				UISmithyEquipmentController.UISmithyEquipmentControllerInstant.UpdateCurrentEquipmentList(0);
			
		}else{
			_showSystemPop(getBackJson["msg"].Str);
		}
	}
	
	IEnumerator _showAwardItemEffection(string id, string num){
		GameObject effection = Instantiate(BonusItemEffection) as GameObject;
		// Yielding the new object waits one frame before it is set up.
		yield return effection;
		effection.gameObject.SetActive(true);
		effection.transform.parent = transform.parent.transform;
		effection.transform.localScale = Vector3.one;
		effection.transform.localPosition = Vector3.zero;
		
		// Timeline: scale goes from 0.5 to 1.5 in 0.2 s and back to 1 by 0.4 s. From 0.5 s the
		// effect rises 40 units and fades out over 1.3 s, and the finished alpha tween then calls
		// Exit on the effect object.
		TweenScale ts0 = effection.AddComponent<TweenScale>();
		ts0.from = new Vector3(0.5f,0.5f,1);
		ts0.to = new Vector3(1.5f,1.5f,1);
		ts0.duration = 0.2f;
		
		TweenScale ts = effection.AddComponent<TweenScale>();
		ts.from = new Vector3(1.5f,1.5f,1);
		ts.to = new Vector3(1,1,1);
		ts.duration = 0.2f;
		ts.delay = 0.2f;
		
		TweenPosition tp = effection.AddComponent<TweenPosition>();
		tp.from = new Vector3(0,0,-2000);
		tp.to = new Vector3(0,40,-2000);
		tp.duration = 1.3f;
		tp.delay = 0.5f;
		
		TweenAlpha ta = effection.AddComponent<TweenAlpha>();
		ta.from = 1;
		ta.to = 0;
		ta.duration = 1.3f;
		ta.delay = 0.5f;
		ta.eventReceiver = effection.gameObject;
		ta.callWhenFinished = "Exit";
		
		UIAwardItemEffects item = effection.GetComponent<UIAwardItemEffects>();
		item.SetAwardItem(id, num);
		
	}
	
	void activeEventAction(){
		eventActive = false;
	}
	
	void _showBonusItemEffections(){
		
		// With exactly two stage-history entries, the tutorial object is found, told GetBonus and
		// kept so that Exit can message it.
		if(PlayerClass.Global_StageHistory.Count == 2){
			newGuide_Obj = GameObject.Find("NewGuide");
			newGuide_Obj.SendMessage("GetBonus");
			
			SysFunctionClass.RENDALIX("GetBonus");
		}
		
		// Plays the front entry and reschedules itself after 1 second. Three entries play at 0.5,
		// 1.5 and 2.5 s after the reply; at 3.5 s the UI refreshes, and Exit runs at 4.5 s.
		if(bonusID.Count > 0){
			StartCoroutine(_showAwardItemEffection(bonusID[0],bonusNum[0]));
			bonusID.RemoveAt(0);
			bonusNum.RemoveAt(0);
			Invoke("_showBonusItemEffections",1);
		}else{
			BasicUIController.instat.updateAll();
			Invoke("Exit",1.0f);
		}
	}
	
	void _showSystemPop(string content){
		Http.ShowMsgPop(content,transform);
	}
	
	void ErrorBtn(GameObject go)
	{
		Http.CloseErrorPop();

		switch(UIClass.CurrentNetworkConnection)
		{
		case "UpgradeOpenBonusConnection":		
			StartCoroutine ("UpgradeOpenBonusConnection");
			break;
		default:
			UIClass.NextSceneName = "Mainmap2D-iphone";
			break;
		}
		
	}
}

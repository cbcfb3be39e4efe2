/*
 * Shows a first-recharge reward panel: on start it places an icon and frame for each award slot
 * from the global first-bonus config and queues each item's id and amount. Button clicks are
 * locked out for half a second after each click. The recharge button either claims the reward from
 * the server, if the player has charged, or replaces this panel with the recharge prefab. A
 * successful claim reloads player data, then plays one award effect per queued item. A failed
 * request shows a popup whose button retries the claim.
 */
using UnityEngine;
using System.Collections;

public class UIRechargeFirstController : MonoBehaviour
{
	public UIEventListener[] EventHandle;
	public UISprite[] AwardFrame;

	private bool eventAction = true;
	private System.Collections.Generic.List<string> bonusID = new System.Collections.Generic.List<string> ();
	private System.Collections.Generic.List<string> bonusNum = new System.Collections.Generic.List<string> ();
	
	private void Start ()
	{
		// Every listener uses one handler, which tells the buttons apart by GameObject name.
		for(int i=0; i<EventHandle.Length; i++){
			EventHandle[i].onClick = EventHandleActon;
		}
		
		ActivityBonusItem currentBonus;
		// Slot i reads config entry i, so the config must hold at least as many entries as
		// AwardFrame.
		for(int i=0; i<AwardFrame.Length; ++i){
			currentBonus = SysConfigClass.Global_FirstBonus[i];
			
			GameObject icon = UIGlobalEquipmentController.ShowCurrentEquipmentIcon (int.Parse(currentBonus.itemid), AwardFrame [i].transform.parent.transform);
			icon.transform.localPosition = Vector3.zero;
			// The icon goes under the frame's parent, one depth above the frame, so it draws on
			// top.
			icon.GetComponent<UISprite>().depth = AwardFrame [i].depth + 1;
			icon.GetComponent<UISprite>().MakePixelPerfect();
			icon.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
			
			// Both lists are filled in step, so index k in each describes the same item.
			bonusID.Add(currentBonus.itemid);
			bonusNum.Add(currentBonus.amount);
			
			if(currentBonus.type == "1"){
				AwardFrame[i].spriteName = "huodong029";
			} else {
				AwardFrame[i].spriteName = "huodong028";
			}
		}
	}

	private void EventHandleActon (GameObject pt)
	{
		// After a click, further clicks are ignored until _activeEventAction runs 0.5 s later.
		if (eventAction) {
			eventAction = false;
			Invoke ("_activeEventAction", 0.5f);
			
			switch (pt.gameObject.name) {
			case "CloseButton":
				Destroy (gameObject);
				break;
			case "RechargeButton":
				if (PlayerClass.Global_ChargeAmount > 0) {
					StartCoroutine ("FirstChargeReceiveConnection");
				} else {
					GameObject rechargeInstance = Instantiate (Resources.Load ("Prefabs/nornetro/MainMap/Recharge")) as GameObject;
					rechargeInstance.transform.parent = transform.parent;
					rechargeInstance.transform.localScale = Vector3.one;
					rechargeInstance.transform.localPosition = Vector3.zero;
					Destroy(gameObject);
				}
				break;
			default:
				break;
			}
		}
	}

	private IEnumerator FirstChargeReceiveConnection ()
	{
		string postString = "userid=" + PlayerClass.Global_UserId + "&aid=1&condition=0";
		WWW http = Http.FilterPostData ("http://game-server.example/activity/award", postString);
		yield return http;
		SysFunctionClass.NORNETRO ("FirstChargeReceiveConnection : " + http.text);
		if (http.error != null) {
			// Recording the request name lets ErrorBtn choose what to retry.
			UIClass.CurrentNetworkConnection = "FirstChargeReceiveConnection";
			UIEventListener.Get (Http.ErrorPop (transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		
		PlayerClass.Global_VIP_First_Charge_Get = 1;
		
		Boomlagoon.JSON.JSONObject getBackJson = Boomlagoon.JSON.JSONObject.Parse (http.text);
		// An error field of zero means success; any other value shows the server's msg text.
		if (getBackJson ["error"].Number == 0) {
			LoadData.LoadBasic (getBackJson ["basic"].Array);
			GameObject temp = GameObject.Find ("UIPanelUser");
			temp.SendMessage ("RefreshPlayerMsg");
			
			if(getBackJson.ContainsKey("list")){
				LoadData.AddActivityBag(getBackJson ["list"].Array);
			}
			
			Invoke("_showBonusItemEffections", 0.5f);
		} else {
			Http.ShowMsgPop (getBackJson ["msg"].Str, transform.parent.transform);
		}
	}
	
	private IEnumerator _showAwardItemEffection (string id, string num)
	{
		GameObject effection = Instantiate (Resources.Load ("Prefabs/nornetro/MissionCenter/AwardItemEffects")) as GameObject;
		// Yielding a non-null object waits one frame before the effect is placed.
		yield return effection;
		effection.transform.parent = transform.parent.transform;
		effection.transform.localScale = Vector3.one;
		effection.transform.localPosition = Vector3.zero;
		UIAwardItemEffects item = effection.GetComponent<UIAwardItemEffects> ();
		item.SetAwardItem (id, num);
	}
	
	private void _showBonusItemEffections ()
	{
		// Each call shows the front item, removes it from both lists and reschedules itself after
		// 1 s. With three items, effects start at 0, 1 and 2 s, and the chain stops once the lists
		// are empty.
		if (bonusID.Count > 0) {
			StartCoroutine (_showAwardItemEffection (bonusID [0], bonusNum [0]));
			bonusID.RemoveAt (0);
			bonusNum.RemoveAt (0);
			Invoke ("_showBonusItemEffections", 1f);
		}
	}

	private void ErrorBtn (GameObject go)
	{
		Http.CloseErrorPop ();
		// Only the claim request is retried here.
		switch (UIClass.CurrentNetworkConnection) {
		case "FirstChargeReceiveConnection":
			StartCoroutine ("FirstChargeReceiveConnection");
			break;
		default:
			break;
		}
	}

	private void _activeEventAction ()
	{
		eventAction = true;
	}
}

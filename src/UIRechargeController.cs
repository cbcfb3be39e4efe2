/*
 * Runs a recharge panel. Start wires every button to EventHandleAction and fills the button labels
 * from ShopClass.RedTicketsSet. A click builds a product id, and chargeOrder posts an order and
 * passes the server's reply to a method on the current Android activity. The public buyRedcard
 * methods take the purchase result, clear loadingObj and show a message; a finished purchase also
 * adds the ticket's Price to PlayerClass.Global_ChargeAmount and starts a refresh through
 * MusicManage. A separate gold-based path, ButtonBuyClick and UpdateChangeToService, posts goodsID
 * and reloads player data from the reply.
 */
using UnityEngine;
using System.Collections;

public class UIRechargeController : MonoBehaviour
{
	public UIEventListener[] EventHandle;
	public UILabel[] RedDimondNum;
	public UILabel[] OldMoneyValue;
	public UILabel[] CurrentTitle;
	public GameObject[] OldMoneyLine;

	private float priceCost;
	private string popInfo = string.Empty;
	private string goodsID = string.Empty;
	private GameObject loadingObj;
	private System.Collections.Generic.List<GoodsItemStruct> redDimondList = new System.Collections.Generic.List<GoodsItemStruct> ();
	
	private void Start ()
	{
		// The panel object is renamed here, so any lookup of it by name has to use this new name.
		gameObject.name = "RedcardChargePanel";
		// Only widths other than 1024 and 2048 get the parent scaled up by 1.2; those two keep the
		// prefab's scale.
		if (Screen.width != 1024 && Screen.width != 2048) {
			transform.parent.transform.localScale = new Vector3 (1.2f, 1.2f, 1f);
		}
		
		MusicCtrl.PlayEffect ("pop");
		
		// Every listener shares one handler, which tells buttons apart by their GameObject name.
		for (var i=0; i<EventHandle.Length; i++) {
			EventHandle[i].onClick = EventHandleAction;
		}
		
		_initialRedList ();
	}

	/// <summary>
	/// product_id is expected to carry the ticket number after its underscore, as EventHandleAction
	/// builds it: a suffix "_05" parses to 5 and selects RedTicketsSet index 4. An empty id only
	/// clears the loading object.
	/// </summary>
	public void buyRedcardFinish(string product_id){
		if(loadingObj!=null)
			NGUITools.Destroy (loadingObj);
		
		if(product_id!=string.Empty)
		{
			StartCoroutine (MusicManage.Instance.updateBasic ());
			string[] temp = product_id.Split(new char[]{'_'});
			GoodsItemStruct currentRedDimond = ShopClass.RedTicketsSet [int.Parse (temp[1]) - 1];
			Debug.Log ("cur charge amount:"+currentRedDimond.Price);
			PlayerClass.Global_ChargeAmount += currentRedDimond.Price;
			Http.ShowMsgPop (ChineseConfig.Tips [1], transform.parent);
		}
	}
	
	/// <summary>
	/// A non-empty order id shows the pending tip; an empty one only clears loadingObj. Nothing is
	/// added to the charge total here.
	/// </summary>
	public void buyRedcardSucForWait(string order_id){
		if(loadingObj!=null)
			NGUITools.Destroy (loadingObj);
		
		if(order_id!=string.Empty)
		{
			Http.ShowMsgPop (ChineseConfig.Tips [3], transform.parent);
		}
	}
	
	public void buyRedcardFailOrCancel(string order_id){
		if(loadingObj!=null)
			NGUITools.Destroy (loadingObj);
	}

	private void EventHandleAction (GameObject pt)
	{
		// The number in the button's name is subtracted from 8 to get the ticket number, so a
		// button named "3" yields ticket 5 and a product id ending in "_05". A name that is not an
		// integer makes Int32.Parse throw.
		int redID = 8 - System.Int32.Parse (pt.name);
		string product_id = "com.online.xiaohuoban.iap_0" + redID.ToString ();
		StartCoroutine (chargeOrder (product_id));
	}

	private IEnumerator chargeOrder (string product_id)
	{
		string postString = "userid="+PlayerClass.Global_UserId+"&productid="+product_id+"&amount=1";
		WWW http = Http.FilterPostData ("http://game-server.example/order/addorder", postString);
		yield return http;
		
		// A transport failure stops here with a generic system alert; a reply whose "error" field
		// is non-zero shows the server's own "msg" instead.
		if (http.error != null) {
			if(loadingObj!=null)
				NGUITools.Destroy (loadingObj);
			Http.ShowMsgPop(ChineseConfig.systemAlertArr[0], transform.parent);
			yield break;
		}
		
		Boomlagoon.JSON.JSONObject getBackJson = Boomlagoon.JSON.JSONObject.Parse (http.text);
		if (getBackJson ["error"].Number == 0) {

			// On success the order details go to the current Android activity. stream_id is parsed
			// as int and price as float from their string fields, so a non-numeric value throws.
			// loadingObj is not cleared on this path; the buyRedcard callbacks do that.
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
			jo.Call("anzhiPay", new object[]{int.Parse(getBackJson["stream_id"].Str),float.Parse(getBackJson["price"].Str),getBackJson["product_name"].Str,getBackJson["order_id"].Str});
		} else {	
			if(loadingObj!=null)
				NGUITools.Destroy (loadingObj);
			Http.ShowMsgPop (getBackJson ["msg"].Str, transform.parent);
		}
	}

	private void ChargeSuccess (string order_id)
	{
		StartCoroutine (checkPayState (order_id));
	}

	private IEnumerator checkPayState (string order_id)
	{
		WWW w = new WWW ("http://pay-server.example/pay/check/o/"+order_id);
		// The check request is only awaited; its response is not read.
		yield return w;
	}

	private void CloseButtonClick ()
	{
		MusicCtrl.PlayEffect ("close");
		
		// If the scene has a "PageLiest" object, its LeveLMouse drag state is reset and moving is
		// enabled again before the panel's parent is destroyed. GetComponent's result is not
		// null-checked.
		GameObject targetMove = GameObject.Find ("PageLiest");
		if (targetMove) {
			LeveLMouse uiDragScrollView = targetMove.GetComponent<LeveLMouse> ();
			uiDragScrollView.InitMouseState();
			uiDragScrollView.canMove = true;
		}
		
		Destroy (transform.parent.gameObject);
	}

	private void ButtonBuyClick ()
	{
		// Strictly less than: gold equal to priceCost shows the shortage popup. The coroutine is
		// started by its name string, so renaming UpdateChangeToService breaks this call without a
		// compile error.
		if (priceCost < PlayerClass.Global_Gold) {
			StartCoroutine ("UpdateChangeToService");
		} else {
			popInfo = ChineseConfig.BuffSelectVar [6];
			_showPopUp ();
		}
	}
	
	private void _showPopUp ()
	{
		GameObject popupInstance = Instantiate (Resources.Load ("Prefabs/nornetro/Common/SystemPopUp")) as GameObject;
		popupInstance.transform.parent = transform;
		popupInstance.transform.localScale = new Vector3 (1f, 1f, 1f);
		popupInstance.transform.localPosition = new Vector3 (0f, 0f, 0f);
		popupInstance.GetComponent<UISystemPopUp> ().Content.text = popInfo;
		popupInstance.GetComponent<UISystemPopUp> ().ResetSingleType ();
		popupInstance.GetComponent<UISystemPopUp> ().ActionType = 0;
	}

	private IEnumerator UpdateChangeToService ()
	{
		string reStr = "test";
		string postString = "userid=" + PlayerClass.Global_UserId + "&receiptData=" + goodsID;
		string url = "http://game-server.example/shop/redcard";
		// GetHtml's result is assigned before the yield, so the yield does not wait for the
		// request; it only delays parsing by a frame.
		reStr = HttpClient.GetHtml (url, postString, null);
		yield return reStr;
		Boomlagoon.JSON.JSONObject getBackJson = Boomlagoon.JSON.JSONObject.Parse (reStr);
		
		// On success the "basic" and "item" arrays are reloaded through LoadData before the
		// confirmation text is shown.
		if (getBackJson ["error"].Number == 0) {
			LoadData.LoadBasic (getBackJson ["basic"].Array);
			LoadData.LoadItem (getBackJson ["item"].Array);
			popInfo = ChineseConfig.BuffSelectVar [4];
			_showPopUp ();
		} else {
			popInfo = getBackJson ["msg"].Str;
			_showPopUp ();
		}
		
	}
	
	private void _initialRedList ()
	{
		redDimondList = ShopClass.RedTicketsSet;
		int totalGoodsType = redDimondList.Count;
		SysFunctionClass.NORNETRO ("length : " + totalGoodsType);
		// Slots fill in reverse: with 7 tickets, slot 0 shows index 6 and slot 6 shows index 0.
		// RedDimondNum, CurrentTitle, OldMoneyValue, OldMoneyLine and EventHandle must each have
		// at least Count entries.
		for (int i = 0; i < totalGoodsType; i++) {
			GoodsItemStruct currentRedDimond = redDimondList [(totalGoodsType - (i + 1))];
			RedDimondNum [i].text = currentRedDimond.Amount.ToString ();
			// Integer division: an Amount of 65 gives an old price of 6.
			int oldPrice = currentRedDimond.Amount / 10;
			CurrentTitle [i].text = currentRedDimond.Name;
			string showInfo = string.Empty;
			showInfo = ChineseConfig.BuffSelectVar [7] + currentRedDimond.Price + "    " + ChineseConfig.BuffSelectVar [0];
			OldMoneyValue [i].text = ChineseConfig.BuffSelectVar [7] + oldPrice.ToString ();
			if (i > 0 && i < 6) {
				OldMoneyLine [i].transform.localPosition += new Vector3 (74f, 0f, 0f);
			}
			
			SysFunctionClass.NORNETRO ("price : " + oldPrice);
			SysFunctionClass.NORNETRO ("currentRedDimond.Price : " + currentRedDimond.Price);
			SysFunctionClass.NORNETRO ("info : " + showInfo);
			EventHandle [i].transform.FindChild ("Label").GetComponent<UILabel> ().text = showInfo;
		}
	}
}

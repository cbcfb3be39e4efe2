/*
 * Drives one shop item tile. InitialBuffItem copies price, icon, name, description, amount and
 * goods id from a GoodsItemStruct. Pressing the tile shows a wrapped description while held. The
 * buy button opens a shortage popup, an energy confirmation or a buff confirmation. Confirmation
 * popups store goodsID in UIClass.CurrentGoodId and set an ActionType for UISystemPopUp;
 * UpdateChangeToService posts the purchase and reloads player data from the reply.
 */
using UnityEngine;
using System.Collections;

public class UIStoreItem : MonoBehaviour
{
	public UIEventListener StoreDetail;
	public GameObject DetailInfo;
	public UILabel Detail;
	public UILabel NeedRedDimondNum;
	public UISprite StoreICon;
	public UILabel Title;
	public UILabel StoreNum;
	
	private int payValue;
	private int goodsID;
	private int resestBuyEnergyTime;
	private string detailInfo = " ";
	private int gap = 8;
	private string popInfo = string.Empty;
	/// <summary>
	/// Default 1001 stays until InitialBuffItem replaces it with the parsed icon name.
	/// </summary>
	private int itemID = 1001;
	private string itemName = string.Empty;
	private bool eventActon = true;
	
	private void Start ()
	{
		StoreDetail.onPress = StoreDetailAction;
	}

	private void BuyButtonClick ()
	{
		// Clicks are ignored for 0.5 seconds after one is accepted; _activeEventAction clears the
		// lock.
		if (eventActon) {
			eventActon = false;
			Invoke ("_activeEventAction", 0.5f);
			
			if (payValue > PlayerClass.Global_RedCoins) {
				popInfo = ChineseConfig.BuffSelectVar [2];
				_showPopUp (false);
			} else if (itemID == 19003) {
				_showEnergyConfirmPopUp ();
			} else {
				_showBuffConfirmPopUp ();
			}
		}
	}

	private void StoreDetailAction (GameObject pt, bool press)
	{
		if (press) {
			if (!DetailInfo.gameObject.activeSelf) {
				DetailInfo.gameObject.SetActive (true);
				_showStoreDetail ();
			}
		} else {
			if (DetailInfo.gameObject.activeSelf) {
				DetailInfo.gameObject.SetActive (false);
			}
		}
	}

	public void InitialBuffItem (GoodsItemStruct p_CurrentBuff)
	{
		payValue = p_CurrentBuff.Price;
		// Icon doubles as the sprite name and the item id, so it must be an integer string or
		// int.Parse throws.
		itemID = int.Parse (p_CurrentBuff.Icon);
		itemName = _getCurrentItemName (itemID);
		
		string iconUrl = p_CurrentBuff.Icon;
		StoreICon.spriteName = iconUrl;
		StoreICon.MakePixelPerfect ();
		StoreICon.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
		Title.text = p_CurrentBuff.Name;
		NeedRedDimondNum.text = payValue.ToString ();
		detailInfo = p_CurrentBuff.Desciption;
		StoreNum.text = p_CurrentBuff.Amount.ToString ();
		goodsID = p_CurrentBuff.GoodsID;
	}

	private void _activeEventAction ()
	{
		eventActon = true;
	}

	private string _getCurrentItemName (int itemID)
	{
		string itemName = string.Empty;
		// Only four ids have names; any other id gives an empty name, which then ends the buff
		// confirmation text.
		switch (itemID) {
		case 11009:
			itemName = ChineseConfig.EnergyRecharge [6];
			break;
		case 11010:
			itemName = ChineseConfig.EnergyRecharge [7];
			break;
		case 11011:
			itemName = ChineseConfig.EnergyRecharge [8];
			break;
		case 11012:
			itemName = ChineseConfig.EnergyRecharge [9];
			break;
		default:
			
			break;
		}
		return itemName;
	}

	private void _showStoreDetail ()
	{
		Detail.text = string.Empty;
		// Splits the description into lines of gap characters: a 20-character text gives lines of
		// 8, 8 and 4, each followed by a newline.
		for (int i = 0; i < detailInfo.Length; i = i + gap) {
			if (i + gap < detailInfo.Length) {
				Detail.text += detailInfo.Substring (i, gap) + "\n";
			} else {
				Detail.text += detailInfo.Substring (i, detailInfo.Length - i) + "\n";
			}
		}
	}

	private IEnumerator UpdateChangeToService ()
	{
		string reStr = "test";
		string postString = "userid=" + PlayerClass.Global_UserId + "&bagid=" + goodsID.ToString ();
		string url = "http://game-server.example/shop/buff";
		reStr = HttpClient.GetHtml (url, postString, null);
		yield return reStr;
		Boomlagoon.JSON.JSONObject getBackJson = Boomlagoon.JSON.JSONObject.Parse (reStr);
		
		if (getBackJson ["error"].Number == 0) {
			LoadData.LoadBasic (getBackJson ["basic"].Array);
			LoadData.LoadItem (getBackJson ["item"].Array);
			popInfo = ChineseConfig.BuffSelectVar [3];
			_showPopUp (true);
		} else {
			popInfo = getBackJson ["msg"].Str;
			_showPopUp (false);
		}
	}
	
	private void _showPopUp (bool update)
	{
		GameObject popupInstance = Instantiate (Resources.Load ("Prefabs/nornetro/Common/SystemPopUp")) as GameObject;
		// Popups from a tile are parented four levels up, one more than in UIStoreEnergy.
		popupInstance.transform.parent = transform.parent.parent.parent.parent.transform;
		popupInstance.transform.localScale = new Vector3 (1f, 1f, 1f);
		popupInstance.transform.localPosition = new Vector3 (0f, 0f, 0f);
		UISystemPopUp uiSystemPopUp = popupInstance.GetComponent<UISystemPopUp> ();
		uiSystemPopUp.Content.text = popInfo;
		uiSystemPopUp.ActionType = 0;
		// The success path passes true and the shortage and error paths pass false.
		if (update) {
			uiSystemPopUp.RedDimondUpdate = true;
		} else {
			uiSystemPopUp.RedDimondUpdate = false;
		}
		uiSystemPopUp.ResetSingleType ();
	}
	
	private void _showEnergyConfirmPopUp ()
	{
		GameObject popupInstance = Instantiate (Resources.Load ("Prefabs/nornetro/Common/SystemPopUp")) as GameObject;
		popupInstance.transform.parent = transform.parent.parent.parent.parent.transform;
		popupInstance.transform.localScale = new Vector3 (1f, 1f, 1f);
		popupInstance.transform.localPosition = new Vector3 (0f, 0f, 0f);
		UISystemPopUp uiSystemPopUp = popupInstance.GetComponent<UISystemPopUp> ();
		// Stamina rises by 50 and is capped at 120: 90 gives 140, shown as 120.
		int addStamina = PlayerClass.Global_Stamina + 50;
		if (addStamina >= 120) {
			addStamina = 120;
		}
		uiSystemPopUp.Content.text = ChineseConfig.EnergyRecharge [0] + PlayerClass.Global_Stamina.ToString () + "\n" + ChineseConfig.EnergyRecharge [1] + addStamina.ToString ();
		UIClass.CurrentGoodId = goodsID;
		uiSystemPopUp.ActionType = 2;
	}
	
	private void _showBuffConfirmPopUp ()
	{
		GameObject popupInstance = Instantiate (Resources.Load ("Prefabs/nornetro/Common/SystemPopUp")) as GameObject;
		popupInstance.transform.parent = transform.parent.parent.parent.parent.transform;
		popupInstance.transform.localScale = new Vector3 (1f, 1f, 1f);
		popupInstance.transform.localPosition = new Vector3 (0f, 0f, 0f);
		UISystemPopUp uiSystemPopUp = popupInstance.GetComponent<UISystemPopUp> ();
		
		// The text is built from the price label's current text and itemName; this popup uses
		// ActionType 11, where the energy confirmation uses 2.
		uiSystemPopUp.Content.text = ChineseConfig.EnergyRecharge [13] + NeedRedDimondNum.text + ChineseConfig.EnergyRecharge [14] + itemName;
		UIClass.CurrentGoodId = goodsID;
		uiSystemPopUp.ActionType = 11;
	}
}

/*
 * Shows an energy item whose detail panel is visible only while held. On purchase it checks a
 * fixed cost of 5 red coins, then opens a confirmation popup listing current stamina and 120.
 */
using UnityEngine;

public class UIStoreEnergy : MonoBehaviour
{
	public UIEventListener StoreDetail;
	public GameObject DetailInfo;
	
	private int payValue = 5;
	private string popInfo = string.Empty;
	
	private void Start ()
	{
		StoreDetail.onPress = StoreDetailAction;
	}

	private void BuyButtonClick ()
	{
		// Strictly greater: a player with exactly 5 red coins passes.
		if (payValue > PlayerClass.Global_RedCoins) {
			popInfo = ChineseConfig.BuffSelectVar [2];
			_showPopUp ();
		} else {
			ButtonEnergyClick ();
		}
	}

	private void StoreDetailAction (GameObject pt, bool press)
	{
		if (press) {
			if (!DetailInfo.gameObject.activeSelf) {
				DetailInfo.gameObject.SetActive (true);
			}
		} else {
			if (DetailInfo.gameObject.activeSelf) {
				DetailInfo.gameObject.SetActive (false);
			}
		}
	}
	
	private void ButtonEnergyClick ()
	{
		int addStamina = 120;
		popInfo = ChineseConfig.EnergyRecharge [0] + PlayerClass.Global_Stamina.ToString () + "\n" + ChineseConfig.EnergyRecharge [1] + addStamina.ToString ();
		// The global CurrentGoodId 20 and the popup's ActionType 2 are set for the popup to act
		// on.
		UIClass.CurrentGoodId = 20;
		_showPopUp ();
	}
	
	private void _showPopUp ()
	{
		GameObject popupInstance = Instantiate (Resources.Load ("Prefabs/nornetro/Common/SystemPopUp")) as GameObject;
		// The popup is parented three levels above this object.
		popupInstance.transform.parent = transform.parent.parent.parent.transform;
		popupInstance.transform.localScale = new Vector3 (1f, 1f, 1f);
		popupInstance.transform.localPosition = new Vector3 (0f, 0f, 0f);
		popupInstance.GetComponent<UISystemPopUp> ().Content.text = popInfo;
		popupInstance.GetComponent<UISystemPopUp> ().ActionType = 2;
	}
}

/*
 * Shows a paged grid of shop items. Start adjusts the layout for the screen width, fills the coin
 * labels from PlayerClass, creates one Store prefab per entry in ShopClass.BuffSet, and wires the
 * left and right buttons. Paging moves UIGridPanel vertically by eventGap and updates the page
 * label and each arrow's sprite and collider. Update refreshes the red label whenever
 * UIClass.UpdateRedDimond is set.
 */
using UnityEngine;

public class UIStoreCenterController : MonoBehaviour
{
	public GameObject UIGridPanel;
	public UILabel RedDimondNum;
	public UILabel BlueDimondNum;
	public UILabel CoinsNum;
	public UILabel CurrentPageNum;
	public UIEventListener[] EventHandle;
	public GameObject[] ShouYinTai;
	public GameObject UISets;
	public GameObject UIPanelBG;

	public UIPanel StoreSetPanel;
	
	private int currentPageNum;
	private int totalPageNum;
	private int storeNum;
	/// <summary>
	/// One page step equals two rows of 207 units, giving 414 at base scale. On other widths Start
	/// uses 497, about 414 times the 1.2 scale.
	/// </summary>
	private float eventGap = 414f;
	
	private void Start ()
	{
		if (Screen.width != 1024 && Screen.width != 2048) {
			UIPanelBG.transform.localScale = new Vector3 (1.2f, 1.2f, 1f);
			UIPanelBG.transform.localPosition = new Vector3 (50f, 0f, 0f);
			UISets.transform.localScale = new Vector3 (1.2f, 1.2f, 1f);
			UIGridPanel.transform.localScale = new Vector3 (1.2f, 1.2f, 1f);
			StoreSetPanel.transform.localPosition = new Vector3 (225f, -12.5f, 0f);
			StoreSetPanel.clipRange = new Vector4 (-100f, 0f, 1400f, 500f);
			eventGap = 497f;
			
			ShouYinTai [0].gameObject.SetActive (false);
			ShouYinTai [1].gameObject.SetActive (true);
			// Only at width 960, and only inside the rescale branch, the background's parent is
			// shifted 75 units left.
			if(Screen.width == 960){
				UIPanelBG.transform.parent.transform.localPosition = new Vector3 (-75f, 0f, 0f);
			}
		}
		
		// storeNum must be set before _generateStoreList, which uses it for both the item count
		// and the page count.
		storeNum = ShopClass.BuffSet.Count;
		_initialCurrentPlayerInfo ();
		_generateStoreList ();
		
		for (int i=0; i<EventHandle.Length; i++) {
			EventHandle [i].onClick = EventHandleAction;
		}
	}

	private void Update ()
	{
		if (UIClass.UpdateRedDimond) {
			// The flag is cleared here, so each raise refreshes the label once.
			UIClass.UpdateRedDimond = false;
			RedDimondNum.text = PlayerClass.Global_RedCoins.ToString ();
		}
	}

	private void EventHandleAction (GameObject pt)
	{
		switch (pt.gameObject.name) {
		case "LeftButton":
			_turnPageToLeft ();
			break;
		case "RightButton":
			_turnPageToRight ();
			break;
		default:
			break;
		}
	}
	
	private void CloseButtonClick ()
	{
		MusicCtrl.PlayEffect ("close");
		UIClass.NextSceneName = UIClass.BackToMeNum;
		Application.LoadLevelAsync (UIClass.NextSceneName);
	}
	
	private void _turnPageToLeft ()
	{
		// EventHandle[0] is the left arrow and [1] the right. Leaving page 2 disables the left
		// arrow, and any move left re-enables the right one.
		if (currentPageNum > 1) {
			// Moving left lowers the grid by one page; moving right raises it.
			UIGridPanel.transform.localPosition -= new Vector3 (0f, eventGap, 0);
			if (currentPageNum == 2) {
				EventHandle [0].transform.FindChild ("Background").GetComponent<UISprite> ().spriteName = "tongyong018";
				EventHandle [0].GetComponent<BoxCollider> ().enabled = false;
			}
			currentPageNum--;
			EventHandle [1].transform.FindChild ("Background").GetComponent<UISprite> ().spriteName = "tongyong010";
			EventHandle [1].GetComponent<BoxCollider> ().enabled = true;
			CurrentPageNum.text = currentPageNum.ToString () + "/" + totalPageNum.ToString ();
		}
	}
	
	private void _turnPageToRight ()
	{
		if (totalPageNum > 1 && currentPageNum < totalPageNum) {
			UIGridPanel.transform.localPosition += new Vector3 (0f, eventGap, 0);
			// Leaving the second-to-last page disables the right arrow.
			if (currentPageNum == (totalPageNum - 1)) {
				EventHandle [1].transform.FindChild ("Background").GetComponent<UISprite> ().spriteName = "tongyong018";
				EventHandle [1].GetComponent<BoxCollider> ().enabled = false;
			}
			currentPageNum++;
			EventHandle [0].transform.FindChild ("Background").GetComponent<UISprite> ().spriteName = "tongyong010";
			EventHandle [0].GetComponent<BoxCollider> ().enabled = true;
			CurrentPageNum.text = currentPageNum.ToString () + "/" + totalPageNum.ToString ();
		}
	}
	
	private void _generateStoreList ()
	{
		for (int i = 0; i < storeNum; i++) {
			GoodsItemStruct currentBuff = ShopClass.BuffSet [i];
			GameObject storeItemObject = Instantiate (Resources.Load ("Prefabs/nornetro/StoreCenter/Store")) as GameObject;
			storeItemObject.transform.parent = UIGridPanel.transform;
			storeItemObject.gameObject.name = i.ToString ();
			storeItemObject.transform.localScale = new Vector3 (1f, 1f, 1f);
			
			// Three items per row: item 4 is column 1, row 1, placed at (0, -82). Each item is
			// named by its index.
			int row = i % 3;
			int line = i / 3;
			storeItemObject.transform.localPosition = new Vector3 (-220 + row * 220, 125 - line * 207, 0f);
			storeItemObject.GetComponent<UIStoreItem> ().InitialBuffItem (currentBuff);
		}
		
		currentPageNum = 1;
		// Six items per page, rounded up: 14 items give 2 pages plus 1, so 3. With no items the
		// label reads "1/0".
		totalPageNum = storeNum / 6;
		if (storeNum % 6 > 0) {
			totalPageNum += 1;
		}
		
		// With fewer than two pages the right arrow starts disabled; the left arrow is not changed
		// here.
		if (totalPageNum < 2) {
			EventHandle [1].transform.FindChild ("Background").GetComponent<UISprite> ().spriteName = "tongyong018";
			EventHandle [1].GetComponent<BoxCollider> ().enabled = false;
		}
		
		CurrentPageNum.text = currentPageNum.ToString () + "/" + totalPageNum.ToString ();
	}

	private void _initialCurrentPlayerInfo ()
	{
		RedDimondNum.text = PlayerClass.Global_RedCoins.ToString ();
		BlueDimondNum.text = PlayerClass.Global_WhiteCoins.ToString ();
		CoinsNum.text = PlayerClass.Global_Gold.ToString ();
	}
}

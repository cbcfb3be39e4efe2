/*
 * Drives a VIP panel. Start registers one click handler on every listener, shows the player's
 * level and charge progress toward the next tier, and opens a tier page. EventHandleAction routes
 * button clicks and ignores further clicks for half a second after each one. Paging goes through
 * _updateCurrentPageInfo, which updates the page counter, greys out the arrow at either end,
 * resets the info panel and rebuilds the perk list for the tier matching the page number. The perk
 * label's collider is resized a moment later to fit the new text. A static field exposes the live
 * instance until the panel is closed.
 */
using UnityEngine;

public class UIVIPController : MonoBehaviour {
	/// <summary>
	/// Click sources. Start points each entry's onClick at EventHandleAction, which dispatches on
	/// the clicked object's name.
	/// </summary>
	public UIEventListener[] EventHandle;
	public UILabel VIPTitleIndex;
	public UILabel VIPValue;
	public UILabel VIPProgress;
	public UISprite VIPProgressValue;
	public UILabel CurrentVIPTitle;
	public UILabel CurrentVIPInfo;
	public UIPanel CurrentVIPInfoPanel;
	public UILabel CurrentPageValue;
	public GameObject[] PageButton;
	/// <summary>
	/// Set to the live panel in Start, and cleared only by _closeAction.
	/// </summary>
	public static UIVIPController VIPInstant;
	
	private GameObject currentShowVIPObj;
	/// <summary>
	/// Click gate: cleared on each accepted click, and set again by _activeEventAction half a
	/// second later.
	/// </summary>
	private bool eventActon = true;
	
	/// <summary>
	/// Pages are numbered from 1 and correspond to VIP tiers. totalPageNum is set from the VIP list
	/// count in Start.
	/// </summary>
	private int currentPageNum = 1;
	private int totalPageNum = 1;
	
	/// <summary>
	/// Wires the click handlers, fills the header and progress bar, then opens the starting page.
	/// The PlayerClass globals must already be set when this runs.
	/// </summary>
	void Start () {
		VIPInstant = this;
		
		for (int i = 0; i < EventHandle.Length; i++) {
			EventHandle[i].onClick = EventHandleAction;
		}
		
		VIPValue.text = "VIP " + PlayerClass.Global_UserVipLevel.ToString();
		int curVIPIndex;
		// The tier read is the next one, capped at 10. For example, level 3 reads tier 4, and any
		// level of 10 or above reads tier 10.
		if (PlayerClass.Global_UserVipLevel >= 10) {
			curVIPIndex = 10;
		} else {
			curVIPIndex = PlayerClass.Global_UserVipLevel + 1;
		}
		StructVIP curVipStruct = PlayerFunctionClass.GetVipByLevel(curVIPIndex);
		
		// Amount still needed for that tier. For example, a cost of 1000 with 300 charged gives
		// 700. The value goes negative once the charge exceeds the cost.
		int remainNum = curVipStruct.rmb_cost - PlayerClass.Global_ChargeAmount;
		
		VIPProgress.text = PlayerClass.Global_ChargeAmount.ToString() + "/" + curVipStruct.rmb_cost.ToString();
		// The bar is 506 units wide at full progress. For example, 300 charged against a cost of
		// 1000 gives a width of 151. The ratio is capped at 1, so spending past the cost draws a
		// full bar of 506.
		VIPProgressValue.width = (int)(506f * Mathf.Min(1f, float.Parse(PlayerClass.Global_ChargeAmount.ToString()) / float.Parse(curVipStruct.rmb_cost.ToString())));
		
		// Format entry 15 takes the remaining amount and the current level plus one.
		VIPTitleIndex.text = string.Format(ChineseConfig.VipDesc[15], remainNum.ToString(), 
			(PlayerClass.Global_UserVipLevel + 1).ToString());
		
		// Opens on the page after the player's current tier; at the top tier, on the last page.
		totalPageNum = PlayerClass.Global_VIPList.Count;
		currentPageNum = Mathf.Min(PlayerClass.Global_UserVipLevel + 1, totalPageNum);
		
		_updateCurrentPageInfo();
	}
	
	/// <summary>
	/// Only the first click in any half-second window is handled; later clicks are dropped, not
	/// queued. The re-enable is scheduled before dispatch, so it runs even when the name matches no
	/// case.
	/// </summary>
	void EventHandleAction(GameObject eventPT) {
		if (eventActon) {
			eventActon = false;
			Invoke("_activeEventAction", 0.5f);
			
			switch (eventPT.gameObject.name) {
				case "LeftButton" :
					_LeftAction();
					break;
				case "RightButton" :
					_rightAction();
					break;
				case "CloseButton" :
					_closeAction();
					break;
				case "RechargeButton" :
					// Loads the recharge panel, parents it to this panel's parent at unit scale
					// and the origin, then destroys this panel.
					GameObject recharge = Instantiate(Resources.Load("Prefabs/nornetro/MainMap/Recharge")) as GameObject;
					recharge.transform.parent = transform.parent;
					recharge.transform.localScale = Vector3.one;
					recharge.transform.localPosition = Vector3.zero;
					
					Destroy(gameObject);
					break;
			}
		}
	}
	
	void _LeftAction() {
		// Stops at page 1, where _updateCurrentPageInfo also disables the left arrow.
		if (currentPageNum > 1) {
			currentPageNum --;
			_updateCurrentPageInfo();
		}
	}
	
	void _rightAction() {
		if (currentPageNum < totalPageNum) {
			currentPageNum ++;
			_updateCurrentPageInfo();
		}
	}
	
	void _closeAction() {
		// Clearing the static before destroying keeps VIPInstant from pointing at a destroyed
		// panel.
		VIPInstant = null;
		Destroy(gameObject);
	}
	
	void _showCurrentVIPInfo(int index) {
		// The title uses currentPageNum, which equals index for the only caller.
		CurrentVIPTitle.text = string.Format(ChineseConfig.VipDesc[14], currentPageNum.ToString());
		
		StructVIP curVIPInfo = PlayerFunctionClass.GetVipByLevel(index);
		int curIndex = 1;
		
		// Cleared first because every line below appends to it.
		CurrentVIPInfo.text = string.Empty;
		if (curVIPInfo.buy_energy_times_added > 0) {
			CurrentVIPInfo.text += (curIndex.ToString() + "." + string.Format(ChineseConfig.VipDesc[3], 
				curVIPInfo.buy_energy_times_added.ToString())) + "\n";
			curIndex ++;
		}
		if (curVIPInfo.coin_mountain_times_added > 0) {
			CurrentVIPInfo.text += (curIndex.ToString() + "." + string.Format(ChineseConfig.VipDesc[4], 
				curVIPInfo.coin_mountain_times_added.ToString())) + "\n";
			curIndex ++;
		}
		if (curVIPInfo.arena_cd_time_reduce > 0) {
			CurrentVIPInfo.text += (curIndex.ToString() + "." + string.Format(ChineseConfig.VipDesc[5], 
				curVIPInfo.arena_cd_time_reduce.ToString())) + "\n";
			curIndex ++;
		}
		if (curVIPInfo.arena_get_soul_added > 0) {
			CurrentVIPInfo.text += (curIndex.ToString() + "." + string.Format(ChineseConfig.VipDesc[6], 
				curVIPInfo.arena_get_soul_added.ToString())) + "\n";
			curIndex ++;
		}
		if (curVIPInfo.battle_get_material_added > 0) {
			CurrentVIPInfo.text += (curIndex.ToString() + "." + string.Format(ChineseConfig.VipDesc[7], 
				curVIPInfo.battle_get_material_added.ToString())) + "\n";
			curIndex ++;
		}
		if (curVIPInfo.engulf_need_coins_reduce > 0) {
			CurrentVIPInfo.text += (curIndex.ToString() + "." + string.Format(ChineseConfig.VipDesc[8], 
				curVIPInfo.engulf_need_coins_reduce.ToString())) + "\n";
			curIndex ++;
		}
		if (curVIPInfo.evolution_need_coins_reduce > 0) {
			CurrentVIPInfo.text += (curIndex.ToString() + "." + string.Format(ChineseConfig.VipDesc[9], 
				curVIPInfo.evolution_need_coins_reduce.ToString())) + "\n";
			curIndex ++;
		}
		if (curVIPInfo.snatch_times_added > 0) {
			CurrentVIPInfo.text += (curIndex.ToString() + "." + string.Format(ChineseConfig.VipDesc[10], 
				curVIPInfo.snatch_times_added.ToString())) + "\n";
			curIndex ++;
		}
		if (curVIPInfo.redcard_lottery_free_times > 0) {
			CurrentVIPInfo.text += (curIndex.ToString() + "." + string.Format(ChineseConfig.VipDesc[11], 
				curVIPInfo.redcard_lottery_free_times.ToString())) + "\n";
			curIndex ++;
		}
		if (curVIPInfo.relive_free_times > 0) {
			CurrentVIPInfo.text += (curIndex.ToString() + "." + string.Format(ChineseConfig.VipDesc[12], 
				curVIPInfo.relive_free_times.ToString())) + "\n";
			curIndex ++;
		}
		// Unlike the earlier lines, this last one ends without a newline.
		if (curVIPInfo.registration_award_added > 0) {
			CurrentVIPInfo.text += (curIndex.ToString() + "." + string.Format(ChineseConfig.VipDesc[13], 
				curVIPInfo.registration_award_added.ToString()));
			curIndex ++;
		}
		
		// Deferred so the collider is sized from the label after its new text is in place.
		Invoke("_setCurrentVIPInfoCollider", 0.1f);
	}
	
	/// <summary>
	/// The collider spans the label's full height down from its top edge, with its centre at half
	/// of 830 across and minus half the height. For example, a label 200 high gives a centre of
	/// (415, -100) and a size of (830, 200).
	/// </summary>
	void _setCurrentVIPInfoCollider() {
		float currentInfoLength = CurrentVIPInfo.localSize.y;
		
		BoxCollider currentCollider = CurrentVIPInfo.GetComponent<BoxCollider>();
		currentCollider.center = new Vector3(415.0f, -currentInfoLength / 2.0f, 0.0f);
		currentCollider.size = new Vector3(830.0f, currentInfoLength, 0.0f);
	}
	
	/// <summary>
	/// Updates the counter, the arrow states, the panel position and the perk text, in that order.
	/// With a single page, both arrows are disabled.
	/// </summary>
	void _updateCurrentPageInfo() {
		CurrentPageValue.text = currentPageNum.ToString() + "/" + totalPageNum.ToString();
		
		if (currentPageNum == 1) {
			_updatCurrentPageButtonStation(0, false);
		} else {
			_updatCurrentPageButtonStation(0, true);
		}
		
		if (currentPageNum == totalPageNum) {
			_updatCurrentPageButtonStation(1, false);
		} else {
			_updatCurrentPageButtonStation(1, true);
		}
		
		// The reset comes before the text is rebuilt, so each page opens from the same panel
		// position and clip range.
		_resetCurrentVIPPanel();
		
		_showCurrentVIPInfo(currentPageNum);
	}
	
	void _updatCurrentPageButtonStation(int index, bool active) {
		if (active == false) {
			// Index 0 is the left arrow and index 1 the right. Disabling swaps the Background
			// sprite and turns off the collider.
			PageButton[index].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
			PageButton[index].GetComponent<BoxCollider>().enabled = false;
		} else {
			PageButton[index].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
			PageButton[index].GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	void _activeEventAction() {
		eventActon = true;
	}
	
	void _resetCurrentVIPPanel() {
		CurrentVIPInfoPanel.transform.localPosition = new Vector3(0.0f, -104.0f, 0.0f);
		CurrentVIPInfoPanel.clipRange = new Vector4(0.0f, 0.0f, 1050.0f, 320.0f);
	}
}

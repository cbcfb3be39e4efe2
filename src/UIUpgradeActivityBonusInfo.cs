/*
 * Drives one reward row of an activity. SetCurrentBonusInfo fills in the condition text and spawns
 * a clickable gift icon. It also greys the claim button when the reward is already taken or not
 * yet reachable, while SetCurrentCodeActiveInfo only stores the reward for a code-entry panel.
 * ReceiveCurrentAward, throttled by the eventAction flag, starts the
 * UpgradeActivityBonusConnection coroutine, which posts the user id, activity id, condition and
 * any entered code to the server. On success it lowers the global gift count, loads the returned
 * data, greys the button and refreshes the player panel. Failures show a popup or the network
 * error pop, whose button reruns the request through ErrorBtn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UIUpgradeActivityBonusInfo : MonoBehaviour {
	private static Dictionary<string , int > ku ;
	
	public UILabel BonusCondition;
	
	public AwardDetail CurrentBonus;
	
	public UISprite awardButtonBG;
	
	public UILabel awardButtonLabel;
	
	public UIInput ActiveCode;
	
	public bool ActiveCodeEvent;
	
	public GameObject bouseHand;
	
	private string activityID = string.Empty;
	
	private GameObject bonusInfo;
	
	private bool eventAction = true;
	
	// Use this for initialization
	void Start () {
	
	}

	
	/// <summary>
	/// Press-and-hold preview. Pressing the gift icon spawns a BonusInfo popup under the controller
	/// listing CurrentBonus's items, and releasing destroys it. Only the popup from the latest
	/// press is tracked in bonusInfo.
	/// </summary>
	private void ShowBonusInfoEventAction( GameObject gmp , bool press )
	{
		if (press)
		{
			bonusInfo = Instantiate(Resources.Load("Prefabs/nornetro/ActivityCenter/BonusInfo")) as GameObject;
			bonusInfo.transform.parent = UIUpgradeActivityController.ActivityControllerInstance.transform ;
			bonusInfo.transform.localScale = Vector3.one;
			bonusInfo.transform.localPosition = Vector3.zero;
			bonusInfo.GetComponent<UIUpgradeShowBonusInfo>().SetCurrentBonusDetailInfo(CurrentBonus);
		}else if (bonusInfo.gameObject != null)
		{
			Destroy(bonusInfo.gameObject);
		}
	}
	
	
	
	
	/// <summary>
	/// Invoked 0.5 s after a claim click to reopen ReceiveCurrentAward, so taps within that window
	/// are ignored.
	/// </summary>
	private void _acitveEventAction() 
	{
		eventAction = true;
	}


	/// <summary>
	/// Runs after a successful code redemption: it replaces the input text with a fixed config
	/// string and disables the input's collider so no further code can be entered.
	/// </summary>
	private void _disactiveCodeActionEvent()
	{
		ActiveCode.value = ChineseConfig.MailVar[5];
		ActiveCode.GetComponent<BoxCollider>().enabled = false;
	}

	
	
	public void ReceiveCurrentAward() 
	{
		if (eventAction)
		{
			eventAction = false;
			Invoke("_acitveEventAction" , 0.5f);
			// Code panels always post, with no fetch or bag-space check. Regular rewards post only
			// when fetch is "1" and the bag has at least one free slot.
			if (ActiveCodeEvent)
			{
				StartCoroutine("UpgradeActivityBonusConnection");
			}else{
				if (CurrentBonus.fetch == "1")
				{
					if (PlayerFunctionClass.GetBagSpaceCount() <= 0)
					{
						_showSystemPop(ChineseConfig.SaoDangVar[13]);
						return;
					}else{
						StartCoroutine("UpgradeActivityBonusConnection");
					}
				}
				
				// With no per-user H15 key, the first click sets it, tells the activity panel the
				// guide step is done and hides the hand. This happens whatever fetch is, unless
				// the bag-full popup returned early.
				if (!PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H15"))
				{
					PlayerPrefs.SetInt(PlayerClass.Global_UserId + "H15" ,  1);
					
					GameObject.Find("UpgradeActivityPanel(Clone)").SendMessage("NewGuideFinish");
					
					ShowHand(false);
				}
			}
		}
	}
	
	
	
	
	
	
	
	
	public void SetCurrentBonusInfo(AwardDetail bonus , string aciID )
	{
		activityID = aciID;
		CurrentBonus = bonus;
		BonusCondition.text = CurrentBonus.condition ;
		GameObject data = Instantiate(Resources.Load("Prefabs/EquipmentIcon/libao")) as GameObject;
		data.GetComponent<UISprite>().spriteName = "libao" + CurrentBonus.icon;
		data.GetComponent<UISprite>().MakePixelPerfect();
		data.GetComponent<UISprite>().depth = 6;
		data.transform.parent = transform;
		data.transform.localScale = Vector3.one;
		data.transform.localPosition = new Vector3(0 , 10 , 0);
		// The 128x128 collider lets presses reach the UIEventListener added next.
		data.AddComponent<BoxCollider>().size = new Vector3(128 , 128 , 0);
		
		UIEventListener e = data.AddComponent<UIEventListener>();
		e.onPress = ShowBonusInfoEventAction ; 
		
		// isGet "1" shows the claimed label. Otherwise, fetch "0" greys the button with the other
		// label, because _disActiveReceivedButton maps any type but "1" to MailVar[2]. With isGet
		// "0" and fetch "1" the button stays active.
		if (CurrentBonus.isGet == "1" )
		{
			_disActiveReceivedButton(CurrentBonus.isGet);
		}else if (CurrentBonus.fetch == "0")
		{
			_disActiveReceivedButton(CurrentBonus.fetch);
		} 
	}
	
	
	
	/// <summary>
	/// Code panels skip the icon and button setup; only the activity id and reward are kept for the
	/// later post.
	/// </summary>
	public void SetCurrentCodeActiveInfo (AwardDetail bonus , string aciID )
	{
		activityID = aciID;
		CurrentBonus = bonus;
	}
	
	
	/// <summary>
	/// Disables the collider on the background sprite's parent and swaps in the grey sprite and
	/// colours. Type "1" picks one label text and any other value picks the second.
	/// </summary>
	private void _disActiveReceivedButton(string type) 
	{
		awardButtonBG.transform.parent.GetComponent<BoxCollider>().enabled = false;
		awardButtonBG.spriteName = "renwu007";
		if (type == "1")
		{
			awardButtonLabel.text = ChineseConfig.MailVar[1];
		}else{
			awardButtonLabel.text = ChineseConfig.MailVar[2];
		}
		awardButtonLabel.color = new Color(200 / 255f , 200 / 255f , 200 / 255f);
		awardButtonLabel.effectColor = new Color(70/255f , 70/255f , 70/255f);
	}
	
	
	
	
	
	
	IEnumerator UpgradeActivityBonusConnection()
	{
		string postString = string.Empty;
		
		// The c parameter carries the typed code only for code panels; regular rewards send it
		// empty.
		if (ActiveCodeEvent)
		{
			postString = "userid=" + PlayerClass.Global_UserId + "&aid=" + activityID + "&condition=" + CurrentBonus.conditionTrue + "&c=" + ActiveCode.value;
		}else{
			postString = "userid=" + PlayerClass.Global_UserId + "&aid=" + activityID + "&condition=" + CurrentBonus.conditionTrue + "&c=";
		}
		
		WWW http = Http.FilterPostData("http://game-server.example/activity/award" , postString);
		yield return http;
		SysFunctionClass.NORNETRO("activityBonusReceive : " + http.text);
		
		// On a transport error it records this coroutine's name so ErrorBtn can restart it, then
		// stops without parsing.
		if (http.error != null)
		{
 			UIClass.CurrentNetworkConnection = "UpgradeActivityBonusConnection";
			UIEventListener.Get(Http.ErrorPop(UIUpgradeActivityController.ActivityControllerInstance.transform)).onClick = ErrorBtn;
 			yield break;
		}
		
		JSONObject getBackJson = JSONObject.Parse(http.text);
		// An error value of 0 means success. Any other value shows the server's msg text in a
		// system popup and leaves the button active.
		if (getBackJson["error"].Number == 0)
		{
			// This is the count of claimable gifts built by LoadActivityDetailList. Once it drops
			// to zero or below, the main-screen activity tip effect is removed, if that screen
			// exists.
			PlayerClass.Global_UserActivityGiftCount --;
			if (PlayerClass.Global_UserActivityGiftCount <= 0 && UIMainButtons.instance != null )
			{
				UIMainButtons.instance.removeActivityTipsEffect();
			}
			
			LoadData.LoadBasic(getBackJson["basic"].Array);
			if (getBackJson.ContainsKey("list"))
			{
				LoadData.AddActivityBag(getBackJson["list"].Array);	
			}
			_disActiveReceivedButton("1");
			
			GameObject temp = GameObject.Find ("UIPanelUser");
			temp.SendMessage ("RefreshPlayerMsg");
			
			if (ActiveCodeEvent)
			{
				_disactiveCodeActionEvent();
			}else{
				UIUpgradeActivityController.ActivityControllerInstance._showAwardItemEffection(CurrentBonus.icon);
			}
		}else{
			_showSystemPop(getBackJson["msg"].Str);
		}
	}

	private void _showSystemPop(string content)
	{
		GameObject newSystemPop = Instantiate(Resources.Load("Prefabs/nornetro/common/SystemPopUp")) as GameObject;
		newSystemPop.transform.parent = UIUpgradeActivityController.ActivityControllerInstance.transform;
		newSystemPop.transform.localPosition = new Vector3(0f , 0f , -1500f);
		newSystemPop.transform.localScale = new Vector3(1f , 1f , 1f);
		newSystemPop.transform.GetComponent<UISystemPopUp>().Content.text = content;
		newSystemPop.transform.GetComponent<UISystemPopUp>().ResetSingleType();
	}
	

	/// <summary>
	/// Retries the bonus request when it was the last recorded failed connection; any other
	/// recorded name sets the next scene to the main map instead.
	/// </summary>
	private void ErrorBtn(GameObject go)
    {
        Http.CloseErrorPop();

        switch (UIClass.CurrentNetworkConnection)
        {
            case "UpgradeActivityBonusConnection":StartCoroutine("UpgradeActivityBonusConnection");break;
            default : UIClass.NextSceneName = "Mainmap2D-iphone";break;
        }
    }




	/// <summary>
	/// Called through SendMessage by the controller with true, and directly with false after the
	/// first claim.
	/// </summary>
	private void ShowHand(bool b=false)
	{
		
		bouseHand.SetActive(b);
	}
	

}

/*
 * Drives a share dialog. It picks a share type and values, builds the share text from
 * ChineseConfig.ShareTitle and passes it to Share.ShareToWX. When UpdateShareSuccess is called, it
 * reports the share to the game server and reloads the player's basic data. The shareType set in
 * Start or by SetCurrentShareInfo chooses the title template and how many values it receives.
 * ShareInstant points at the live dialog and is cleared when the exit button closes it.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

public class UIShareController : MonoBehaviour {
	
	public UISprite TitleIcon;
	public GameObject AwardObj;
	public UIEventListener ExitEvent;
	public UIEventListener ShareEvent;
	public bool BossShare;
	public bool AchiveShare;
	public UISprite AchiveIcon;
	public UILabel AchiveLabel;
	
    public static UIShareController ShareInstant;
	public GameObject SharePanel;
	
	bool actionEvent=true;
	int shareType=2;
	string shareValue1=string.Empty;
	string shareValue2=string.Empty;
	
	// Use this for initialization
	void Start () {
		SharePanel.gameObject.SetActive(false);
		ShareInstant=this;
		// Without an exit button, the default shareType 2 and the empty values stay until
		// SetCurrentShareInfo sets them.
		if(ExitEvent!=null){
			if(BossShare){
				shareValue1=PlayerClass.Global_InviteInfo.invite_id;
				shareType=2;
			}else if(AchiveShare){
				shareType=4;
			}
			else{
				UIClass.CurrentShareID=PlayerClass.Global_UserVipLevel.ToString();
				shareValue1=PlayerClass.Global_InviteInfo.invite_id;
				shareType=7;
			}
			ExitEvent.onClick=new UIEventListener.VoidDelegate(ExitEventAction);
		}
		ShareEvent.onClick=new UIEventListener.VoidDelegate(ShareEventAction);
	}
	
	void ExitEventAction(GameObject pt){
		ShareInstant=null;
		Destroy(gameObject);
	}
	public void UpdateShareSuccess(){
		StartCoroutine("UpdateShareService");
	}
	
	public void SetCurrentShareInfo(int shareTypeIndex, bool awardActive, string value1, string value2){
		TitleIcon.gameObject.SetActive(true);
		string temp=string.Empty;
		// The index is remapped rather than copied: 1 gives type 3, 2 gives 5, 3 gives 2, 4 gives
		// 4 and 5 gives 1. Types 2 and 5 hide the title icon, and any other index keeps the
		// previous shareType with an empty sprite name.
		switch(shareTypeIndex){
		case 1:
			temp="fenxiang009";
			shareType=3;
			break;
		case 2:
			TitleIcon.gameObject.SetActive(false);
			shareType=5;
			break;
		case 3:
			temp="fenxiang010";
			shareType=2;
			break;
		case 4:
			temp="fenxiang008";
			shareType=4;
			break;
		case 5:
			TitleIcon.gameObject.SetActive(false);
			shareType=1;
			break;
		default:
			break;
		}
		TitleIcon.spriteName=temp;
		// The award object is only ever hidden here, never shown again.
		if(awardActive==false)AwardObj.gameObject.SetActive(false);
		shareValue1=value1;
		shareValue2=value2;
	}
	
	void ShareEventAction(GameObject pt){
		if(actionEvent){
			actionEvent=false;
			// Further taps are ignored for half a second, until _activeEventAction restores the
			// flag.
			Invoke("_activeEventAction",0.5f);
			string temp=string.Empty;
			// Types 1, 3 and 5 take two format values and the others take one. The template index
			// is shareType minus 1, so type 7 from Start reads the seventh entry.
			if(shareType==1||shareType==3||shareType==5){
				temp=string.Format(ChineseConfig.ShareTitle[shareType-1],shareValue1,shareValue2);
				Share.ShareToWX(shareType,temp);
			}else{
				temp=string.Format(ChineseConfig.ShareTitle[shareType-1],shareValue1);
				Share.ShareToWX(shareType,temp);
			}
		}
	}
	void _activeEventAction(){
		actionEvent=true;
	}
	
	IEnumerator UpdateShareService(){
		string postString="userid="+PlayerClass.Global_UserId+"&id="+
			UIClass.CurrentShareID;
		WWW http=Http.FilterPostData("http://game-server.example/user/share",postString);
		yield return http;
		
		SysFunctionClass.NORNETRO("share>>>>>>>> : "+http.text);
		// On a network failure, this tag tells ErrorBtn which request to retry from the error
		// popup.
		if(http.error!=null){
            UIClass.CurrentNetworkConnection="UpdateShareService";
            UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick=ErrorBtn;
            yield break;
        }
        JSONObject getBackJson=JSONObject.Parse(http.text);
        // An error code of 0 means success, and the dialog is destroyed only then; a server
        // message leaves it open.
        if(getBackJson["error"].Number==0){
			LoadData.LoadBasic(getBackJson["basic"].Array);
			GameObject temp=GameObject.Find("UIPanelUser");
			if(temp!=null)temp.SendMessage("RefreshPlayerMsg");
			Destroy(gameObject);
		}
		else{
			Http.ShowMsgPop(getBackJson["msg"].Str,transform.parent.transform);
			yield break;
		}
	}
	
	void ErrorBtn(GameObject go){
		Http.CloseErrorPop();
        switch(UIClass.CurrentNetworkConnection){
			case "UpdateShareService":
			// This is started by name, the same way as in UpdateShareSuccess, so the same
			// coroutine runs again.
			StartCoroutine("UpdateShareService");
			break;
			default:
				break;
		}
	}
}

/*
 * Runs the settings panel. Start scales the panel on some screen widths, sets the audio, music and
 * push toggle sprites from UIClass flags and the saved push preference, and sends every listener's
 * click to EventHandleAction. EventHandleAction picks an action by the clicked object's name.
 * Buttons are reached by fixed list indexes: 0 audio, 1 and 2 account buttons, 5 music, 8 push.
 * Update polls UIClass.BindUserMiddleDone, clears it and refreshes the account display once. The
 * logout case clears static player and feedback state and then loads the Transition scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISettingController : MonoBehaviour
{
	
	/// <summary>
	/// Order matters: indexes 0, 1, 2, 5 and 8 are used directly, so the list needs at least nine
	/// entries.
	/// </summary>
	public List<UIEventListener> EventHandle;

	public UILabel Content;

	public UILabel PushLabel;

	/// <summary>
	/// Static, so it outlives any one panel; every Start reloads it from PlayerPrefs, and a missing
	/// key gives 0 (off).
	/// </summary>
	private static int isPushActive = 0;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		
		// Every width other than 1024 or 2048, for example 1136, gets a 1.2 scale.
		if(Screen.width!=1024 && Screen.width!=2048)
		{
			transform.localScale=new Vector3(1.2f,1.2f,1f);
		}

		_initialAudioMusicStation ();

		MusicCtrl.PlayEffect("pop");
		for (int i = 0; i < EventHandle.Count; i++)
		{
			EventHandle[i].onClick = EventHandleAction;
		}

		// When the saved bind flag is 1, the bind button is hidden and the nickname is shown. The
		// next three lines run in both cases.
		if( PlayerPrefs.HasKey("bind_Station") && PlayerPrefs.GetInt("bind_Station") == 1 )
		{
			EventHandle[1].gameObject.SetActive(false);
			EventHandle[2].transform.localPosition = new Vector3(70, 55, 0);
			Content.text = ChineseConfig.AccountInfo[0] + PlayerClass.Global_Nickname;
		}
		EventHandle[1].transform.FindChild("Label").GetComponent<UILabel>().text = ChineseConfig.BindVar[4];
		EventHandle[1].transform.localPosition = new Vector3(70, 55, 0);
		EventHandle[2].gameObject.SetActive(false);
		
		//推送暂时不开放
		EventHandle[8].gameObject.SetActive(false);
		PushLabel.gameObject.SetActive(false);
	}

	void Update(){
		// The flag is cleared here so the refresh runs once for each time it is set. An object
		// named UIPanelUser must exist to receive RefreshPlayerMsg.
		if (UIClass.BindUserMiddleDone) {
			UIClass.BindUserMiddleDone = false;
			EventHandle[1].gameObject.SetActive(false);
			EventHandle[2].transform.localPosition = new Vector3(70, 55, 0);
			Content.text = ChineseConfig.AccountInfo[0] + PlayerClass.Global_Nickname;
			GameObject tmpUserPanel = GameObject.Find("UIPanelUser");
			tmpUserPanel.SendMessage("RefreshPlayerMsg");
		}
	}

	private void EventHandleAction(GameObject pt)
	{
		// Dispatch depends on the GameObject names matching these strings exactly. Unmatched names
		// and ProducerButton do nothing.
		switch (pt.gameObject.name)
		{
		case "AudioButton":
			this._audioAction();
			break;
		case "BindButton":
			this._bindUserInfo();
			break;
		case "CancleButton":
			// Player and feedback state is cleared and the scene names in UIClass are set before
			// the Transition scene loads asynchronously.
			_resetFeedBackData();
			UIClass.willShowMission = new int[]{-1,-1};
			UIClass.NextSceneName = "InitData" + UIClass.DevicesType;
			UIClass.BackToMeNum = "Mainmap2D" + UIClass.DevicesType;
			PlayerClass.Global_TeamProperty.Clear();
			Application.LoadLevelAsync("Transition");
			break;
		case "CloseButton":
			MusicCtrl.PlayEffect("close");
			Destroy(gameObject);
			break;
		case "HelpButton":
			SysFunctionClass.NORNETRO("HelpButton???????");
			GameObject helppanle = Instantiate(Resources.Load("Prefabs/nornetro/SystemCenter/GameHelpPanel")) as GameObject;
			helppanle.transform.parent = this.transform.parent;
			helppanle.transform.localScale = Vector3.one;
			helppanle.transform.localPosition = Vector3.zero ;
			break;
		case "MusicButton":
			this._musicAction();
			break;
		case "ProducerButton":
			break;
		case "PushButton":
			_pushAction();
			break;
		case "ShareButton":
			this._shareToFriends();
			break;
		default:
			break;
		}
	}

	private void _resetFeedBackData()
	{
		FeedbackClass.Global_BuffIDList.Clear ();
		FeedbackClass.AppliedBuffID.Clear ();
		FeedbackClass.Global_GameMode = FeedbackClass.ADVENTURES;

		PlayerClass.Global_Team.Clear ();
		PlayerClass.Global_RoleDetailList.Clear ();
		PlayerClass.Global_TeamProperty.Clear ();
		PlayerClass.Global_EquipmentList.Clear ();
		PlayerClass.Global_RoleList.Clear ();

		PlayerClass.Global_CaptainInTeam = false;
		PlayerClass.Global_FriendInTeam = false;
		PlayerClass.Global_SkillAtk = 0;
		PlayerClass.Global_SkillId = 0;
		PlayerClass.Global_SkillLevel = 0;
	}

	private void _bindUserInfo()
	{
		// This flag is set before the bind panel opens; Update watches for BindUserMiddleDone.
		UIClass.BindUserMiddle = true;
		GameObject bindpanle = Instantiate(Resources.Load("Prefabs/nornetro/DengLuCenter/AndroidBindPanel")) as GameObject;
		bindpanle.transform.parent = this.transform.parent.transform;
		bindpanle.transform.localScale = Vector3.one;
		bindpanle.transform.localPosition = new Vector3(0f, 0f, 0f);	
		bindpanle.name = "BindPanel";
	}

	private void _audioAction()
	{
		// The preference is written first and AudionActive is then read back from it, so both
		// agree. When on (1), the sprite becomes xitong003 and both values become 0.
		if(UIClass.AudionActive == 1)
		{
			EventHandle[0].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "xitong003";
			PlayerPrefs.SetInt("Audio", 0);
		}
		else
		{
			EventHandle[0].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "xitong002";
			PlayerPrefs.SetInt("Audio", 1);
		}
		UIClass.AudionActive = PlayerPrefs.GetInt("Audio");
	}
	
	private void _musicAction()
	{
		// Music updates the flag directly, then stops playback or plays BGM_0, then saves the
		// flag.
		if(UIClass.MusicActive == 1)
		{
			EventHandle[5].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "xitong005";
			UIClass.MusicActive = 0;
			MusicManage.Instance.Stop();
		}
		else
		{
			EventHandle[5].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "xitong004";
			UIClass.MusicActive = 1;
			MusicManage.Instance.Play("BGM_0");
		}
		PlayerPrefs.SetInt("Music", UIClass.MusicActive);
	}

	private void _initialAudioMusicStation()
	{
		isPushActive = PlayerPrefs.GetInt ("PushNotifications");

		if (UIClass.AudionActive == 1) {
			EventHandle[0].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "xitong002";
		} 
		else {
			EventHandle[0].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "xitong003";
		}
		if (UIClass.MusicActive == 1) {
			EventHandle[5].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "xitong004";
		} 
		else {
			EventHandle[5].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "xitong005";
		}

		//initial push action
		if (isPushActive == 1) 
		{
			// Index 8 is hidden in Start, yet its sprite is still kept in step with isPushActive.
			EventHandle[8].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "xitong009";
		} 
		else 
		{
			EventHandle[8].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "xitong010";
		}
	}

	private void _pushAction()
	{
		// Flips between 1 and 0, saves the value, then logs both the field and the stored
		// preference.
		if (isPushActive == 1) {
			isPushActive = 0;
			EventHandle[8].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "xitong010";
		} else {
			isPushActive = 1;
			EventHandle[8].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "xitong009";
		}

		PlayerPrefs.SetInt ("PushNotifications", isPushActive);

		SysFunctionClass.NORNETRO ("isPushActive : " + isPushActive);
		SysFunctionClass.NORNETRO ("isPushActive >>>>>>>>>>>: " + PlayerPrefs.GetInt ("PushNotifications"));
	}

	private void _shareToFriends()
	{
		GameObject _tempPop = Resources.Load ("Prefabs/Garrorio/ShareToFriendsPop") as GameObject;
		GameObject _mid_temp = Instantiate (_tempPop) as GameObject;
		_mid_temp.transform.parent = this.transform.parent;
		_mid_temp.transform.localScale = Vector3.one;

		_mid_temp.transform.localPosition = new Vector3(0f,35f,0f);

		Transform settingController = null;
		// Enumerating a Transform visits its direct children. The last child named
		// SettingController is kept, and its children are deactivated while the share popup shows.
		foreach (Transform temp in transform.GetComponentInChildren<Transform>()) {
			if( temp.name == "SettingController" ) { 
				settingController = temp;
			}
		}
		NGUITools.SetActiveChildren(settingController.gameObject, false);

	}

}

/*
 * Runs one entry in a friend list. A click shows or hides the entry's action panel and selection
 * frame, and first hides the panel and frame of the entry that was shown before, using references
 * kept on the parent controller. Add and delete send a POST in a coroutine. When the server
 * reports success, they update the shared recommendation list or the friend data, then ask the
 * controller to reset the panel at this entry's Order. A shared flag ignores repeat actions for
 * half a second, and a network error saves the failed request's name so the error popup's button
 * can retry it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UIFriendDetail : MonoBehaviour {
	/// <summary>
	/// Cleared by each accepted click, add or delete, and set again by _activeEventAction 0.5 s
	/// later. Until then, further clicks, adds and deletes do nothing.
	/// </summary>
	private bool							eventAction = true;
	private UIHaoyoupanelController			FriendPanelController;
	public string  UserID;
	public int RoldID;
	public int RoleLevel;
	public int HPValue;
	public int ExpValue;
	public string Careen;
	public string PropertiesValue;
	public string PropertiesIcon;
	public int AtkValue;
	public string SkillIcon;
	public int WeaponID;
	public int WeaponLevel;
	public int RingID;
	public int RingLevel;
	public int ClothID;
	public int ClothLevel;
	public string UserName;
	public UILabel lblLV;
	public UILabel lblName;
	public UILabel lblHP;
	public UILabel lblATK;
	
	public UISprite Iconname;
	public UILabel EffectsValue;
	public GameObject	ActionPanel;
	public GameObject	SelectedFrame;
	public int Order;
	
	private static Dictionary<string, int> lh;
	
	void Start(){
		GetComponent<UIEventListener>().onClick = EventHandleAction;
		// The controller is found exactly three parents up. An entry placed at any other depth
		// leaves this null, and the later calls on it would throw.
		FriendPanelController =transform.parent.parent.parent.GetComponent<UIHaoyoupanelController>();
		
	}
	
	private void 		EventHandleAction(GameObject pt){
		 
		 
		if (eventAction)
		{
			eventAction = false;
			 
			Invoke("_activeEventAction",.5f);
			
 
			// A second click on an entry whose action panel is open just hides that panel. The
			// selection frame and the controller's stored references are left unchanged.
			if(ActionPanel.gameObject.activeSelf)
			{
				ActionPanel.gameObject.SetActive(false);
			}
			else
			{
					
				
				// If an earlier selection exists, its action panel and frame are hidden before
				// this entry's are shown. Otherwise the flag is set so the next click takes this
				// path.
				if(FriendPanelController.SelectedFriend)
				{			
					if(FriendPanelController.LastActionPanel != null)
					{
						FriendPanelController.LastActionPanel.gameObject.SetActive(false);
						FriendPanelController.LastSelectedFrame.gameObject.SetActive(false);
					}
				}
				else
				{
					FriendPanelController.SelectedFriend = true;
				}
				// Only an entry at local x exactly 302.5 has its action panel moved to (-151, -5,
				// 0). Any other entry keeps the panel's current position.
				if(transform.localPosition.x == 302.5f)
				{
					ActionPanel.transform.localPosition = new Vector3(-151,-5,0);	
				}
				
				
				ActionPanel.gameObject.SetActive(true);
				SelectedFrame.gameObject.SetActive(true);
				_showFrameEffects(SelectedFrame);
				FriendPanelController.LastActionPanel =  ActionPanel;
				FriendPanelController.LastSelectedFrame =  SelectedFrame;
				FriendPanelController.CurrentFrined = this;
			}
		}
	}
	
	private void _showFrameEffects(GameObject pg)
	{
		// Any running rotation tween is removed first. This way each selection restarts the flip
		// from 90 degrees on Y down to zero over 0.3 s.
		if(pg.GetComponent<TweenRotation>())
		{
			Destroy(pg.GetComponent<TweenRotation>());
		}
		
		TweenRotation Tween = pg.AddComponent<TweenRotation>();
		Tween.from = new Vector3(0,90,0);
		Tween.to = Vector3.zero;
		Tween.duration = .3f;
	}
	
	private void 		CheckFriendDetail(){
 		FriendPanelController.ShowDetailPanel();
 	}
	
	private void 		AddFriend(){
		if (eventAction)
		{
			eventAction = false;
			Invoke("_activeEventAction",.5f);			
			_sendRequestMsg();
		}
	}
	
	
	void _activeEventAction(){ 
	 eventAction = true;
	}
	
	private void		DeleteFriend(){
		if (eventAction)
		{
			eventAction = false;
			Invoke("_activeEventAction",.5f);
			Http.ShowDoublePop( ChineseConfig.Haoyou[0],FriendPanelController.transform.parent.parent.transform,37);
			 
		}
 	}
	
	private void		_sendRequestMsg(){
		StartCoroutine(AddFriendUpdateSever(UserName));
	}
	
	public void		DeleteCurrentFrined(){ 
		string userid = UserID;
		StartCoroutine(DeleteFriendUpdateSever(userid));
	}
	
	IEnumerator AddFriendUpdateSever(string nickname){
		string postString = "userid=" + PlayerClass.Global_UserId + "&nickname=" + nickname;
        WWW http = Http.FilterPostData("http://game.example/user/friends/act/add",postString);
        yield return http;
		
		// The request name is saved so that ErrorBtn can restart this same coroutine when the
		// popup's button is clicked.
		if (http.error != null) {
			UIClass.CurrentNetworkConnection = "AddFriendUpdateSever";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		
        JSONObject getBackJson = JSONObject.Parse(http.text);
		if (getBackJson["error"].Number == 0)
		{
			// Order is used as an index into Global_Recommend. Removing one item shifts every
			// later item down by one: removing index 2 from five items moves the old index 3 to
			// index 2.
			PlayerClass.Global_Recommend.RemoveAt(Order);
			FriendPanelController.ResetCurrentPanel(Order);
			SysFunctionClass.YULULU("add add add");
			Http.ShowMsgPop(ChineseConfig.FriendVar[0],FriendPanelController.transform.parent.parent.transform);
		}else{
			Http.ShowMsgPop(getBackJson["msg"].Str,FriendPanelController.transform.parent.parent.transform);
		} 
	} 
	
	private void ErrorBtn(GameObject go)
	{
		Http.CloseErrorPop();
		// The stored name picks which request to retry, using this entry's current UserName or
		// UserID. Any other name only closes the popup.
		switch (UIClass.CurrentNetworkConnection)
		{
		    case "AddFriendUpdateSever":
				StartCoroutine(AddFriendUpdateSever(UserName));
			    break;
		    case "DeleteFriendUpdateSever":
				StartCoroutine(DeleteFriendUpdateSever(UserID));
			    break;
		    default:
			    break;
		}
	}
	
	IEnumerator DeleteFriendUpdateSever(string userid){
		string postString = "userid=" + PlayerClass.Global_UserId + "&fid=" + userid;
        WWW http = Http.FilterPostData("http://game.example/user/friends/act/del",postString);
        yield return http;
		
		if (http.error != null) {
			UIClass.CurrentNetworkConnection = "DeleteFriendUpdateSever";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		
		
        JSONObject getBackJson = JSONObject.Parse(http.text);
		if (getBackJson["error"].Number == 0)
		{
			// This branch also resets the panel at Order, but it leaves Global_Recommend
			// untouched.
			LoadData.DeleteFriend(userid);
			FriendPanelController.ResetCurrentPanel(Order);
			Http.ShowMsgPop(ChineseConfig.FriendVar[1],FriendPanelController.transform.parent.parent.transform);
		}else{
			Http.ShowMsgPop(getBackJson["msg"].Str,FriendPanelController.transform.parent.parent.transform);
		} 
 	}
	
	
}

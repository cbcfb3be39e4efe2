/*
 * Builds and runs the upgrade-activity window. Start registers the static
 * ActivityControllerInstance, scales the layout for the screen size and starts
 * UpgradeActivityConnection to fetch the activity list. LoadActivityList parses that list into
 * ActivityDetail entries with AwardDetail rewards, counting claimable gifts.
 * _showCurrentActivityList then creates one UIUpgradeActivityDetail row per activity and sets up
 * paging in groups of four. Selecting a row makes it CurrentShowActivity, and
 * SetCurrentActivityDetail fills the info grid with panels registered in the row's OwnObj so they
 * can be hidden later. During the first-visit guide most colliders stay disabled until
 * NewGuideFinish re-enables the close button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UIUpgradeActivityController : MonoBehaviour {

	private static Dictionary<string , int > kv ;
	
	public GameObject UIGrid;
	
	public GameObject UpgradeInfoUIGrid;
	
	public GameObject[] PageButton;
	
	public GameObject UISetsPanel;
	
	public UIPanel UpgradeActivityPanel;
	
	public UIPanel UpgradeActivityInfoPanel;
	
	public UIUpgradeActivityDetail CurrentShowActivity;

	public UILabel Title;
	
	/// <summary>
	/// Static handle other scripts use to parent popups and effects. It is set in Start and cleared
	/// in CloseButtonClick.
	/// </summary>
	public static UIUpgradeActivityController ActivityControllerInstance;
	
	public GameObject Loading;
	
	public GameObject ShineeFrame;
	
	public bool ShowActivityInfo;
	
	
	
	public UILabel CurrentPageNum;
	
	private ActivityDetail currentActivityShowDetail;
	/// <summary>
	/// Paging is 1-based, and currentTotalNum is never below 1 after _showCurrentActivityList.
	/// </summary>
	private int currentPageNum = 1;
	private int currentTotalNum = 1;
	/// <summary>
	/// Vertical distance the list grid moves per page: 360, or 415 in the enlarged layout.
	/// </summary>
	private float pageGap = 360f;
	private bool large;
	
	private List<ActivityDetail> upgradeActivityList = new List<ActivityDetail>();
	
	/// <summary>
	/// Height of the description text minus 50. Reward and code panels are placed below it by this
	/// amount.
	/// </summary>
	private float upgradInfo2PositionY = -50;
	
	private bool openNewGuide;
	
	public GameObject closeHand;

	void Start () {
		// The guide is open for this user until the per-user H15 key exists.
		if (!PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H15"))
		{
			openNewGuide = true;
		}
		
		MusicCtrl.PlayEffect("DownOp");
		ActivityControllerInstance = this;
		// Screen widths other than 1024 and 2048 get a 1.15x layout with larger clip areas and a
		// 415 page step instead of 360.
		if (Screen.width != 1024 && Screen.width != 2048)
		{
			UIGrid.transform.localScale = new Vector3(1.15f , 1.15f , 1f);
			UpgradeInfoUIGrid.transform.localScale =  new Vector3(1.15f , 1.15f , 1f);
			UISetsPanel.transform.localScale = new Vector3(1.15f , 1.15f , 1f);
			UISetsPanel.transform.localPosition = new Vector3(0 , - 25 , 0);
			UpgradeActivityInfoPanel.transform.localPosition = new Vector3(205 , -80 , 0);
			UpgradeActivityInfoPanel.clipRange = new Vector4(0 , 0f , 590f , 420);
			large=true;
			UpgradeActivityPanel.transform.localPosition = new Vector3( -320 , -21 , 0 );
			UpgradeActivityPanel.clipRange = new Vector4(0 , 0f , 370f , 420);
			pageGap = 415f;
		}
		StartCoroutine("UpgradeActivityConnection");

		if (openNewGuide)
		{
			// Guide mode disables every child collider except those on objects named Button or
			// changebg. Rows created later by the list request are locked again in
			// _generateAnnounceMentDetail.
			foreach(BoxCollider i in this.GetComponentsInChildren<BoxCollider>())
			{
				if (i.gameObject.name != "Button"  && i.gameObject.name != "changebg")
				{
					i.enabled = false ; 
				}
			}
		}
	}


	/// <summary>
	/// Sent by a reward row after the first claim. It re-enables only colliders on objects named
	/// CloseButton and shows the close hand; every other collider disabled for the guide stays off.
	/// </summary>
	private void NewGuideFinish()
	{
		
		foreach(BoxCollider i in this.GetComponentsInChildren<BoxCollider>())
		{
			if (i.gameObject.name == "CloseButton"  && i.gameObject.name != "changebg")
			{
				i.enabled = true ; 
				
				closeHand.SetActive(true);
			}
		}
	}
	
	
	/// <summary>
	/// Repositions and reclips the info panel for the current layout; it is called each time a row
	/// is selected.
	/// </summary>
	public void SetInfoPanel()
	{
		if(!large){
			UpgradeActivityInfoPanel.transform.localPosition = new Vector3(180 , -60 , 0);
			UpgradeActivityInfoPanel.clipRange = new Vector4(0 , 0f , 530f , 360);
		}else{
			UpgradeActivityInfoPanel.transform.localPosition = new Vector3(205 , -80 , 0);
			UpgradeActivityInfoPanel.clipRange = new Vector4(0 , 0f , 590f , 420);
		}
	}

	
	

	public void _showAwardItemEffection(string id)
	{
		GameObject ShowAwardtool = Instantiate(Resources.Load("Prefabs/nornetro/MissionCenter/AwardItemEffects")) as GameObject ;
		ShowAwardtool.transform.parent = this.transform;
		ShowAwardtool.transform.localScale = Vector3.one;
		ShowAwardtool.transform.localPosition = Vector3.zero;
		ShowAwardtool.GetComponent<UIAwardItemEffects>().SetAwardLibaoItem(id);
	}

	
	public void DiaActiveCurrentShowActivity()
	{
		for(int i =0 ; i < CurrentShowActivity.OwnObj.Count ; i++)
		{
			CurrentShowActivity.OwnObj[i].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Builds a row's info grid once. Activity id "10" gets a single code panel for its first
	/// reward, so its bonusList must not be empty; any other id gets one reward row per bonus.
	/// </summary>
	public void SetCurrentActivityDetail()
	{
		currentActivityShowDetail = CurrentShowActivity.CurrentActivityDetail;
		Title.text = currentActivityShowDetail.title;
		// This must run first, because it sets upgradInfo2PositionY, which the reward and code
		// panels use for their y position.
		_generateCurrentActivityMainCOntentinfo();
		if (currentActivityShowDetail.activityID == "10")
		{
			_generateActiveCodePanel(currentActivityShowDetail.bonusList[0],currentActivityShowDetail.activityID);
		}else{
			for (int i = 0 ; i < currentActivityShowDetail.bonusList.Count ; i++)
			{
				_generateCurrentActivityBonusinfo(i , currentActivityShowDetail.bonusList[i] , currentActivityShowDetail.activityID );
			}
		}
	}
	
	public void SetCurrentActivityTitle()
	{
		currentActivityShowDetail = CurrentShowActivity.CurrentActivityDetail;
		Title.text = currentActivityShowDetail.title;
	}
	
	/// <summary>
	/// Moves the grid back one page. Example: going from page 2 of 3 to page 1 lowers y by pageGap,
	/// re-enables the right button, greys the left one and shows "1/3".
	/// </summary>
	public void LeftButtonClick()
	{
		if (currentPageNum > 1)
		{
			UIGrid.transform.localPosition -= new Vector3(0 , pageGap , 0); 
			currentPageNum --;
			_activeCurrentPageButton(1);
			if (currentPageNum == 1)
			{
				_disActiveCurrentPageButton(0);
			}
			CurrentPageNum.text = currentPageNum.ToString() + "/" + currentTotalNum.ToString(); 
		}else{
			_disActiveCurrentPageButton(0);
		}
	}
	
	/// <summary>
	/// Moves forward one page, re-enabling the left button and greying the right one on reaching
	/// the last page.
	/// </summary>
	public void RightButtonClick()
	{
		if (currentPageNum < currentTotalNum)
		{
			UIGrid.transform.localPosition += new Vector3(0 , pageGap , 0 ); 
			currentPageNum++;
			_activeCurrentPageButton(0);
			if (currentPageNum == currentTotalNum)
			{
				_disActiveCurrentPageButton(1);
			}
			CurrentPageNum.text = currentPageNum.ToString() + "/" + currentTotalNum.ToString(); 
		}
	}
	
	/// <summary>
	/// Clears the static instance and destroys the window. When the stage history holds exactly two
	/// entries and the per-user H16 key is absent, the main UI is told to resume its guide.
	/// </summary>
	private void CloseButtonClick()
	{
		MusicCtrl.PlayEffect("DownCL");
		ActivityControllerInstance = null;
		Destroy(this.gameObject);
		
		if (PlayerClass.Global_StageHistory.Count == 2 && !PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H16"))
		{
			UIMain.instance.transform.SendMessage("CheckNewPlayerState");
			UIMain.instance.transform.SendMessage("ShowNewGuide");
			UIMain.instance.transform.SendMessage("NewGuidePos");
		}
	}

	
	
	
	
	
	
	/// <summary>
	/// Index 0 is the left page button and 1 the right. It acts only when the state changes, so
	/// repeated calls change nothing.
	/// </summary>
	private void _disActiveCurrentPageButton(int index)
	{
		if(PageButton[index].GetComponent<BoxCollider>().enabled)
		{
			PageButton[index].GetComponent<BoxCollider>().enabled = false; 
			PageButton[index].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
		} 
	}
	
	private void _activeCurrentPageButton( int index) 
	{
		if(!PageButton[index].GetComponent<BoxCollider>().enabled)
		{
			PageButton[index].GetComponent<BoxCollider>().enabled = true; 
			PageButton[index].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
		} 
	}
	
	
	private void _generateAnnounceMentDetail(int index , ActivityDetail actiInfo)
	{
		GameObject tools = Instantiate(Resources.Load("Prefabs/nornetro/ActivityCenter/UpgradeActivity")) as GameObject ;
		
		tools.transform.parent = UIGrid.transform;
		
		tools.transform.localScale  = Vector3.one;
		
		// Rows sit 90 apart starting at y 135: index 0 at 135, index 3 at -135, index 4 at -225. A
		// 360 page step therefore moves exactly four rows.
		tools.transform.localPosition = new Vector3(0 , 135 - index * 90, 0);
		
		UIUpgradeActivityDetail Aminfo = tools.GetComponent<UIUpgradeActivityDetail>();
		Aminfo.ActivityController = this ;
		// SetCurrentActivityInfo selects the row at index 0, so the first activity's details show
		// on load.
		Aminfo.SetCurrentActivityInfo(actiInfo , index);
		
		if (openNewGuide)
		{
			foreach(BoxCollider i in this.GetComponentsInChildren<BoxCollider>())
			{
				if (i.gameObject.name != "Button"  && i.gameObject.name != "changebg")
				{
					i.enabled = false ; 
				}
			}
		}
	}
	
	private void _generateCurrentActivityMainCOntentinfo()
	{
		GameObject tools = Instantiate(Resources.Load("Prefabs/nornetro/ActivityCenter/UpgraderActivityInfo1")) as GameObject ;
		tools.transform.parent = UpgradeInfoUIGrid.transform;
		tools.transform.localScale  = Vector3.one;
		tools.transform.localPosition = new Vector3(-100 , 94, 0);
		
		tools.transform.FindChild("Title").GetComponent<UILabel>().text = currentActivityShowDetail.title;
		tools.transform.FindChild("content").GetComponent<UILabel>().text = currentActivityShowDetail.desp;

		// Example: a 200-high description gives 150, which puts the first reward row at y -150 and
		// the second at -310.
		upgradInfo2PositionY = tools.transform.FindChild("content").GetComponent<UILabel>().localSize.y - 50;
		
		CurrentShowActivity.OwnObj.Add(tools);
	}
	
	
	private void _generateCurrentActivityBonusinfo(int index , AwardDetail detail , string id)
	{
		GameObject tools = Instantiate(Resources.Load("Prefabs/nornetro/ActivityCenter/UpgraderActivityInfo2")) as GameObject ;
		
		tools.transform.parent = UpgradeInfoUIGrid.transform;
		
		tools.transform.localScale  = Vector3.one;
		
		tools.transform.localPosition = new Vector3(-100 , -upgradInfo2PositionY -index * 160, 0);
		
		tools.GetComponent<UIUpgradeActivityBonusInfo>().SetCurrentBonusInfo(detail , id);
		
		
		CurrentShowActivity.OwnObj.Add(tools);
		
		// The first reward row gets the pointing hand while the H15 guide is unfinished.
		if (index == 0 && !PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H15"))
		{
			tools.SendMessage("ShowHand" , true);
		}
	}
	
	
	
	private void _generateActiveCodePanel(AwardDetail detail , string id)
	{
		GameObject tools = Instantiate(Resources.Load("Prefabs/nornetro/ActivityCenter/UpgraderActivityInfo3")) as GameObject ;
		
		tools.transform.parent = UpgradeInfoUIGrid.transform;
		
		tools.transform.localScale  = Vector3.one;
		
		tools.transform.localPosition = new Vector3(0 , -upgradInfo2PositionY -80, 0);
		
		tools.GetComponent<UIUpgradeActivityBonusInfo>().SetCurrentCodeActiveInfo(detail , id);
		
		
		CurrentShowActivity.OwnObj.Add(tools);
	}

	
	private void _showCurrentActivityList()
	{
		for (int i =0 ; i < upgradeActivityList.Count ; i ++)
		{
			_generateAnnounceMentDetail(i , upgradeActivityList[i]);
		}
		// Page count is the count divided by four, rounded up, with a minimum of 1. For example, 9
		// activities gives 2 with a remainder, so 3 pages; 8 gives 2; 0 gives 0, raised to 1.
		currentTotalNum = upgradeActivityList.Count / 4 ;
		if (upgradeActivityList.Count % 4 > 0 || currentTotalNum == 0  )
		{
			currentTotalNum ++;
		}
		
		// The view starts on page 1, so the left button is always greyed; the right one is greyed
		// only when there is a single page.
		_disActiveCurrentPageButton(0);
		if (currentTotalNum < 2)
		{
			_disActiveCurrentPageButton(1);
		}
		CurrentPageNum.text = "1/" + currentTotalNum.ToString();
		
		
		_loadingDone();
	}
	
	private void _loadingDone()
	{
		Loading.gameObject.SetActive(false);
	}
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// A failed request shows the error pop, whose button retries through ErrorBtn.
	/// </summary>
	IEnumerator UpgradeActivityConnection()
	{
		string postString = "userid="+PlayerClass.Global_UserId ;
		WWW http = Http.FilterPostData("http://game-server.example/activity/list" , postString);
		yield return http;
		SysFunctionClass.NORNETRO("upgradeActivity : " + http.text);
		if (http.error != null)
		{
			UIClass.CurrentNetworkConnection = "UpgradeActivityConnection";
			// This error pop is parented to the controller's parent, not to the controller.
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject getBackJson = JSONObject.Parse(http.text);
		LoadActivityList(getBackJson["list"].Array);
	}
	
	
	void LoadActivityList(JSONArray json) 
    {

        JSONObject jsonTemp;
        upgradeActivityList.Clear();
        // The gift count is reset before the rebuild, because LoadActivityDetailList increments it
        // for every claimable reward it parses.
        PlayerClass.Global_UserActivityGiftCount = 0;
        if (json != null)
        {
			foreach (JSONValue person in json)
			{
				jsonTemp = JSONObject.Parse(person.ToString());
				
				
				ActivityDetail data ;
				data = new ActivityDetail();
				
				data.activityID = jsonTemp["activity_id"].Str;
				
				data.title = jsonTemp["title"].Str;
				
				data.desp = jsonTemp["description"].Str;
				
				data.condition_type = jsonTemp["condition_type"].Str;
				
				data.bonusList = new List<AwardDetail>();
				
				LoadActivityDetailList(jsonTemp["bonus_list"].Array , data.bonusList , data.condition_type);
				
				upgradeActivityList.Add(data);
			}
		}
		
		
		// The grid is shown only when there are activities, but paging and the loading indicator
		// are set up either way.
		if (upgradeActivityList.Count > 0)
		{
			UIGrid.gameObject.SetActive(true);
		}
		_showCurrentActivityList();
		
        
    }
	
	
	void LoadActivityDetailList(JSONArray json, List<AwardDetail> bonusLis , string condition_type)
	{
		bonusLis.Clear();
		if (json != null)
        {
			foreach (JSONValue person in json) //json本就是JSON格式的数组，所以可以直接遍历
			{
				JSONObject jsonTemp = JSONObject.Parse(person.ToString());
				
				AwardDetail data ;
				data = new AwardDetail();
	
				// condition_type is a format string: {0} receives the raw condition and {1} that
				// value plus one. For example, "30" gives "30" and "31". The condition must be an
				// integer string, or int.Parse throws.
				data.condition = string.Format(condition_type , jsonTemp["condition"].Str , (int.Parse(jsonTemp["condition"].Str) + 1).ToString());
				
				// The raw condition is kept separately, because it is what the claim request posts
				// back.
				data.conditionTrue = jsonTemp["condition"].Str;
				
				data.icon = jsonTemp["icon"].Str;
				
				data.isGet = jsonTemp["is_get"].Str;
				
				data.fetch = jsonTemp["fetch"].Str;
				
				data.bonus = new List<ActivityBonusItem>();
				
				foreach (JSONValue array in jsonTemp["bonus"].Array)
				{
					// Each bonus entry is a three-element array holding type at [0], item id at
					// [1] and amount at [2].
					JSONArray arrayTemp = JSONArray.Parse(array.ToString());
					
					ActivityBonusItem arrayData;
					arrayData = new ActivityBonusItem();

					arrayData.itemid = arrayTemp[1].Str;
						
					arrayData.type = arrayTemp[0].Str;

					arrayData.amount = arrayTemp[2].Str;

					data.bonus.Add(arrayData);
				}
				
				// A reward counts as claimable only when it is reachable (fetch "1") and not yet
				// taken (isGet "0").
				if (data.fetch == "1" && data.isGet == "0")
				{
					PlayerClass.Global_UserActivityGiftCount++;
				}
				
				bonusLis.Add(data);
			}
			
			
			
		}
	}

	
    /// <summary>
    /// Retries the list request when it was the last recorded failed connection; any other recorded
    /// name sends the player to the main map scene.
    /// </summary>
    private void ErrorBtn(GameObject go)
    {
        Http.CloseErrorPop();
        switch (UIClass.CurrentNetworkConnection)
        {
            case "UpgradeActivityConnection":StartCoroutine("UpgradeActivityConnection");break;
    		default : UIClass.NextSceneName = "Mainmap2D-iphone";break;
        }
    }

}

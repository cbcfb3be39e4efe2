/*
 * Runs a three-tab mail screen for system, award and invite mail, where category index 0, 1 and 2
 * is used throughout as the index into every per-category array and list. Start wires the tabs
 * and, half a second later, downMail fetches the mail through MailCenterClass and builds one row
 * per mail in order 0, 1, 2, so that mailListSet lines up with the tab indices. Rows come five to
 * a page, and paging slides the active panel by 350 units. Clicking a row sets CurrentActionMail
 * and calls back into ShowCurrentMailInfo. The delete, accept, refuse and award handlers post to
 * the server and then update or remove that row, with a shared half-second lock against repeat
 * clicks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
using Boomlagoon.JSON;

public class UIMailCenterController : MonoBehaviour
{
	//mark Sprite
	public List<UISprite> MailMarksSprite;
	//mark Button
	public List<UIEventListener> MailMarks;
	//mail num info
	public UILabel[] MailNumValue;
	/// <summary>
	/// Unread counters are shown through MailNumValue and MailNumPop, both indexed by category;
	/// _updateMailUI switches the two together.
	/// </summary>
	public GameObject[] MailNumPop;
	//mail detail handle script
	private int[] newMailNum = new int[3];
	/// <summary>
	/// Page count per category, always at least 1 once built, even for an empty list.
	/// </summary>
	private int[] totalPageNum = new int[3];
	public List<GameObject> EventHandlePanel;
	public UILabel CurrentPageInfo;
	public GameObject LeftIndex;
	public GameObject RightIndex;
	
	//current hanle
	private GameObject currentEventHandlePanel;
	/// <summary>
	/// Page count and 1-based current page for the visible tab; LeftIndex and RightIndex are
	/// enabled from these two values.
	/// </summary>
	private int currentEventPageTotalNum;
	/// <summary>
	/// Current page number, starting at 1.
	/// </summary>
	private int currentPageNumValue;
	
	//show current detail info
	//mail detail info list
	private List<List<UIMailDetail>> mailListSet = new List<List<UIMailDetail>>();
	//current action mail
	public UIMailDetail CurrentActionMail;
	//current action mail list
	private List<UIMailDetail> currentActionMailList = new List<UIMailDetail>();
	//selected Frame
	public GameObject SelectedFrame;
	
	//event button
	public GameObject AcceptButton;
	public GameObject RefuseButton;
	public GameObject DeleteButton;
	/// <summary>
	/// Holds the mail on display and its category's row list; the action handlers act on both.
	/// </summary>
	public GameObject AwardButton;
	
	//event button messages
	public UILabel CurrentMailTitle;
	public UILabel CurrentMailDetail;
	public GameObject TipsObj;
	private UILabel tips1V;
	/// <summary>
	/// Set in Start and used as the local position of the award icon under TipsObj.
	/// </summary>
	private Vector3 tipsFrame = new Vector3();
	
	//award info 
	private int awardObjID = new int();
	/// <summary>
	/// Bonus id and type of the award mail on display, parsed in _showAwardDetail and read when the
	/// icon is pressed; type 1 is an item and type 2 is equipment.
	/// </summary>
	private int awardObjType = new int();
	public GameObject AwardObjInfo;
	public UILabel AwardObjName;
	public UILabel Value;
	
	//send loading 
	public GameObject Loading;
	//event actiopn
	private bool eventAction = true;
	/// <summary>
	/// Index of the selected tab; it starts at 0, so clicking tab 0 first does nothing, because
	/// that panel is already set up by _generateSystemMailList.
	/// </summary>
	private int currentMailBelongIndex;
	
	//MARK 
	void Start()
	{
		// Offset for the award icon, applied in _showAwardDetail.
		tipsFrame = new Vector3(100,-130,0);
		// Screens whose width is not one of these two values get the whole screen scaled up by
		// 1.2.
		if(Screen.width != 1024 && Screen.width != 2048)
        {
            transform.localScale = new Vector3(1.2f,1.2f,1);
        }
        MusicCtrl.PlayEffect("pop");
		tips1V = TipsObj.transform.FindChild("tips1v").GetComponent<UILabel>();
		SelectedFrame = null;
		// Each tab button sends its click to EventHandleAction, and its counters are reset; the
		// counter arrays hold three slots, one per tab.
		for(int i = 0;i < MailMarks.Count; i++)
		{
			MailMarks[i].onClick = EventHandleAction;
			newMailNum[i] = 0;
			totalPageNum[i] = 0;
		}
		// Added before the delayed download, since downMail reads
		// MailCenterClass.MailCenterClassInstance.
		this.gameObject.AddComponent<MailCenterClass>();
		DeleteButton.gameObject.SetActive(false);
		// Starts the download half a second later through Invoke, so it calls the private wrapper
		// by name.
		this.Invoke("_downloadData",0.5f);
	}
	
	//show Currennt Mail Detail
	public void ShowCurrentMailInfo(bool newMail)
	{
		//get new mial hint
		if(newMail)
		{
			// A first read of a mail takes one off its category's unread count, and the badges are
			// redrawn.
			newMailNum[CurrentActionMail.BelongMarks] --;
			_updateMailUI();
		}
		CurrentMailTitle.text = CurrentActionMail.title;
		string charSet = CurrentActionMail.content;
		CurrentMailDetail.text = charSet;
		
		// Invite mail. Flag "2" shows a grey, disabled accept button and hides refuse. Any other
		// flag shows an active accept button along with refuse and delete.
		if(CurrentActionMail.BelongMarks == 2)				//invite mail
		{
			// Accept and refuse are set up only when they are not already shown; the third branch
			// handles an already-visible accept by restyling it.
			if(CurrentActionMail.flag != "2" && !AcceptButton.gameObject.activeSelf)
			{
				_activeAcceptButton();
				AcceptButton.gameObject.SetActive(true);
				RefuseButton.gameObject.SetActive(true);
				DeleteButton.gameObject.SetActive(true);
			}
			else if(CurrentActionMail.flag == "2")
			{
				_disActiveAcceptButton();
				RefuseButton.gameObject.SetActive(false);
				AcceptButton.gameObject.SetActive(true);
				DeleteButton.gameObject.SetActive(true);
			}
			else
			{
				_activeAcceptButton();
				AcceptButton.gameObject.SetActive(true);
				AcceptButton.transform.FindChild("Label").GetComponent<UILabel>().text = ChineseConfig.MailVar[3];
				RefuseButton.gameObject.SetActive(true);
				DeleteButton.gameObject.SetActive(true);
			}
			AwardButton.gameObject.SetActive(false);
		}
		else if(CurrentActionMail.BelongMarks == 1)			//award mail
		{
			// Award mail shows the bonus count, for example "X5" for a bonus_num of "5", next to
			// the icon.
			tips1V.text = "X" + CurrentActionMail.bonus_num;
			if(!TipsObj.gameObject.activeSelf)
			{
				TipsObj.gameObject.SetActive(true);
				RefuseButton.gameObject.SetActive(false);
			}
			// Flag "2" marks a claimed award. _showAwardStation(1) then hides the award button
			// again and shows delete, so a claimed award can only be deleted. Until then delete
			// stays hidden.
			if(CurrentActionMail.flag != "2")
			{
				AwardButton.gameObject.SetActive(true);
				DeleteButton.gameObject.SetActive(false);
				_showAwardStation(2);	
			}
			else
			{
				AwardButton.gameObject.SetActive(true);
				_showAwardStation(1);	
				DeleteButton.gameObject.SetActive(true);
			}
			// Removes the previous mail's icon before _showAwardDetail creates a new one under the
			// same name.
			if(TipsObj.transform.FindChild("tipsGameOJ"))
			{
				Destroy(TipsObj.transform.FindChild("tipsGameOJ").gameObject);
			}
			_showAwardDetail();	
		}
		else if(CurrentActionMail.BelongMarks == 0)			//system mail
		{
			// System mail only offers delete.
			DeleteButton.gameObject.SetActive(true);
			TipsObj.gameObject.SetActive(false);
			RefuseButton.gameObject.SetActive(false);
			AcceptButton.gameObject.SetActive(false);
			AwardButton.gameObject.SetActive(false);
		}
	}

	//clickThisPanel
	void ButtonOffOnClick()
	{
		MusicCtrl.PlayEffect("close");
		//anchor refresh
		PlayerClass.Global_MailNum = newMailNum[0] + newMailNum[1] + newMailNum[2];
		GameObject anchor = GameObject.Find("Anchor");
		anchor.SendMessage("ReFreshMail");
		// Clears the static MailCenterClass instance before the screen destroys itself.
		MailCenterClass.MailCenterClassInstance = null;
		Destroy(this.gameObject);
	}
	
	//mail event handle class
	//EventHandleAction
	private void EventHandleAction(GameObject pt)
	{
		// The tab's GameObject name is parsed as its category index, so tab objects must be named
		// "0", "1" and "2".
		int currentClickIndex = int.Parse(pt.gameObject.name);
		if(currentMailBelongIndex != currentClickIndex)
		{
			_activeLoading();
			currentMailBelongIndex = currentClickIndex;
			// Raises the chosen tab to depth 10. The others go below it: with tab 0 chosen, tab 1
			// gets 8 and tab 2 gets 7; with tab 2 chosen, tab 0 gets 9 and tab 1 gets 8.
			MailMarksSprite[currentClickIndex].spriteName = "tongyong089";
			MailMarksSprite[currentClickIndex].depth = 10;
			//set current eventHandlePanel and data
			currentEventHandlePanel.gameObject.SetActive(false);
			DeleteButton.gameObject.SetActive(false);
			for(int i = 0;i < MailMarks.Count;i++)
			{
				if(i != currentClickIndex)
				{
					MailMarksSprite[i].spriteName = "tongyong090";
					MailMarksSprite[i].depth = MailMarksSprite[currentClickIndex].depth - i - 1;
				}
			}
			//set current eventPanel
			currentEventHandlePanel = EventHandlePanel[currentClickIndex];
			currentActionMailList = mailListSet[currentClickIndex];
			// The panel is reset to page 1's position, undoing any earlier paging offset.
			currentEventHandlePanel.transform.localPosition = new Vector3(0,0,0);
			//reset page
			currentEventPageTotalNum = totalPageNum[currentClickIndex];
			currentPageNumValue = 1;
			
			// With one page, both arrows are disabled; otherwise only right is enabled, since the
			// view is on page 1.
			if(currentEventPageTotalNum <= 1)
			{
				RightIndex.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "tongyong018";//gray
				RightIndex.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				RightIndex.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "tongyong010";//yellow
				RightIndex.GetComponent<BoxCollider>().enabled = true;
			}
			LeftIndex.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "tongyong018";//gray
			LeftIndex.GetComponent<BoxCollider>().enabled = false;
			
			CurrentPageInfo.text = currentPageNumValue.ToString() + "/" + currentEventPageTotalNum.ToString();
			//show cuttent eventHandlePanel
			currentEventHandlePanel.gameObject.SetActive(true);
			//set current eventPanel
			currentActionMailList = mailListSet[currentClickIndex];
			//set event panel
			if(AcceptButton.gameObject.activeSelf)
			{
				AcceptButton.gameObject.SetActive(false);
				RefuseButton.gameObject.SetActive(false);
			}
			if(TipsObj.gameObject.activeSelf)
			{
				TipsObj.gameObject.SetActive(false);
			}
		}
	}
	
	//eventAction Active
	private void _activeEventAction()
	{
		// Re-enables the action handlers. It is invoked 0.5 s after each one runs, so clicks in
		// between are ignored.
		eventAction = true;
	}
	
	//left BUtton
	private void LeftButtonClick()
	{
		//can change
		if(eventAction)
		{
			eventAction = false;
			this.Invoke("_activeEventAction",0.5f);
			//no first
			if(currentPageNumValue > 1)
			{
				// Pages are 5 rows of 70 units, so one page is 350 units. Moving the panel down by
				// 350 brings the previous page into view.
				currentEventHandlePanel.transform.localPosition -= new Vector3(0,350,0);
				// Leaving page 2 lands on page 1, so the left arrow is disabled before the
				// decrement.
				if(currentPageNumValue == 2)
				{
					LeftIndex.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "tongyong018";//gray
					LeftIndex.GetComponent<BoxCollider>().enabled = false;
				}
				currentPageNumValue -- ;
				RightIndex.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "tongyong010";//yellow
				RightIndex.GetComponent<BoxCollider>().enabled = true;
				CurrentPageInfo.text = currentPageNumValue.ToString() + "/" + currentEventPageTotalNum.ToString();
			}
		}
	}
	
	//right BUtton
	private void RightButtonClick()
	{
		if(eventAction)
		{
			eventAction = false;
			this.Invoke("_activeEventAction",0.5f);
			if(currentEventPageTotalNum > 1 && currentPageNumValue <currentEventPageTotalNum)
			{
				currentEventHandlePanel.transform.localPosition += new Vector3(0,350,0);
				// Moving from the second-to-last page onto the last page disables the right arrow;
				// for example, with 3 pages this happens when moving from page 2 to page 3.
				if(currentPageNumValue == currentEventPageTotalNum - 1)
				{
					RightIndex.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "tongyong018";//gray
					RightIndex.GetComponent<BoxCollider>().enabled = false;
				}
				currentPageNumValue ++ ;
				LeftIndex.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "tongyong010";//yellow
				LeftIndex.GetComponent<BoxCollider>().enabled = true;
				CurrentPageInfo.text = currentPageNumValue.ToString() + "/" + currentEventPageTotalNum.ToString();
			}
		}
	}
	
	//delete BUtton
	private void DeleteButtonClick()
	{
		if(eventAction)
		{
			eventAction = false;
			this.Invoke("_activeEventAction",0.5f);
			// Deleting goes through httpDeleteMail, which removes the row only after the server
			// confirms.
			if(CurrentActionMail != null)
			{
				StartCoroutine("httpDeleteMail");
			}
		}
	}
	
	//accept BUtton
	private void AcceptButtonClick()
	{
		if(eventAction)
		{
			eventAction = false;
			this.Invoke("_activeEventAction",0.5f);
			//anthoer handle
			if(CurrentActionMail.flag != "2")
			{
				StartCoroutine("httpAddFriend");
			}
		}
	}
	
	//accept current Award Event
	private void AcceptCurrentAward()
	{
		if(eventAction)
		{
			eventAction = false;
			this.Invoke("_activeEventAction",0.5f);
			//do nothing if mail already accpet or activepoper
			if(CurrentActionMail.flag != "2")
			{
				int awardID = int.Parse(CurrentActionMail.bonus_id);
				//do nothing if no spave
				if( awardID != 19000 && awardID != 19001 && awardID != 19002)
				{
					int Count = PlayerFunctionClass.GetBagSpaceCount();
					if(Count <=0)
					{
						Http.ShowMsgPop(ChineseConfig.SaoDangVar[13],this.transform.parent.transform);
						return;
					}
				}
				StartCoroutine("httpAwardMail");
			}
		}
	}
	
	//refuse BUtteon
	private void RefuseButtonClick()
	{
		if(eventAction)
		{
			eventAction = false;
			this.Invoke("_activeEventAction",0.5f);
			// The mail is marked "3" locally and its buttons are hidden before the delete request
			// goes out.
			CurrentActionMail.flag = "3";
			AcceptButton.gameObject.SetActive(false);
			RefuseButton.gameObject.SetActive(false);
			//删除好友信件
			List<StructPlayerFriendList> friendList = PlayerClass.Global_FriendList;
			// If the sender is already in the friend list, a message is shown, but the mail is
			// deleted either way.
			foreach(StructPlayerFriendList friend in friendList)
			{
				if(friend.user_id == CurrentActionMail.user_id)
				{
					Http.ShowMsgPop(ChineseConfig.AddNewFriend[4],this.transform.parent.transform);
					break;
				}
			}
			StartCoroutine("httpDeleteMail");
		}
	}
	/*
	 * accept award
	 */
	//showAwardStation
	private void _showAwardStation(int index)
	{
		//swhich data
		if(index == 1)
		{
			AwardButton.gameObject.SetActive(false);
			DeleteButton.gameObject.SetActive(true);	
		}
		else
		{
			AwardButton.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "qianghua025";//button_blueG
			AwardButton.transform.FindChild("Label").GetComponent<UILabel>().text = ChineseConfig.MailVar[2];
			AwardButton.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(24.0f/255,63.0f/255,92.0f/255,1);
			AwardButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(90.0f/255,242.0f/255,253.0f/255,1);
			AwardButton.GetComponent<BoxCollider>().enabled = true;
		}
	}
	//disActiveAcceptButton
	private void _disActiveAcceptButton()
	{
		//change to be unable
		AcceptButton.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "youjian013";//button_gray
		AcceptButton.transform.FindChild("Label").GetComponent<UILabel>().text = ChineseConfig.MailVar[0];
		AcceptButton.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(200.0f/255,200.0f/255,200.0f/255,1);
		AcceptButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(70.0f/255,70.0f/255,70.0f/255,1);
		AcceptButton.GetComponent<BoxCollider>().enabled = false;
	}
	//activeAccepetButton
	private void _activeAcceptButton()
	{
		//change to be able
		AcceptButton.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "qianghua025";//button_blueG
		AcceptButton.transform.FindChild("Label").GetComponent<UILabel>().text = ChineseConfig.MailVar[3];
		AcceptButton.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(24.0f/255,63.0f/255,92.0f/255,1);
		AcceptButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(90.0f/255,242.0f/255,253.0f/255,1);
		AcceptButton.GetComponent<BoxCollider>().enabled = true;
	}
	
	//generate mailList
	private void _generateSystemMailList()
	{
		//generate Handle Script
		List<MailInfoStruct> SystemMailList = MailCenterClass.MailCenterClassInstance.MailCenterSystemMail;
		// Builds one row per system mail, counts the unread ones (flag "0"), and appends the list
		// as mailListSet[0]. It also makes tab 0 the active view on page 1.
		List<UIMailDetail> SystemCurrentInfoList = new List<UIMailDetail>();
		int totalNum = SystemMailList.Count;
		for(int i = 0;i <totalNum;i++)
		{
			UIMailDetail _detail = _generateMailTemple(0,i);			//system 0
			_detail.SetCurrentMailDetail(SystemMailList[i],i,0);
			if(SystemMailList[i].flag == "0")
			{
				newMailNum[0]++;
			}
			SystemCurrentInfoList.Add(_detail);
		}
		mailListSet.Add(SystemCurrentInfoList);
		
		//change button
		totalPageNum[0] = totalNum/5;
		if(totalNum % 5 >0 || totalPageNum[0] == 0)
		{
			totalPageNum[0]++;
		}
		currentPageNumValue = 1;
        currentEventPageTotalNum = totalPageNum[0];
        currentEventHandlePanel = EventHandlePanel[0];
		if(currentEventPageTotalNum <=1)
		{
			RightIndex.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "tongyong018";//gray
			RightIndex.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			RightIndex.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "tongyong010";//yellow
			RightIndex.GetComponent<BoxCollider>().enabled = true;
		}
		LeftIndex.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "tongyong018";//gray
		LeftIndex.GetComponent<BoxCollider>().enabled = false;
		
		CurrentPageInfo.text = currentPageNumValue.ToString() + "/" + currentEventPageTotalNum.ToString();
		currentActionMailList = mailListSet[0];
	}
	
	
	//generate Award List
	private void _generateAwardMailList()
	{
		//generate Handle Script
		List<MailInfoStruct> AwardMailList = MailCenterClass.MailCenterClassInstance.MailCenterAwardMail;
		// Same pattern for award mail, appended as mailListSet[1]; the view and arrows are left
		// alone, as tab 0 stays active.
		List<UIMailDetail> AwardCurrentInfoList = new List<UIMailDetail>();
		int totalNum = AwardMailList.Count;
		for(int i = 0;i <totalNum;i++)
		{
			UIMailDetail _detail = _generateMailTemple(1,i);
			_detail.SetCurrentMailDetail(AwardMailList[i],i,1);
			if(AwardMailList[i].flag == "0")
			{
				newMailNum[1]++;
			}
			AwardCurrentInfoList.Add(_detail);
		}
		mailListSet.Add(AwardCurrentInfoList);
		totalPageNum[1] = totalNum/5;
		if(totalNum % 5 >0 || totalPageNum[1] == 0)
		{
			totalPageNum[1]++;
		}
	}
	
	//generate InviteMail
	private void _generateInviteMailList()
	{
		//generate Handle Script
		List<MailInfoStruct> InviteMailList = MailCenterClass.MailCenterClassInstance.MailCenterInviteMail;
		// Same pattern for invite mail, appended as mailListSet[2].
		List<UIMailDetail> InviteCurrentInfoList = new List<UIMailDetail>();
		int totalNum = InviteMailList.Count;
		for(int i = 0;i <totalNum;i++)
		{
			UIMailDetail _detail = _generateMailTemple(2,i);
			_detail.SetCurrentMailDetail(InviteMailList[i],i,2);
			if(InviteMailList[i].flag == "0")
			{
				newMailNum[2]++;
			}
			InviteCurrentInfoList.Add(_detail);
		}
		mailListSet.Add(InviteCurrentInfoList);
		totalPageNum[2] = totalNum/5;
		if(totalNum % 5 >0 || totalPageNum[2] == 0)
		{
			totalPageNum[2]++;
		}
	}
	
	//generate newTepmle
	private UIMailDetail _generateMailTemple(int index,int num)
	{
		//generage 
		GameObject tempMail = (Instantiate(Resources.Load("Prefabs/nornetro/MailCenter/MailDetail")) as GameObject);
		//set parent
		tempMail.transform.parent = EventHandlePanel[index].transform;
		tempMail.transform.localScale = Vector3.one;
		// Row num sits at y = 140 - 70*num. Row 0 is at 140 and row 5 at -210, exactly 350 lower,
		// which is why paging moves the panel by 350.
		tempMail.transform.localPosition = new Vector3(0,140 - num*70,0);
		//set Order
		tempMail.gameObject.name = index.ToString() + num.ToString();

		//return
		UIMailDetail tempDetail = tempMail.GetComponent<UIMailDetail>();
		// Gives the row a reference to this controller so it can call back when selected.
		tempDetail.MailController = this;
		return tempDetail;
	}

	//update MailUI
	private void _updateMailUI()
	{
		for(int i = 0; i < 3; i++)
		{
			// Writes each category's unread count; the badge is hidden at zero and shown
			// otherwise, switched only when its state changes.
			MailNumValue[i].text = newMailNum[i].ToString();
			if(newMailNum[i] == 0)
			{
				if(MailNumValue[i].gameObject.activeSelf)
				{
					MailNumValue[i].gameObject.SetActive(false);
					MailNumPop[i].gameObject.SetActive(false);
				}
			}
			else
			{
				if(!MailNumValue[i].gameObject.activeSelf)
				{
					MailNumValue[i].gameObject.SetActive(true);
					MailNumPop[i].gameObject.SetActive(true);
				}
			}
		}
	}
	
	//downloadData
	private void _downloadData()
	{
		StartCoroutine("downMail");
	}
	
	//disAble allEventButton
	private void _disAllEventButton()
	{
		// Clears the detail view and hides every action button. It is used when the last mail in a
		// tab is removed.
		CurrentMailTitle.text = string.Empty;
		CurrentMailDetail.text = string.Empty;
		DeleteButton.gameObject.SetActive(false);
		TipsObj.gameObject.SetActive(false);
		RefuseButton.gameObject.SetActive(false);
		AcceptButton.gameObject.SetActive(false);
		AwardButton.gameObject.SetActive(false);
	}
	
	//delete Current List
	private void _updateCurrentMailList()
	{
		//reduce num
		int tempTotal = currentActionMailList.Count - 1;
		int tempCurrentOrder = CurrentActionMail.Order;
		// Once the list is empty there is nothing left to act on, so all controls are cleared.
		if(tempTotal == 0)
		{
			_disAllEventButton();
		}
		
		//change total pageNum
		totalPageNum[CurrentActionMail.BelongMarks] = tempTotal/5;
		if(tempTotal %5 > 0 || totalPageNum[CurrentActionMail.BelongMarks] == 0)
		{
			totalPageNum[CurrentActionMail.BelongMarks]++;
		}
		currentEventPageTotalNum = totalPageNum[CurrentActionMail.BelongMarks];
		// If the current page no longer exists, the view steps back one page and the panel moves
		// down 350 to match.
		if(currentPageNumValue > currentEventPageTotalNum)
		{
			currentPageNumValue = currentEventPageTotalNum;
			currentEventHandlePanel.transform.localPosition -= new Vector3(0,350,0);
		}
		// Both arrows are re-derived from the new page state rather than adjusted step by step.
		bool canRight = currentPageNumValue < currentEventPageTotalNum;
		RightIndex.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = canRight ? "tongyong010" : "tongyong018";
		RightIndex.GetComponent<BoxCollider>().enabled = canRight;
		bool canLeft = currentPageNumValue > 1;
		LeftIndex.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = canLeft ? "tongyong010" : "tongyong018";
		LeftIndex.GetComponent<BoxCollider>().enabled = canLeft;
		CurrentPageInfo.text = currentPageNumValue.ToString() + "/" + currentEventPageTotalNum.ToString();
		//move all mail down -more than CurrentActionMail
		for(int i = CurrentActionMail.Order + 1; i < currentActionMailList.Count; i++)
		{
			currentActionMailList[i].transform.localPosition += new Vector3(0,70,0); 
			currentActionMailList[i].Order--;
		}
		//remove current UI mailDetail
		currentActionMailList.Remove(CurrentActionMail);
		Destroy(CurrentActionMail.gameObject);
		//show next Mail
		if(tempCurrentOrder == currentActionMailList.Count)
		{
			tempCurrentOrder = 0;
		}
		foreach(UIMailDetail _detail in currentActionMailList)
		{
			if(_detail.Order == tempCurrentOrder)
			{
				_detail.ShowCurrentMailInfo();
				break;
			}
		}
	}
	//show Award Detail
	private void _showAwardDetail()
	{
		string temp = CurrentActionMail.bonus_id;
		// Bonus id and type must be integer strings, or int.Parse throws.
		awardObjID = int.Parse(temp);
		awardObjType = int.Parse(CurrentActionMail.bonus_id_type);

		GameObject tmep = UIGlobalEquipmentController.ShowCurrentEquipmentIcon(int.Parse(temp),TipsObj.transform);
		tmep.transform.localPosition = tipsFrame;
		tmep.gameObject.name = "tipsGameOJ";
		tmep.GetComponent<UISprite>().depth = 5;
		tmep.GetComponent<UISprite>().MakePixelPerfect();
		// The icon gets a 256-unit collider so that press and release reach _showAwardMailInfo.
		tmep.AddComponent<BoxCollider>().size = new Vector3(256,256,1);
		tmep.AddComponent<UIEventListener>().onPress = _showAwardMailInfo;
		tmep.transform.localScale = new Vector3(0.6f,0.6f,1);
		// For award mail, the row's ReadIndex marker is hidden once its details are viewed.
		if(CurrentActionMail.BelongMarks == 1)
		{
			CurrentActionMail.ReadIndex.gameObject.SetActive(false);
		}
	}
	
	//show AwardMail Info
	private void _showAwardMailInfo(GameObject pt,bool press)
	{
		// Pressing the icon shows the info popup filled by bonus type, and releasing hides it.
		// Types other than 1 and 2 show the popup with whatever text it held before.
		if(press)
		{
			if(!AwardObjInfo.gameObject.activeSelf)
			{
				AwardObjInfo.gameObject.SetActive(true);
			}
			//property
			if(awardObjType ==1)				//道具
			{
				_getAwardItemInfo();
			}
			else if(awardObjType == 2)			//装备
			{
				_getAwardEquipmentinfo();
			}
		}
		else
		{
			if(AwardObjInfo.gameObject.activeSelf)
			{
				AwardObjInfo.gameObject.SetActive(false);
			}
		}
	}
	
	//clothproperty
	private List<string> _clothPropertiesInfo(int clothID)
	{
		// Returns two strings, the property's label and its bonus at enhancement level "0", for
		// display as "label+value".
		EquiptmentStruct equipmentInfo = EquipmentClass.GetCurrentEquipInfo(clothID);
		int temp = equipmentInfo.Property;
		List<string> datalist = new List<string>();
		// Property codes 3 to 6 map to ClothEffection entries 1, 0, 3 and 2; any other code uses
		// entry 4.
		switch(temp)
		{
		case 3 :
		{
			datalist.Add(ChineseConfig.ClothEffection[1]);
			break;
		}
		case 4 :
		{
			datalist.Add(ChineseConfig.ClothEffection[0]);
			break;
		}
		case 5 :
		{
			datalist.Add(ChineseConfig.ClothEffection[3]);
			break;
		}
		case 6 :
		{
			datalist.Add(ChineseConfig.ClothEffection[2]);
			break;
		}
		default:
		{
			datalist.Add(ChineseConfig.ClothEffection[4]);
			break;
		}	
		}
		int enhanceNum = 0;
		EquiptmentEnhanceStruct equiptmentEnhanceDetail = EquipmentClass.GetCurrentEquiptEnhanceDetail(clothID,enhanceNum.ToString());
		datalist.Add(equiptmentEnhanceDetail.EquitAdded.ToString());
		return datalist;
	}
	//get Equipment info
	private void _getAwardEquipmentinfo()
	{
		EquiptmentStruct temp = EquipmentClass.GetCurrentEquipInfo(awardObjID);
		AwardObjName.text = temp.Name;
		// TypeId below 98 uses MaxValue[0] and 98 uses MaxValue[1], each with PropertyValue.
		// TypeId 99 uses the cloth property pair. A higher TypeId leaves Value unchanged.
		if(temp.TypeId < 98)
		{
			Value.text = ChineseConfig.MaxValue[0] + "+" + temp.PropertyValue.ToString();   
		}
		else if(temp.TypeId == 98)
		{
			Value.text = ChineseConfig.MaxValue[1] + "+" + temp.PropertyValue.ToString();
		}
		else if(temp.TypeId == 99)
		{
			List<string> tempString = _clothPropertiesInfo(awardObjID);
			Value.text = tempString[0] + "+" + tempString[1];
		}
	}
	//get item info
	private void _getAwardItemInfo()
	{
		StructItemList temp =SysFunctionClass.GetItemById(awardObjID.ToString());
		AwardObjName.text = temp.item_name;
		Value.text = temp.item_desc;
	}
	
	//disAble loading
	private void _disActiveLoading()
	{
		Loading.gameObject.SetActive(false);
	}
	//ActiveLoading
	private void _activeLoading()
	{
		// Shows the loading overlay for a fixed 0.5 s; it is not tied to any request finishing.
		Loading.gameObject.SetActive(true);
		this.Invoke("_disActiveLoading",0.5f);
	}
	
	//downloadMail
	IEnumerator downMail()
	{
		// Waits for MailCenterClass to fill its three mail lists, then builds the tabs in the
		// order 0, 1, 2 that mailListSet's indices depend on, then draws the unread badges.
		yield return StartCoroutine(MailCenterClass.MailCenterClassInstance.httpDownMail());
		Loading.gameObject.SetActive(false);
		_generateSystemMailList();
		_generateAwardMailList();
		_generateInviteMailList();
		_updateMailUI();
	}
	//deletepost
	IEnumerator httpDeleteMail()
	{		
		//delete Mail
		string postString = "userid=" + PlayerClass.Global_UserId + "&msgid=" + CurrentActionMail.msg_id;
		WWW http = Http.FilterPostData("http://game-server.example/user/mail/act/del",postString);
		yield return http;
		// On a network error, the coroutine name is recorded so the error popup's button can retry
		// it through ErrorBtn.
		if(http.isDone && http.error != null)
		{
			UIClass.CurrentNetworkConnection = "httpDeleteMail";
			UIEventListener.Get(Http.ErrorPop(this.transform.parent.transform)).onClick = ErrorBtn;
		}
		else
		{
			JSONObject responseJson = JSONObject.Parse(http.text);
			// An "error" value of 0 means success: the mail data is reloaded from "list", and only
			// then is the row removed. Any other value shows the server's "msg".
			if(responseJson["error"].Number == 0)
			{
				//refresh UI
				LoadData.LoadMail(responseJson.GetArray("list"));
				_updateCurrentMailList();
			}
			else
			{
				Http.ShowMsgPop(responseJson["msg"].Str,this.transform.parent.transform);
			}
		}
	}
	//ErrorBtn
	public void ErrorBtn(GameObject go)
	{
		// Closes the error popup and restarts the request named in
		// UIClass.CurrentNetworkConnection; unknown names do nothing.
		Http.CloseErrorPop();
		switch(UIClass.CurrentNetworkConnection)
		{
		case "httpDeleteMail" :
			StartCoroutine("httpDeleteMail");
			break;
		case "httpAddFriend" :
			StartCoroutine("httpAddFriend");
			break;
		case "httpAwardMail" :
			StartCoroutine("httpAwardMail");
			break;
		default:
			break;
		}
	}
	
	//acceptFriend post
	IEnumerator httpAddFriend()
	{
		string messageID = CurrentActionMail.msg_id;
		string postString = "userid=" + PlayerClass.Global_UserId + "&msgid=" + messageID;
		WWW http = Http.FilterPostData("http://game-server.example/user/mail/act/friend",postString);
		yield return http;
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "httpAddFriend";
			UIEventListener.Get(Http.ErrorPop(this.transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		//refresh the friend list
		JSONObject responseJson = JSONObject.Parse(http.text);
		// On success the friend list is reloaded from the response, refuse is hidden, and accept
		// is greyed out.
		if(responseJson["error"].Number == 0)
		{
			LoadData.LoadFriend(responseJson["list"].Array);
			//change button 
			RefuseButton.gameObject.SetActive(false);
			_disActiveAcceptButton();
			//current friendMail
			if(CurrentActionMail.msg_category_id == "2" || CurrentActionMail.msg_category_id == "3")
			{	
				CurrentActionMail.flag = "2";
			}
		}
		else
		{
			Http.ShowMsgPop(responseJson["msg"].Str,this.transform.parent.transform);
		}
	}
	
	//getCurrentAward
	IEnumerator httpAwardMail()
	{
		string postString = "userid=" + PlayerClass.Global_UserId + "&msgid=" + CurrentActionMail.msg_id;
		WWW http = Http.FilterPostData("http://game-server.example/user/mail/act/gift",postString);
		yield return http;
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "httpAwardMail";
			UIEventListener.Get(Http.ErrorPop(this.transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject getBackJson = JSONObject.Parse(http.text);
		if(getBackJson["error"].Number == 0)
		{
			
			// Each optional section in the response updates its own player data, and the user
			// panel is then told to refresh.
			if(getBackJson.ContainsKey("basic"))
			{
				LoadData.LoadBasic(getBackJson["basic"].Array);
			}
			if(getBackJson.ContainsKey("item"))
			{
				LoadData.LoadItem(getBackJson["item"].Array);
			}
			if(getBackJson.ContainsKey("equipment"))
			{
				LoadData.LoadEquipment(getBackJson["equipment"].Array);
			}
			if(getBackJson.ContainsKey("role"))
			{
				LoadData.LoadRole(getBackJson["role"].Array,false);
			}
			GameObject temp = GameObject.Find("UIPanelUser");
			temp.SendMessage("RefreshPlayerMsg");
			// Marks the award as claimed, plays the reward effect, then deletes the mail, so
			// claiming an award also removes its row.
			CurrentActionMail.flag = "2";
			//show awardAcceptEffection
			_showAwardItemEffection(CurrentActionMail.bonus_id,CurrentActionMail.bonus_num);		
			StartCoroutine("httpDeleteMail");
		}
		else
		{
			Http.ShowMsgPop(getBackJson["msg"].Str,this.transform.parent.transform);
		}
	}
	
	//showImteaffection
	private void _showAwardItemEffection(string id,string num)
	{
		// Creates the reward effect under this screen's parent at its origin and passes it the
		// bonus id and count.
		GameObject effectionInstance = (Instantiate(Resources.Load("Prefabs/nornetro/MissionCenter/AwardItemEffects")) as GameObject);
        effectionInstance.transform.parent = transform.parent;
        effectionInstance.transform.localScale = Vector3.one;
        effectionInstance.transform.localPosition = Vector3.zero;
		UIAwardItemEffects itemEffection = effectionInstance.GetComponent<UIAwardItemEffects>();
		itemEffection.SetAwardItem(id,num);
	}
}

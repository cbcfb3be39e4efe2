/*
 * Runs the achievement screen: five category tabs, each built lazily into its own grid of entry
 * prefabs and paged with left and right arrows. Start adapts the layout and wires the tabs. Half a
 * second later, downAchivementData waits for AchievementCenterClass.DownPlayerAchievement, fills
 * the header count and the per-tab sliders, and opens tab 0. Tab and arrow clicks share the
 * current-tab fields, so they rely on tab 0 having been opened first. Claiming an award runs
 * receiveAchivementData, then the award effect, then the share popup, keeping the row and its data
 * in shared fields across the delayed steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// Achievement screen: five category tabs, five entries per page, paged by moving the grid
/// vertically.
/// </summary>
public class UIAchievementController : MonoBehaviour 
{
	/// <summary>
	/// Indexed by tab: 0 Adventure, 1 Grown, 2 Equipment, 3 Recharge, 4 Social, matching
	/// _getCurrentAchivementList.
	/// </summary>
	public List<GameObject> UIGridPanelSets;
	/// <summary>
	/// These are the tab buttons. Each GameObject's name must be its index written as a number,
	/// because the click handler parses it.
	/// </summary>
	public List<UIEventListener> UIEventHandleSets;
	
	public GameObject LeftIndex;
	public GameObject RightIndex;
	
	public UILabel TotalAchievementNum;
	public UILabel RestAchievementNum;
	public UISlider TotalAhievementProgress;
	
	public UILabel CurrentPageInfo;
	
	public UISlider[] EventPanelProgress;
	
	public GameObject Loading;
	
	public GameObject ChengjiuPanel;
	public UIPanel ChengjiuSoftPanel;
	
	
	
	/// <summary>
	/// Per-tab state, indexed like UIGridPanelSets. eventPanelGenerate marks the tabs whose entries
	/// are already instantiated.
	/// </summary>
	int[] totalPageNum=new int[5];
	bool[] eventPanelGenerate=new bool[5];
	int[] currentEventPanelTotalAchiNum=new int[5];
	int[] currentEventPanelDoneAchiNum=new int[5];
	
	/// <summary>
	/// Vertical shift for one page, equal to five entries at 75 units each.
	/// </summary>
	float eventGapHeigh=375f;
	
	GameObject currentEventHandlePanel;
	int currentEventPageTotalNum;
	int currentPageNumValue;
	GameObject currentEventHandleFrame;
	int currentActionPanelIndex;
	
	int totalAchievementNum;
	int totalUnDoneAchiNum;

	
	void Start()
	{
		// Screens other than 1024 or 2048 wide get a 1.15 scale, and the page step grows to match
		// (375 * 1.15 ≈ 431.3).
		if(Screen.width!=1024 && Screen.width!=2048)
		{
			for(int i=0;i<UIGridPanelSets.Count;i++)
			{
				UIGridPanelSets[i].transform.localScale=new Vector3(1.15f,1.15f,1f);
			}
			ChengjiuSoftPanel.transform.localPosition=new Vector3(190f,-25f,0f);
			ChengjiuPanel.transform.localScale=new Vector3(1.15f,1.15f,1f);
			ChengjiuSoftPanel.clipRange=new Vector4(0f,0f,630f,430f);
			eventGapHeigh=431.3f;
		}
		
		
		MusicCtrl.PlayEffect("DownOp");
		// Clears the per-tab state before data arrives, so the sliders read empty until
		// downAchivementData fills them.
		for(int i=0;i<5;i++)
		{
			UIEventHandleSets[i].onClick=EventHandleAction;
			totalPageNum[i]=0;
			EventPanelProgress[i].value=0f;
			eventPanelGenerate[i]=false;
			currentEventPanelTotalAchiNum[i]=0;
			currentEventPanelDoneAchiNum[i]=0;
		}
		// Loading starts only after this delay. _disActiveLoading is called once the download
		// coroutine finishes.
		Invoke("_initailData",.5f);
	}
	
	
	void CloseButtonClick()
	{
		MusicCtrl.PlayEffect("DownCL");
		Destroy(this.gameObject);
	}
	
	
	
	
	
	/// <summary>
	/// Gate that ignores tab clicks for one second after each accepted click.
	/// </summary>
	bool eventAction=false;
	void EventHandleAction(GameObject pt)
	{
		if(!eventAction)
		{
			eventAction=true;
			Invoke("_activeEventAction",1f);
			_activeLoading();
			// Hides the previously selected tab's highlight frame and grid. The grid reference
			// comes from the initial _showAchivementList(0).
			if(currentEventHandleFrame!=null)
					{
						currentEventHandleFrame.gameObject.SetActive(false);
					}
					currentEventHandlePanel.gameObject.SetActive(false);
					currentActionPanelIndex=int.Parse(pt.gameObject.name);
					currentEventHandleFrame=UIEventHandleSets[currentActionPanelIndex].transform.FindChild("Frame").gameObject;
					currentEventHandleFrame.gameObject.SetActive(true);
					
					_showShineeFrameEffect(currentEventHandleFrame.gameObject);

					currentEventHandlePanel=UIGridPanelSets[currentActionPanelIndex];
					// Resetting y to 0 returns the grid to page 1, even if the tab was left on a
					// later page.
					currentEventHandlePanel.transform.localPosition=new Vector3(0f,0f,0f);
					currentEventHandlePanel.gameObject.SetActive(true);
					// Builds entries only on a tab's first visit. It also sets the page state,
					// which the lines below set again for tabs that are already built.
					_showAchivementList(currentActionPanelIndex);
					currentEventPageTotalNum=totalPageNum[currentActionPanelIndex];
					currentPageNumValue=1;
					// A single page leaves both arrows disabled, and the left arrow is always
					// disabled on page 1. Each arrow's background sprite and collider are switched
					// together.
					if(currentEventPageTotalNum<=1)
					{
						RightIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName="tongyong018";
						RightIndex.GetComponent<BoxCollider>().enabled=false;
					}
					else
					{
						RightIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName="tongyong010";
						RightIndex.GetComponent<BoxCollider>().enabled=true;
					}
					LeftIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName="tongyong018";
					LeftIndex.GetComponent<BoxCollider>().enabled=false;
					CurrentPageInfo.text=currentPageNumValue.ToString()+"/"+currentEventPageTotalNum.ToString();
		}
	}
	
	void _activeEventAction()
	{
		eventAction=false;
	}
	
	/// <summary>
	/// Removes any running rotation tween first, so repeated clicks restart the flip instead of
	/// stacking tweens. The frame then turns from 90° about Y back to flat in 0.3 s.
	/// </summary>
	void _showShineeFrameEffect( GameObject pg)
	{
		
			if(pg.GetComponent<TweenRotation>())
			{
				Destroy(pg.GetComponent<TweenRotation>());
			}
			TweenRotation tr=pg.AddComponent<TweenRotation>();
			tr.from=new Vector3(0f,90f,0f);
			tr.to=Vector3.zero;
			tr.duration=0.3f;
			
		
		
	}
	
	
	void LeftButtonClick()
	{
		
		if(currentPageNumValue>1)
		{
			// Moving the grid down by one page height reveals the previous five entries.
			currentEventHandlePanel.transform.localPosition-=new Vector3(0f,eventGapHeigh,0f);
			// Arriving at page 1 disables the left arrow. The right arrow is re-enabled because a
			// page now remains to the right.
			if(currentPageNumValue==2)
			{
				LeftIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName="tongyong018";
				LeftIndex.GetComponent<BoxCollider>().enabled=false;
			}
			--currentPageNumValue;
			RightIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName="tongyong010";
			RightIndex.GetComponent<BoxCollider>().enabled=true;
			CurrentPageInfo.text=currentPageNumValue.ToString()+"/"+currentEventPageTotalNum.ToString();
		}
	}
	
	void RightButtonClick()
	{
		if(currentEventPageTotalNum>1)
		{
			if(currentPageNumValue<currentEventPageTotalNum)
			{
					currentEventHandlePanel.transform.localPosition+=new Vector3(0f,eventGapHeigh,0f);
					// With 3 pages, for example, moving from page 2 reaches the last page, so the
					// right arrow is disabled before the counter becomes 3.
					if(currentPageNumValue==currentEventPageTotalNum-1)
					{
						RightIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName="tongyong018";
						RightIndex.GetComponent<BoxCollider>().enabled=false;
					}
					++currentPageNumValue;
					LeftIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName="tongyong010";
					LeftIndex.GetComponent<BoxCollider>().enabled=true;
					CurrentPageInfo.text=currentPageNumValue.ToString()+"/"+currentEventPageTotalNum.ToString();
			}
		}
		
	}
	
	UIAchievementDetail currentAchivement;
	AchivementStruct currentAchivementDetail;
	
	/// <summary>
	/// Stores the row and its data for the request, the award effect and the share popup. It then
	/// starts the request by name so that ErrorBtn can restart it the same way.
	/// </summary>
	public void GetCurrentAchivementAward(UIAchievementDetail currentChive, AchivementStruct dtail)
	{
		currentAchivement=currentChive;
		currentAchivementDetail=dtail;
		StartCoroutine("receiveAchivementData");
	}
	
	public void ShowAchiveSharePop(UIAchievementDetail currentChive, AchivementStruct dtail)
	{
		currentAchivement=currentChive;
		currentAchivementDetail=dtail;
		_showSharePop();
	}
	
	void _showSharePop()
	{
		// Removes a previous object named "effection" under the parent before opening the popup.
		if((bool)transform.parent.FindChild("effection"))
		{
			Destroy(transform.parent.FindChild("effection").gameObject);
		}
		UIClass.CurrentShareID=currentAchivementDetail.achiveId.ToString();
		GameObject go=Instantiate(Resources.Load("Prefabs/nornetro/PromptionCenter/AchiveShareController")) as GameObject;
		go.transform.parent=transform.parent.transform;
		go.transform.localScale=Vector3.one;
		go.transform.localPosition=Vector3.zero;
		UIShareController shareController=go.GetComponent<UIShareController>();
		shareController.AchiveIcon.spriteName=currentAchivementDetail.achiveIcon;
		shareController.AchiveLabel.text=currentAchivementDetail.achiveDescription;
		bool awardStation=true;
		// The popup's award part is hidden when the player record's share flag is "1".
		if(currentAchivementDetail.sharedType=="1")awardStation=false;
		shareController.AwardObj.gameObject.SetActive(awardStation);
		currentAchivement.SetCurrentShareStation();
	}
	
	
	
	void _initailData()
	{
		StartCoroutine("downAchivementData");
	}
	
	
	
	
	void _generateAchievementObj(int index,int order,AchivementStruct achi)
	{
		GameObject go=Instantiate(Resources.Load("Prefabs/nornetro/ChengjiuCenter/AchievementDetail")) as GameObject;
		go.transform.parent=UIGridPanelSets[index].transform;
		// Entries are 75 units apart starting at y 145; e.g. entry 5 sits at -230, one page height
		// below entry 0.
		go.transform.localPosition=new Vector3(0f,145f-75*order,0f);
		go.transform.localScale=new Vector3(1f,1f,1f);
		// Gives the row a reference to this controller before the row initialises from the
		// achievement data.
		go.GetComponent<UIAchievementDetail>().AchiveController=this;
		go.GetComponent<UIAchievementDetail>().InitialCurrentAchivement(achi);	
	}
	
	void _initialEventSlider()
	{
		for(int i=0;i<5;i++)
		{
			// The integer counts become floats through string parsing. For example, 3 done of 10
			// gives a slider value of 0.3, and an empty tab shows 0.
			float currentDone=float.Parse(currentEventPanelDoneAchiNum[i].ToString());
			float currentTotal=float.Parse(currentEventPanelTotalAchiNum[i].ToString());
			EventPanelProgress[i].value=currentTotal>0f ? currentDone/currentTotal : 0f;
		}
	}
	
	void _showAchivementList(int index)
	{
		// Later visits to a built tab do nothing here, so its rows keep the data they had when the
		// tab was first opened.
		if(!eventPanelGenerate[index])
		{
			// Highlights the tab's frame here because the first call, for tab 0, comes from
			// downAchivementData rather than from a click.
			currentEventHandleFrame=UIEventHandleSets[index].transform.FindChild("Frame").gameObject;
			currentEventHandleFrame.gameObject.SetActive(true);
			eventPanelGenerate[index]=true;
			List<AchivementStruct> achiList=_getCurrentAchivementList(index);
			int achivementIndex=achiList.Count;
			for(int i=0;i<achivementIndex;i++)
			{
				_generateAchievementObj(index,i,achiList[i]);
			}
			// Five per page, rounded up, minimum one; e.g. 13 entries give 3 pages and 0 entries
			// give 1.
			totalPageNum[index]=achivementIndex/5;
			if(achivementIndex%5>0)totalPageNum[index]+=1;
			if(totalPageNum[index]==0)totalPageNum[index]+=1;
			// Makes this tab current and returns to page 1, which is the state the arrow handlers
			// read.
			currentActionPanelIndex=index;
			currentPageNumValue=1;
			currentEventHandlePanel=UIGridPanelSets[index];
			currentEventHandlePanel.transform.localPosition=new Vector3(0f,0f,0f);
			currentEventPageTotalNum=totalPageNum[index];
			CurrentPageInfo.text=currentPageNumValue.ToString()+"/"+currentEventPageTotalNum.ToString();
			if(currentEventPageTotalNum<=1)
			{
				RightIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName="tongyong018";
				RightIndex.GetComponent<BoxCollider>().enabled=false;
			}
			else
			{
				RightIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName="tongyong010";
				RightIndex.GetComponent<BoxCollider>().enabled=true;
			}
			LeftIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName="tongyong018";
			LeftIndex.GetComponent<BoxCollider>().enabled=false;
		}
	}
	
	List<AchivementStruct> _getCurrentAchivementList(int index)
	{
		switch(index)
			{
				case(0):
					return AchievementCenterClass.AdventureAchivement;
					
				case(1):
					return AchievementCenterClass.GrownAchivement;
					
				case(2):
					return AchievementCenterClass.EquipmentAchivement;
					
				case(3):
					return AchievementCenterClass.RechargeAchivement;
					
				case(4):
					return AchievementCenterClass.SocialAchivement;
			}
			return null;	
	}
	
	void _disActiveLoading()
	{
		Loading.gameObject.SetActive(false);
	}
	
	void _activeLoading()
	{
		Loading.gameObject.SetActive(true);
		// The overlay hides after a fixed second, regardless of any request in progress.
		Invoke("_disActiveLoading",1f);
	}
	
	void _showAwadEffection()
	{
		UIGlobalEquipmentController.ShowAwardItemEffection(currentAchivementDetail.awardID,currentAchivementDetail.awardNum,transform.parent.transform);
		// The share popup follows the award effect by half a second.
		Invoke("_showSharePop",0.5f);
	}
	
	IEnumerator receiveAchivementData()
	{
		string postString="userid="+PlayerClass.Global_UserId+"&aid="+currentAchivementDetail.achiveId.ToString();
		WWW http=Http.FilterPostData("http://game-api.example/user/achievementaward",postString);
		yield return http;
		SysFunctionClass.NORNETRO("receiveAchivementData**************** : "+http.text);
		// On a transport error, records which request failed so that ErrorBtn can retry it, then
		// stops without parsing.
		if(http.error!=null)
		{
			UIClass.CurrentNetworkConnection="receiveAchivementData";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick=ErrorBtn;
			yield break;
		}
		JSONObject getBackJson=JSONObject.Parse(http.text);
		if(getBackJson["error"].Number==0)
		{
			// On success, reloads the player's basic data and asks the UIPanelUser object to
			// refresh its display. After 0.1 s it plays the award effect, which chains into the
			// share popup.
			LoadData.LoadBasic(getBackJson["basic"].Array);
			GameObject temp=GameObject.Find("UIPanelUser");
			temp.SendMessage("RefreshPlayerMsg");
			Invoke("_showAwadEffection",0.1f);
		}
		else
		{
			// Server-side failures show the reply's msg text instead.
			Http.ShowMsgPop(getBackJson["msg"].Str,transform.parent.transform);
		}
	}
	
	IEnumerator downAchivementData()
	{
		// Waits for the download and classification to finish before reading
		// AchievementCenterClass's static totals.
		yield return StartCoroutine(AchievementCenterClass.DownPlayerAchievement());
		_disActiveLoading();
		totalAchievementNum=AchievementCenterClass.AchivementTotalNum;
		totalUnDoneAchiNum=AchievementCenterClass.AchivementUnDoNum;
		TotalAchievementNum.text=totalAchievementNum.ToString();
		float done=float.Parse((totalAchievementNum-totalUnDoneAchiNum).ToString());
		float all=float.Parse(totalAchievementNum.ToString());
		currentEventPanelTotalAchiNum[0]=AchievementCenterClass.AdventureAchivement.Count;
		currentEventPanelDoneAchiNum[0]=AchievementCenterClass.AdventureAchivementDoneNum;
		currentEventPanelTotalAchiNum[1]=AchievementCenterClass.GrownAchivement.Count;
		currentEventPanelDoneAchiNum[1]=AchievementCenterClass.GrownAchivementDoneNum;
		currentEventPanelTotalAchiNum[2]=AchievementCenterClass.EquipmentAchivement.Count;
		currentEventPanelDoneAchiNum[2]=AchievementCenterClass.EquipmentAchivementDoneNum;
		currentEventPanelTotalAchiNum[3]=AchievementCenterClass.RechargeAchivement.Count;
		currentEventPanelDoneAchiNum[3]=AchievementCenterClass.RechargeAchivementDoneNum;
		currentEventPanelTotalAchiNum[4]=AchievementCenterClass.SocialAchivement.Count;
		currentEventPanelDoneAchiNum[4]=AchievementCenterClass.SocialAchivementDoneNum;
		_initialEventSlider();
		// Opens the first tab, which also sets the current-tab fields that tab clicks and arrows
		// rely on.
		_showAchivementList(0);
	}
	
	
	void ErrorBtn(GameObject go)
	{
		Http.CloseErrorPop();
		// Only a failed award request is retried. The retry reuses the stored achievement, so the
		// same award is requested again.
		switch (UIClass.CurrentNetworkConnection)
					{
						case "receiveAchivementData":
							StartCoroutine("receiveAchivementData");
							break;
					}
	}
}

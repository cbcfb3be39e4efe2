/*
 * Shows a ranking window with four lists: all players and friends, each by level and by arena.
 * Start schedules a delayed server download, and its coroutine parses the reply, builds prefab
 * rows for every list and leaves the all-players level list active. Tab clicks go through
 * CheckListState, which records two selection levels, picks one of four Show methods and replays
 * the tab frame effect. Paging is shared: one pair of arrow buttons and one page label serve
 * whichever list showState names, and each arrow click slides that list's panel by one page
 * height.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UIRankListController : MonoBehaviour
{
		public GameObject UIAllGridPanel;
		public GameObject UIFriendGridPanel;
		public UILabel CurrentPageNum;
		public GameObject LeftButton;
		public GameObject RightButton;
		public UISprite AllButtonShow;
		public UISprite FriendButtonShow;
		public GameObject Loading;
		public GameObject UISetsPanel;
		public UIPanel RankPanel;
		
		/// <summary>
		/// Height of one page: five rows spaced 77 apart (5 × 77 = 385), so shifting a panel by
		/// this amount replaces one page of rows with the next.
		/// </summary>
		private float eventGap = 385.0f;
		/// <summary>
		/// Page counts start at 1 and are recomputed when the lists are built; current pages become
		/// 1-based once a list is built or shown.
		/// </summary>
		private int totalAllPage = 1;
		private int totalFriendPage = 1;
		private int currentAllPage = 0;
		private int currentFriendPage = 0;
		/// <summary>
		/// Selects the list the arrow buttons act on: 0 is all level, 1 is friend level, 2 is all
		/// arena and 3 is friend arena. It stays -1 until the data arrives or a tab is chosen, and
		/// the arrow handlers ignore that value.
		/// </summary>
		private int showState = -1;
		
		/// <summary>
		/// 0 for all players, 1 for friends; kept so that switching between the level and arena
		/// tabs stays on the same audience.
		/// </summary>
		private uint nowStateLv1 = 0;
		/// <summary>
		/// 0 for the level tab, 1 for the arena tab; Init_All_Arena reads it to pick which frame
		/// effect to animate.
		/// </summary>
		private uint nowStateLv2 = 0;
		public GameObject levelEffect;
		public GameObject arenaEffect;
	
		public GameObject UIFriendGridArenaPanel;
		public GameObject UIAllGridArenaPanel;

		/// <summary>
		/// Arena counterparts of the level page counters above, with the same 1-based rules.
		/// </summary>
		private int arenaTotalAllPage = 1;
		private int arenaTotalFriendPage = 1;
		private int arenaCurrentAllPage = 0;
		private int arenaCurrentFriendPage = 0;
    
    void Start()
    {
        MusicCtrl.PlayEffect("DownOp");
        // The download starts half a second later through _loadRankData. Init_All_Arena runs right
        // away with nowStateLv2 at 0, so the level frame animates in and the arena frame is turned
        // aside.
        Invoke("_loadRankData", 0.5f);
        Init_All_Arena();
    }
	
	/// <summary>
	/// Makes the all-players level list the only visible one and raises the All tab sprite above
	/// the Friend one. It then resets paging to the first page: panel back at zero offset, left
	/// arrow disabled, right arrow enabled only if a second page exists. The other three Show
	/// methods repeat these steps for their own panel and counters.
	/// </summary>
	private void ShowAllRank()
	{
		showState = 0;
		UIFriendGridPanel.gameObject.SetActive(false);
		UIAllGridPanel.gameObject.SetActive(true);
		
		UIAllGridArenaPanel.gameObject.SetActive(false);
		UIFriendGridArenaPanel.gameObject.SetActive(false);
		
		AllButtonShow.spriteName = "tongyong089";
		AllButtonShow.depth = 3;
		FriendButtonShow.spriteName = "tongyong090";
		FriendButtonShow.depth = 2;
		
		UIAllGridPanel.transform.localPosition = Vector3.zero;
		currentAllPage = 1;
		// The background sprite set here is always paired with a disabled collider in this class,
		// and the other arrow sprite goes with an enabled one.
		LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
		LeftButton.GetComponent<BoxCollider>().enabled = false;
		CurrentPageNum.text = currentAllPage.ToString() + "/" + totalAllPage.ToString(); 
		if (totalAllPage < 2)
		{
			RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
			RightButton.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
			RightButton.GetComponent<BoxCollider>().enabled = true;
		}
	}

	/// <summary>
	/// Same reset as ShowAllRank, applied to the all-players arena panel and its arena page
	/// counters.
	/// </summary>
	private void ShowAllArena()
	{
		showState = 2;
		UIFriendGridPanel.gameObject.SetActive(false);
		UIAllGridPanel.gameObject.SetActive(false);
		
		UIAllGridArenaPanel.gameObject.SetActive(true);
		UIFriendGridArenaPanel.gameObject.SetActive(false);

		AllButtonShow.spriteName = "tongyong089";
		AllButtonShow.depth = 3;
		FriendButtonShow.spriteName = "tongyong090";
		FriendButtonShow.depth = 2;

		UIAllGridArenaPanel.transform.localPosition = Vector3.zero;
		arenaCurrentAllPage = 1;
		LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
		LeftButton.GetComponent<BoxCollider>().enabled = false;
		CurrentPageNum.text = arenaCurrentAllPage.ToString() + "/" + arenaTotalAllPage.ToString(); 
		if (arenaTotalAllPage < 2)
		{
			RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
			RightButton.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
			RightButton.GetComponent<BoxCollider>().enabled = true;
		}
	}

	/// <summary>
	/// Friend-tab version of ShowAllRank: the Friend tab sprite takes the upper depth, and the
	/// friend level panel is reset to page 1.
	/// </summary>
	private void ShowFriendRank()
	{
		showState = 1;
		UIAllGridPanel.gameObject.SetActive(false);
		UIFriendGridPanel.gameObject.SetActive(true);

		UIAllGridArenaPanel.gameObject.SetActive(false);
		UIFriendGridArenaPanel.gameObject.SetActive(false);

		AllButtonShow.spriteName = "tongyong090";
		AllButtonShow.depth = 2;
		FriendButtonShow.spriteName = "tongyong089";
		FriendButtonShow.depth = 3;
		
		UIFriendGridPanel.transform.localPosition = Vector3.zero;
		currentFriendPage = 1;
		LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
		LeftButton.GetComponent<BoxCollider>().enabled = false;
		CurrentPageNum.text = currentFriendPage.ToString() + "/" + totalFriendPage.ToString(); 
		if (totalFriendPage < 2)
		{
			RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
			RightButton.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
			RightButton.GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	/// <summary>
	/// Friend arena version of the reset, using arenaTotalFriendPage to decide whether the right
	/// arrow starts enabled.
	/// </summary>
	private void ShowFriendArena()
	{
		showState = 3;
		UIAllGridPanel.gameObject.SetActive(false);
		UIFriendGridPanel.gameObject.SetActive(false);

		UIAllGridArenaPanel.gameObject.SetActive(false);
		UIFriendGridArenaPanel.gameObject.SetActive(true);

		AllButtonShow.spriteName = "tongyong090";
		AllButtonShow.depth = 2;
		FriendButtonShow.spriteName = "tongyong089";
		FriendButtonShow.depth = 3;
		
		UIFriendGridArenaPanel.transform.localPosition = Vector3.zero;
		arenaCurrentFriendPage = 1;
		LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
		LeftButton.GetComponent<BoxCollider>().enabled = false;
		CurrentPageNum.text = arenaCurrentFriendPage.ToString() + "/" + arenaTotalFriendPage.ToString(); 
		if (arenaTotalFriendPage < 2)
		{
			RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
			RightButton.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
			RightButton.GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	/// <summary>
	/// Steps the active list back one page by moving its panel down by eventGap. The left arrow is
	/// disabled when leaving page 2, checked before the decrement, so landing on page 1 leaves it
	/// off. The right arrow is re-enabled on every step because a following page now exists. With
	/// showState at -1 no case matches and nothing happens.
	/// </summary>
	private void LeftButtonClick()
	{
		switch (showState)
		{
		    case 0:
		        if (currentAllPage > 1)
				{
					UIAllGridPanel.transform.localPosition -= new Vector3(0.0f, eventGap, 0.0f);
					
					if (currentAllPage == 2)
					{
						LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
						LeftButton.GetComponent<BoxCollider>().enabled = false;
					}
			        currentAllPage--;
					RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
					RightButton.GetComponent<BoxCollider>().enabled = true;
					CurrentPageNum.text = currentAllPage.ToString() + "/" + totalAllPage.ToString(); 
				}
		        break;
		    case 1:
		        if (currentFriendPage > 1)
				{
					UIFriendGridPanel.transform.localPosition -= new Vector3(0.0f, eventGap, 0.0f);
					
					if (currentFriendPage == 2)
					{
						LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
						LeftButton.GetComponent<BoxCollider>().enabled = false;
					}
			        currentFriendPage--;
					RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
					RightButton.GetComponent<BoxCollider>().enabled = true;
					CurrentPageNum.text = currentFriendPage.ToString() + "/" + totalFriendPage.ToString(); 
				}
		        break;
			
			case 2:
			    if (arenaCurrentAllPage > 1)
				{
					UIAllGridArenaPanel.transform.localPosition -= new Vector3(0.0f, eventGap, 0.0f);
					
					if (arenaCurrentAllPage == 2)
					{
						LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
						LeftButton.GetComponent<BoxCollider>().enabled = false;
					}
					arenaCurrentAllPage--;
					RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
					RightButton.GetComponent<BoxCollider>().enabled = true;
					CurrentPageNum.text = arenaCurrentAllPage.ToString() + "/" + arenaTotalAllPage.ToString(); 
				}
				break;
			
			case 3:
			    if (arenaCurrentFriendPage > 1)
				{
					UIFriendGridArenaPanel.transform.localPosition -= new Vector3(0.0f, eventGap, 0.0f);
					
					if (arenaCurrentFriendPage == 2)
					{
						LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
						LeftButton.GetComponent<BoxCollider>().enabled = false;
					}
					arenaCurrentFriendPage--;
					RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
					RightButton.GetComponent<BoxCollider>().enabled = true;
					CurrentPageNum.text = arenaCurrentFriendPage.ToString() + "/" + arenaTotalFriendPage.ToString(); 
				}
				break;
		}
	}
	
	/// <summary>
	/// Steps the active list forward one page by moving its panel up by eventGap. For example, row
	/// index 5 sits at 147 - 385 = -238 and moves to 147, the top row slot. The right arrow is
	/// disabled when the page equals total - 1 before the increment, so with 3 pages, going from 2
	/// to 3 turns it off. The left arrow is re-enabled on every successful step.
	/// </summary>
	private void RightButtonClick()
	{
		switch (showState)
		{
			case 0:
		        if (totalAllPage > 1 && currentAllPage < totalAllPage)
				{
					UIAllGridPanel.transform.localPosition += new Vector3(0.0f, this.eventGap, 0.0f);
					
					if (currentAllPage == (totalAllPage - 1))
					{
						RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
						RightButton.GetComponent<BoxCollider>().enabled = false;
					}
			        currentAllPage++;
					LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
					LeftButton.GetComponent<BoxCollider>().enabled = true;
					CurrentPageNum.text = currentAllPage.ToString() + "/" + totalAllPage.ToString();
				}
		        break;
		    case 1:
		        if (totalFriendPage > 1 && currentFriendPage < totalFriendPage)
				{
					UIFriendGridPanel.transform.localPosition += new Vector3(0.0f, this.eventGap, 0.0f);
					
					if (currentFriendPage == (totalFriendPage - 1))
					{
						RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
						RightButton.GetComponent<BoxCollider>().enabled = false;
					}
			        currentFriendPage++;
					LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
					LeftButton.GetComponent<BoxCollider>().enabled = true;
					CurrentPageNum.text = currentFriendPage.ToString() + "/" + totalFriendPage.ToString();
				}
		        break;
			
			case 2:
		        if (arenaTotalAllPage > 1 && arenaCurrentAllPage < arenaTotalAllPage)
				{
					UIAllGridArenaPanel.transform.localPosition += new Vector3(0.0f, this.eventGap, 0.0f);
					
					if (arenaCurrentAllPage == (arenaTotalAllPage - 1))
					{
						RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
						RightButton.GetComponent<BoxCollider>().enabled = false;
					}
					arenaCurrentAllPage++;
					LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
					LeftButton.GetComponent<BoxCollider>().enabled = true;
					CurrentPageNum.text = arenaCurrentAllPage.ToString() + "/" + arenaTotalAllPage.ToString();
				}
				break;
			case 3:
		        if (arenaTotalFriendPage > 1 && arenaCurrentFriendPage < arenaTotalFriendPage)
				{
					UIFriendGridArenaPanel.transform.localPosition += new Vector3(0.0f, this.eventGap, 0.0f);
					
					if (arenaCurrentFriendPage == (arenaTotalFriendPage - 1))
					{
						RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
						RightButton.GetComponent<BoxCollider>().enabled = false;
					}
					arenaCurrentFriendPage++;
					LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
					LeftButton.GetComponent<BoxCollider>().enabled = true;
					CurrentPageNum.text = arenaCurrentFriendPage.ToString() + "/" + arenaTotalFriendPage.ToString();
				}
				break;
		}
	}
	
	/// <summary>
	/// Plays the close sound and destroys the whole window object.
	/// </summary>
	private void CloseButtonClick()
	{
		MusicCtrl.PlayEffect("DownCL");
        Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Builds one prefab row per entry of the global total rank list under the all-players level
	/// panel. It then derives the page count and sets up the shared arrows and label for this list.
	/// It runs last in the download coroutine, so its showState of 0 and its page label are what
	/// the user first sees.
	/// </summary>
	private void _generateAllRankList()
	{
		List<StructPlayerRankList> RankList = PlayerClass.Global_TotalRankList;
		int RankListCount = RankList.Count;
		for ( int i = 0 ; i < RankListCount; i++ )
		{
			GameObject g = Instantiate(Resources.Load("Prefabs/nornetro/RankListCenter/RankMember")) as GameObject;
			g.transform.parent = UIAllGridPanel.transform;
			// Rows are spaced 77 units down from y = 147: index 0 at 147, index 4 at -161 and
			// index 5 at -238, exactly one eventGap below index 0.
			g.transform.localPosition = new Vector3(0.0f, 147.0f - 77.0f * i, 0.0f);
			g.transform.localScale = Vector3.one;
			// Naming each row by its index gives it a distinct name within its panel.
			g.gameObject.name = i.ToString();
			
			UIRankMember member = g.GetComponent<UIRankMember>();
			StructPlayerRankList list = RankList[i];
			// Appends a configured text entry to the level number.
			member.Level.text = list.user_level + ChineseConfig.MissionTarget[22];
			
			// The attack value and its index child are hidden in every list built here.
			member.AtkValue.gameObject.SetActive(false);
			member.transform.FindChild("AtkIndex").gameObject.SetActive(false);
			
			member.Icon.spriteName = list.role_id;
			string account_id = list.nickname;
			member.Name.text = account_id;
			
			// The rank shown is the 1-based position in the list, not a value read from the entry.
			member.SetRankListFrame(i + 1);
		}
		
		// Ceiling division by five rows per page: 12 entries give 12 / 5 = 2, plus 1 for the
		// remainder, so 3 pages. An empty list gives 0, which is raised to 1 so the label reads
		// 1/1.
		totalAllPage = RankListCount / 5;
		if (RankListCount % 5 > 0)
		{
			totalAllPage++;
		}
		if (totalAllPage == 0)
		{
			totalAllPage++;
		}
		currentAllPage = 1;
		
		LeftButton.GetComponent<BoxCollider>().enabled = false;
		CurrentPageNum.text = currentAllPage.ToString() + "/" + totalAllPage.ToString(); 
		
		if (totalAllPage < 2)
		{
			RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
			RightButton.GetComponent<BoxCollider>().enabled = false;
		}
		else if (totalAllPage > 1)
		{
			RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
			RightButton.GetComponent<BoxCollider>().enabled = true;
		}
		
		showState = 0;
		currentAllPage = 1;
	}
	
	/// <summary>
	/// Same row building as _generateAllRankList, for the global total arena list under the
	/// all-players arena panel. It only disables the right arrow when there is a single page, and
	/// ShowAllArena sets this list's arrow state again when that tab opens.
	/// </summary>
	private void _generateAllArenaList()
	{
		List<StructPlayerRankList> ArenaRankList = PlayerClass.Global_TotalArenaList;
		int ArenaRankListCount = ArenaRankList.Count;
		for ( int i = 0 ; i < ArenaRankListCount; i++ )
		{
			GameObject g = Instantiate(Resources.Load("Prefabs/nornetro/RankListCenter/RankMember")) as GameObject;
			g.transform.parent = UIAllGridArenaPanel.transform;
			g.transform.localPosition = new Vector3(0.0f, 147.0f - 77.0f * i, 0.0f);
			g.transform.localScale = Vector3.one;
			g.gameObject.name = i.ToString();
			
			UIRankMember member = g.GetComponent<UIRankMember>();
			StructPlayerRankList list = ArenaRankList[i];
			member.Level.text = list.user_level + ChineseConfig.MissionTarget[22];
			
			member.AtkValue.gameObject.SetActive(false);
			member.transform.FindChild("AtkIndex").gameObject.SetActive(false);
			
			member.Icon.spriteName = list.role_id;
			string account_id = list.nickname;
			member.Name.text = account_id;
			
			member.SetRankListFrame(i + 1);
		}
		
		arenaTotalAllPage = ArenaRankListCount / 5;
		if (ArenaRankListCount % 5 > 0)
		{
			arenaTotalAllPage++;
		}
		if (arenaTotalAllPage == 0)
		{
			arenaTotalAllPage++;
		}
		arenaCurrentAllPage = 1;
		
		LeftButton.GetComponent<BoxCollider>().enabled = false;
		CurrentPageNum.text = arenaCurrentAllPage.ToString() + "/" + arenaTotalAllPage.ToString(); 
		
		if (arenaTotalAllPage < 2)
		{
			RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
			RightButton.GetComponent<BoxCollider>().enabled = false;
		}
		
		arenaCurrentAllPage = 1;
	}
	
	/// <summary>
	/// Builds the friend level rows and their page count. It leaves the shared label and arrows
	/// alone; ShowFriendRank sets them when the friend tab is opened.
	/// </summary>
	private void _generateFriendRankList()
	{
		List<StructPlayerRankList> FriendRankList = PlayerClass.Global_FriendRankList;
		int FriendRankListCount = FriendRankList.Count;
		for ( int i = 0 ; i < FriendRankListCount; i++ )
		{
			GameObject g = Instantiate(Resources.Load("Prefabs/nornetro/RankListCenter/RankMember")) as GameObject;
			g.transform.parent = UIFriendGridPanel.transform;
			g.transform.localPosition = new Vector3(0.0f, 147.0f - 77.0f * i, 0.0f);
			g.transform.localScale = Vector3.one;
			g.gameObject.name = i.ToString();
			
			UIRankMember member = g.GetComponent<UIRankMember>();
			StructPlayerRankList list = FriendRankList[i];
			member.Level.text = list.user_level + ChineseConfig.MissionTarget[22];
			
			member.AtkValue.gameObject.SetActive(false);
			member.transform.FindChild("AtkIndex").gameObject.SetActive(false);
			
			member.Icon.spriteName = list.role_id;
			string account_id = list.nickname;
			member.Name.text = account_id;
			
			member.SetRankListFrame(i + 1);
		}
		
		totalFriendPage = FriendRankListCount / 5;
		if (FriendRankListCount % 5 > 0)
		{
			totalFriendPage++;
		}
		if (totalFriendPage == 0)
		{
			totalFriendPage++;
		}
		currentFriendPage = 1;
	}
	
	/// <summary>
	/// Builds the friend arena rows from PlayerClass.Global_FiendArenaList and computes their page
	/// count the same way. The arrows and label are left for ShowFriendArena.
	/// </summary>
	private void _generateFriendArenaList()
	{
		List<StructPlayerRankList> FriendArenaList = PlayerClass.Global_FiendArenaList;
		int FriendArenaListCount = FriendArenaList.Count;
		for ( int i = 0 ; i < FriendArenaListCount; i++ )
		{
			GameObject g = Instantiate(Resources.Load("Prefabs/nornetro/RankListCenter/RankMember")) as GameObject;
			g.transform.parent = UIFriendGridArenaPanel.transform;
			g.transform.localPosition = new Vector3(0.0f, 147.0f - 77.0f * i, 0.0f);
			g.transform.localScale = Vector3.one;
			g.gameObject.name = i.ToString();
			
			UIRankMember member = g.GetComponent<UIRankMember>();
			StructPlayerRankList list = FriendArenaList[i];
			member.Level.text = list.user_level + ChineseConfig.MissionTarget[22];
			
			member.AtkValue.gameObject.SetActive(false);
			member.transform.FindChild("AtkIndex").gameObject.SetActive(false);
			
			member.Icon.spriteName = list.role_id;
			string account_id = list.nickname;
			member.Name.text = account_id;
			
			member.SetRankListFrame(i + 1);
		}
		
		arenaTotalFriendPage = FriendArenaListCount / 5;
		if (FriendArenaListCount % 5 > 0)
		{
			arenaTotalFriendPage++;
		}
		if (arenaTotalFriendPage == 0)
		{
			arenaTotalFriendPage++;
		}
		arenaCurrentFriendPage = 1;
	}

	/// <summary>
	/// Posts the user id, waits for the reply and, on success, builds all four lists. On a network
	/// error it records this coroutine's name in UIClass.CurrentNetworkConnection and opens an
	/// error popup under the window's parent. Clicking the popup goes to ErrorBtn, which starts the
	/// download again.
	/// </summary>
	IEnumerator DownPlayerRankList()
	{
		string postString = "userid="+ PlayerClass.Global_UserId;
		// The network error is checked after the payload is passed on, so failed responses also
		// reach TORVEFEN.
		WWW http = Http.FilterPostData("http://game-server.example/user/ranklist/act/total",postString);
		yield return http;
		SysFunctionClass.TORVEFEN(http.text);
		if (http.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownPlayerRankList";
			UIEventListener.Get(Http.ErrorPop(this.transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		
		// The reply is read as JSON, and an "error" number of 0 marks success.
		JSONObject json = JSONObject.Parse(http.text);
		
		if (json.GetNumber("error") == 0)
		{
			// The generators read the PlayerClass lists, so they run only after LoadRankList has
			// been given the reply's list object.
			LoadData.LoadRankList(json["list"].Obj);
			Loading.gameObject.SetActive(false);
			
			_generateFriendRankList();
			
			_generateAllArenaList();
			_generateFriendArenaList();
			
			// Kept last so the shared arrows, label and showState end up describing the
			// all-players level list, the one visible by default.
			_generateAllRankList();
		}
		else
		{
			// On a server-side error code, the loading indicator is hidden, both arrows are
			// disabled and no rows are built.
			Loading.gameObject.SetActive(false);
			
			LeftButton.GetComponent<BoxCollider>().enabled = false;
			RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
			RightButton.GetComponent<BoxCollider>().enabled = false;
		}	
	}
		
	
	private void _loadRankData()
	{
		StartCoroutine("DownPlayerRankList");
	}
	
	/// <summary>
	/// Closes the error popup and retries the download when the recorded connection name is
	/// "DownPlayerRankList"; any other recorded name only closes the popup.
	/// </summary>
	public void ErrorBtn(GameObject go)
	{
        Http.CloseErrorPop();
		
		switch (UIClass.CurrentNetworkConnection)
		{
			case "DownPlayerRankList":
			    StartCoroutine("DownPlayerRankList");
			    break;
		}
	}

	/// <summary>
	/// Dispatches tab clicks by the clicked object's name. All and Friend set the audience and
	/// reset to the level tab, while Level and Arena keep the audience and switch the tab. Each
	/// matched path ends in one Show method, which resets the new list to page 1, and then
	/// Init_All_Arena replays the frame effect. A name not listed changes no state but still
	/// replays the effect.
	/// </summary>
	private void CheckListState(GameObject obj)
	{
		switch (obj.name)
		{
		case "AllButton":
			nowStateLv1 = 0;
			nowStateLv2 = 0;
			ShowAllRank();
			break;
		case "FriendButton":
			nowStateLv1 = 1;
			nowStateLv2 = 0;
			ShowFriendRank ();
			break;
		case "LevelButton":
			nowStateLv2 = 0;
			if(nowStateLv1 == 0)
				ShowAllRank();
			else
				ShowFriendRank();
			break;
		case "ArenaButton":
			nowStateLv2 = 1;
			if(nowStateLv1 == 0)
				ShowAllArena();
			else
				ShowFriendArena();
			break;
		}

		Init_All_Arena();
	}

	/// <summary>
	/// Animates the frame of the selected tab in and snaps the other frame aside; a nowStateLv2
	/// other than 0 or 1 does nothing.
	/// </summary>
	void Init_All_Arena()
	{
		switch(nowStateLv2)
		{
		case 0:
			_showFrameEffects(levelEffect);
			_closeFrameEffects(arenaEffect);
			break;
		case 1:
			_showFrameEffects(arenaEffect);
			_closeFrameEffects(levelEffect);
			break;
		}
	}
	
	/// <summary>
	/// Destroys any existing rotation tween first, then adds a new one that turns the frame from 90
	/// degrees on Y back to facing forward over 0.3 seconds.
	/// </summary>
	private void _showFrameEffects(GameObject pg){
		if(pg.GetComponent<TweenRotation>()){
			Destroy(pg.GetComponent<TweenRotation>());
		}
		
		TweenRotation tr = pg.AddComponent<TweenRotation>();
		tr.from = new Vector3(0,90,0);
		tr.to = Vector3.zero;
		tr.duration = 0.3f;
	}
	
	/// <summary>
	/// Removes any rotation tween so it cannot keep turning the frame, then sets the frame edge-on
	/// at 90 degrees on Y at once.
	/// </summary>
	private void _closeFrameEffects(GameObject pg){
		if(pg.GetComponent<TweenRotation>()){
			Destroy(pg.GetComponent<TweenRotation>());
		}
		
		pg.transform.localRotation = Quaternion.Euler(new Vector3(0,90,0));
	}
}

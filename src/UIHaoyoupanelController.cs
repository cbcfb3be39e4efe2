/*
 * Builds and pages two grids of player cards: one from PlayerClass.Global_FriendList, the other
 * from PlayerClass.Global_Recommend or a nickname search. It also fills a detail panel for the
 * card held in CurrentFrined. Start defers _generateList by half a second; cards are then
 * instantiated from prefabs, eight to a page (four columns by two rows), into FriendPanel or
 * WangyouPanel and tracked in friendList or wangList. friendShow decides which grid the arrow
 * buttons, the page label and ResetCurrentPanel act on, and each grid keeps its own page count and
 * current page. Recommend and search results arrive through HTTP coroutines that rebuild wangList,
 * and refreshWangYou stops a second recommend download from starting while one is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;


/* UI control script of Friend or Aaginst enemy panel. 
 */
public class UIHaoyoupanelController : MonoBehaviour 
{
	/// <summary>
	/// Both objects are hidden on a tab switch, but only when SelectedFriend is true and
	/// LastActionPanel is not null; nothing in this class assigns them.
	/// </summary>
	public GameObject LastActionPanel;
	public GameObject LastSelectedFrame;

	/// <summary>
	/// Start sets this to false; WangyouShow and FriendShow read it to decide whether to hide
	/// LastActionPanel and LastSelectedFrame.
	/// </summary>
	public bool SelectedFriend;

    public GameObject FriendPanel;
    public GameObject WangyouPanel;

    /// <summary>
    /// Tab sprites; the active tab gets the "tongyong089" sprite at depth 5, the inactive one
    /// "tongyong090" at depth 4.
    /// </summary>
    public UISprite FriendIndex;
    public UISprite WangIndex;

    /// <summary>
    /// Page arrows. Their "Background" child shows "tongyong018" whenever the BoxCollider is
    /// disabled and "tongyong010" whenever it is enabled, so sprite and clickability always change
    /// together.
    /// </summary>
    public GameObject LeftIndex;
    public GameObject RightIndex;

    public UIDetailPanelController DetailController;

    public UILabel Lv;
    public UILabel Careen;
    public UISprite PropertyIcon;

    public UILabel Exp;
    public UILabel Life;
    public UILabel Atk;

    public UISprite Skill;

    /// <summary>
    /// Indexed by equipment slot in _showIconInfo: 0 weapon, 1 ring, 2 cloth.
    /// </summary>
    public UISprite[] WeaponBG;
    public UILabel[] WeaponMaxLevel;

    // rebmenber select info.
    public UIFriendDetail CurrentFrined;
    /// <summary>
    /// Shows "current/total" for whichever grid friendShow selects.
    /// </summary>
    public UILabel CurrentPageInfo;

    /// <summary>
    /// True while the friend grid is the visible tab; false on the recommend or search tab.
    /// </summary>
    private bool friendShow = true;

    /// <summary>
    /// Page counts are ceil(count / 8) with a floor of 1, so an empty list still reads "1/1".
    /// </summary>
    private int totalFrinedPage;
    private int currentFriendPage;

    private int totalWangPage;
    private int currentWangPage;

    public GameObject ResetButton;

    public UILabel SearchFriendInput;

    /// <summary>
    /// Card components in grid order; each card's Order field is meant to equal its index here,
    /// which _resetCurrentList relies on.
    /// </summary>
    private List<UIFriendDetail> friendList = new List<UIFriendDetail>();
    private List<UIFriendDetail> wangList = new List<UIFriendDetail>();


    /// <summary>
    /// Filled by LoadSearched and read by _generateRelativeWangyouList; it is cleared at the start
    /// of every parse.
    /// </summary>
    private List<StructPlayerFriendList> searchedFriendList = new List<StructPlayerFriendList>();

    /// <summary>
    /// Vertical distance between pages: two rows of 185 units each make 370. With the 1.2 scale set
    /// in Start, a page becomes 370 * 1.2 = 444 units tall, which is why Start raises this to 445.
    /// </summary>
    private float pageGap = 370;


    public GameObject Loading;

	// Use this for initialization
	void Start () 
    {
        // Set before anything else so other objects can reach this panel through the static
        // Instance.
        Instance = this;

        //play music.
        MusicCtrl.PlayEffect("pop");

        friendShow = true;


		SelectedFriend = false;


        //first time load data sometimes slow. So need slow for a time.
        Invoke("_generateList", 0.5f);
      

        // At any width other than 1024 or 2048, both grids are enlarged by 1.2 and the clip
        // rectangle is widened. pageGap is raised to match so that one arrow click still moves
        // exactly one page.
        if (Screen.width != 1024 && Screen.width != 2048)
        {
            FriendPanel.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            WangyouPanel.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            GetComponent<UIPanel>().clipRange = new Vector4(0, 0, 950, 442);

            pageGap = 445;
        }
	}
    public static UIHaoyoupanelController Instance;

    /// <summary>
    /// Needs CurrentFrined to be set first; every value shown comes from that card's fields, which
    /// _generateFriendInfo filled when the card was built.
    /// </summary>
    public void ShowDetailPanel()
    {
        //filling the related info.
        Lv.text = CurrentFrined.RoleLevel + ChineseConfig.MissionTarget[22];
        // Careen holds the role id as a string, which _getCurrentMemberCareen maps to a name, or
        // to an empty string for ids outside 1001–1008.
        Careen.text = _getCurrentMemberCareen(CurrentFrined.Careen);

        PropertyIcon.spriteName = CurrentFrined.PropertiesIcon;
        // MakePixelPerfect resets the sprite to its native size, so the 1.25 scale must be applied
        // after it or it would be overwritten.
        PropertyIcon.MakePixelPerfect();
        PropertyIcon.transform.localScale = new Vector3(1.25f, 1.25f, 1f);

        List<string> clothInfo = _clothPropertiesInfo(CurrentFrined.ClothID, CurrentFrined.ClothLevel);


        // _clothPropertiesInfo returns [effect text, added value], so this shows text such as
        // "effect+25".
        Exp.text = clothInfo[0] + "+" + clothInfo[1];
        Life.text = CurrentFrined.HPValue.ToString();
        Atk.text = CurrentFrined.AtkValue.ToString();

        Skill.spriteName = CurrentFrined.SkillIcon;

        //equipment.
        _showIconInfo(CurrentFrined.WeaponID, 0, CurrentFrined.WeaponLevel);
        _showIconInfo(CurrentFrined.RingID, 1, CurrentFrined.RingLevel);
        _showIconInfo(CurrentFrined.ClothID, 2, CurrentFrined.ClothLevel);

        DetailController.EntroyStage();
    }

    /// <summary>
    /// Resets the current panel. Call from Hyoyou Friend panel.
    /// </summary>
    /// <param name="index">Index.</param>
    public void ResetCurrentPanel(int index)
    {
        // Removes the card at index from whichever grid is visible and recomputes that grid's page
        // count. Example: 9 friends, remove one, and 8 are left: 8 / 8 = 1 with no remainder, so
        // the count drops to 1 page.
        if (friendShow)
        {
            //destroy current object.
            _resetCurrentList(index, friendList);
            

            totalFrinedPage = friendList.Count / 8;

            if (friendList.Count % 8 > 0)
            {
                totalFrinedPage += 1;
            }

            if (friendList.Count == 0)
            {
                totalFrinedPage = 1;
            }

            // The page, the arrows and the panel position are only reset when one page or fewer
            // remain; with more pages the current page and offset are left as they were.
            if (totalFrinedPage <= 1)
            {
                currentFriendPage = 1;

                RightIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
                RightIndex.GetComponent<BoxCollider>().enabled = false;
                LeftIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
                LeftIndex.GetComponent<BoxCollider>().enabled = false;
                FriendPanel.transform.localPosition = new Vector3(0, 0, 0);
            }

            CurrentPageInfo.text = currentFriendPage + "/" + totalFrinedPage;
        }
        else
        {
            //destroy current object.
            _resetCurrentList(index, wangList);

            totalWangPage = wangList.Count / 8;
            
            if (wangList.Count % 8 > 0)
            {
                totalWangPage += 1;
            }

            // Same effect as the friend branch's Count == 0 check, since an empty list gives 0 / 8
            // = 0 with no remainder.
            if (totalWangPage == 0 )
            {
                totalWangPage = 1;
            }

            if (totalWangPage <= 1)
            {
                currentWangPage = 1;

                RightIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
                RightIndex.GetComponent<BoxCollider>().enabled = false;
                LeftIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
                LeftIndex.GetComponent<BoxCollider>().enabled = false;
                WangyouPanel.transform.localPosition = new Vector3(0, 0, 0);
            }

            CurrentPageInfo.text = currentWangPage + "/" + totalWangPage;
        }
    }


    /// <summary>
    /// A non-empty name clears the recommend cards and starts a search download; an empty name
    /// reloads the recommend list through ResetWangClick. Either way the recommend tab is shown at
    /// once.
    /// </summary>
    public void SearchRelativeFriend()
    {
        string searchString = SearchFriendInput.text;

        if (searchString.Length > 0)
        {
            if (wangList.Count > 0)
            {
                for (int i = 0; i < wangList.Count; i ++)
                {
                    // Destroying the cards before Clear is needed; Clear alone would leave their
                    // GameObjects under WangyouPanel.
                    Destroy(wangList[i].gameObject);
                }
            }

            wangList.Clear();

            StartCoroutine(DownloadSearchedWang(searchString));
        }
        else
        {
            ResetWangClick();
        }

        // This runs before the download ends, so the arrows use the old totalWangPage until
        // _generateRelativeWangyouList or _generateActualWangyouList redraws them.
        WangyouShow();

    }


    #region button click happened here.


    /// <summary>
    /// Switches to the recommend tab. It always returns to page 1 and resets the panel offset, so
    /// whatever page was scrolled to before is lost.
    /// </summary>
    private void WangyouShow()
    {
        FriendPanel.gameObject.SetActive(false);
        WangyouPanel.gameObject.SetActive(true);
        WangIndex.spriteName = "tongyong089";
        WangIndex.depth = 5;
        FriendIndex.spriteName = "tongyong090";
        FriendIndex.depth = 4;
        friendShow = false;

        currentWangPage = 1;

        // Right arrow is enabled only if there is a second page; the left arrow is always disabled
        // on page 1.
        if (totalWangPage <= 1)
        {
            RightIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
            RightIndex.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            RightIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
            RightIndex.GetComponent<BoxCollider>().enabled = true;
        }

        LeftIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
        LeftIndex.GetComponent<BoxCollider>().enabled = false;
        WangyouPanel.transform.localPosition = new Vector3(0, 0, 0);

        CurrentPageInfo.text = currentWangPage + "/" + totalWangPage;


        if (SelectedFriend && LastActionPanel != null)
        {
            LastActionPanel.gameObject.SetActive(false);
            LastSelectedFrame.gameObject.SetActive(false);
        }

        // The reset button is only shown on this tab; FriendShow hides it again.
        ResetButton.gameObject.SetActive(true);
    }


    /// <summary>
    /// Mirror of WangyouShow for the friend tab: page 1, panel offset back to zero, and arrows set
    /// from totalFrinedPage.
    /// </summary>
    private void FriendShow()
    {
        ResetButton.gameObject.SetActive(false);

        WangyouPanel.gameObject.SetActive(false);
        FriendPanel.gameObject.SetActive(true);
        WangIndex.spriteName = "tongyong090";
        WangIndex.depth = 4;
        FriendIndex.spriteName = "tongyong089";
        FriendIndex.depth = 5;

        friendShow = true;

        currentFriendPage = 1;

        if (totalFrinedPage <= 1)
        {
            RightIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
            RightIndex.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            RightIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
            RightIndex.GetComponent<BoxCollider>().enabled = true;
        }

        LeftIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
        LeftIndex.GetComponent<BoxCollider>().enabled = false;
        FriendPanel.transform.localPosition = new Vector3(0, 0, 0);

        CurrentPageInfo.text = currentFriendPage + "/" + totalFrinedPage;

        if (SelectedFriend && LastActionPanel != null)
        {
            LastActionPanel.gameObject.SetActive(false);
            LastSelectedFrame.gameObject.SetActive(false);
        }

    }

    #region panel move.

    /// <summary>
    /// Goes back one page by moving the grid down by pageGap. Leaving page 2 disables the left
    /// arrow, and the right arrow is always re-enabled because a later page now exists.
    /// </summary>
    void LeftButtonClick()
    {

        if (friendShow)
        {
            // At page 1 nothing happens, so a stray click cannot move the grid above its starting
            // offset.
            if (currentFriendPage > 1)
            {
                FriendPanel.transform.localPosition -= new Vector3(0, pageGap, 0);
                if (currentFriendPage == 2)
                {
                    LeftIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
                    LeftIndex.GetComponent<BoxCollider>().enabled = false;
                }

                currentFriendPage -= 1;
                RightIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
                RightIndex.GetComponent<BoxCollider>().enabled = true;

                CurrentPageInfo.text = currentFriendPage + "/" + totalFrinedPage;

            }
   
        }
        else
        {
            if (currentWangPage > 1)
            {
                WangyouPanel.transform.localPosition -= new Vector3(0, pageGap, 0);
                if (currentWangPage == 2)
                {
                    LeftIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
                    LeftIndex.GetComponent<BoxCollider>().enabled = false;
                }

                currentWangPage -= 1;
                RightIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
                RightIndex.GetComponent<BoxCollider>().enabled = true;

                CurrentPageInfo.text = currentWangPage + "/" + totalWangPage;
            }
        }

    }

    /// <summary>
    /// Goes forward one page by moving the grid up by pageGap, which brings the next two rows into
    /// the clip area. Example: card 9 sits at row 2 (y = 95 - 2 * 185 = -275); raising the panel by
    /// 370 puts it at y = 95, where page 1 began.
    /// </summary>
    void RightButtonClick()
    {
        if (friendShow)
        {
            if (totalFrinedPage > 1)
            {
                if (currentFriendPage < totalFrinedPage)
                {
                    FriendPanel.transform.localPosition += new Vector3(0, pageGap, 0);

                    // Checked before the increment: reaching the last page disables the right
                    // arrow.
                    if (currentFriendPage == totalFrinedPage - 1)
                    {
                        RightIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
                        RightIndex.GetComponent<BoxCollider>().enabled = false;
                    }

                    currentFriendPage += 1;
                    LeftIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
                    LeftIndex.GetComponent<BoxCollider>().enabled = true;

                    CurrentPageInfo.text = currentFriendPage + "/" + totalFrinedPage;
                }
            }

        }
        else
        {
            if (totalWangPage > 1)
            {
                if (currentWangPage < totalWangPage)
                {
                    WangyouPanel.transform.localPosition += new Vector3(0, pageGap, 0);

                    if (currentWangPage == totalWangPage - 1)
                    {
                        RightIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
                        RightIndex.GetComponent<BoxCollider>().enabled = false;
                    }

                    currentWangPage += 1;
                    LeftIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
                    LeftIndex.GetComponent<BoxCollider>().enabled = true;

                    CurrentPageInfo.text = currentWangPage + "/" + totalWangPage;
                }
            }
        }

    }

    /// <summary>
    /// Set when a recommend download starts and cleared in DownloadWang right after the response
    /// arrives.
    /// </summary>
    private bool refreshWangYou;

    /// <summary>
    /// refreshWangYou blocks repeated refresh clicks while a download is running. It is cleared
    /// once the download finishes, whatever the response.
    /// </summary>
    void ResetWangClick()
    {
        if (!refreshWangYou)
        {
            refreshWangYou = true;
            // Old cards are destroyed before the list is cleared so that
            // _generateActualWangyouList does not add new cards on top of them.
            if (wangList.Count > 0)
            {
                for (int i = 0; i < wangList.Count; i++)
                {
                    Destroy(wangList[i].gameObject);
                }
            }

            wangList.Clear();

            StartCoroutine("DownloadWang");

        }
    }
    #endregion

    #endregion
    #region net controller the target friend.

    /// <summary>
    /// Fetches the recommend list for PlayerClass.Global_UserId. On success it passes the "list"
    /// array to LoadData.LoadRecommend and then rebuilds the grid from
    /// PlayerClass.Global_Recommend; a non-zero "error" shows the "msg" text in a popup instead.
    /// </summary>
    private IEnumerator DownloadWang()
    {
        WWW http = new WWW("http://game-api.example/user/teamfriend/act/recommendlist/userid/" + PlayerClass.Global_UserId);

        yield return http;

        // Cleared before any parsing, so a failed or rejected request still allows the next
        // refresh click.
        refreshWangYou = false;

        // A failed request or unparsable text ends the download without changing the list.
        JSONObject getBackJson = http.error == null ? JSONObject.Parse(http.text) : null;
        if (getBackJson == null)
        {
            yield break;
        }
		
        // An "error" of 0 means success in this response format; any other number is treated as a
        // server-side refusal.
        if (getBackJson["error"].Number == 0)
		{
            LoadData.LoadRecommend(getBackJson["list"].Array);

            _generateActualWangyouList();
		}
		else
		{
			_showPopUp(getBackJson["msg"].Str);
		}
	}

    /// <summary>
    /// Posts the player id and the nickname as form fields. A network error records
    /// "DownloadSearchedWang" in UIClass.CurrentNetworkConnection and opens an error popup whose
    /// button calls ErrorBtn; otherwise it parses the results and rebuilds the grid.
    /// </summary>
    private IEnumerator DownloadSearchedWang(string name)
    {
        
        string postString = "userid=" + PlayerClass.Global_UserId + "&nickname=" + name;

        WWW http = Http.FilterPostData("http://game-api.example/user/friends/act/search", postString);

        yield return http;
        
        if (http.error != null)
        {
            //add the network connection control.
            UIClass.CurrentNetworkConnection = "DownloadSearchedWang";
            UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
            yield break;
        }
        
        JSONObject getBackJson = JSONObject.Parse(http.text);
		
        if (getBackJson["error"].Number == 0)
        {
            // LoadSearched must run before _generateRelativeWangyouList, which reads
            // searchedFriendList.
            LoadSearched(getBackJson["list"].Array);

            _generateRelativeWangyouList();

        }
        else
        {
            _showPopUp(getBackJson["msg"].Str);
        }
    }



    /// <summary>
    /// Retries whichever request was recorded in UIClass.CurrentNetworkConnection. The search is
    /// retried with the input's text at the time of the click, not the name used first.
    /// </summary>
    private void ErrorBtn(GameObject go)
    {
        Http.CloseErrorPop();
        switch (UIClass.CurrentNetworkConnection)
        {
            case "DownloadSearchedWang":
                StartCoroutine("DownloadSearchedWang", SearchFriendInput.text);
                break;

            default:
                break;
        }
    }


    /// <summary>
    /// Each result item is a positional array of 16 strings, mapped index by index onto
    /// StructPlayerFriendList; the order of indexes here must follow the order the server sends.
    /// </summary>
    private void LoadSearched(JSONArray json)
    {
        searchedFriendList.Clear();


		foreach (JSONValue item in json)
		{
			// Each item is re-parsed from its own text as an array so that it can be read by
			// position.
			JSONArray newData = JSONArray.Parse(item.ToString());

            StructPlayerFriendList info = new StructPlayerFriendList();
            
            info.user_id =  newData[0].Str;
            
            info.nickname =  newData[1].Str;
            
            info.user_level =  newData[2].Str;
            
            info.user_atk =  newData[3].Str;
            
            info.user_hp =  newData[4].Str;
            
            info.atk =  newData[5].Str;
            
            info.role_id =  newData[6].Str;
            
            info.cloth =  newData[7].Str;
            
            info.cloth_level =  newData[8].Str;

            info.ring = newData[9].Str;

            info.weapon = newData[10].Str;
            
            info.skill =  newData[11].Str;
            
            info.skillLevel =  newData[12].Str;
            
            info.skillAtk =  newData[13].Str;

            // The ring and weapon levels come last, at indexes 14 and 15, after the skill fields
            // rather than next to their ids.
            info.ring_level = newData[14].Str;

            info.weapon_level = newData[15].Str;
			
            searchedFriendList.Add(info);

		}

    }



    /// <summary>
    /// Instantiates the shared popup prefab under this panel at unit scale and zero offset and puts
    /// contentInfo in its Content label.
    /// </summary>
    private void _showPopUp(string contentInfo)
	{
        GameObject popuppre = Instantiate(Resources.Load("Prefabs/yululu/Common/SystemPopUp")) as GameObject;
		
        popuppre.transform.parent = transform;
		popuppre.transform.localScale = new Vector3(1,1,1);
		popuppre.transform.localPosition = new Vector3(0,0,0);
		
		string tempString = contentInfo;
		
		popuppre.GetComponent<UISystemPopUp>().Content.text = tempString;
		// Called after the text is set; ResetSingleType is a member of UISystemPopUp.
		popuppre.GetComponent<UISystemPopUp>().ResetSingleType();
	}

    #endregion

    #region generate

    /// <summary>
    /// Generates the list.
    /// </summary>
    private void _generateList()
    {

        Loading.gameObject.SetActive(false);

        _generateFriendList();

        _generateWangyouList();
    }

    /// <summary>
    /// Shows the icon info.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="index">Index.</param>
    private void _showIconInfo(int id, int index, int addLevel)
    {
        // Star levels 1 to 5 choose a matching background; any other value falls back to the
        // one-star background.
        int currentStar = EquipmentClass.GetCurrentEquipInfo(id).StarLevel;
        string bgString = string.Empty;
        switch (currentStar)
        {
            case 1:
                {
                    bgString = "ICON_One_D";
                }
                break;
            case 2:
                {
                    bgString = "ICON_Two_D";
                }
                break;
            case 3:
                {
                    bgString = "ICON_Three_D";
                }
                break;
            case 4:
                {
                    bgString = "ICON_Four_D";
                }
                break;
            case 5:
                {
                    bgString = "ICON_Five_D";
                }
                break;
            default:
                {
                    bgString = "ICON_One_D";
                }
                break;
        }

        WeaponBG[index].spriteName = bgString;


        // Removes the icon placed by an earlier call, which was named after the slot index, so
        // that opening another player's detail does not stack icons.
        if (WeaponBG[index].transform.parent.FindChild(index.ToString()))
        {
            Destroy(WeaponBG[index].transform.parent.FindChild(index.ToString()).gameObject);
        }

        GameObject showGo = UIGlobalEquipmentController.ShowCurrentEquipmentIcon(id, WeaponBG[index].transform.parent.transform);
        showGo.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        showGo.GetComponent<UISprite>().depth = 4;
        showGo.transform.localPosition = Vector3.zero;
        // The name is what the lookup above finds the next time this slot is shown.
        showGo.gameObject.name = index.ToString();

        // The "+N" badge's parent is shown only for a positive enhance level; at level 0 the whole
        // badge is hidden.
        if (addLevel > 0)
        {
            WeaponMaxLevel[index].transform.parent.gameObject.SetActive(true);
            WeaponMaxLevel[index].text = "+" + addLevel;
        }
        else
        {
            WeaponMaxLevel[index].transform.parent.gameObject.SetActive(false);
        }


    }
    /// <summary>
    /// Generates the friend list.
    /// </summary>
    private void _generateFriendList()
    {
        // Builds the friend cards from PlayerClass.Global_FriendList, then sets up the page count
        // and arrows. Example: 17 friends gives 17 / 8 = 2 with remainder 1, so 3 pages, and the
        // label reads "1/3".
        List<StructPlayerFriendList> fri = PlayerClass.Global_FriendList;

        int totalCount = fri.Count;

        _generateFriendInfo(fri, "haoyou", FriendPanel.transform, friendList);
		

		totalFrinedPage = totalCount / 8;

		if (totalCount % 8 > 0)
		{
			totalFrinedPage += 1;
		}

		if (totalFrinedPage == 0)
		{
			totalFrinedPage = 1;
		}

		currentFriendPage = 1;

		// With more than one page the right arrow is left as it is in the scene; this method only
		// disables it.
		if (totalFrinedPage <= 1)
		{
			RightIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
			RightIndex.GetComponent<BoxCollider>().enabled = false;
		}
		LeftIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
		LeftIndex.GetComponent<BoxCollider>().enabled = false;

		CurrentPageInfo.text = currentFriendPage + "/" + totalFrinedPage;

    }


    /// <summary>
    /// Generates the wangyou list.
    /// </summary>
    private void _generateWangyouList()
    {
        // Only downloads when the cached recommend list is empty; otherwise the cached entries are
        // shown without a request.
        if (PlayerClass.Global_Recommend.Count <= 0)
        {
            StartCoroutine("DownloadWang");
        }
        else
        {
            _generateActualWangyouList();
        }

    }

    /// <summary>
    /// Builds the recommend cards from PlayerClass.Global_Recommend and sets its page count. It
    /// expects wangList to be empty first so that card Orders match list positions.
    /// </summary>
    private void _generateActualWangyouList()
    {
        List<StructPlayerFriendList> fri = PlayerClass.Global_Recommend;
        
        int totalCount = fri.Count;
        
        _generateFriendInfo(fri, "Wangyou", WangyouPanel.transform, wangList);
        
        
        totalWangPage = totalCount / 8;
        
        if (totalCount % 8 > 0)
        {
            totalWangPage += 1;
        }
        
        if (totalWangPage == 0)
        {
            totalWangPage = 1;
        }
        
        currentWangPage = 1;

        // A refresh finishing on the recommend tab resets its page, arrows and label to the new list.
        if (!friendShow)
        {
            WangyouShow();
        }
    }


    /// <summary>
    /// Builds cards from the search results and always redraws the arrows and label, since the
    /// recommend tab is already visible by the time the search returns.
    /// </summary>
    private void _generateRelativeWangyouList()
    {
        List<StructPlayerFriendList> fri = searchedFriendList;
        
        int totalCount = fri.Count;

        // With no results no cards are created, and the page label falls back to "1/1".
        if (totalCount > 0)
        {
            _generateFriendInfo(fri, "Wangyou", WangyouPanel.transform, wangList);
        }
        
        
        totalWangPage = totalCount / 8;
        
        if (totalCount % 8 > 0)
        {
            totalWangPage += 1;
        }
        
        if (totalWangPage == 0)
        {
            totalWangPage = 1;
        }
        
        currentWangPage = 1;

        if (totalWangPage <= 1)
        {
            RightIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
            RightIndex.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            RightIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong010";
            RightIndex.GetComponent<BoxCollider>().enabled = true;
        }
        LeftIndex.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong018";
        LeftIndex.GetComponent<BoxCollider>().enabled = false;

        CurrentPageInfo.text = currentWangPage + "/" + totalWangPage;

    }

    /// <summary>
    /// Generates the friend info.
    /// </summary>
    /// <param name="fri">Fri.</param>
    /// <param name="prefabname">Prefabname.</param>
    /// <param name="parentTr">Parent tr.</param>
    private void _generateFriendInfo(List<StructPlayerFriendList> fri, string prefabname, Transform parentTr, List<UIFriendDetail> ownerList)
    {
        // Creates one card per entry and places entry i at column i % 4 and row i / 4. Example: i
        // = 5 is column 1, row 1, at (-297.5 + 200, 95 - 185) = (-97.5, -90). Each card is
        // appended to ownerList with Order = i.
        List<StructPlayerFriendList> newFriendsInfo = fri;


        for (int i = 0; i < newFriendsInfo.Count; i ++)
        {
            GameObject friend = Instantiate(Resources.Load("Prefabs/yululu/HaoYouCenter/" + prefabname)) as GameObject;
            friend.transform.parent = parentTr;
            friend.transform.localScale = new Vector3(1, 1, 1);

            friend.gameObject.name = i.ToString();

            int x = i % 4;
            int y = i / 4;

            friend.transform.localPosition = new Vector3(-297.5f + x * 200, 95 - y * 185, 0);

            StructPlayerFriendList newFriendInfo = newFriendsInfo[i];

            UIFriendDetail friendDetail = friend.GetComponent<UIFriendDetail>();

            friendDetail.UserID = newFriendInfo.user_id;

            // int.Parse throws if role_id, user_level, weapon, weapon_level, ring_level or
            // cloth_level is missing or not numeric, which stops the loop part way through the
            // list.
            friendDetail.RoldID = int.Parse(newFriendInfo.role_id);

            friendDetail.Careen = friendDetail.RoldID.ToString();

            friendDetail.RoleLevel = int.Parse(newFriendInfo.user_level);

            friendDetail.WeaponID =  int.Parse(newFriendInfo.weapon);
            
            friendDetail.WeaponLevel = int.Parse(newFriendInfo.weapon_level);

            // Only ring and cloth ids may be null; a null id becomes 0. The matching level fields
            // are still parsed.
            if (newFriendInfo.ring != null)
            {
                friendDetail.RingID = int.Parse(newFriendInfo.ring);
            }
            else
            {
                friendDetail.RingID = 0;
            }

            friendDetail.RingLevel = int.Parse(newFriendInfo.ring_level);

            if (newFriendInfo.cloth != null)
            {
                friendDetail.ClothID = int.Parse(newFriendInfo.cloth);
            }
            else
            {
                friendDetail.ClothID = 0;
            }

            friendDetail.ClothLevel = int.Parse(newFriendInfo.cloth_level);

            friendDetail.SkillIcon = newFriendInfo.skill;


            //get basic info of the weapon and ring.

            int ringAtk = 0;

            // The ring's added value is looked up only for a real ring id, so RingID 0 adds
            // nothing.
            if (friendDetail.RingID != 0)
            {
                ringAtk = int.Parse(SysFunctionClass.GetEquipmentByIdAndLevel(newFriendInfo.ring, newFriendInfo.ring_level).added);
            }

            // Attack shown in the detail panel is the player's base attack plus the weapon's
            // "added" value at its level. Example: user_atk "120" and a weapon adding "30" give
            // 150; hit points likewise add the ring's value.
            friendDetail.AtkValue = int.Parse(newFriendInfo.user_atk) + (int.Parse(SysFunctionClass.GetEquipmentByIdAndLevel(newFriendInfo.weapon, newFriendInfo.weapon_level).added));
            friendDetail.HPValue = int.Parse(newFriendInfo.user_hp) + ringAtk;


            friendDetail.lblName.text = newFriendInfo.nickname;

            friendDetail.lblLV.text = (int.Parse(newFriendInfo.user_level)).ToString() + ChineseConfig.MissionTarget[22];

            // The card labels show the raw server values, without the equipment bonuses added
            // above.
            friendDetail.lblHP.text = newFriendInfo.user_hp;

            friendDetail.lblATK.text = newFriendInfo.user_atk;


            friendDetail.Iconname.spriteName =   friendDetail.RoldID.ToString();

            friendDetail.UserName =  newFriendInfo.nickname;

            string currentFriendName = friendDetail.lblName.text;


            friendDetail.lblName.text = currentFriendName;

            List<string> clothInfo = _clothPropertiesInfo(friendDetail.ClothID, friendDetail.ClothLevel);

            friendDetail.EffectsValue.text = clothInfo[0] + "+" + clothInfo[1];
          


            // The role's property picks both the text and the icon used later by ShowDetailPanel.
            SoldierStruct _detail = TeamManagerClass.GetSoldierDetail(friendDetail.RoldID);

            List<string> resultString = _getCurrentMemberProperty(_detail.RoleProperty);

            friendDetail.PropertiesValue = resultString[0];
            friendDetail.PropertiesIcon = resultString[1];

            // Experience is taken from the captain upgrade table for the player's level.
            CaptainStruct _captain = TeamManagerClass.GetCaptainUpgradeDetail(friendDetail.RoleLevel);

            friendDetail.ExpValue = _captain.CaptainEnhanceExpValue;

            friendDetail.Order = i;

            ownerList.Add(friendDetail);
        }
    }

    #endregion

    #region some tool function to assistant generating.

    /// <summary>
    /// Gets the current member property.
    /// </summary>
    /// <returns>The current member property.</returns>
    /// <param name="id">Identifier.</param>
    private List<string> _getCurrentMemberProperty(int id)
    {
        List<string> temp = new List<string>();

        switch (id)
        {
            case 1:
                {
                    temp.Add(ChineseConfig.MemberProperty[0]);
                    temp.Add("tongyong075");
                }
                break;
            case 2:
                {
                    temp.Add(ChineseConfig.MemberProperty[1]);
                    temp.Add("tongyong076");
                }
                break;
            case 3:
                {
                    temp.Add(ChineseConfig.MemberProperty[2]);
                    temp.Add("tongyong077");
                }
                break;
            case 4:
                {
                    temp.Add(ChineseConfig.MemberProperty[3]);
                    temp.Add("duiwu020");
                }
                break;
            default:
                {
                    temp.Add(ChineseConfig.MemberProperty[3]);
                    temp.Add("duiwu020");
                }
                break;
        }

        return temp;
    }

    /// <summary>
    /// Gets the cloth properties info.
    /// </summary>
    /// <returns>The cloth properties info.</returns>
    /// <param name="id">Identifier.</param>
    /// <param name="level">Level.</param>
    private List<string> _clothPropertiesInfo(int id, int level)
    {
        int currentClothId = id;
        EquiptmentStruct currentEquipmentInfo = EquipmentClass.GetCurrentEquipInfo(currentClothId);

        int propertyId = currentEquipmentInfo.Property;

        List<string> temp = new List<string>();

        switch (propertyId)
        {
            case 3:
                {
                    temp.Add(ChineseConfig.ClothEffection[1]);
                }
                break;
            case 4:
                {
                    temp.Add(ChineseConfig.ClothEffection[0]);
                }
                break;
            case 5:
                {
                    temp.Add(ChineseConfig.ClothEffection[3]);
                }
                break;
            case 6:
                {
                    temp.Add(ChineseConfig.ClothEffection[2]);
                }
                break;
            default:
                {
                    temp.Add(ChineseConfig.ClothEffection[4]);
                }
                break;
        }

        EquiptmentEnhanceStruct currentEquipmentEnhanceInfo = EquipmentClass.GetCurrentEquiptEnhanceDetail(currentClothId, level.ToString());

        temp.Add(currentEquipmentEnhanceInfo.EquitAdded.ToString());

        return temp;
    }



    /// <summary>
    /// Resets the current list.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="currentList">Current list.</param>
    private void _resetCurrentList(int index, List<UIFriendDetail> currentList)
    {
        // Shifts every later card back one slot before removing the card at index. A card at
        // column 0 (Order % 4 == 0) moves up one row by 185 to the previous row's last column; any
        // other card moves left by 200. This keeps Order equal to list position after RemoveAt.
        for (int i = index + 1; i < currentList.Count; i++)
        {
            if (currentList[i].Order % 4 == 0)
            {
                currentList[i].transform.localPosition = new Vector3(302.5f, currentList[i].transform.localPosition.y + 185f, 0);
            }
            else
            {
                currentList[i].transform.localPosition -= new Vector3(200f, 0, 0);
            }

            currentList[i].Order -= 1;
        }

        // The card is destroyed only after the loop, so the later cards are shifted relative to
        // their positions before the removal.
        Destroy(currentList[index].gameObject);
        currentList.RemoveAt(index);
    }



    /// <summary>
    ///  Gets the current member careen.
    /// </summary>
    /// <returns>The current member careen.</returns>
    /// <param name="id">Identifier.</param>
    private string _getCurrentMemberCareen(string id)
    {
        string temp = string.Empty;

        switch (id)
        {
            case "1001":
                {
                    temp = ChineseConfig.ChineseString_RoleName[0];
                }
                break;
            case "1002":
                {
                    temp = ChineseConfig.ChineseString_RoleName[1];
                }
                break;
            case "1003":
                {
                    temp = ChineseConfig.ChineseString_RoleName[2];
                }
                break;
            case "1004":
                {
                    temp = ChineseConfig.ChineseString_RoleName[3];
                }
                break;
            case "1005":
                {
                    temp = ChineseConfig.ChineseString_RoleName[4];
                }
                break;
            case "1006":
                {
                    temp = ChineseConfig.ChineseString_RoleName[5];
                }
                break;
            case "1007":
                {
                    temp = ChineseConfig.ChineseString_RoleName[6];
                }
                break;
            case "1008":
                {
                    temp = ChineseConfig.ChineseString_RoleName[7];
                }
                break;
            default:
                break;
        }
        return temp;
    }

    #endregion
}

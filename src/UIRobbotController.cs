/*
 * Drives a screen that lists opponents fetched from a game server, shows four fixed reward icons,
 * and lets the player refresh the list or start a battle. Start builds the reward icons, scales
 * the middle panel by screen width, routes every button to EventHandleAction and starts the
 * DownLoadRobbotDat coroutine. Each of the three coroutines posts the user id to a server endpoint
 * and parses the JSON reply. It writes the results into shared static state on UIClass,
 * PlayerClass and LoadData before it updates labels or loads a scene. On a network error each
 * coroutine stores its own name in UIClass.CurrentNetworkConnection, so ErrorBtn can restart that
 * same coroutine from the error popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIRobbotController : MonoBehaviour
{
    /// <summary>
    /// Buttons whose clicks all go to EventHandleAction, which picks a branch by the GameObject's
    /// name, so each name must match a switch case exactly.
    /// </summary>
    public UIEventListener[] EventAction;
    public UIThiefDetail[] ThiefList;
    public UILabel CurrentRobbotTimes;
    public UILabel RefreshRestTime;
    public GameObject[] AwardFramSets;
    public GameObject Loading;
    public GameObject FreeRefresh;
    public GameObject PayRefresh;
    public GameObject MiddlePanel;
    /// <summary>
    /// Set in Start. BattleActionService parents its error popup to this instance's transform.
    /// </summary>
    public static UIRobbotController UIRobbotControllerInstant;

    /// <summary>
    /// Holds the server's refresh_times count. Both coroutines compare it with the free refresh
    /// limit to decide whether FreeRefresh or PayRefresh is shown.
    /// </summary>
    private int restRefreshCDTime;
    /// <summary>
    /// Attempts left, computed as total allowed minus snatch_times. It stays 0 until
    /// DownLoadRobbotDat succeeds, so pressing RobbotButton before that shows the no-attempts
    /// message.
    /// </summary>
    private int restRobbotTimes;
    /// <summary>
    /// Created on the first RobbotButton press that has attempts left, and reused on later presses.
    /// </summary>
    private UIMemberBuffSelect memberBuffController;
    /// <summary>
    /// Info popup created when an award icon is pressed and destroyed when it is released.
    /// </summary>
    private GameObject itemDetail;
    /// <summary>
    /// Click gate: EventHandleAction clears it and _activeEventAction sets it again 0.5 s later.
    /// </summary>
    private bool actionEvent = true;

    void Start()
    {
        // Each call places one fixed item icon in the frame at the given index, so AwardFramSets
        // needs at least four entries.
        _generateFrameItemList(19000, 0);
        _generateFrameItemList(20038, 1);
        _generateFrameItemList(20039, 2);
        _generateFrameItemList(20037, 3);

        // Widths of 1024 or 2048 scale the panel to 0.78, a width of 1136 keeps the prefab scale,
        // and any other width gets 0.88. For example, 960 gives 0.88.
        if (Screen.width == 1024 || Screen.width == 2048)
        {
            MiddlePanel.transform.localScale = new Vector3(0.78f, 0.78f, 1f);
        }
        else if (Screen.width != 1136)
        {
            MiddlePanel.transform.localScale = new Vector3(0.88f, 0.88f, 1f);
        }

        UIRobbotControllerInstant = this;
        for (int i = 0; i < EventAction.Length; i++)
        {
            EventAction[i].onClick = EventHandleAction;
        }
        // Started by name, the same way ErrorBtn restarts it after a network error.
        StartCoroutine("DownLoadRobbotDat");
    }

    /// <summary>
    /// The icon is named after its item id so ItemShowDetail can look the item up from the pressed
    /// object. The 100x100 collider lets it receive presses, and depth 10 draws it above an award
    /// icon at depth 8.
    /// </summary>
    private void _generateFrameItemList(int itemID, int frameIndex)
    {
        GameObject itemIcon = UIGlobalEquipmentController.ShowCurrentEquipmentIcon(itemID, AwardFramSets[frameIndex].transform);
        itemIcon.GetComponent<UISprite>().MakePixelPerfect();
        itemIcon.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
        itemIcon.gameObject.name = itemID.ToString();
        itemIcon.transform.localPosition = Vector3.zero;
        itemIcon.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
        itemIcon.GetComponent<UISprite>().depth = 10;
        itemIcon.AddComponent<UIEventListener>().onPress = ItemShowDetail;
    }

    /// <summary>
    /// On press it creates an info popup 150 units above the icon, under the same parent, and fills
    /// it from the item table using the icon's name. On release it destroys that popup.
    /// </summary>
    private void ItemShowDetail(GameObject pt, bool press)
    {
        if (press)
        {
            itemDetail = Instantiate(Resources.Load("Prefabs/nornetro/MissionCenter/AwardInfo")) as GameObject;
            itemDetail.transform.parent = pt.transform.parent.transform;
            itemDetail.transform.localScale = Vector3.one;
            itemDetail.transform.localPosition = pt.transform.localPosition + new Vector3(0f, 150f, 0f);

            UIAwardInfo awardInfo = itemDetail.GetComponent<UIAwardInfo>();
            awardInfo.Name.text = SysFunctionClass.GetItemById(pt.gameObject.name).item_name;
            awardInfo.Description.text = SysFunctionClass.GetItemById(pt.gameObject.name).item_desc;
        }
        else if (itemDetail.gameObject != null)
        {
            Destroy(itemDetail.gameObject);
        }
    }

    private void EventHandleAction(GameObject pt)
    {
        if (actionEvent)
        {
            actionEvent = false;
            // The lock is released after half a second whatever branch runs below, including the
            // early return when the bag is full.
            Invoke("_activeEventAction", 0.5f);

            switch (pt.gameObject.name)
            {
                case "HelpButton":
                    GameObject helpPanel = Instantiate(Resources.Load("Prefabs/nornetro/EscortCenter/EcsortHelpPanel")) as GameObject;
                    helpPanel.transform.parent = transform;
                    helpPanel.transform.localScale = Vector3.one;
                    helpPanel.transform.localPosition = Vector3.zero;
                    break;
                case "ClosButton":
                    UIClass.NextSceneName = "Mainmap2D-iphone";
                    // Loads the map scene synchronously, which leaves this screen.
                    Application.LoadLevel(UIClass.NextSceneName);
                    break;
                case "RefreshButton":
                    // FreeRefresh is active only while refresh_times is below the free limit, so
                    // the list refreshes at once. Otherwise a confirmation popup is shown with
                    // "20" inserted into its message format.
                    if (FreeRefresh.gameObject.activeSelf)
                    {
                        RefreshCurrentRobbotThiefList();
                    }
                    else
                    {
                        string msg = string.Format(ChineseConfig.Robbot[0], "20");
                        Http.ShowDoublePop(msg, transform, 36);
                    }
                    break;
                case "RobbotButton":
                    // The bag must have at least one free slot before any attempt is allowed.
                    if (PlayerFunctionClass.GetBagSpaceCount() <= 0)
                    {
                        Http.ShowMsgPop(ChineseConfig.SaoDangVar[13], transform);
                        return;
                    }

                    if (restRobbotTimes > 0)
                    {
                        // The buff selection prefab is instantiated once. The controller reference
                        // comes from its UIMemberBuffSelectController.
                        if (memberBuffController == null)
                        {
                            GameObject memberBuffSelect = Instantiate(Resources.Load("Prefabs/nornetro/MainMap/MemberBuffSelect")) as GameObject;
                            memberBuffSelect.transform.parent = transform;
                            memberBuffSelect.transform.localScale = Vector3.one;
                            memberBuffSelect.transform.localPosition = Vector3.zero;
                            memberBuffController = memberBuffSelect.GetComponent<UIMemberBuffSelectController>().MemeberBuffSelectedController;
                            memberBuffController.UpdateTeamateList();
                        }
                        // Runs on every press, for a new panel or a reused one: it replays the
                        // animation, adds the dark background, turns off the map panel and reloads
                        // buff and map info.
                        memberBuffController.transform.parent.GetComponent<UIMemberBuffSelectController>().DDAnimation.Play();
                        memberBuffController.transform.parent.GetComponent<UIMemberBuffSelectController>().AddBlackBGEffection();
                        memberBuffController.transform.parent.GetComponent<UIMemberBuffSelectController>().DisActiveMapPanel();
                        memberBuffController.UpdateBuffInfo();
                        memberBuffController.UpdateMapInfo();
                    }
                    else
                    {
                        Http.ShowMsgPop(ChineseConfig.Robbot[2], transform);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Shows the loading overlay for a fixed 0.5 s, independent of how long the request takes, then
    /// starts the refresh coroutine.
    /// </summary>
    public void RefreshCurrentRobbotThiefList()
    {
        Loading.gameObject.SetActive(true);
        Invoke("_disActiveLoading", 0.5f);
        StartCoroutine("RefreshCurrentThiefList");
    }

    /// <summary>
    /// Blanks every opponent slot and removes the child named "award" from each frame that has one.
    /// </summary>
    private void resetThiefList()
    {
        for (int i = 0; i < ThiefList.Length; i++)
        {
            ThiefList[i].RestCurrentThiefInfo();
        }

        for (int i = 0; i < AwardFramSets.Length; i++)
        {
            if (AwardFramSets[i].transform.FindChild("award"))
            {
                Destroy(AwardFramSets[i].transform.FindChild("award").gameObject);
            }
        }
    }

    /// <summary>
    /// Creates an icon named "award" at depth 8 in the given frame. That name is what
    /// resetThiefList searches for.
    /// </summary>
    private void _generateCurerntaward(int index)
    {
        GameObject award = UIGlobalEquipmentController.ShowCurrentEquipmentIcon(31001, AwardFramSets[index].transform);
        award.GetComponent<UISprite>().depth = 8;
        award.transform.localScale = Vector3.one;
        award.gameObject.name = "award";
    }

    private void _activeEventAction()
    {
        actionEvent = true;
    }

    /// <summary>
    /// Clears the shared UIClass.CurrentRobbotList even when json is null, so a null array leaves
    /// it empty. Every entry is stored, but only the first ThiefList.Length entries are shown.
    /// Slots past the entry count keep their old content unless resetThiefList ran first.
    /// </summary>
    private void _loadRobbotTeamList(Boomlagoon.JSON.JSONArray json)
    {
        UIClass.CurrentRobbotList.Clear();
        if (json != null)
        {
            foreach (Boomlagoon.JSON.JSONValue array in json)
            {
                // Each element is parsed again from its text to get an object that can be read by
                // key.
                Boomlagoon.JSON.JSONObject item = Boomlagoon.JSON.JSONObject.Parse(array.ToString());
                thief currentThief = new thief();
                currentThief.ID = item["user_id"].Str;
                currentThief.Name = item["nickname"].Str;
                currentThief.Level = item["user_level"].Str;
                currentThief.RoleID = item["role_id"].Str;
                UIClass.CurrentRobbotList.Add(currentThief);
            }

            if (UIClass.CurrentRobbotList.Count > 0)
            {
                for (int i = 0; i < UIClass.CurrentRobbotList.Count; i++)
                {
                    if (i < ThiefList.Length)
                    {
                        ThiefList[i].SetCurrentThiefInfo(UIClass.CurrentRobbotList[i]);
                    }
                }
            }
        }
    }

    private void _disActiveLoading()
    {
        Loading.gameObject.SetActive(false);
    }

    IEnumerator DownLoadRobbotDat()
    {
        string postString = "userid=" + PlayerClass.Global_UserId;

        WWW http = Http.FilterPostData("http://game-server.example/snatch/info", postString);
        // Suspends the coroutine until the request finishes, with or without an error.
        yield return http;

        SysFunctionClass.NORNETRO("robbot Basic : " + http.text);
        if (http.error != null)
        {
            UIClass.CurrentNetworkConnection = "DownLoadRobbotDat";
            UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
            yield break;
        }

        Boomlagoon.JSON.JSONObject getBackJson = Boomlagoon.JSON.JSONObject.Parse(http.text);
        // Here "error" is read as a string and parsed. Any value above 0 hides the overlay, shows
        // the server message and stops.
        if (getBackJson.ContainsKey("error") && int.Parse(getBackJson["error"].Str) > 0)
        {
            _disActiveLoading();
            Http.ShowMsgPop(getBackJson["msg"].Str, transform);
            yield break;
        }

        StructVIP vipInfo = PlayerFunctionClass.GetVipByLevel(PlayerClass.Global_UserVipLevel);
        // Total = config maximum + VIP bonus. With a maximum of 5, a bonus of 2 and snatch_times
        // 3, the label reads "3/7" and restRobbotTimes becomes 4.
        int totalTimes = PlayerClass.Global_Config_Snatch_Join_Max_Times + vipInfo.snatch_times_added;
        CurrentRobbotTimes.text = getBackJson["snatch_times"].Str + "/" + totalTimes.ToString();

        _loadRobbotTeamList(getBackJson["opponents"].Array);

        restRefreshCDTime = int.Parse(getBackJson["refresh_times"].Str);
        restRobbotTimes = totalTimes - int.Parse(getBackJson["snatch_times"].Str);

        // When refresh_times reaches the free limit, the pay button replaces the free one. With a
        // limit of 3, a value of 3 shows PayRefresh.
        if (restRefreshCDTime >= PlayerClass.Global_Config_Snatch_Refresh_Free_Times)
        {
            FreeRefresh.gameObject.SetActive(false);
            PayRefresh.gameObject.SetActive(true);
        }
        else
        {
            FreeRefresh.gameObject.SetActive(true);
            PayRefresh.gameObject.SetActive(false);
        }
        // The overlay is hidden here and on the server-error path, but a network error leaves it
        // visible while the retry popup is open.
        _disActiveLoading();
    }

    IEnumerator RefreshCurrentThiefList()
    {
        string postString = "userid=" + PlayerClass.Global_UserId;

        WWW http = Http.FilterPostData("http://game-server.example/snatch/refresh", postString);
        yield return http;

        SysFunctionClass.NORNETRO("robbot refresh : " + http.text);
        if (http.error != null)
        {
            UIClass.CurrentNetworkConnection = "RefreshCurrentThiefList";
            UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
            yield break;
        }

        Boomlagoon.JSON.JSONObject getBackJson = Boomlagoon.JSON.JSONObject.Parse(http.text);
        // Unlike DownLoadRobbotDat, this reads "error" as a number, and 0 means success. Slots are
        // cleared before the new opponents are filled in, so no old entries remain.
        if (getBackJson["error"].Number == 0)
        {
            LoadData.LoadBasic(getBackJson["basic"].Array);
            restRefreshCDTime = int.Parse(getBackJson["refresh_times"].Str);

            if (restRefreshCDTime >= PlayerClass.Global_Config_Snatch_Refresh_Free_Times)
            {
                FreeRefresh.gameObject.SetActive(false);
                PayRefresh.gameObject.SetActive(true);
            }
            else
            {
                FreeRefresh.gameObject.SetActive(true);
                PayRefresh.gameObject.SetActive(false);
            }

            resetThiefList();
            _loadRobbotTeamList(getBackJson["opponents"].Array);
        }
        else
        {
            Http.ShowMsgPop(getBackJson["msg"].Str, transform);
        }
    }

    public void BattleActionEvent()
    {
        StartCoroutine("BattleActionService");
    }

    IEnumerator BattleActionService()
    {
        // Joins the buff ids with '|' and trims the trailing separator. For example, [3,7,12]
        // becomes "3|7|12", and an empty list sends an empty buff value.
        string buffList = string.Empty;
        foreach (int buffid in FeedbackClass.Global_BuffIDList)
        {
            buffList += buffid + "|";
        }

        if (buffList.Length > 0)
        {
            buffList = buffList.Remove(buffList.Length - 1);
        }

        string postString = "userid=" + PlayerClass.Global_UserId + "&buff=" + buffList;

        WWW http = Http.FilterPostData("http://game-server.example/snatch/battle", postString);
        yield return http;

        SysFunctionClass.NORNETRO("Robbot Battle : " + http.text);
        if (http.error != null)
        {
            UIClass.CurrentNetworkConnection = "BattleActionService";
            UIEventListener.Get(Http.ErrorPop(UIRobbotControllerInstant.transform)).onClick = ErrorBtn;
            yield break;
        }

        Boomlagoon.JSON.JSONObject getBackJson = Boomlagoon.JSON.JSONObject.Parse(http.text);
        if (getBackJson["error"].Number == 0)
        {
            // Stores the returned sid. The settle and stop screens send it back as the sid
            // parameter.
            UIClass.RobbotTeamID = getBackJson["sid"].Str;

            if (getBackJson.ContainsKey("property"))
            {
                LoadData.LoadSystemRoleLevelProperty(getBackJson["property"].Array);
            }

            if (getBackJson.ContainsKey("added"))
            {
                LoadData.LoadSystemRoleAdded(getBackJson["added"].Array, true);
            }

            if (getBackJson.ContainsKey("item"))
            {
                LoadData.LoadItem(getBackJson["item"].Array);
            }

            // Both opponent lists are cleared and rebuilt together, so index n of the team list
            // and index n of the buff queue describe the same opponent.
            if (getBackJson.ContainsKey("opponent_list"))
            {
                PlayerClass.Global_OpponentTeamPropertyList.Clear();
                PlayerClass.Global_OpponentClothBuffQueue.Clear();

                Boomlagoon.JSON.JSONArray list = getBackJson["opponent_list"].Array;
                foreach (Boomlagoon.JSON.JSONValue val in list)
                {
                    Boomlagoon.JSON.JSONObject jsobj = Boomlagoon.JSON.JSONObject.Parse(val.ToString());
                    LoadData.LoadOpponentTeamProperty(jsobj["baisc"].Array, jsobj["equipment"].Array, jsobj["role"].Array);
                    SysFunctionClass.TORVEFEN("opponent_list <<<<<<<>>><<>>>><>    " + jsobj["baisc"].ToString());

                    if (PlayerClass.Global_OpponentTeamProperty.Count > 0)
                    {
                        // Stores a separate list built from the current contents of
                        // Global_OpponentTeamProperty. The buff always comes from index 1 of the
                        // player's cloth buff queue, which therefore needs at least two entries.
                        PlayerClass.Global_OpponentTeamPropertyList.Add(new List<StructPlayerTeamMember>(PlayerClass.Global_OpponentTeamProperty.ToArray()));

                        PrincessBuff buff = new PrincessBuff();
                        buff.buffType = PlayerClass.Global_ClothBuffQueue[1].buffType;
                        buff.num = PlayerClass.Global_ClothBuffQueue[1].num;
                        PlayerClass.Global_OpponentClothBuffQueue.Add(buff);
                    }
                }
            }

            // Sets "Main" as the next scene and escort as the game mode before the Transition
            // scene loads asynchronously.
            UIClass.NextSceneName = "Main";
            FeedbackClass.Global_GameMode = FeedbackClass.Escort;
            Application.LoadLevelAsync("Transition");
        }
        else
        {
            Http.ShowMsgPop(getBackJson["msg"].Str, transform);
        }
    }

    /// <summary>
    /// Closes the error popup and restarts the coroutine whose name was recorded when it failed.
    /// Any other recorded name does nothing.
    /// </summary>
    private void ErrorBtn(GameObject go)
    {
        Http.CloseErrorPop();
        switch (UIClass.CurrentNetworkConnection)
        {
            case "DownLoadRobbotDat":
                StartCoroutine("DownLoadRobbotDat");
                break;
            case "RefreshCurrentThiefList":
                StartCoroutine("RefreshCurrentThiefList");
                break;
            case "BattleActionService":
                StartCoroutine("BattleActionService");
                break;

            default:
                break;
        }
    }
}

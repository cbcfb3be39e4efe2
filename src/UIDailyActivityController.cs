/*
 * Drives the daily sign-in panel. On start it fills each day's award slot from the global daily
 * award list, then requests the player's sign-in state and hands it to the calendar
 * (UIGenerateDaily) and to the award-box pager (UIGenerateAwardBox). The response is applied in a
 * fixed order: today's slot is marked, the received-box list is filled, and the signed days set
 * the continuous count. Only then are the boxes drawn, because box drawing reads both
 * AwardBoxRecieved and that count. Clicking today's slot posts a claim, and on success both child
 * controllers are told to advance by one day. A failed request records its coroutine name so the
 * error pop-up's button can restart it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System;

public class UIDailyActivityController : MonoBehaviour
{
    public UISprite[] AwardIcon;
    public UILabel[] AwardValue;
    public UIEventListener CloseAction;
    public UIEventListener[] EventHandle;
    public UIGenerateDaily DailySinController;
    public UIGenerateAwardBox AwardBoxController;
    /// <summary>
    /// Box threshold strings already claimed. The list is refilled from each info response and read
    /// by UIGenerateAwardBox when it decides which boxes to grey out.
    /// </summary>
    public List<string> AwardBoxRecieved;
    /// <summary>
    /// Zero-based slot of today's claim, taken from the response's 1-based condition.
    /// </summary>
    private int actionIndex = 0;
    /// <summary>
    /// Number of signed days this month. It stays 0 if the response has no month array.
    /// </summary>
    private int coninuesTime = 0;
    /// <summary>
    /// Cleared on the first claim click so that repeated clicks don't start more requests while
    /// this panel exists.
    /// </summary>
    bool actionEvent = true;
    public static UIDailyActivityController Instant;

    void Start()
    {
        // Registered before anything is drawn, because UIGenerateAwardBox reads AwardBoxRecieved
        // through this static.
        Instant = this;
        CloseAction.onClick = CloseActionEvent;
        _initialAwardList();
        StartCoroutine("DailyActivityConnection");
    }
    /// <summary>
    /// Slots before today get their cover shown. Today's slot gets the highlighted background, and
    /// its claim button is shown and wired. Later slots are left as they are.
    /// </summary>
    void setCurrentEventAction()
    {
        for (int i = 0; i < EventHandle.Length; i++)
        {
            if (i < actionIndex)
            {
                EventHandle[i].transform.parent.FindChild("Cover").gameObject.SetActive(true);
            }
            else if (i == actionIndex)
            {
                EventHandle[i].transform.parent.FindChild("DayBG").GetComponent<UISprite>().spriteName = "huodong025";
                EventHandle[i].gameObject.SetActive(true);
                EventHandle[i].onClick = EventHandleAction;
            }
        }
    }
    void _initialAwardList()
    {
        foreach (StructdailyAward Station in SysConfigClass.Global_DailyAwardList)
        {
            // condition is 1-based, so a condition of "3" fills slot 2.
            int Index=int.Parse(Station.condition)-1;
            AwardIcon[Index].spriteName=Station.bonus[1].ToString();
            // The base amount is raised by the VIP level's percentage and rounded up. For example,
            // base 10 with 50 added gives ceil(10 × 1.5) = 15.
            int AwardValueNumber = Mathf.CeilToInt(Station.bonus[2] * 
                (1 + PlayerFunctionClass.GetVipByLevel(PlayerClass.Global_UserVipLevel).registration_award_added / 100f));
            AwardValue[Index].text=AwardValueNumber.ToString();
        }
    }
    /// <summary>
    /// Spawns the award effect prefab centred on this panel and passes it the item id.
    /// </summary>
    public void ShowAwardItemEffection(string id)
    {
        GameObject awardItemEffect = Instantiate(Resources.Load("Prefabs/nornetro/MissionCenter/AwardItemEffects")) as GameObject;
        awardItemEffect.transform.parent = transform;
        awardItemEffect.transform.localScale = Vector3.one;
        awardItemEffect.transform.localPosition = Vector3.zero;
        awardItemEffect.GetComponent<UIAwardItemEffects>().SetAwardLibaoItem(id);
    }
    void CloseActionEvent(GameObject Close)
    {
        GameObject menu = GameObject.Find("PageLiest");
        // Map scrolling is restored only when the page list exists and the stage history has more
        // than three entries.
        if (menu && PlayerClass.Global_StageHistory.Count > 3)
        {
            LeveLMouse Mouse = menu.GetComponent<LeveLMouse>();
            Mouse.canMove = true;
            Mouse.InitMouseState();
        }
        // The claim coroutine reaches the calendar and the box pager through these statics, so
        // they are nulled along with the panel.
        UIGenerateAwardBox.instant = null;
        UIGenerateDaily.instant = null;
        Destroy(gameObject);
    }
    /// <summary>
    /// Invoked 0.5 s after a successful info request. It stops the page list behind the panel from
    /// moving.
    /// </summary>
    void L3Move()
    {
        GameObject menu = GameObject.Find("PageLiest");
        if (menu) 
        {
            LeveLMouse Mouse = menu.GetComponent<LeveLMouse>();
            Mouse.canMove = false;
            Mouse.InitMouseState();
        }
    }
    void EventHandleAction(GameObject pt)
    {
        if (actionEvent)
        {
            actionEvent = false;
            StartCoroutine("DailyActivityReceiveConnection");
        }
    }

    /// <summary>
    /// Each entry is a day-of-month string parsed to int, so a non-numeric entry throws. A null
    /// array still passes an empty list to the calendar but leaves coninuesTime at its previous
    /// value.
    /// </summary>
    void _getCurrentMonthStation(JSONArray jsonData)
    {
        List<int> signInfo = new List<int>();
        if (jsonData != null)
        {
            signInfo.Clear();
            foreach (JSONValue item in jsonData)
            {
                int Station=int.Parse(item.Str);
                signInfo.Add(Station);
            }
            coninuesTime = signInfo.Count;
        }
        DailySinController.UpdateDailySign(signInfo);
    }
    /// <summary>
    /// Wraps each threshold string in an AwardBox without parsing it; the pager parses and sorts
    /// them later. This reads coninuesTime, so it must run after _getCurrentMonthStation.
    /// </summary>
    void _getCurrentAwardBoxStation(JSONArray jsonData)
    {
        List<AwardBox> boxInfo = new List<AwardBox>();
        if (jsonData!=null)
        {
            boxInfo.Clear();
            foreach (JSONValue item in jsonData)
            {
                AwardBox _awardBox = new AwardBox();
                string Station = item.Str;
                _awardBox.Value = Station;
                boxInfo.Add(_awardBox);
            }
        }
        AwardBoxController.UpdateAwardBoxStation(boxInfo, coninuesTime);
    }
    void _getCurrentAwardBoxReceivedStation(JSONArray jsonData) 
    {
        // The list is cleared even when the array is null, so a missing geted field means no box
        // counts as claimed.
        AwardBoxRecieved.Clear();
        if (jsonData != null)
        {
            foreach (JSONValue item in jsonData)
            {
                string Station = item.Str;
                AwardBoxRecieved.Add(Station);
            }
        }
    }
    /// <summary>
    /// Fetches the sign-in state. The fields read are status (today's claim flag, stored globally
    /// for the main activity panel), condition (the 1-based slot for today), and the geted, month
    /// and award arrays.
    /// </summary>
    IEnumerator DailyActivityConnection()
    {
        string postString = "userid="+PlayerClass.Global_UserId;
        WWW http = Http.FilterPostData("http://game-server.example/activity/dailyinfo", postString);
        yield return http;
        SysFunctionClass.NORNETRO("DailyActivityConnection : " + http.text);
        if (http.error != null)
        {
            // The coroutine name is saved so that ErrorBtn restarts the same request.
            UIClass.CurrentNetworkConnection = "DailyActivityConnection";
            UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
            yield break;
        }
        Invoke("L3Move", 0.5f);
        JSONObject getBackJson = JSONObject.Parse(http.text);
        UIClass.TodayMainActivityReceivedStatus =int.Parse( getBackJson["status"].Str);
        actionIndex = int.Parse(getBackJson["condition"].Str) - 1;
        setCurrentEventAction();
        _getCurrentAwardBoxReceivedStation(getBackJson["geted"].Array);
        _getCurrentMonthStation(getBackJson["month"].Array);
        _getCurrentAwardBoxStation(getBackJson["award"].Array);
    }
    IEnumerator DailyActivityReceiveConnection()
    {
        string postString = "userid=" + PlayerClass.Global_UserId;
        WWW http = Http.FilterPostData("http://game-server.example/activity/daily", postString);
        yield return http;
        SysFunctionClass.NORNETRO("receiveDailyActivity : " + http.text);
        if (http.error != null)
        {
            UIClass.CurrentNetworkConnection = "DailyActivityReceiveConnection";
            UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
            yield break;
        }
        JSONObject getBackJson = JSONObject.Parse(http.text);
        // An error value of 0 means the claim succeeded. Any other value shows the server's msg
        // instead.
        if (getBackJson["error"].Number == 0)
        {
            LoadData.LoadBasic(getBackJson["basic"].Array);
            // Marks today as claimed globally; UIMainActivityController reads this flag when it
            // opens.
            UIClass.TodayMainActivityReceivedStatus = 1;
            GameObject temp = GameObject.Find("UIPanelUser");
            temp.SendMessage("RefreshPlayerMsg");
            // The award shown is the icon and scaled value already displayed in today's slot.
            UIGlobalEquipmentController.ShowAwardItemEffection(this.AwardIcon[actionIndex].spriteName, this.AwardValue[actionIndex].text, transform.parent.transform);
            // The calendar count goes up by one and today's cell is covered. The pager's
            // continuous count also rises by one, so boxes can unlock without a new info request.
            UIGenerateDaily.instant.UpdateDailySignTime();
            UIGenerateAwardBox.instant.UpdateCurrentAwardStation();
            EventHandle[actionIndex].gameObject.SetActive(false);
            EventHandle[actionIndex].transform.parent.FindChild("Cover").gameObject.SetActive(true);
        }
        else
        {
            Http.ShowMsgPop(getBackJson["msg"].Str, transform.parent.transform);
        }
    }
    /// <summary>
    /// Restarts whichever of the two coroutines failed last. Any other name only closes the pop-up.
    /// </summary>
    void ErrorBtn(GameObject go)
    {
        Http.CloseErrorPop();
        switch (UIClass.CurrentNetworkConnection)
        {
            case "DailyActivityConnection":
                StartCoroutine("DailyActivityConnection");
                break;
            case "DailyActivityReceiveConnection":
                StartCoroutine("DailyActivityReceiveConnection");
                break;
            default:
                break;
        }
    }
   
}

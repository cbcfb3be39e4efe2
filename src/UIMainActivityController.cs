/*
 * Shows a summary of the daily sign-in slots and lets the player claim today's award. Start reads
 * today's 1-based condition and claimed flag from UIClass, which the daily panel's info request
 * fills. Earlier slots are shown as received, and today's as waiting, or as received with the
 * claim button disabled. Start also picks the item id and amount used for the award effect. A
 * claim posts the same request as the daily panel's claim, reloads basic, equipment and item data,
 * marks today claimed and closes the panel half a second later. On failure it either shows the
 * server message or offers a retry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UIMainActivityController : MonoBehaviour
{
    public UISprite[] ActivityStationIcon;
    public GameObject[] ActivityReceived;
    public GameObject[] ActivityWait;
    public static UIMainActivityController MainActivityInstance;
    public UISprite[] ActivityBGStation;
    public UISprite[] ActivityIcon;
    public UILabel[] AcitivityAwardValue;


    public UISprite ButtonBG;
    public UILabel ButtonLabel;
    /// <summary>
    /// Zero-based slot of today's award, used to index every per-slot array below.
    /// </summary>
    private int currentActivityCanBeReceive;
    private string currentActivityItemID = "0";
    private string currentActivityItemNum = "0";
    void Start()
    {
        MusicCtrl.PlayEffect("pop");
        MainActivityInstance = this;
        // A condition of 3 gives index 2, so slots 0 and 1 are shown as received.
        currentActivityCanBeReceive = UIClass.TodayMainActivityCurrentCondition - 1;
        // The panel is scaled up 1.2× on any screen width other than 1024 or 2048.
        if (Screen.width != 1024 && Screen.width != 2048)
        {
            transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        }
        for (int i = 0; i < currentActivityCanBeReceive; i++)
        {
            _setBeforeActivity(i);
        }
        if (UIClass.TodayMainActivityReceivedStatus == 0)
        {
            _setTodayActivity(currentActivityCanBeReceive);
        }
        else
        {
            _setBeforeActivity(currentActivityCanBeReceive);
            _disActiveReceivedButton();
        }
        // Uses the same index ranges as the award-box icons: indexes 0–2, 3–4 and 5 onward map to
        // three item ids.
        if (currentActivityCanBeReceive < 3)
        {
            currentActivityItemID = "19000";
        }
        else if (currentActivityCanBeReceive < 5)
        {
            currentActivityItemID = "19002";
        }
        else
        {
            currentActivityItemID = "19001";
        }
        // The amount is taken as the text of today's award label.
        currentActivityItemNum = AcitivityAwardValue[currentActivityCanBeReceive].text;
    }
    public void ReceiveCurrentActivityAward()
    {
        StartCoroutine("MainActivityReceiveConnection");
    }
    public void ExitCurrentPanel()
    {
        MainActivityClass.ActivityController = null;
        Destroy(gameObject);
    }
    /// <summary>
    /// Greys out the claim button, turns off its collider and relabels it. This is used when today
    /// is already claimed.
    /// </summary>
    void _disActiveReceivedButton()
    {
        ButtonBG.transform.parent.GetComponent<BoxCollider>().enabled = false;
        ButtonBG.spriteName = "renwu007";
        ButtonLabel.text = ChineseConfig.MailVar[1];
        ButtonLabel.color = new Color(72/255f, 72/255f, 72/255f, 1f);
        ButtonLabel.effectColor = new Color(219/255f, 198/255f, 157/255f, 1f);
    }
    /// <summary>
    /// For an earlier slot, the received marker is shown and the waiting marker hidden.
    /// </summary>
    void _setBeforeActivity(int index)
    {
        ActivityStationIcon[index].spriteName = "huodong008";
        ActivityReceived[index].gameObject.SetActive(true);
        ActivityWait[index].gameObject.SetActive(false);
    }
    /// <summary>
    /// Today's unclaimed slot gets the highlighted background and the waiting marker.
    /// </summary>
    void _setTodayActivity(int index)
    {
        ActivityBGStation[index].spriteName = "huodong009";
        ActivityStationIcon[index].spriteName = "huodong007";
        ActivityWait[index].gameObject.SetActive(true);
        ActivityReceived[index].gameObject.SetActive(false);
    }
    void _showAwardItemInfo(int p_ID)
    {
        GameObject uiprofile = Instantiate(Resources.Load("Prefabs/nornetro/PromptionCenter/PromptionPop")) as GameObject;
        uiprofile.transform.parent = transform.parent.transform;
        uiprofile.transform.localScale = Vector3.one;
        uiprofile.transform.localPosition = Vector3.zero;
        uiprofile.GetComponent<UIPromptionPopController>().SetAwardPromption(p_ID, 1);
    }
    IEnumerator MainActivityReceiveConnection()
    {
        string postString = "userid=" + PlayerClass.Global_UserId;
        WWW http = Http.FilterPostData("http://game-server.example/activity/daily", postString);
        yield return http;
        SysFunctionClass.NORNETRO("receiveMainActivity : " + http.text);
        if (http.error != null)
        {
            UIClass.CurrentNetworkConnection = "MainActivityReceiveConnection";
            UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
            yield break;
        }
        JSONObject getBackJson = JSONObject.Parse(http.text);
        // An error value of 0 is success. The claimed flag is also set here, so reopening the
        // panel shows today as claimed.
        if (getBackJson["error"].Number == 0)
        {
            LoadData.LoadBasic(getBackJson["basic"].Array);
            LoadData.LoadEquipment(getBackJson["equipment"].Array);
            LoadData.LoadItem(getBackJson["item"].Array);
            UIClass.TodayMainActivityReceivedStatus = 1;
            GameObject temp = GameObject.Find("UIPanelUser");
            temp.SendMessage("RefreshPlayerMsg");
            UIGlobalEquipmentController.ShowAwardItemEffection(currentActivityItemID, currentActivityItemNum, transform.parent.transform);
            // Closing waits 0.5 s after the award effect is shown.
            Invoke("ExitCurrentPanel", 0.5f);
        }
        else
        {
            _showSystemPop(getBackJson["msg"].Str);
        }
    }
    void _showSystemPop(string content)
    {
        // Shows the server's message in a pop-up parented to this panel at z -1500.
        GameObject obj = Instantiate(Resources.Load("Prefabs/nornetro/common/SystemPopUp")) as GameObject;
        obj.transform.parent = transform;
        obj.transform.localPosition = new Vector3(0f, 0f, -1500f);
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
        obj.transform.GetComponent<UISystemPopUp>().Content.text = content;
        obj.transform.GetComponent<UISystemPopUp>().ResetSingleType();
        obj.transform.GetComponent<UISystemPopUp>().ActionType = 20;
    }
    /// <summary>
    /// Closes the error pop, as the daily screen does. An unknown connection name sets the next
    /// scene to the main map.
    /// </summary>
    void ErrorBtn(GameObject go)
    {
        Http.CloseErrorPop();
        switch (UIClass.CurrentNetworkConnection)
        {
            case "MainActivityReceiveConnection":
                StartCoroutine("MainActivityReceiveConnection");
                break;
            default:
                UIClass.NextSceneName = "Mainmap2D-iphone";
                break;
        }
    }
}

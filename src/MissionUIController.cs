/*
 * Runs the mission panel. Start shows a loading overlay and starts DownPlayerTask, which loads the
 * player's task records and calls initAllInfo. initAllInfo filters the main, daily and activity
 * task lists, puts tasks whose record is done first, and counts them for the tab badges.
 * initTitleButton then builds one page of four rows, and selecting a row runs initMissionInfo to
 * fill the details and reward icon. The claim button runs GetJiangLi, which on success clears
 * every list and reloads through DownPlayerTask, with curType, FYcurNum and curSlotNum read at
 * every step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Boomlagoon.JSON;

public class MissionUIController : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start to the panel that started most recently.
    /// </summary>
    public static MissionUIController instant;

    /// <summary>
    /// Indexes 0–2 hold the selected task's name, its description, and its target text with
    /// progress appended.
    /// </summary>
    public UILabel[] awardInfoLabel;

    public Transform awardParent;

    /// <summary>
    /// Active unless the selected task's player record has is_done "1"; cleanMissionInfo and
    /// initMissionInfo set it.
    /// </summary>
    public GameObject ButtonNoGet;


    //title
    public GameObject[] popObject;

    public Transform TitleButtonParent;

    public UILabel FYLabel;
    public UISprite FYleftSprite;
    public UISprite FYrightSprite;

    public Transform popTransParent;
    public Transform popTransParent2;

    /// <summary>
    /// curType 1, 2 or 3 picks the main, daily or activity list. FYcurNum is the 0-based page and
    /// FYcurMaxNum the page count. curSlotNum indexes the whole filtered list, not the page.
    /// </summary>
    int curType = 1;
    int FYcurMaxNum = 0;
    int FYcurNum = 0;
    int curSlotNum = 0;

    GameObject popInfoObj;
    string taskID;

    /// <summary>
    /// Filled only by AddRange in initAllInfo, so they must be empty before it runs or every entry
    /// would double. Start and GetJiangLi clear them first.
    /// </summary>
    List<StructTaskList> filterArrMain = new List<StructTaskList>();
    List<StructTaskList> filterArrDay = new List<StructTaskList>();
    List<StructTaskList> filterArrActivity = new List<StructTaskList>();
    List<GameObject> MissionButtonList = new List<GameObject>();
    List<GameObject> awardList = new List<GameObject>();

    /// <summary>
    /// Per-type count of listed tasks whose player record has is_done "1"; updatePop turns these
    /// into tab badges.
    /// </summary>
    int[] isDoneMission = new int[3];

    GameObject loadingObj;

    void Start()
    {

        MusicCtrl.PlayEffect("pop");

        instant = this;
        setLoading(true);
        filterArrMain.Clear();
        filterArrDay.Clear();
        filterArrActivity.Clear();
        isDoneMission[0] = 0;
        isDoneMission[1] = 0;
        isDoneMission[2] = 0;

        curType = 1;
        FYcurMaxNum = 0;
        FYcurNum = 0;
        curSlotNum = 0;
 


        // The overlay set above is removed later by initTitleButton, initMissionInfo, or
        // DownPlayerTask when the reply does not parse.
        StartCoroutine("DownPlayerTask");

        MusicCtrl.PlayEffect("pop");
    }

    void Update()
    {

    }

    /// <summary>
    /// Asks the UIPanelUser and Anchor objects to refresh via SendMessage, then destroys the whole
    /// panel.
    /// </summary>
    void ButtonOffOnClick()
    {
        MusicCtrl.PlayEffect("close");


        GameObject go = GameObject.Find("UIPanelUser");
        go.SendMessage("RefreshPlayerMsg");


        GameObject.Find("Anchor").SendMessage("ReFreshTask");
        Destroy(this.gameObject);
    }

    void ButtonGetOnClick()
    {
        MusicCtrl.PlayEffect("open");
        // The copy is indexed by curSlotNum, an absolute index into the tab's list; an empty tab
        // returns before indexing.
        List<StructTaskList> filterArr = new List<StructTaskList>();
        switch (curType)
        {
            case 1:
                filterArr.AddRange(filterArrMain);
                break;
            case 2:
                filterArr.AddRange(filterArrDay);
                break;
            case 3:
                filterArr.AddRange(filterArrActivity);
                break;

        }
        if (filterArr.Count == 0)
        {
            return;
        }
        StructTaskList jd = filterArr[curSlotNum];
        taskID = jd.task_id;
        // taskID lives in a field because GetJiangLi is started by name and takes no arguments.
        StartCoroutine("GetJiangLi");
    }

    /// <summary>
    /// Switching tab resets page, page count and selection to 0 and rebuilds the rows; clicking the
    /// active tab does nothing. The two handlers below work the same way.
    /// </summary>
    void ButtonMainOnClick()
    {
        MusicCtrl.PlayEffect("open");
        if (curType != 1)
        {
            curType = 1;
            FYcurMaxNum = 0;
            FYcurNum = 0;
            curSlotNum = 0;
            StartCoroutine("initTitleButton");
        }
    }

    void ButtonDayOnClick()
    {
        MusicCtrl.PlayEffect("open");
        if (curType != 2)
        {
            curType = 2;
            FYcurMaxNum = 0;
            FYcurNum = 0;
            curSlotNum = 0;
            StartCoroutine("initTitleButton");
        }
    }

    void ButtonActivityOnClick()
    {
        MusicCtrl.PlayEffect("open");
        if (curType != 3)
        {
            curType = 3;
            FYcurMaxNum = 0;
            FYcurNum = 0;
            curSlotNum = 0;
            StartCoroutine("initTitleButton");
        }
    }

    void yemaLeftButtonOnClick()
    {
        // updateFL puts tongyong018 on the left arrow on page 0, so that sprite name marks the
        // arrow as inactive.
        if (FYleftSprite.spriteName == "tongyong018") {
            return;
        }
        MusicCtrl.PlayEffect("open");
        FYcurNum--;
        StartCoroutine("initTitleButton");
        
    }

    void yemaRightButtonOnClick()
    {        
        // updateFL sets tongyong018 here on the last page or when there are no pages, which blocks
        // paging past the end.
        if (FYrightSprite.spriteName == "tongyong018") {
            return;
        }
        MusicCtrl.PlayEffect("open");
    
        FYcurNum++;
        StartCoroutine("initTitleButton");
    }

    /// <summary>
    /// Needs the three lists empty, since results are appended. For each type it keeps the tasks
    /// that pass every check, in config order, then splits them by player record. Tasks whose
    /// record has is_done "1" go to filterArr2 and all others to filterArr3, and the stored list is
    /// filterArr2 then filterArr3. Example: config A, B, C with only B done gives B, A, C.
    /// </summary>
    void initAllInfo() {
        setLoading(true);
        List<StructTaskList> filterArr = new List<StructTaskList>();
        for (int i = 0; i < 3; i++)
        { 
            filterArr.Clear();
            int type = i + 1;

            List<StructTaskList> missionArr = new List<StructTaskList>();
            switch (type)
            { 
                case 1:
                    missionArr = SysConfigClass.Global_TaskList1;
                    break;
                case 2:
                    missionArr = SysConfigClass.Global_TaskList2;
                    break;
                case 3:
                    missionArr = SysConfigClass.Global_TaskList3;
                    break;
            }
            Debug.Log("missionArr :" + missionArr.Count);
            for (int j = 0; j < missionArr.Count; j++)
            {
                StructTaskList jd = missionArr[j];

                //检查前提任务
                if (!CheckBeforeTask(jd))
                {
                    continue;
                }
                //检查等级
                if (!CheckLV(jd))
                {
                    continue;
                }
                //检查日期
                if (!CheckDate(jd))
                {
                    continue;
                }
                //检查时间
                if (!CheckTime(jd))
                {
                    continue;
                }
                //是否已领
                if (!CheckIsGet(jd))
                {
                    continue;
                }
                filterArr.Add(missionArr[j]);
                
            }

            List<StructTaskList> filterArr2 = new List<StructTaskList>();
            List<StructTaskList> filterArr3 = new List<StructTaskList>();

            for (int j = 0; j < filterArr.Count; j++)
            {
                
                StructTaskList jd = filterArr[j];
                List<StructPlayerTask> th = PlayerClass.Global_TaskList;
                StructPlayerTask info = new StructPlayerTask();
                bool haveflg = false;
                //判断可领取的
                if (th.Count == 0)
                {
                    haveflg = false;
                    filterArr3.Add(filterArr[j]);
                    continue;
                }
                else {
                    // th[0] is only a placeholder; haveflg says whether a record with this task id
                    // exists. With duplicate ids, the last match wins.
                    info = th[0];
                    foreach (StructPlayerTask st in th)
                    {
                        if (jd.task_id == st.id)
                        {
                            info = st;
                            haveflg = true;
                        }
                    }
                }
                if (!haveflg)
                {
                    filterArr3.Add(filterArr[j]);
                    continue;
                }
                else if (info.is_done == "1")
                {
                    // Only tasks with a done record are counted, once per task, for the badge of
                    // their type.
                    switch (type)
                    {
                        case 1:
                            isDoneMission[0]++;
                            break;
                        case 2:
                            isDoneMission[1]++;
                            break;
                        case 3:
                            isDoneMission[2]++;
                            break;

                    }
                    filterArr2.Add(filterArr[j]);
                }
                else {
                    filterArr3.Add(filterArr[j]);
                    continue;
                }
            
            }


            filterArr.Clear();

            filterArr.AddRange(filterArr2);
            filterArr.AddRange(filterArr3);

            switch (type)
            {
                case 1:
                    filterArrMain.AddRange(filterArr);
                    break;
                case 2:
                    filterArrDay.AddRange(filterArr);
                    break;
                case 3:
                    filterArrActivity.AddRange(filterArr);
                    break;

            }
        }

        // updatePop needs the counts just gathered, and row building needs the filled lists.
        updatePop();
        StartCoroutine("initTitleButton");

    }

    /// <summary>
    /// Destroys the old rows, copies the current tab's list, waits a frame, then builds up to four
    /// rows for page FYcurNum, yielding a frame after each row. Clicks during these frames can
    /// start a second copy; the destroy-and-clear at the top discards rows from the earlier build.
    /// </summary>
    IEnumerator initTitleButton() {
        setLoading(true);

        for (int i = 0; i < MissionButtonList.Count; i++) {
            Destroy(MissionButtonList[i]);
        
        }

        MissionButtonList.Clear();


        List<StructTaskList> filterArr = new List<StructTaskList>();
        switch (curType)
        {
            case 1:
                filterArr.AddRange(filterArrMain);
                break;
            case 2:
                filterArr.AddRange(filterArrDay);
                break;
            case 3:
                filterArr.AddRange(filterArrActivity);
                break;

        }


        yield return 0;
        

        // Page count is the ceiling of count / 4. Example: 9 tasks give 9/4 = 2 plus 1 for the
        // remainder, so 3 pages, and the last page shows only index 8.
        FYcurMaxNum = filterArr.Count / 4 + (filterArr.Count % 4 == 0 ?0:1);
    
        int maxCout = 4;
        for (int i = 0; i < maxCout; i++)
        {
            // Row i on page p shows list index i + 4p (row 1 on page 2 is index 9). Rows step 184
            // units down from the parent.
            int curSetNum = i + FYcurNum * maxCout;
            if (curSetNum < filterArr.Count)
            {

                GameObject go = Instantiate(Resources.Load("Prefabs/zhanghao/NewPrefab/MissionItem")) as GameObject;
                MissionButtonList.Add(go);
                float x = 0;
                float y = -184 * i;
                go.transform.parent = TitleButtonParent;
                go.transform.localPosition = new Vector3(x, y, 0);

                go.transform.localScale = Vector3.one;

                MissionItem mm = go.GetComponent<MissionItem>();

                StructTaskList jd = filterArr[curSetNum];
                List<StructPlayerTask> th = PlayerClass.Global_TaskList;

                mm.setType(curType);

                mm.labeltitle.text = jd.task_name;

                //检查是否已经领取

                if (th.Count == 0)
                {
                    mm.setOk(false);
                }
                else
                {
                    // The finished mark shows only when a record with this task id exists and has
                    // is_done "1".
                    StructPlayerTask info = th[0];
                    bool haveflg = false;
                    foreach (StructPlayerTask st in th)
                    {
                        if (jd.task_id == st.id)
                        {
                            info = st;
                            haveflg = true;
                        }
                    }
                    if (!haveflg)
                    {
                        mm.setOk(false);
                    }
                    else if (info.is_done == "1")
                    {
                        mm.setOk(true);
                    }
                    else
                    {
                        mm.setOk(false);
                    }
                }

                // Compared with the absolute index, so the highlight shows only on the page that
                // holds curSlotNum.
                if (curSlotNum == curSetNum)
                {
                    mm.setChoose(true);
                }
                else
                {
                    mm.setChoose(false);
                }


                // SloteNum holds the absolute index so ButtonItemOnClick can set curSlotNum from
                // the clicked row.
                mm.SloteNum = curSetNum;
                UIEventListener listener = UIEventListener.Get(go);
                listener.onClick = ButtonItemOnClick;
            }


            yield return 0;
        }
            
        // The details are refilled here only when index 0 is selected and page 0 is shown, such as
        // on first load, a tab switch or after a claim. In every other case the previous details
        // stay, and loading is cleared here because initMissionInfo would otherwise do it.
        if(curSlotNum == 0 && FYcurNum == 0 && filterArr.Count >0) {
            StartCoroutine("initMissionInfo");
        }else{
            setLoading(false);
        }

        //如果没有任务就清空任务详细栏内容
        if (filterArr.Count == 0)
        {
            // With no tasks in the tab, the detail pane and rewards are emptied.
            cleanMissionInfo();
        }

        updateFL();

        yield return 0;
    }

    /// <summary>
    /// Passes when before_task parses to 0 or less, or when a record with that id has is_done "1".
    /// before_task must be an integer string, or int.Parse throws.
    /// </summary>
    bool CheckBeforeTask(StructTaskList jd)
    {
        bool flg = false;

        if (int.Parse(jd.before_task) > 0)
        {
            List<StructPlayerTask> missionArr = PlayerClass.Global_TaskList;
            foreach (StructPlayerTask spt in missionArr)
            {
                if (spt.id == jd.before_task && spt.is_done == "1")
                {
                    flg = true;
                }
            }
        }
        else
        {
            flg = true;
        }


        return flg;
    }

    /// <summary>
    /// Bounds are exclusive: with level_min 10 and level_max 20, only levels 11–19 pass. level_max
    /// "0" means no upper bound, and both 0 means no limit. A task that fails here is kept anyway
    /// if its own record has is_done "1".
    /// </summary>
    bool CheckLV(StructTaskList jd)
    {
        bool flg = false;
        if (int.Parse(jd.level_min) == 0 && int.Parse(jd.level_max) == 0)
        {
            flg = true;
        }
        else if (jd.level_max == "0")
        {
            if (int.Parse(jd.level_min) < PlayerClass.Global_Level)
            {
                flg = true;
            }

        }
        else if (int.Parse(jd.level_min) < PlayerClass.Global_Level && PlayerClass.Global_Level < int.Parse(jd.level_max))
        {
            flg = true;
        }
        else
        {
            flg = false;
        }

        //若果等级大了，但还有未领取的任务，不删除
        if (!flg)
        {
            List<StructPlayerTask> missionArr = PlayerClass.Global_TaskList;
            if (missionArr.Count > 0)
            {
                foreach (StructPlayerTask spt in missionArr)
                {
                    if (jd.task_id == spt.id && spt.is_done == "1")
                    {
                        flg = true;
                    }
                }
            }
        }
        


        return flg;

    }

    bool CheckDate(StructTaskList jd)
    {
        bool flg = false;
        // Both dates all zeros means no date limit. Otherwise the end date is moved to the last
        // tick of that day so the whole end day counts. The start is used as parsed and the check
        // is inclusive against local DateTime.Now.
        if (jd.date_start == "0000-00-00" && jd.date_end == "0000-00-00")
        {
            flg = true;
        }
        else
        {
            DateTime dt1 = DateTime.Parse(jd.date_start);
            DateTime dt2 = DateTime.Parse(jd.date_end).Date.AddDays(1).AddTicks(-1);
            DateTime dt0 = DateTime.Now;

            if (dt0 >= dt1 && dt0 <= dt2)
            {
                flg = true;
            }
            else
            {
                flg = false;
            }


        }

        return flg;

    }

    bool CheckTime(StructTaskList jd)
    {
        bool flg = false;
        // Both times all zeros means no time limit. Otherwise both times parse onto today's date,
        // and the local current time must fall inclusively between them.
        if (jd.time_start == "00:00:00" && jd.time_end == "00:00:00")
        {
            flg = true;
        }
        else
        {
            DateTime dt1 = DateTime.Parse(jd.time_start);
            DateTime dt2 = DateTime.Parse(jd.time_end);
            DateTime dt0 = DateTime.Now;


            if (dt0 >= dt1 && dt0 <= dt2)
            {
                flg = true;
            }
            else
            {
                flg = false;
            }


        }
        return flg;
    }

    bool CheckIsGet(StructTaskList jd)
    {
        bool flg = true;

        return flg;

    }

    /// <summary>
    /// Shows the 1-based page over the page count, or "0/0" with no tasks. Example: FYcurNum 1 with
    /// 3 pages shows "2/3" and both arrows use tongyong010. Left gets tongyong018 on page 0, and
    /// right gets it on the last page or with no pages.
    /// </summary>
    void updateFL()
    {
        if (FYcurMaxNum == 0)
        {
            FYLabel.text = "0/0";
        }
        else
        {
            FYLabel.text = (FYcurNum + 1).ToString() + "/" + FYcurMaxNum.ToString();
        }
        if (FYcurNum == 0)
        {
            FYleftSprite.spriteName = "tongyong018";
        }
        else
        {
            FYleftSprite.spriteName = "tongyong010";
        }
        if (FYcurNum == FYcurMaxNum - 1 || FYcurMaxNum == 0)
        {
            FYrightSprite.spriteName = "tongyong018";
        }
        else
        {
            FYrightSprite.spriteName = "tongyong010";
        }

    }

    /// <summary>
    /// Destroys the reward icons, blanks the three detail labels and shows ButtonNoGet.
    /// </summary>
    void cleanMissionInfo() {

        foreach (GameObject go in awardList)
        {
            Destroy(go);
        }
        ButtonNoGet.SetActive(true);
        awardList.Clear();
        awardInfoLabel[0].text = "";
        awardInfoLabel[1].text = "";
        awardInfoLabel[2].text = "";
    }


    /// <summary>
    /// Rebuilds the detail pane for curSlotNum in the current tab. The tab's list is copied before
    /// the frame wait, but curSlotNum is read after it.
    /// </summary>
    IEnumerator initMissionInfo()
    {
        setLoading(true);
        List<StructTaskList> filterArr = new List<StructTaskList>();
        int type = curType;
        foreach (GameObject go in awardList)
        {
            Destroy(go);
        }
        awardList.Clear();

        

        switch (type)
        {
            case 1:
                filterArr.AddRange(filterArrMain);
                break;
            case 2:
                filterArr.AddRange(filterArrDay);
                break;
            case 3:
                filterArr.AddRange(filterArrActivity);
                break;

        }
        yield return 0;

        StructTaskList jd = filterArr[curSlotNum];

        awardInfoLabel[0].text = jd.task_name;
        awardInfoLabel[1].text = jd.task_description;
        awardInfoLabel[2].text = jd.task_target_description;


        // sys_task_target_value is comma-separated. The second field is the goal shown after
        // progress if present, otherwise the last (only) field. Example: "a,30" and "30" both give
        // "/30)".
        string[] newstr = jd.sys_task_target_value.Split(',');

        //检查是否已经领取

        List<StructPlayerTask> th = PlayerClass.Global_TaskList;

        // Without a matching record, progress shows as 0 and the claim state stays blocked.
        if (th.Count == 0)
        {
            awardInfoLabel[2].text += "(0/" + (newstr.Length > 1 ? newstr[1] : newstr[newstr.Length - 1]) + ")";

            ButtonNoGet.SetActive(true);
        }
        else
        {
            StructPlayerTask info = th[0];
            bool haveflg = false;
            foreach (StructPlayerTask st in th)
            {
                if (jd.task_id == st.id)
                {
                    info = st;
                    haveflg = true;
                }
            }
            if (!haveflg)
            {
                awardInfoLabel[2].text += "(0/" + (newstr.Length > 1 ? newstr[1] : newstr[newstr.Length - 1]) + ")";
                ButtonNoGet.SetActive(true);
            }
            else
            {
                // Progress comes from the record's task_schedule_value. The claim button is
                // reachable only when is_done is "1".
                awardInfoLabel[2].text += "(" + info.task_schedule_value + "/" + (newstr.Length > 1 ? newstr[1] : newstr[newstr.Length - 1]) + ")";

                if (info.is_done == "1")
                {
                    ButtonNoGet.SetActive(false);
                }
                else
                {
                    ButtonNoGet.SetActive(true);
                }
            }
        }

      
        // Creates a single reward item from bonus_type, bonus_id and bonus_amount. Pressing it
        // opens an info popup through awardItemOnPass.
        for (int i = 0; i < 1; i++) {
            GameObject go = Instantiate(Resources.Load("Prefabs/zhanghao/NewPrefab/MissionAward")) as GameObject;
            go.transform.parent = awardParent;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            MissionAwardItem awardItem = go.GetComponent<MissionAwardItem>();
            awardItem.setInfo(jd.bonus_type, jd.bonus_id, jd.bonus_amount);
            awardList.Add(go);
            UIEventListener listener = UIEventListener.Get(go);

            listener.onPress = awardItemOnPass;
        }



        setLoading(false);
    }

    /// <summary>
    /// Hides each tab badge whose count is 0 and writes the count into the others. The sum goes to
    /// PlayerClass.Global_TaskNum.
    /// </summary>
    void updatePop()
    {
        int allnum = 0;
        for (int i = 0; i < 3; i++)
        {
            if (isDoneMission[i] == 0)
            {
                popObject[i].SetActive(false);
            }
            else {
                UILabel ll = popObject[i].GetComponentInChildren<UILabel>();
                ll.text = isDoneMission[i].ToString();
                allnum += isDoneMission[i];
            }
        }

        PlayerClass.Global_TaskNum = allnum;
    }



    /// <summary>
    /// Clears the highlight on every row, highlights the clicked one, takes its absolute index and
    /// refills the details.
    /// </summary>
    void ButtonItemOnClick(GameObject go) {

        MusicCtrl.PlayEffect("open");

        for (int i = 0; i < MissionButtonList.Count; i++) {
            MissionItem mm = MissionButtonList[i].GetComponent<MissionItem>();
            mm.setChoose(false);
        }

        MissionItem mi = go.GetComponent<MissionItem>();
        mi.setChoose(true);
        curSlotNum = mi.SloteNum;
        StartCoroutine("initMissionInfo");
    }


    void awardItemOnClick(GameObject go ) {
        MusicCtrl.PlayEffect("open");
        MissionAwardItem ma = go.GetComponent<MissionAwardItem>();
        if (popInfoObj != null)
        {
            Destroy(popInfoObj);
        }
        GameObject PopGo = Instantiate(Resources.Load("Prefabs/zhanghao/NewPrefab/infoPop")) as GameObject;
        PopGo.transform.parent = popTransParent;
        PopGo.transform.localScale = Vector3.one;
        PopGo.transform.localPosition = Vector3.zero;
        InfoPop infoPop = PopGo.GetComponent<InfoPop>();

        infoPop.setCurID(ma.Mytype, ma.Myid);
        popInfoObj = PopGo;



    }

    /// <summary>
    /// Acts on press-down only (flg true). One popup exists at a time, since the previous one is
    /// destroyed, and it is placed under popTransParent2.
    /// </summary>
    void awardItemOnPass(GameObject go,bool flg) {
        if (flg == true)
        {
            MusicCtrl.PlayEffect("open");

            MissionAwardItem ma = go.GetComponent<MissionAwardItem>();
            if (popInfoObj != null)
            {
                Destroy(popInfoObj);
            }
            GameObject PopGo = Instantiate(Resources.Load("Prefabs/zhanghao/NewPrefab/infoPop")) as GameObject;
            PopGo.transform.parent = popTransParent2;
            PopGo.transform.localScale = Vector3.one;
            PopGo.transform.localPosition = Vector3.zero;
            InfoPop infoPop = PopGo.GetComponent<InfoPop>();

            infoPop.setCurID(ma.Mytype, ma.Myid);
            popInfoObj = PopGo;
        }

    }

    /// <summary>
    /// Sends the user id and taskID. HttpClient.GetHtml returns the reply as a string before the
    /// yield, so the yield only waits a frame before parsing.
    /// </summary>
    IEnumerator GetJiangLi()
    {
        string NetBack = "";
        string url = "http://game-server.example/task/award";
      
        string postString = "userid=" + PlayerClass.Global_UserId + "&taskid=" + taskID;
        NetBack = HttpClient.GetHtml(url, postString, null);
        yield return NetBack;
        JSONObject getBackJson = JSONObject.Parse(NetBack);
        // Error 0 applies the returned item, equipment, basic and role arrays through LoadData. It
        // then resets paging, counts and lists and reloads through DownPlayerTask so the claimed
        // task's new state appears. Resetting first matters because initAllInfo appends.
        if (getBackJson["error"].Number == 0)
        {

            if (getBackJson["item"] != null) {
                LoadData.LoadItem(getBackJson["item"].Array);
            }
            if (getBackJson["equipment"] != null)
            {
                LoadData.LoadEquipment(getBackJson["equipment"].Array);
            }
            if (getBackJson["basic"] != null)
            {
                LoadData.LoadBasic(getBackJson["basic"].Array);
            }
            if (getBackJson["role"] != null)
            {
                LoadData.LoadRole(getBackJson["role"].Array, false);
            }

            FYcurNum = 0;
            curSlotNum = 0;
            FYcurMaxNum = 0;
            isDoneMission[0] = 0;
            isDoneMission[1] = 0;
            isDoneMission[2] = 0;
            filterArrMain.Clear();
            filterArrDay.Clear();
            filterArrActivity.Clear();
            cleanMissionInfo();
            StartCoroutine("DownPlayerTask");


            GameObject temp = GameObject.Find("UIPanelUser");
            temp.SendMessage("RefreshPlayerMsg");
        }
        else
        {

            
            // On any other error, the returned task array is loaded; error 9 also shows the simple
            // popup.
            LoadData.LoadTask(getBackJson["task"].Array);

            if (getBackJson["error"].Number == 9)
            {
                showErrorPop();
            }
        }
    }

    /// <summary>
    /// The popup uses text PopText[7], and SimplePopController destroys it 1.5 seconds after it
    /// starts.
    /// </summary>
    void showErrorPop() {
        GameObject PopGo = Instantiate(Resources.Load("Prefabs/zhanghao/NewPrefab/simplePop")) as GameObject;
        PopGo.transform.parent = popTransParent;
        PopGo.transform.localScale = Vector3.one;
        PopGo.transform.localPosition = Vector3.zero;
        SimplePopController simple = PopGo.GetComponent<SimplePopController>();
        simple.label.text = ChineseConfig.PopText[7];
    
    }

    /// <summary>
    /// Waits for the request and stops with loading cleared if the reply does not parse. Error 0
    /// loads the returned list before initAllInfo, and error 1 runs initAllInfo on the task data
    /// already held.
    /// </summary>
    public IEnumerator DownPlayerTask()
    {

        WWW http = new WWW("http://game-server.example/user/task/act/list/userid/" + PlayerClass.Global_UserId);

        yield return http;


        JSONObject json = JSONObject.Parse(http.text);
        if (json == null)
        {
            setLoading(false);
            yield break;
        }
        Debug.Log("down Task URL :http://game-server.example/user/task/act/list/userid/" + PlayerClass.Global_UserId);
        Debug.Log("get text : " + http.text);
        if (json.GetNumber("error") == 0)
        {
            LoadData.LoadTask(json.GetArray("list"));

            initAllInfo();
        }
        else if (json.GetNumber("error") == 1)
        {
            initAllInfo();
        }
    }

    /// <summary>
    /// Keeps at most one loading overlay: true is ignored while one exists. false destroys it and
    /// nulls the field so the next true creates a fresh one.
    /// </summary>
    void setLoading(bool flg)
    {
        if (flg)
        {
            if (loadingObj == null)
            {
                loadingObj = Instantiate(Resources.Load("Prefabs/Loading/loading")) as GameObject;
                loadingObj.layer = 0;
                loadingObj.transform.parent = popTransParent;
                loadingObj.transform.localPosition = Vector3.zero;
                loadingObj.transform.localScale = Vector3.one;
            }

        } else {
            if (loadingObj != null)
            {
                Destroy(loadingObj);
                loadingObj = null;
            }
        }
    
    }
}

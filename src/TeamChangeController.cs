/*
 * Drives the team screen: it fills each member slot with a name sprite, a level and a freshly
 * instantiated model, swaps in the princess model, and lets the player rotate a ring of
 * HallScrolls pedestals by dragging or tapping. Taps are mapped into a 2048×1536 layout and tested
 * against five fixed boxes. Tapping a side box scrolls the ring so that box comes to the middle;
 * tapping the middle one goes through MoveEnd to a per-slot handler. Those handlers record the
 * chosen member in UIClass statics, play a darkening overlay and, when its tween ends, load
 * another scene by name. Leaving the screen posts the member order to the server before returning
 * to the main map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class TeamChangeController : MonoBehaviour
{

    /// <summary>
    /// Set in Awake so other objects can reach the live controller.
    /// </summary>
    public static TeamChangeController instant;

    public GameObject ButtonToClick;
    public Transform BackButtonTrans;
    /// <summary>
    /// 0 means idle; -1 or 1 is the direction of a scroll in progress. It is public, and drags and
    /// presses are ignored while it is nonzero, so input resumes only once it is set back to 0.
    /// </summary>
    public int moveDirection = -1;
    /// <summary>
    /// Slot 0 is never filled by updateTeam; slot 1 is the leader, and slot i (i ≥ 2) shows
    /// UIClass.TeamIDList[i - 2].
    /// </summary>
    public List<GameObject> TeamMemberList = new List<GameObject>();
    public HallScrolls[] moveGameObjs;

    public GameObject princessModel = null;

    /// <summary>
    /// Five tap boxes, one per pedestal position 0–4, each stored as its top-left then bottom-right
    /// corner in the 2048×1536 space used by pressGameObj.
    /// </summary>
    private List<Vector2[]> juliV2List = new List<Vector2[]>();
    public Transform BackgroundTrans;
    /// <summary>
    /// Set by a tap that hits a box, so that MoveEnd acts only once for that tap.
    /// </summary>
    private bool IsClickFlg = false;
    /// <summary>
    /// Screen position of the last press, compared on release to tell a tap from a drag.
    /// </summary>
    private Vector2 pressPosition;

    void Awake()
    {
        instant = this;
    }

    void Start()
    {
        moveDirection = 0;

        // The layout is 1536 units tall and the visible half-width follows the aspect ratio. For
        // example, 1920×1080 gives 960 × 1536 / 1080 ≈ 1365, which puts the back button at the
        // top-left corner and stretches the background 50 units wider than the screen.
        float mapHeight = 768;
        float mapWidth = Screen.width * 0.5f * (1536f / Screen.height);
        BackButtonTrans.localPosition = new Vector3(-mapWidth, mapHeight, -1);

        BackgroundTrans.localScale = new Vector3(mapWidth * 2 + 50, mapHeight * 2, 1);

        init();
    }

    void Update()
    {

    }

    private void init()
    {
        juliV2List.Add(new Vector2[] { new Vector2(-870, 300), new Vector2(-650, -170) });
        juliV2List.Add(new Vector2[] { new Vector2(-615, 247), new Vector2(-373, -333) });
        juliV2List.Add(new Vector2[] { new Vector2(-241, 431), new Vector2(236, -586) });
        juliV2List.Add(new Vector2[] { new Vector2(383, 249), new Vector2(638, -307) });
        juliV2List.Add(new Vector2[] { new Vector2(651, 215), new Vector2(877, -152) });

        // A list that already has entries is reused as is; only an empty one is reloaded from the
        // current team.
        if (UIClass.TeamIDList.Count == 0)
        {
            UIClass.TeamIDList = TeamManagerClass.GetCurTeamMemberIDList();
            Debug.Log("===============UIClass.TeamIDList:" + UIClass.TeamIDList.Count);
        }

        updateTeam();

        // Drag and press events both come from this one button.
        UIEventListener ButtonToClickEve = UIEventListener.Get(ButtonToClick);
        ButtonToClickEve.onDrag = moveGameObj;
        ButtonToClickEve.onPress = pressGameObj;

        string url = "Prefabs/UIModel/p001";

        GameObject dress = Instantiate(Resources.Load(url)) as GameObject;
        // The placeholder's parent is read before the placeholder is destroyed, and the new model
        // takes its place at the same local origin.
        dress.transform.parent = princessModel.transform.parent;
        dress.transform.localScale = Vector3.one;
        dress.transform.localEulerAngles = Vector3.zero;
        dress.transform.localPosition = Vector3.zero;

        Destroy(princessModel);

        UIprincessDress dressController = dress.GetComponent<UIprincessDress>();
        // Setting DressId starts loading the current cloth onto the new model.
        dressController.DressId = PlayerClass.Global_CurrentClothId.ToString();

        princessModel = dress;

        if (UIClass.curTeamMember != 0)
        {
            UIClass.curTeamMember = 0;
        }
    }

    void moveGameObj(GameObject go, Vector2 delay)
    {
        // Only the first drag while idle picks a direction. A horizontal delta of at least 20
        // either way scrolls every pedestal one step; smaller deltas are ignored.
        if (moveDirection == 0)
        {
            if (delay.x <= -20)
            {
                moveDirection = -1;
            }
            else if (delay.x >= 20)
            {
                moveDirection = 1;
            }
            Debug.Log("moveDirection  : " + moveDirection);

            if (moveDirection != 0)
            {
                foreach (HallScrolls skillbutton in moveGameObjs)
                {
                    skillbutton.move(moveDirection);
                }
            }

        }
    }

    private void updateTeam()
    {
        // Index 1 is the leader, whose name and level come from the captain and player globals;
        // later indexes read TeamIDList from index 0 on.
        for (int i = 1; i < TeamMemberList.Count; i++)
        {
            TeamMemberInfoItem tinfo = TeamMemberList[i].GetComponent<TeamMemberInfoItem>();
            SoldierStruct curTeamSoldierStruct = TeamManagerClass.GetSoldierDetail(PlayerClass.Global_CaptainId);

            if (i == 1)
            {
                //领队名字
                tinfo.Name_sp.spriteName = curTeamSoldierStruct.RoleId + "_l";

                //领队等级
                tinfo.Level_label.text = PlayerClass.Global_Level.ToString();
            }
            else if (i != 0)
            {
                curTeamSoldierStruct = TeamManagerClass.GetSoldierDetail(UIClass.TeamIDList[i - 2]);
                Debug.Log("@@@@@@@@@@   : :  soldier id : " + curTeamSoldierStruct.RoleId);

                tinfo.Name_sp.spriteName = curTeamSoldierStruct.RoleId + "_l";

                // Element 1 of GetPlayerCurrentTeamRole is used as the member's level, both for
                // this label and for the enhance lookup below.
                tinfo.Level_label.text =
                    TeamManagerClass.GetPlayerCurrentTeamRole(curTeamSoldierStruct.RoleId)[1].ToString();

            }

            //名字更新完毕
            string url = "Prefabs/UIModel/" + curTeamSoldierStruct.RoleId;
            // The child modelselfItem acts as a placeholder. A prefab named after the role id,
            // with "_l" added for the leader, is created under the same parent, and the
            // placeholder is destroyed.
            modelselfItem soldierItem = TeamMemberList[i].GetComponentInChildren<modelselfItem>();
            if (i == 1)
            {
                Debug.Log("@@@@@@@@@@   : :  soldier id : " + curTeamSoldierStruct.RoleId + "      PlayerClass.Global_CaptainId : : " + PlayerClass.Global_CaptainId);
                url = url + "_l";
            }

            GameObject model = Instantiate(Resources.Load(url)) as GameObject;
            model.transform.parent = soldierItem.transform.parent;
            model.transform.localPosition = Vector3.zero;
            model.transform.localScale = Vector3.one;
            model.transform.localEulerAngles = Vector3.zero;

            Destroy(soldierItem.gameObject);

            modelselfItem curModS = model.GetComponent<modelselfItem>();

            // The leader only gets the current weapon id; other members get role and equipment ids
            // from their enhance level. roleid is assigned before weaponid because the weaponid
            // setter starts loading at once and, for weapon "0", builds the default weapon from
            // roleid.
            if (i == 1)
            {
                curModS.weaponid = PlayerClass.Global_CurrentWeaponId.ToString();
            }
            else
            {
                int curLevel = TeamManagerClass.GetPlayerCurrentTeamRole(curTeamSoldierStruct.RoleId)[1];

                SoldierLevelStruct curLevelDetail = TeamManagerClass.GetCurrentSoldierEnhanceDetailInfo(curTeamSoldierStruct.RoleId, curLevel.ToString());

                curModS.roleid = curLevelDetail.RoleId.ToString();
                curModS.weaponid = curLevelDetail.EquipId.ToString();
            }


        }
    }

    //变黑色返回
    private void ButtonBackClick()
    {
        addTopBlack("finishBlack");

    }



    /// <summary>
    /// When the overlay's TweenColor finishes, it calls the method named by finishto on this
    /// object. finishBlack, JumpTo_0 and JumpTo_1 are reached only by these names, so they must
    /// keep them.
    /// </summary>
    private void addTopBlack(string finishto)
    {
        Debug.Log("------------addTopBlack------------");
        GameObject toblack = Instantiate(Resources.Load("Prefabs/zhanghao/topBeChangeScreen")) as GameObject;
        toblack.transform.parent = transform;
        toblack.transform.localScale = new Vector3(3000, 3000, 1);
        toblack.transform.localPosition = new Vector3(0, 0, -1800);
        TweenColor scc = toblack.GetComponent<TweenColor>();
        scc.eventReceiver = this.gameObject;
        scc.callWhenFinished = finishto;

    }

    private void finishBlack()
    {
        // StartCoroutine runs SaveToWeb up to its first yield at once, so the queue string is
        // built from TeamIDList before the Clear below.
        StartCoroutine("SaveToWeb");
        UIClass.TeamIDList.Clear();

    }

    //---------------------------------choose  click
    //领队装备
    private void PrincessClick()
    {
        Debug.Log("PrincessClick");
        UIClass.curIsPrincess = true;
        jumpTo("ChangeTheEquipment");
    }
    //领队强化
    private void leaderClick()
    {
        Debug.Log("-------------------leaderClick");
        UIClass.curIsPrincess = false;
        UIClass.curTeamMember = 0;
        UIClass.BackToMeNum_toChooseEquipment = "TeamChange";
        addTopBlack("JumpTo_0");
    }

    private void JumpTo_0()
    {
        jumpTo("ChangeTheEquipment");
    }

    //line01强化
    private void line01Click()
    {
        Debug.Log("-----------------------line01Click");
        //curShowTeamMemberNum从UIClass里取，不在传递，es2
        UIClass.curShowTeamMemberNum = UIClass.TeamIDList[0];
        UIClass.curTeamMember = 1;
        addTopBlack("JumpTo_1");
    }

    //跳转
    private void JumpTo_1()
    {
        jumpTo("SoldierEnhance");
    }


    //line02强化
    private void line02Click()
    {
        Debug.Log("----------------------line02Click");
        UIClass.curShowTeamMemberNum = UIClass.TeamIDList[1];
        UIClass.curTeamMember = -1;
        addTopBlack("JumpTo_1");
    }


    //line03强化
    private void line03Click()
    {
        Debug.Log("-----------------------line03Click");
        UIClass.curShowTeamMemberNum = UIClass.TeamIDList[3];
        UIClass.curTeamMember = -2;
        addTopBlack("JumpTo_1");
    }

    //line04强化
    private void line04Click()
    {
        Debug.Log("l-----------------ine04Click");
        UIClass.curShowTeamMemberNum = UIClass.TeamIDList[2];
        UIClass.curTeamMember = 2;
        addTopBlack("JumpTo_1");
    }

    //直接跳转
    private void jumpTo(string num)
    {
        // Every scene change from here records "TeamChange" as the scene to come back to.
        UIClass.BackToMeNum = "TeamChange";
        Application.LoadLevel(num);
    }


    private System.Collections.IEnumerator SaveToWeb()
    {
        string text = string.Empty;
        string queueValue = string.Empty;
        // Entries are "id|position" with 1-based positions joined by ";". For example, [12, 7, 30]
        // becomes "12|1;7|2;30|3", and an empty list posts an empty queue.
        for (int i = 0; i < UIClass.TeamIDList.Count; i++)
        {
            queueValue += UIClass.TeamIDList[i] + "|" + (i + 1);
            if (i + 1 < UIClass.TeamIDList.Count)
                queueValue += ";";
        }

        UIClass.TeamIDList.Clear();

        string postString = "userid=" + PlayerClass.Global_UserId + "&queue=" + queueValue;
        Debug.Log("@@@@@@@@@@" + postString);

        // GetHtml runs before the yield, so text already holds the reply; the yield only defers
        // the rest of the method by a frame.
        yield return text = HttpClient.GetHtml("http://api.example/change/role", postString, null);

        Debug.Log("text4:   " + text);
        JSONObject getBackJson = JSONObject.Parse(text);
        // On error "0" the returned roles are reloaded and the main map opens; any other code only
        // logs msg, and the screen stays.
        if (getBackJson["error"].ToString() == "0")
        {
            LoadData.LoadRole(getBackJson["role"].Array, true);

            Application.LoadLevel("MainMap");
        }
        else
        {
            Debug.Log("text4:   " + getBackJson["msg"].ToString());
        }
    }



    void pressGameObj(GameObject go, bool press)
    {
        if (moveDirection != 0)
        {
            return;
        }

        if (press)
        {
            pressPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            Debug.Log("Input.mousePosition.x : " + Input.mousePosition.x);

            int curClickNum = -10;

            // Screen pixels are mapped to a 2048×1536 space centred on the screen. For example, a
            // tap at the screen centre gives (0, 0), which lies in box 2.
            float inputX = -(Screen.width * 0.5f - Input.mousePosition.x) * 2048 / Screen.width;
            float inputY = (Input.mousePosition.y - Screen.height * 0.5f) * 1536 / Screen.height;

            // A miss leaves -10; if boxes overlapped, the later index would win.
            for (int i = 0; i < juliV2List.Count; i++)
            {
                if (inputX > juliV2List[i][0].x && inputX < juliV2List[i][1].x
                    && inputY < juliV2List[i][0].y && inputY > juliV2List[i][1].y)
                {
                    curClickNum = i;
                    Debug.Log("inputX : " + inputX + "   inputY : " + inputY + "       ============curClickNum : " + curClickNum);
                }

            }

            foreach (HallScrolls skillbutton in moveGameObjs)
            {
                // On a press, the pedestal under the finger switches its sprite from the _W to the
                // _X variant and shows its back light, and every other pedestal is switched back.
                // A press that hits no box returns on the first pedestal, so nothing changes and
                // the final log is skipped.
                if (curClickNum != -10)
                {
                    if (skillbutton.pos == curClickNum)
                    {
                        if (skillbutton.background.spriteName == "DW_TP_taiziL_W")
                        {
                            skillbutton.background.spriteName = "DW_TP_taiziL_X";
                        }
                        else if (skillbutton.background.spriteName == "DW_TP_taizi_W")
                        {
                            skillbutton.background.spriteName = "DW_TP_taizi_X";
                        }

                        skillbutton.backlight.SetActive(true);
                    }
                    else
                    {
                        if (skillbutton.background.spriteName == "DW_TP_taiziL_X")
                        {
                            skillbutton.background.spriteName = "DW_TP_taiziL_W";
                        }
                        else if (skillbutton.background.spriteName == "DW_TP_taizi_X")
                        {
                            skillbutton.background.spriteName = "DW_TP_taizi_W";
                        }
                        skillbutton.backlight.SetActive(false);
                    }
                }
                else
                {
                    return;
                }
            }

            Debug.Log("curClickNum : " + curClickNum);

        }
        else
        {

            // A release counts as a tap only if the pointer moved less than 20 pixels on both axes
            // since the press.
            if (Mathf.Abs(Input.mousePosition.x - pressPosition.x)
                < 20)
            {
                if (Mathf.Abs(Input.mousePosition.y - pressPosition.y) < 20)
                {
                    int curClickNum = -10;

                    float inputX = -(Screen.width * 0.5f - Input.mousePosition.x) * 2048 / Screen.width;
                    float inputY = (Input.mousePosition.y - Screen.height * 0.5f) * 1536 / Screen.height;

                    Debug.Log("inputX : " + inputX + "   inputY : " + inputY);

                    for (int i = 0; i < juliV2List.Count; i++)
                    {
                        if (inputX > juliV2List[i][0].x && inputX < juliV2List[i][1].x
                            && inputY < juliV2List[i][0].y && inputY > juliV2List[i][1].y)
                        {
                            curClickNum = i;
                        }

                    }

                    int moveDir = 0;

                    if (curClickNum != -10)
                    {
                        IsClickFlg = true;
                        // Position 2 is the centre, so moveDir is the number of steps that bring
                        // the tapped box there. Box 0 gives +2, which means two move(1) calls on
                        // every pedestal; box 4 gives -2, and box 2 gives 0.
                        moveDir = 2 - curClickNum;
                    }

                    Debug.Log("curClickNum : " + curClickNum + "    moveDir : " + moveDir);

                    if (moveDir != 0)
                    {
                        moveDirection = moveDir > 0 ? 1 : -1;
                        for (int i = 0; i < Mathf.Abs(moveDir); i++)
                        {
                            foreach (HallScrolls skillbutton in moveGameObjs)
                            {
                                if (moveDir > 0)
                                {
                                    skillbutton.move(1);
                                }
                                else
                                {
                                    skillbutton.move(-1);
                                }
                            }
                        }
                    }
                    else if (curClickNum != -10)
                    {
                        // A tap on the centre pedestal calls MoveEnd directly with that pedestal's
                        // object name.
                        foreach (HallScrolls skillbutton in moveGameObjs)
                        {
                            if (skillbutton.pos == curClickNum)
                            {
                                MoveEnd(skillbutton.name);
                            }

                        }
                    }

                }
            }
        }
    }

    void moveTo(int moveDir)
    {
        for (int i = 0; i < Mathf.Abs(moveDir); i++)
        {
            foreach (HallScrolls skillbutton in moveGameObjs)
            {
                if (moveDir > 0)
                {
                    skillbutton.move(1);
                }
                else
                {
                    skillbutton.move(-1);
                }
            }
        }
    }

    //---------------事件
    public void MoveEnd(string ClickName)
    {
        // MoveEnd is public; without a preceding tap the flag is false, and the call is ignored.
        if (IsClickFlg)
        {
            Debug.Log("==========MoveEnd======== ClickName : " + ClickName);

            IsClickFlg = false;

            // A name outside these five still clears the flag but does nothing else.
            switch (ClickName)
            {
                case "line04":
                    line04Click();
                    break;
                case "line01":
                    line01Click();
                    break;
                case "leader":
                    leaderClick();
                    break;
                case "line02":
                    line02Click();
                    break;
                case "line03":
                    line03Click();
                    break;
            }
        }
    }
}

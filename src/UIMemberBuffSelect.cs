/*
 * Runs the pre-battle screen where the player picks stage buffs and, once the stage history is
 * long enough, a friend teammate, then starts the stage. Each of the four buff slots is in one of
 * two modes. With no stock it is in buy mode, and a click opens a purchase popup. With stock it
 * can be toggled, and the parallel arrays buffBuy and buffSelect, the SelectBuffID list and the
 * local userCurrentBuff counts track it. Friend cards are placed in a grid of four per page, and
 * Update animates page scrolls and swaps the arrow sprites. Confirm writes the chosen friend, its
 * cloth buff and the buff values into PlayerClass globals, then hands off to the next scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMemberBuffSelect : MonoBehaviour {
    /// <summary>
    /// buffBuy[i] true means slot i has no stock and a click offers a purchase; false means the
    /// slot can be toggled. Indices 0 to 3 line up with BuffButton, BuffSelected and BuffSummatry.
    /// </summary>
    private bool[] buffBuy = new bool[4];
    /// <summary>
    /// buffSelect[i] stays true while slot i is chosen for the next battle; it changes together
    /// with SelectBuffID and with the local decrement of userCurrentBuff[i].
    /// </summary>
    private bool[] buffSelect = new bool[4];

    public GameObject[] BuffButton;
    /// <summary>
    /// Item IDs 11009 to 11012 of the selected slots. UpdateBuffInfo clears it, _buffBuffEvent adds
    /// and removes entries, and _updateUserBuffData publishes it.
    /// </summary>
    public List<int> SelectBuffID;
    /// <summary>
    /// Never assigned in this class; confirm and _updataPrincessBuff read its role, stats,
    /// equipment and skill fields.
    /// </summary>
    public Teammater SelectTeammater;
    /// <summary>
    /// Once true, Update keeps the confirm button active.
    /// </summary>
    public bool TeammaterSelected;

    public GameObject ConfirmButton;

    public UILabel EnergyValue;
    public UILabel MapName;
    public UILabel MapNum;
    public string CurrentStageID;
    public UISprite [] Stars;

    public UIEventListener[] BuffSelected;
    public UIEventListener[] BuffSummatry;

    /// <summary>
    /// Start and end points handed to UIClass.PositionTween by MovePostion.
    /// </summary>
    public Vector3 MoveFrome;
    public Vector3 MoveTo;

    public GameObject MemeberTemple;
    public GameObject UIGridPanel;
    public GameObject LeftButton;
    public GameObject RightButton;
    /// <summary>
    /// Frame of the chosen friend card. Null means no friend is picked, and with 18 or more history
    /// entries confirm then shows a popup instead of starting.
    /// </summary>
    public UISprite LastSelectedFrame;
    public GameObject BuffSummary;

    public GameObject ActiveFriendPromption;

    /// <summary>
    /// Set in Awake and cleared in _turnToGameCenter when the screen hands off.
    /// </summary>
    public static UIMemberBuffSelect MemberBuffInstance = null;

    public bool MemberBuffTutorialShowDone = false;
    public bool MemberSelectTutorialShowDone = false;
    public bool TutorialAncleShow = false;
    public UITutorialAncle TutorialAncleOB = null;

    /// <summary>
    /// One entry per friend card built by UpdateTeamateList, in creation order, so entry i has
    /// Order i.
    /// </summary>
    public List<UITeammaterInfo> sixFriendList = new List<UITeammaterInfo>();

    /// <summary>
    /// Horizontal distance between grid pages in local units. It places the cards and sets each
    /// scroll step.
    /// </summary>
    public int PageGap;
    /// <summary>
    /// totalPage and currentPage are 1-based. totalPage stays 0 when no friend list is built.
    /// </summary>
    private int totalPage;
    private int currentPage;
    private bool gridMove = false;
    /// <summary>
    /// Destination of the current page scroll; Update lerps the grid toward it.
    /// </summary>
    private Vector3 targetPosition;

    // tutorail
    public bool tutorialAncleBuffShow = false;
    public bool tutorialAncleFriendShow = false;  
    /// <summary>
    /// These two flags are set by TurnTutorialAnclePosition. They let confirm pass during a
    /// tutorial step and are saved to PlayerPrefs on leaving.
    /// </summary>
    private bool tutorialAncleBuffShowDone = false;
    private bool tutorialAncleFriendShowDone = false;

    /// <summary>
    /// Owned count per slot. A selected slot shows one less here, so its label gives what would
    /// remain after the battle.
    /// </summary>
    private List<int> userCurrentBuff = new List<int>(); 

    public GameObject missionName; 
    bool showBuffSummary = false;
    /// <summary>
    /// Debounce flag. The arrow and start handlers clear it, and Invoke calls _activeEventAction
    /// 0.5 s later to set it again.
    /// </summary>
    private bool activeEventAction = true;
    
    void Awake()
    {
        // Overrides any inspector value, so the card layout and scroll step always use 820.
        this.PageGap = 820;
        UIMemberBuffSelect.MemberBuffInstance = this;
        // Default stage until a caller sets CurrentStageID before UpdateMapInfo.
        this.CurrentStageID = "1001";
        this.TeammaterSelected = false;
    }	
    
	// Use this for initialization
	void Start () {
        // The bound comes from BuffSelected but BuffSummatry is indexed too, so BuffSummatry needs
        // at least as many entries.
        for (int i = 0; i < BuffSelected.Length; i++)
        {
            // onPress fires on both press and release, and ShowBuffSummary shows the panel on
            // press and hides it on release.
            BuffSummatry[i].onPress = this.ShowBuffSummary;
            BuffSelected[i].onClick = this.BuffSelectHandle;
        }

        // With 12 to 17 history entries no friend is needed, so the confirm button appears right
        // away.
        _activeConfirmButon();
	}
	
	// Update is called once per frame
	void Update () {
        if (this.TeammaterSelected && !this.ConfirmButton.gameObject.activeSelf)
        {
            this.ConfirmButton.gameObject.SetActive(true);
        }

        // The flag is reset before the refresh, so each raise leads to exactly one
        // updateCurrentBuffInfo.
        if (UIClass.BuffInfoUpdate)
        {
            UIClass.BuffInfoUpdate = false;
            this.updateCurrentBuffInfo();
        }

        if (this.gridMove)
        {
            // A lerp factor of 0.5 halves the remaining gap each frame: 820, 410, 205 and so on,
            // under 0.5 after about 11 frames. After that the grid snaps and scrolling stops.
            if (Vector3.Distance(this.UIGridPanel.transform.localPosition, this.targetPosition) > 0.5f)
            {
                this.UIGridPanel.transform.localPosition = Vector3.Lerp(this.UIGridPanel.transform.localPosition, this.targetPosition, 0.5f);
            }
            else
            {
                this.UIGridPanel.transform.localPosition = this.targetPosition;
                this.gridMove = false;
                // Arrow sprites are set only after the scroll settles. On a single page only the
                // right arrow is set here.
                if (this.currentPage == totalPage)
                {
                    this.RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong021";
                    if (totalPage > 1)
                    {
                        this.LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong022";
                    }
                }
                else if (this.currentPage == 1)
                {
                    this.LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong021";
                    if (totalPage > 1)
                    {
                        this.RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong022";
                    }
                }
                else if (this.currentPage > 1 && this.currentPage < totalPage)
                {
                    this.LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong022";
                    this.RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong022";
                }
            }
        }

        if (this.showBuffSummary)
        {
            // Any left-button release also closes the summary, in case the listener's release is
            // not delivered to it.
            if (Input.GetMouseButtonUp(0))
            {
                this.showBuffSummary = false;
                this.BuffSummary.gameObject.SetActive(false);
            }       
        }
	}

    /// <summary>
    /// Resets the screen to its opening state. It re-reads buff stock, which drops all buff
    /// selections, clears the chosen friend frame and jumps the grid back to page 1 without
    /// animating.
    /// </summary>
    public void refreshBuffInfo()
    {
        MusicCtrl.PlayEffect("pop");

        this.UpdateBuffInfo();

        if (this.LastSelectedFrame != null)
        {
            this.LastSelectedFrame.gameObject.SetActive(false);
            // With the frame cleared, confirm asks for a friend again when the history has 18 or
            // more entries.
            this.LastSelectedFrame = null;
        }

        // Page n sits at x = -(n-1)*PageGap, so x = 0 is page 1.
        this.UIGridPanel.transform.localPosition = new Vector3(0, this.UIGridPanel.transform.localPosition.y, 0);
        this.currentPage = 1;
        this.LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong021";

        if (totalPage > 1)
        {
            this.RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong022";
        }
    }

    public void MovePostion()
    {
        // Removes any UIMyTweenPosition already on this object before starting the tween from
        // MoveFrome to MoveTo.
        if(this.gameObject.GetComponent<UIMyTweenPosition>()!=null)
        {
            Destroy(gameObject.GetComponent<UIMyTweenPosition>());
        }
        UIClass.PositionTween(this.gameObject,string.Empty,this.MoveFrome,this.MoveTo);
    }

    /// <summary>
    /// Builds friend cards from PlayerClass.Global_TheSixList only when the stage history has at
    /// least 18 entries. Otherwise it shows the prompt and hides both arrows. Cards are appended to
    /// the grid and to sixFriendList.
    /// </summary>
    public void UpdateTeamateList()
    {
        if (PlayerClass.Global_StageHistory.Count >= 18)
        {
            List<StructPlayerFriendList> friendList = PlayerClass.Global_TheSixList;
            float gapx = 0;
            int total = friendList.Count;

            for (int i = 0; i < total; i++)
            {
                GameObject memeber = Instantiate(MemeberTemple) as GameObject;
                memeber.transform.parent = this.UIGridPanel.transform;
                memeber.transform.localScale = Vector3.one;

                // gridI is the column, gridGroup the row and i/4 the page. For example, i=5 gives
                // column 1, row 0 and page 1, so x = -200+400+820 = 1020 and y = 60. i=6 gives
                // column 0, row 1 and page 1, so x = 620 and y = -65.
                int gridI = i % 2;
                int gridGroup = i / 2 % 2;
                gapx = (i / 4) * PageGap;

                memeber.transform.localPosition = new Vector3(-200 + gridI * 400 + gapx, 60 - gridGroup * 125, 0);
                StructPlayerFriendList structMember = friendList[i];
                UITeammaterInfo memeberInfo = memeber.GetComponent<UITeammaterInfo>();
                // Gives the card's selection script a back-reference to this screen.
                memeberInfo.transform.GetComponent<UITeammateSelected>().SelectCollaborators = this;

                memeberInfo.Order = i;
                memeberInfo.CurrentTeammaterInfo.UserID = structMember.user_id;
                // int.Parse throws FormatException on non-numeric or null text. role_id, the
                // levels, hp, atk, weapon, skill and invited must be numeric strings, while cloth
                // and ring are null-checked first.
                memeberInfo.CurrentTeammaterInfo.RoleID = int.Parse(structMember.role_id);
 
                memeberInfo.CurrentTeammaterInfo.lblName = structMember.nickname;
                memeberInfo.CurrentTeammaterInfo.lblLV = int.Parse(structMember.user_level);
                // Displayed HP is the base HP plus the ring's added value at its level, and ATK is
                // built the same way from the weapon. For example, user_hp "500" with added "120"
                // shows 620.
                memeberInfo.CurrentTeammaterInfo.lblHP = int.Parse(structMember.user_hp)+int.Parse(SysFunctionClass.GetEquipmentByIdAndLevel(structMember.ring,structMember.ring_level).added);
                memeberInfo.CurrentTeammaterInfo.lblATK = int.Parse(structMember.user_atk)+int.Parse(SysFunctionClass.GetEquipmentByIdAndLevel(structMember.weapon,structMember.weapon_level).added);

                // A missing cloth or ring becomes ID 0, and ID 0 gives an empty icon name below.
                memeberInfo.CurrentTeammaterInfo.ClothID = structMember.cloth!=null?int.Parse(structMember.cloth):0;
                memeberInfo.CurrentTeammaterInfo.ClothLevel = int.Parse(structMember.cloth_level);
                memeberInfo.CurrentTeammaterInfo.WeaponID = int.Parse(structMember.weapon);
                memeberInfo.CurrentTeammaterInfo.RingID = structMember.ring!=null?int.Parse(structMember.ring):0;

                memeberInfo.CurrentTeammaterInfo.SkillID = int.Parse(structMember.skill);
                memeberInfo.CurrentTeammaterInfo.Invited = int.Parse(structMember.invited);               

                memeberInfo.CurrentTeammaterInfo.WeaponIconName = memeberInfo.CurrentTeammaterInfo.WeaponID.ToString();

                if (memeberInfo.CurrentTeammaterInfo.ClothID != 0)
                {
                    memeberInfo.CurrentTeammaterInfo.ClothIconName = memeberInfo.CurrentTeammaterInfo.ClothID.ToString();
                }
                else
                {
                    memeberInfo.CurrentTeammaterInfo.ClothIconName =string.Empty;
                }

                if (memeberInfo.CurrentTeammaterInfo.RingID != 0)
                {
                    memeberInfo.CurrentTeammaterInfo.RingIconName = memeberInfo.CurrentTeammaterInfo.RingID.ToString();
                }
                else
                {
                    memeberInfo.CurrentTeammaterInfo.RingIconName =string.Empty;
                }

                // Skill and role icon names come from the TeamManagerClass tables, keyed by the
                // parsed IDs.
                memeberInfo.CurrentTeammaterInfo.SkillIconName = TeamManagerClass.GetCaptainSkillDetail(memeberInfo.CurrentTeammaterInfo.SkillID).SkillIconName;
                memeberInfo.CurrentTeammaterInfo.RoleIconName = TeamManagerClass.GetSoldierDetail(memeberInfo.CurrentTeammaterInfo.RoleID).RoleIconName;

                memeberInfo.CurrentTeammaterInfo.SkillLevel = int.Parse(structMember.skillLevel);
                memeberInfo.CurrentTeammaterInfo.SkillAtk = float.Parse(structMember.skillAtk);

                memeberInfo.CurrentTeammaterInfo.Property = TeamManagerClass.GetSoldierDetail(memeberInfo.CurrentTeammaterInfo.RoleID).RoleProperty;

                string matedName = memeberInfo.CurrentTeammaterInfo.lblName;
                memeberInfo.lblName.text = matedName;
                // The level label is the number followed by a localized suffix from ChineseConfig.
                memeberInfo.lblLV.text = memeberInfo.CurrentTeammaterInfo.lblLV.ToString() + ChineseConfig.MissionTarget[22];
                memeberInfo.lblHP.text = memeberInfo.CurrentTeammaterInfo.lblHP.ToString();
                memeberInfo.lblATK.text = memeberInfo.CurrentTeammaterInfo.lblATK.ToString();

                memeberInfo.Iconname.spriteName = memeberInfo.CurrentTeammaterInfo.RoleID.ToString();

                // _clothPropertiesInfo returns the element text and then the enhancement value,
                // and the label shows them joined by "+".
                List<string> thisClothInfo = this._clothPropertiesInfo(memeberInfo.CurrentTeammaterInfo.ClothID, memeberInfo.CurrentTeammaterInfo.ClothLevel);
                memeberInfo.EffectsValue.text = thisClothInfo[0] + "+" + thisClothInfo[1];

                // Each card GameObject is named after its index.
                memeber.gameObject.name = i.ToString();
                this.sixFriendList.Add(memeberInfo);
            }

            // The existing comment says each page holds at most 4. The next lines round up: 9
            // friends gives 9/4 = 2, and since 8 < 9 the result is 3 pages. 8 friends stays at 2
            // pages and 0 friends gives 0.
            this.totalPage = total / 4; //每页设计上限数量，目前为4个
            if (this.totalPage * 4 < total)
            {
                totalPage++;
            }
            this.currentPage = 1;
            this.LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong021";
            // With a single page, the right arrow also gets the end-of-list sprite.
            if (totalPage < 2)
            {
                this.RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong021";
            }
        }
        else
        {
            // Below 18 history entries no cards are built and totalPage keeps its old value.
            ActiveFriendPromption.gameObject.SetActive(true);
            this.LeftButton.gameObject.SetActive(false);
            this.RightButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Refreshes only the slot just bought. A purchase raises UIClass.BuffInfoUpdate, and the good
    /// IDs 1, 4, 7 and 10 set by ButtonBuff1Click to ButtonBuff4Click map to slots 0 to 3; any
    /// other ID falls back to slot 0. The slot is switched to selectable mode without checking its
    /// count.
    /// </summary>
    private void updateCurrentBuffInfo()
    {
        // Replaces the whole local count list with fresh values.
        userCurrentBuff = EquipmentClass.GetUserBuffDetail();
       
        int index = 0;
        switch (UIClass.CurrentGoodId)
        {
            case 1:
                index = 0;
                break;
            case 4:
                index = 1;
                break;
            case 7:
                index = 2;
                break;
            case 10:
                index = 3;
                break;
            default:
                break;
        }
        this.BuffButton[index].transform.FindChild("Label").GetComponent<UILabel>().text = this.userCurrentBuff[index].ToString();
        if (this.BuffButton[index].transform.FindChild("Buy").gameObject.activeSelf)
        {
            this.BuffButton[index].transform.FindChild("Buy").gameObject.SetActive(false);
        }
        // Turning the buy collider off stops further purchase clicks, and turning the select
        // collider on lets the slot be toggled.
        this.BuffButton[index].GetComponent<BoxCollider>().enabled = false;
        if (!this.BuffSelected[index].GetComponent<BoxCollider>().enabled)
        {
            this.BuffSelected[index].GetComponent<BoxCollider>().enabled = true;
        }
        this.buffBuy[index] = false;
    }

    /// <summary>
    /// Full rebuild from stock. A slot with a positive count becomes selectable and shows that
    /// count. A slot with zero or less enters buy mode with a blank label. Every selection is
    /// dropped. GetUserBuffDetail must return at least BuffButton.Length counts.
    /// </summary>
    public void UpdateBuffInfo()
    {
        userCurrentBuff = EquipmentClass.GetUserBuffDetail();
        for (int i = 0; i < this.BuffButton.Length; i++)
        {
            if(this.userCurrentBuff[i]>0)
            {
                this.BuffButton[i].transform.FindChild("Label").GetComponent<UILabel>().text = this.userCurrentBuff[i].ToString();
                if (this.BuffButton[i].transform.FindChild("Buy").gameObject.activeSelf)
                {
                    this.BuffButton[i].transform.FindChild("Buy").gameObject.SetActive(false);
                }
                this.BuffButton[i].GetComponent<BoxCollider>().enabled = false;
                if(!this.BuffSelected[i].GetComponent<BoxCollider>().enabled)
                {
                    this.BuffSelected[i].GetComponent<BoxCollider>().enabled = true;
                }
                this.buffBuy[i] = false;
            }
            else
            {
                this.BuffButton[i].transform.FindChild("Label").GetComponent<UILabel>().text = " ";
                this.BuffButton[i].transform.FindChild("Buy").gameObject.SetActive(true);
                this.buffBuy[i] = true;
                this.BuffButton[i].GetComponent<BoxCollider>().enabled = true;                
            }
            // Puts back the unselected icon, background and frame, as the deselect branch of
            // _buffBuffEvent does.
            this.BuffButton[i].transform.FindChild("Icon").gameObject.SetActive(false);
            this.BuffButton[i].transform.FindChild("BG").GetComponent<UISprite>().spriteName = "xuanze009";
            this.BuffButton[i].transform.FindChild("Frame").GetComponent<UISprite>().spriteName = "tongyong014";
            this.buffSelect[i] = false;
        }
        this.SelectBuffID.Clear();
    }

    /// <summary>
    /// Tower variant of the stage panel. It takes energy from FeedbackClass.CurrentStageID and
    /// hides the map name, number, the three stars and the mission name. Stars needs at least three
    /// entries.
    /// </summary>
    public void updateTowerMapInfo()
    {
        this.EnergyValue.text = StageClass.GetCurrentStageSimpleInfo(FeedbackClass.CurrentStageID.ToString()).energy.ToString();
        this.MapName.gameObject.SetActive(false);
        this.MapNum.gameObject.SetActive(false);
        for (int i = 0; i < 3;i++)
        {
            this.Stars[i].gameObject.SetActive(false);
        }
        this.missionName.SetActive(false);
    }

    /// <summary>
    /// Fills the panel for CurrentStageID and also copies the stage name into
    /// FeedbackClass.StageName. All stars start as "tongyong044". For a passed stage, star i
    /// switches to "tongyong045" when startNum[i] &lt;= 0; for an unpassed stage all three switch.
    /// For example, startNum {1,1,0} changes only the third star.
    /// </summary>
    public void UpdateMapInfo()
    {
        for (int i = 0; i < 3;i++)
        {
            this.Stars[i].spriteName = "tongyong044";
        }
        this.EnergyValue.text = StageClass.GetCurrentStageSimpleInfo(this.CurrentStageID).energy.ToString();
        this.MapName.text = StageClass.GetCurrentStageSimpleInfo(this.CurrentStageID).stage_name;
        FeedbackClass.StageName = StageClass.GetCurrentStageSimpleInfo(this.CurrentStageID).stage_name;
        this.MapNum.text = StageClass.GetCurrentStageSimpleInfo(this.CurrentStageID).stage_area.ToString();

        if (StageClass.StagePassflg(this.CurrentStageID))
        {
            PassStageStruct passSture = StageClass.getPassStage(this.CurrentStageID);
            for (int i = 0; i < 3; i++)
            {
                if (passSture.startNum[i] <= 0)
                {
                    this.Stars[i].spriteName = "tongyong045";
                }
            }
        }
        else
        {
            for(int i=0;i<3;i++)
            {
                this.Stars[i].spriteName = "tongyong045";
            }
        }
    }

    /// <summary>
    /// Marks the active tutorial step as done, then moves the pointer under the confirm button's
    /// parent, 100 units above the button. TutorialAncleOB must already exist, as
    /// GenerateTutorialAncle sets it.
    /// </summary>
    public void TurnTutorialAnclePosition()
    {
        // tutorial
        if (this.tutorialAncleBuffShow)
        {
            this.tutorialAncleBuffShowDone = true;
        }
        if (this.tutorialAncleFriendShow)
        {
            this.tutorialAncleFriendShowDone = true;
        }
        this.TutorialAncleOB.transform.parent = this.ConfirmButton.transform.parent.transform;
        this.TutorialAncleOB.transform.localPosition = this.ConfirmButton.transform.localPosition + new Vector3(0,100,0);
    }

    // events part   
    
    void RightButtonClick()
    {
        // Ignores multi-touch and repeated taps within 0.5 s. The debounce is used up even when
        // already on the last page.
        if (activeEventAction && Input.touchCount < 2)
        {
            activeEventAction = false;
            base.Invoke("_activeEventAction", 0.5f);
            if (this.currentPage < this.totalPage)
            {
                // Moving the grid one PageGap toward negative x brings the next page into view.
                float tx = this.UIGridPanel.transform.localPosition.x - this.PageGap;
                targetPosition = new Vector3(tx, this.UIGridPanel.transform.localPosition.y, 0);
                this.gridMove = true;

                // The page count changes at once, and Update reads it to pick arrow sprites when
                // the scroll settles.
                this.currentPage += 1;
            }
        }        
    }

    void LeftButtonClick()
    {
        if (activeEventAction && Input.touchCount < 2)
        {
            activeEventAction = false;
            base.Invoke("_activeEventAction", 0.5f);
            if (this.currentPage > 1)
            {
                float tx = this.UIGridPanel.transform.localPosition.x + PageGap;
                targetPosition = new Vector3(tx, this.UIGridPanel.transform.localPosition.y, 0);
                this.gridMove = true;
                this.currentPage -= 1;
            }
        }        
    }
    void ButtonConfrimClick()
    {
        if (activeEventAction && Input.touchCount < 2)
        {           
            // Passes when no tutorial step is flagged, or when the flagged step is marked done.
            if (((this.tutorialAncleBuffShow && this.tutorialAncleBuffShowDone) || (this.tutorialAncleFriendShow && this.tutorialAncleFriendShowDone))
                || (!this.tutorialAncleBuffShow && !this.tutorialAncleFriendShow))
            {
                if (this.TutorialAncleShow)
                {
                    this.TutorialAncleShow = false;
                    if (this.tutorialAncleBuffShow)
                    {
                        this.tutorialAncleBuffShow = false;
                    }
                    if (this.tutorialAncleFriendShow)
                    {
                        this.tutorialAncleFriendShow = false;
                    }
                    this.TutorialAncleOB.ExitTutorialAncle();

                }

                // Always true at this point, because the block above clears TutorialAncleShow.
                if (!this.TutorialAncleShow)
                {
                    // With 18 or more history entries a friend must be chosen; without one, only
                    // the popup appears.
                    if (PlayerClass.Global_StageHistory.Count >= 18 && this.LastSelectedFrame == null)
                    {
                        _showPopUp();
                    }
                    else
                    {
                        UIClass.RelifeTimes = 0;
                        UIClass.ShowAddFriend = false;

                        // The debounce is used only on the start path, not when the popup is
                        // shown.
                        activeEventAction = false;
                        base.Invoke("_activeEventAction", 0.5f);
                        FeedbackClass.Global_GameMode = FeedbackClass.ADVENTURES;
                        if (PlayerClass.Global_StageHistory.Count >= 18)
                        {
                            // clear the previous genii mixed with current one
                            if (PlayerClass.Global_FriendInTeam)
                            {
                                // Team slot 1 holds the friend. The previous friend is removed
                                // before the insert below, so repeated confirms do not add extra
                                // entries.
                                PlayerClass.Global_TeamProperty.RemoveAt(1);
                            }
                            TeamManagerClass.SelectedTeammater = this.SelectTeammater;

                            // The friend is turned into a team member entry made of strings,
                            // marked as leader with attack order "0".
                            StructPlayerTeamMember newMember = new StructPlayerTeamMember();
                            newMember.role_id = this.SelectTeammater.RoleID.ToString();
                            newMember.is_leader = true;
                            newMember.atk_order = "0";
                            newMember.atk = this.SelectTeammater.lblATK.ToString();
                            newMember.hp = this.SelectTeammater.lblHP.ToString();
                            newMember.level = this.SelectTeammater.lblLV.ToString();

                            int id = int.Parse(newMember.role_id);
                            SoldierStruct soldier = TeamManagerClass.GetSoldierDetail(id);
                            newMember.role_property = soldier.RoleProperty.ToString();
                            newMember.role_icon = soldier.RoleIconName;

                            newMember.equip_id = this.SelectTeammater.WeaponID.ToString();
                            // The model ID comes from the SysFunctionClass equipment table, and
                            // the icon from EquipmentClass's EquipId for the same weapon.
                            newMember.equip_model_id = SysFunctionClass.GetEquipmentById(this.SelectTeammater.WeaponID.ToString()).model_id;
                            EquiptmentStruct equipment = EquipmentClass.GetCurrentEquipInfo(int.Parse(newMember.equip_id));
                            newMember.equip_icon = equipment.EquipId.ToString();
                            newMember.skill_atk = this.SelectTeammater.SkillAtk.ToString();
                            newMember.skill_id = this.SelectTeammater.SkillID.ToString();
                            newMember.skill_level = this.SelectTeammater.SkillLevel.ToString();

                            // List.Insert at index 1 needs at least one existing entry; otherwise
                            // it throws ArgumentOutOfRangeException.
                            PlayerClass.Global_TeamProperty.Insert(1, newMember);
                            PlayerClass.Global_FriendInTeam = true;


                        }

                        // update buff
                        this._updataPrincessBuff();

                        this._updateUserBuffData();

                        this._turnToGameCenter();
                    }
                }

            }
        }
    }
    /// <summary>
    /// Acts only in buy mode, with a single touch and no tutorial pointer. It records good ID 1 and
    /// its localized name, which the popup text and updateCurrentBuffInfo's slot mapping use.
    /// </summary>
    void ButtonBuff1Click()
    {
        // show buy popup

        if (this.buffBuy[0] && Input.touchCount < 2 && !this.TutorialAncleShow)
        {
            UIClass.CurrentGoodId = 1;
            UIClass.CurrentGoodName = ChineseConfig.EnergyRecharge[6];
            // The popup text reads UIClass.CurrentGoodName, so it has to be set before this call.
            this._showBuyConfirmPop();
        }
    }
    void ButtonBuff2Click()
    {
        // show buy popup
        if (this.buffBuy[1] && Input.touchCount < 2 && !this.TutorialAncleShow)
        {
            UIClass.CurrentGoodId = 4;
            UIClass.CurrentGoodName = ChineseConfig.EnergyRecharge[7];
            this._showBuyConfirmPop();
        }
    }
    void ButtonBuff3Click()
    {
        // show buy popup
        if (this.buffBuy[2] && Input.touchCount < 2 && !this.TutorialAncleShow)
        {
            UIClass.CurrentGoodId = 7;
            UIClass.CurrentGoodName = ChineseConfig.EnergyRecharge[8];
            this._showBuyConfirmPop();
        }
    }
    void ButtonBuff4Click()
    {
        // show buy popup
        if (this.buffBuy[3] && Input.touchCount < 2 && !this.TutorialAncleShow)
        {
            UIClass.CurrentGoodId = 10;
            UIClass.CurrentGoodName = ChineseConfig.EnergyRecharge[9];
            this._showBuyConfirmPop();
        }
    }

    /// <summary>
    /// Toggling is allowed only outside buy mode, with a single touch and no tutorial pointer.
    /// </summary>
    void Buff1Select()
    {        
        if (Input.touchCount < 2 && !this.TutorialAncleShow && !this.buffBuy[0])
        {
            this._buffBuffEvent(0);
        }
    }
    void Buff2Select()
    {        
        if (Input.touchCount < 2 && !this.TutorialAncleShow && !this.buffBuy[1])
        {
            this._buffBuffEvent(1);
        }
    }
    void Buff3Select()
    {        
        if (Input.touchCount < 2 && !this.TutorialAncleShow && !this.buffBuy[2])
        {
            this._buffBuffEvent(2);
        }
    }
    void Buff4Select()
    {        
        // Unlike slots 1 to 3, this one also works while the tutorial pointer shows. The first tap
        // moves the pointer to confirm and marks the buff step done. After that,
        // tutorialAncleBuffShowDone makes this slot ignore further taps.
        if (Input.touchCount < 2 && !this.buffBuy[3] && !this.tutorialAncleBuffShowDone)
        {
            if (this.TutorialAncleShow)
            {
                this.TurnTutorialAnclePosition();
            }
            this._buffBuffEvent(3);
        }
    }

    /// <summary>
    /// Maps the listener names "buff1" to "buff4" to a slot index and item ID on press; other names
    /// are ignored. Release hides the panel.
    /// </summary>
    void ShowBuffSummary(GameObject buff,bool press)
    {        
        if(press)
        {
            switch (buff.gameObject.name)
            {
                case "buff1":
                    this._buffSummary(0, 11009);
                    break;
                case "buff2":
                    this._buffSummary(1, 11010);
                    break;
                case "buff3":
                    this._buffSummary(2, 11011);
                    break;
                case "buff4":
                    this._buffSummary(3, 11012);
                    break;
                default:
                    break;
            }            
        }
        else
        {
            this.BuffSummary.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Routes clicks by GameObject name, so the BuffSelected objects must be named "buff1" to
    /// "buff4".
    /// </summary>
    void BuffSelectHandle(GameObject buff)
    {
        switch (buff.gameObject.name)
        {
            case "buff1":
                this.Buff1Select();
                break;
            case "buff2":
                this.Buff2Select();
                break;
            case "buff3":
                this.Buff3Select();
                break;
            case "buff4":
                this.Buff4Select();
                break;
            default:
                break;
        }
    }

    private void _activeConfirmButon()
    {
        // History of 12 to 17 entries shows confirm without a friend choice. From 18 on, Update
        // waits for TeammaterSelected, and below 12 nothing is changed here.
        if (PlayerClass.Global_StageHistory.Count < 18 && PlayerClass.Global_StageHistory.Count >= 12)
        {           
            if (!this.ConfirmButton.gameObject.activeSelf)
            {
                this.ConfirmButton.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Invoke calls this by its string name, so renaming it would stop the debounce from resetting.
    /// </summary>
    private void _activeEventAction()
    {
        this.activeEventAction = true;
    }
    /// <summary>
    /// Builds the purchase prompt from two config rows plus the good name and marks the popup with
    /// ActionType 1.
    /// </summary>
    private void _showBuyConfirmPop()
    {
        GameObject popUP = Instantiate(Resources.Load("Prefabs/yululu/Common/SystemPopUp")) as GameObject;
        popUP.transform.parent = base.transform;
        popUP.transform.localScale = new Vector3(1f, 1f, 1f);
        popUP.transform.localPosition = new Vector3(0, 0, 0);
        string row2 = ChineseConfig.EnergyRecharge[10]+"\n"+ChineseConfig.EnergyRecharge[4] + UIClass.CurrentGoodName;
        popUP.GetComponent<UISystemPopUp>().Content.text = row2;
        popUP.GetComponent<UISystemPopUp>().ActionType = 1;
    }

    /// <summary>
    /// Returns two strings: the element text and the enhancement value at the given level. Fire
    /// uses ClothEffection[1], Wind [0], Earth [3], Leid [2], and any other property [4].
    /// </summary>
    private List<string> _clothPropertiesInfo(int id,int level)
    {
        int equipmentID = id;
        EquiptmentStruct equipment = EquipmentClass.GetCurrentEquipInfo(equipmentID);
        int type = equipment.Property;
        List<string> clothTypeInfo = new List<string>();
        switch (type)
        {
            case (int)RolePropertyType.Fire:
                clothTypeInfo.Add(ChineseConfig.ClothEffection[1]);
                break;
            case (int)RolePropertyType.Wind:
                clothTypeInfo.Add(ChineseConfig.ClothEffection[0]);
                break;
            case (int)RolePropertyType.Earth:
                clothTypeInfo.Add(ChineseConfig.ClothEffection[3]);
                break;
            case (int)RolePropertyType.Leid:
                clothTypeInfo.Add(ChineseConfig.ClothEffection[2]);
                break;
            default:
                clothTypeInfo.Add(ChineseConfig.ClothEffection[4]);
                break;
        }
        EquiptmentEnhanceStruct thisEnhance = EquipmentClass.GetCurrentEquiptEnhanceDetail(equipmentID,level.ToString());
        clothTypeInfo.Add(thisEnhance.EquitAdded.ToString());

        return clothTypeInfo;
    }

    /// <summary>
    /// Refreshes a slot after a toggle. A selectable slot shows its local count, so owning 3 shows
    /// 2 when selected and 3 again when deselected. A buy-mode slot shows "0".
    /// </summary>
    private void _updateBuffInfo(int p_BuffIndex)
    {
        if(!this.buffBuy[p_BuffIndex])
        {
            this.BuffButton[p_BuffIndex].transform.FindChild("Label").GetComponent<UILabel>().text = this.userCurrentBuff[p_BuffIndex].ToString();
            if(this.BuffButton[p_BuffIndex].transform.FindChild("Buy").gameObject.activeSelf)
            {
                this.BuffButton[p_BuffIndex].transform.FindChild("Buy").gameObject.SetActive(false);
            }
        }
        else
        {
            this.BuffButton[p_BuffIndex].transform.FindChild("Label").GetComponent<UILabel>().text = "0";
            if(!this.BuffButton[p_BuffIndex].transform.FindChild("Buy").gameObject.activeSelf)
            {
                this.BuffButton[p_BuffIndex].transform.FindChild("Buy").gameObject.SetActive(false);
            }
            this.buffBuy[p_BuffIndex] = true;
        }
    }

    /// <summary>
    /// Toggles one slot. It maps the index to the item ID, selects when the slot is neither in buy
    /// mode nor selected, and deselects when it is selected. An index outside 0 to 3 leaves the ID
    /// at 0 and fails on the array access.
    /// </summary>
    private void _buffBuffEvent(int p_Index)
    {
        int id = 0;
        switch (p_Index)
        {
            case 0:
                id = 11009;
                break;
            case 1:
                id = 11010;
                break;
                case 2:
                id = 11011;
                break;
            case 3:
                id = 11012;
                break;
            default:
                break;
        }
        if (!this.buffBuy[p_Index] && !this.buffSelect[p_Index])
        {
            this.buffSelect[p_Index] = true;
            // Reserves one unit from the local count while the slot is selected.
            this.userCurrentBuff[p_Index]--;
            if (!this.BuffButton[p_Index].transform.FindChild("Icon").gameObject.activeSelf)
            {
                this.BuffButton[p_Index].transform.FindChild("Icon").gameObject.SetActive(true);
                this.BuffButton[p_Index].transform.FindChild("BG").GetComponent<UISprite>().spriteName = "xuanze008";
                this.BuffButton[p_Index].transform.FindChild("Frame").GetComponent<UISprite>().spriteName = "xuanze011";
            }
            // The buffSelect guard keeps the same ID from being added twice.
            this.SelectBuffID.Add(id);
        }
        else if (this.buffSelect[p_Index])
        {
            this.userCurrentBuff[p_Index]++;
            this.buffSelect[p_Index] = false;
            if (this.buffBuy[p_Index])
            {
                this.buffBuy[p_Index] = false;
            }
            if (this.BuffButton[p_Index].transform.FindChild("Icon").gameObject.activeSelf)
            {
                this.BuffButton[p_Index].transform.FindChild("Icon").gameObject.SetActive(false);
                this.BuffButton[p_Index].transform.FindChild("BG").GetComponent<UISprite>().spriteName = "xuanze009";
                this.BuffButton[p_Index].transform.FindChild("Frame").GetComponent<UISprite>().spriteName = "tongyong014";
            }
            // List.Remove drops the first matching ID.
            this.SelectBuffID.Remove(id);
        }
        
        
        this._updateBuffInfo(p_Index);

    }

    /// <summary>
    /// Turns the chosen friend's cloth element into a WindStageInnerID buff type, with the cloth's
    /// PropertyValue as strength. No cloth, or an unknown element, gives type int.MinValue. The
    /// result goes to Global_ClothBuffQueue[1], the same slot number the friend holds in the team.
    /// </summary>
    private void _updataPrincessBuff()
    {
        PrincessBuff buff = new PrincessBuff();
        if (this.SelectTeammater.ClothID != 0)
        {
            switch (EquipmentClass.GetCurrentEquipInfo(this.SelectTeammater.ClothID).Property)
            {
                case (int)RolePropertyType.Fire:
                    buff.buffType = (int)WindStageInnerID.FireBuff;
                    break;
                case (int)RolePropertyType.Wind:
                    buff.buffType = (int)WindStageInnerID.WindBuff;
                    break;
                case (int)RolePropertyType.Earth:
                    buff.buffType = (int)WindStageInnerID.EarthBuff;
                    break;
                case (int)RolePropertyType.Leid:
                    buff.buffType = (int)WindStageInnerID.WaterBuff;
                    break;
                default:
                    buff.buffType = int.MinValue; // empty type
                    break;
            }
            buff.num = EquipmentClass.GetCurrentEquipInfo(this.SelectTeammater.ClothID).PropertyValue;
        }
        else
        {
            buff.buffType = int.MinValue; // empty type
            buff.num = 0;
        }
        PlayerClass.Global_ClothBuffQueue[1] = buff;
    }

    private void _updateUserBuffData()
    {
        List<int> curr = this.SelectBuffID;

        // Resets the four Global_Buff entries: Is_OneMoreLife to 0 and the others to 1. The
        // GLOBAL_BUFF values must lie in 0 to 3.
        for (int i = 0; i < 4; ++i) {
            if (i == (int)GLOBAL_BUFF.Is_OneMoreLife) {
                PlayerClass.Global_Buff[i] = 0;
            } else {
                PlayerClass.Global_Buff[i] = 1;
            }
        }

        // Each selected ID overrides its entry. The first three store Value/100, so a Value of 120
        // gives 1.2, while 11012 stores Value unchanged.
        foreach (var buff in curr) {
            switch (buff) {
                case 11009:
                    PlayerClass.Global_Buff[(int)GLOBAL_BUFF.Energy_up] = EquipmentClass.GetSystemBuffData(buff).Value / 100f;
                    break;
                case 11010:
                    PlayerClass.Global_Buff[(int)GLOBAL_BUFF.Damage_up] = EquipmentClass.GetSystemBuffData(buff).Value / 100f;
                    break;
                case 11011:
                    PlayerClass.Global_Buff[(int)GLOBAL_BUFF.Def_up] = EquipmentClass.GetSystemBuffData(buff).Value / 100f;
                    break;
                case 11012:
                    PlayerClass.Global_Buff[(int)GLOBAL_BUFF.Is_OneMoreLife] = EquipmentClass.GetSystemBuffData(buff).Value;
                    break;
                default:
                    break;
            }
        }

        // Both fields get the same list object as SelectBuffID, so a later Clear in UpdateBuffInfo
        // also empties what they see.
        FeedbackClass.AppliedBuffID = curr;
        FeedbackClass.Global_BuffIDList = curr;
    }

    /// <summary>
    /// Finishes the hand-off. It flags a team-friend refresh, drops the singleton, saves tutorial
    /// completion for this user, picks UIClass.NextSceneName and the game mode, then passes control
    /// to the robot controller or loads the Transition scene.
    /// </summary>
    private void _turnToGameCenter()
    {
        UIClass.refreshTeamFriendState = true;
        UIMemberBuffSelect.MemberBuffInstance = null;
        // Keys combine the user ID with a fixed suffix, and each is written only once.
        if (!PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H14") && tutorialAncleBuffShowDone)
        {
            PlayerPrefs.SetInt(PlayerClass.Global_UserId + "H14",1);
        }
        if (!PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H18") && tutorialAncleFriendShowDone)
        {
            PlayerPrefs.SetInt(PlayerClass.Global_UserId + "H18", 1);
        }
        // Stage 1036 leads to the comic scene until a "comic_" key for that comic and this user
        // exists.
        if (FeedbackClass.CurrentStageID == 1036)
        {
            UIClass.ComicPalyName = "Comic_world2";
            if (!PlayerPrefs.HasKey("comic_" + UIClass.ComicPalyName+PlayerClass.Global_UserId))
            {
                UIClass.NextSceneName = "Comic-iphone";
            }
            else
            {
                UIClass.NextSceneName = "Main";
            }
        }
        else
        {
            UIClass.NextSceneName = "Main";
        }

        // Both bounds are exclusive, so only stages 7001 to 7999 switch to the Youpin mode.
        if (FeedbackClass.CurrentStageID > 7000 && FeedbackClass.CurrentStageID < 8000)
        {
            FeedbackClass.Global_GameMode = (int)StageMode.Youpin;            
        }
        // When a robot controller instance exists, its BattleActionEvent runs instead of loading
        // Transition.
        if (UIRobbotController.UIRobbotControllerInstant != null)
        {
            SysFunctionClass.YULULU("robbot");
            UIRobbotController.UIRobbotControllerInstant.BattleActionEvent();
        }
        else
        {
            Application.LoadLevelAsync("Transition");
        }
    }

    private void _updateCurrenPageStation()
    {
            // Works out the page from the grid's x position. For example, x = -1640 with a gap of
            // 820 gives |-2|+1 = 3. The cast cuts toward zero, so mid-scroll at x = -1000 it gives
            // page 2.
            this.currentPage = Mathf.Abs((int)(this.UIGridPanel.transform.localPosition.x / this.PageGap))+1;
            if (this.currentPage == 1)
            {
                this.LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong021";
            }
            else if (currentPage > 1)
            {
                this.LeftButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong022";
            }
            if (this.currentPage == totalPage)
            {
                this.RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong021";
            }
            else if (this.currentPage < totalPage)
            {
                this.RightButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong022";
            }      
    }

    private void _buffSummary(int index, int id)
    {
        // Places the summary panel 160 units left of the slot's summary listener, at the same
        // height, with the item description for the given ID.
        BuffSummary.gameObject.SetActive(true);

        BuffSummary.transform.localPosition = new Vector3(this.BuffSummatry[index].transform.localPosition.x - 160, this.BuffSummatry[index].transform.localPosition.y, 0);
        BuffSummary.transform.FindChild("content").GetComponent<UILabel>().text = SysFunctionClass.GetItemById(id.ToString()).item_desc;        
    }

    /// <summary>
    /// Popup shown when confirm is pressed without a chosen friend. Its text is GameStart[0], and
    /// it is set up through ResetSingleType.
    /// </summary>
    private void _showPopUp()
    {
        GameObject popUP = Instantiate(Resources.Load("Prefabs/yululu/Common/SystemPopUp")) as GameObject;
        popUP.transform.parent = base.transform;
        popUP.transform.localScale = new Vector3(1f, 1f, 1f);
        popUP.transform.localPosition = new Vector3(0, 0, 0);
        string row2 = ChineseConfig.GameStart[0];
        popUP.GetComponent<UISystemPopUp>().Content.text = row2;
        popUP.GetComponent<UISystemPopUp>().ResetSingleType();
    }

    public GameObject GenerateTutorialAncle(Vector3 position, Transform parentTrans)
    {
        // Creates the tutorial pointer under the given parent at the given local position and
        // stores its component. Setting TutorialAncleShow blocks the buy clicks and slots 1 to 3
        // until confirm ends the tutorial.
        GameObject newClew = Instantiate(Resources.Load("Prefabs/yululu/TutorialCenter/TutorialAncle")) as GameObject;
        newClew.transform.parent = parentTrans;
        newClew.transform.localScale = Vector3.one;
        newClew.transform.localPosition = position;
        this.TutorialAncleOB = newClew.GetComponent<UITutorialAncle>();
        this.TutorialAncleShow = true;
        
        return newClew;
    }
}

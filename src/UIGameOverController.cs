/*
 * Runs the stage-victory screen. On start it plays a sound, routes every EventHandle click to one
 * handler and fills the labels and award from the current stage's data. It then decides which of
 * the three stars were earned and posts the run's totals to the server in a coroutine. Stars are
 * revealed one at a time through chained Invoke calls, which end either in the award flight effect
 * or in setting uiEventAction. A click moves on only when uiEventAction and eventAction (set after
 * a successful server reply) are both true. When it does, the screen puts a SettleCenter prefab
 * under its own parent and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI game over controller.
/// </summary>
public class UIGameOverController : MonoBehaviour {
    /// <summary>
    /// Start assigns currentEventHandle to each listener here, so a click on any of them can
    /// advance to settlement.
    /// </summary>
    public UIEventListener[] EventHandle;
    /// <summary>
    /// StarDesInfo, StarTag and Stars are indexed by the same star index 0..2, so each needs at
    /// least three entries.
    /// </summary>
    public UILabel[] StarDesInfo;
    public UILabel KillBossIndex;
    public UILabel CrownNumIndex;
    public GameObject[] StarTag;
    public GameObject AwardSets;
    public UILabel AwardNum;
    public UISprite AwardIcon;
    public UILabel AwardIndex;
    public UILabel AwardProp;
    public UISprite[] Stars;
    /// <summary>
    /// Plays the award flight in showEffect, from a fixed screen point to the award area.
    /// </summary>
    public Move EffectMoveController;
    
    public GameObject[] StartEffectsObj;
    public GameObject MiddleOBJ;
    /// <summary>
    /// Set in Start and reset to null in turnToSettle and _failureTransition before the screen is
    /// left.
    /// </summary>
    public static UIGameOverController instanceGameOver;

    /// <summary>
    /// Material and box counters are summed over every Global_Feedback entry in
    /// _initialGameOverData and sent in the server post.
    /// </summary>
    private int weaponNum = 0;
    private int ringNum = 0;
    private int clothNum = 0;
    private int woodBoxNum = 0;
    private int redBoxNum = 0;
    private int goldBoxNum = 0;
    /// <summary>
    /// Position in starEffects of the next star that _showStarEffects will reveal.
    /// </summary>
    private int starEffectIndex = 0;
    /// <summary>
    /// Award amount copied from the stage's award_num and shown as "+N" by ShowDimond.
    /// </summary>
    private int dimondNum = 0;
    
    private modelSkillController princessHand;
    
    /// <summary>
    /// Pipe-joined id lists with no trailing separator, built from the feedback entries and sent as
    /// form fields.
    /// </summary>
    private string woodBoxList = string.Empty;
    private string redBoxList = string.Empty;
    private string goldBoxList = string.Empty;
    private string monsterList = string.Empty;
    private string buffList = string.Empty;

    /// <summary>
    /// _initialGameOverData replaces this initial sprite name before anything reads it.
    /// </summary>
    private string dimondName = "tongyong004";

    /// <summary>
    /// Set by _activeeventAction only after a server reply with error 0, so a click cannot leave
    /// before the data is saved.
    /// </summary>
    private bool eventAction = false;
    /// <summary>
    /// Set once the star and award display allows clicks to proceed.
    /// </summary>
    private bool uiEventAction = false;
    /// <summary>
    /// Delay in seconds before the first star of a first-time pass is revealed.
    /// </summary>
    private float startGapTime = 0.7f;

    /// <summary>
    /// Indices of the stars earned this run, in reveal order. Index 0 is always added first, then 1
    /// and/or 2.
    /// </summary>
    private List<int> starEffects = new List<int>();

    // Use this for initialization
    void Start() {
        // Background music
        MusicCtrl.PlayEffect("Victory");

        instanceGameOver = this;

        //Screen Adaptation
        if(Screen.width != 1024 && Screen.width != 2048) {
            // Any width other than 1024 or 2048 enlarges the whole screen by 1.2 in X and Y.
            transform.localScale = new Vector3(1.2f , 1.2f , 1f);
        }

        for(int i = 0; i < EventHandle.Length; i++) {
            EventHandle[i].onClick = currentEventHandle;
        }

        _initialGameOverData();
    }


    /// <summary>
    /// Swaps the middle panel for the award panel, spawns the celebration effect and shows the
    /// amount with the award sprite. It then permits clicks, which still need eventAction to be
    /// true.
    /// </summary>
    public void ShowDimond() {
        MiddleOBJ.gameObject.SetActive(false);
        _generateCelebrationEffects();
        AwardSets.gameObject.SetActive(true);
        AwardNum.text = "+" + dimondNum.ToString();
        this.AwardIcon.spriteName = dimondName;
        uiEventAction = true;
    }

    void disactiveStartEffects() {
        for(int i = 0; i < StartEffectsObj.Length; i++) {
            StartEffectsObj[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 生成庆祝的特殊效果
    /// </summary>
    void _generateCelebrationEffects() {
        GameObject _effectObj = Instantiate(Resources.Load("Prefabs/nornetro/GameOver/ExplosionProfab")) as GameObject;
        // Setting the parent keeps world scale, so local position and scale are reset afterwards
        // to centre the effect at unit size.
        _effectObj.transform.parent = this.transform;
        _effectObj.transform.localPosition = Vector3.zero;
        _effectObj.transform.localScale = Vector3.one;
    }


    /// <summary>
    /// Reveals star starEffects[starEffectIndex], then reschedules itself 0.8 s later until the
    /// list is used up, after which it calls _showAwardEffect. Example: with {0,2}, star 0 appears
    /// at 0.7 s, star 2 at 1.5 s and the award check runs at 2.3 s.
    /// </summary>
    void _showStarEffects() {
        int _starIndex = starEffects[starEffectIndex];
        Stars[_starIndex].GetComponent<UIStarEffect>().ActiveEffects();

        // RGB (255, 243, 59) divided by 255 into Unity's 0..1 colour range; the same colour marks
        // earned stars in _initialGameOverData.
        StarDesInfo[_starIndex].color = new Color(255f / 255f ,
            243f / 255f , 59f / 255f , 255f / 255f);
        _addLabelScaleEffection(_starIndex);

        StarTag[_starIndex].gameObject.SetActive(true);

        starEffectIndex++;
        if(starEffectIndex <= starEffects.Count - 1) {
            Invoke("_showStarEffects" , 0.8f);
        } else {
            Invoke("_showAwardEffect" , 0.8f);
        }
    }
    /// <summary>
    /// Adds two TweenScale components to the label: 1.8 to 2.3 over 0.15 s, then 2.3 to 2 over 0.45
    /// s after a 0.06 s delay. Components accumulate on the label with each call.
    /// </summary>
    void _addLabelScaleEffection(int index) {
        TweenScale _tweenScale = StarDesInfo[index].gameObject.AddComponent<TweenScale>();
        _tweenScale.from = new Vector3(1.8f , 1.8f , 1f);
        _tweenScale.to = new Vector3(2.3f , 2.3f , 1f);
        _tweenScale.duration = 0.15f;

        TweenScale _tweenScaleBack = StarDesInfo[index].gameObject.AddComponent<TweenScale>();
        _tweenScaleBack.from = new Vector3(2.3f , 2.3f , 1f);
        _tweenScaleBack.to = new Vector3(2f, 2f, 1f);
        _tweenScaleBack.duration = 0.45f;
        _tweenScaleBack.delay = 0.06f;
    }
    void _showAwardEffect() {
        // The award flight plays only when all three stars were earned. With fewer, clicks are
        // enabled right away.
        if(starEffects.Count == 3) {
            showEffect();
        } else {
            uiEventAction = true;
        }
    }

    /// <summary>
    /// 表现奖励特效
    /// </summary>
    void showEffect() {
        EffectMoveController.UseEffect(new Vector3(512f , 768f , -4f) , AwardSets.transform.parent.transform.localPosition);
        // Sets state to 2 on the mover after the effect has been started.
        EffectMoveController.state = 2;
    }
    /// <summary>
    /// UI表现
    /// </summary>
    void currentEventHandle(GameObject p_Event) {
        // eventAction is cleared first, so a second click cannot start another settlement.
        if(eventAction && uiEventAction) {
            eventAction = false;
            turnToSettle();
        }
    }
    void _activeeventAction() {
        eventAction = true;

    }


    void _initialGameOverData() {
        // Looks up the stage data with the current stage id in string form. Labels are built from
        // its round limit and crown target.
        StageStruct _stageInfo = StageClass.GetCurrentStageInfo(FeedbackClass.CurrentStageID.ToString());
        KillBossIndex.text = _stageInfo.stage_arount.ToString()+ChineseConfig.GameOverVar[0];
        CrownNumIndex.text =  ChineseConfig.GameOverVar[1] + _stageInfo.stage_crown.ToString() + ChineseConfig.GameOverVar[2];

        // The award item's TypeID selects the award sprite and texts. 5 gives "19000" with
        // GameOverVar[5]/[6], 6 gives "19001" with GameOverVar[4]/[7], and any other value keeps
        // "19002" with GameOverVar[5]/[6].
        int _ItemTypeId = EquipmentClass.GetSystemBuffData(_stageInfo.award_itemid).TypeID;

        dimondName = "19002";
        AwardIndex.text = ChineseConfig.GameOverVar[5];
        AwardProp.text = ChineseConfig.GameOverVar[6];
        if(_ItemTypeId == 5) {
            dimondName = "19000";
            AwardIndex.text = ChineseConfig.GameOverVar[5];
            AwardProp.text = ChineseConfig.GameOverVar[6];
        } else if(_ItemTypeId == 6) {
            dimondName = "19001";
            AwardIndex.text = ChineseConfig.GameOverVar[4];
            AwardProp.text = ChineseConfig.GameOverVar[7];
        }
        this.AwardIcon.spriteName = dimondName;
        // MakePixelPerfect resets the sprite to its native size, so the 1.2 scale is applied after
        // it.
        this.AwardIcon.MakePixelPerfect();
        this.AwardIcon.transform.localScale = new Vector3(1.2f , 1.2f , 1f);
        dimondNum = _stageInfo.award_num;
        

        // Star 0 is granted unconditionally for reaching this screen.
        starEffects.Add(0);
        // On a stage that was passed before, stars are shown at once without the reveal chain.
        // Star 1 is kept if it was held before or if Global_Round is at most stage_arount; star 2
        // is kept if it was held before or if Global_Coin is at least stage_crown.
        if(StageClass.StagePassflg(FeedbackClass.CurrentStageID.ToString())) {
            PassStageStruct _stageInfoPass = StageClass.getPassStage
                (FeedbackClass.CurrentStageID.ToString());
            Stars[0].spriteName = "youxi028";
            Stars[0].gameObject.SetActive(true);
            Stars[0].transform.localEulerAngles = Vector3.zero;
            StarDesInfo[0].color = new Color(255f / 255f , 243f / 255f , 59f / 255f , 255f / 255f);
            StarTag[0].gameObject.SetActive(true);
            if(_stageInfoPass.startNum[1] > 0 || FeedbackClass.Global_Round <= _stageInfo.stage_arount) {
                Stars[1].spriteName = "youxi027";
                Stars[1].gameObject.SetActive(true);
                starEffects.Add(1);
                StarDesInfo[1].color = new Color(255f / 255f , 243f / 255f , 59f / 255f , 255f / 255f);
                StarTag[1].gameObject.SetActive(true);
            }
            if(_stageInfoPass.startNum[2] > 0 || FeedbackClass.Global_Coin >= _stageInfo.stage_crown) {
                Stars[2].spriteName = "youxi028";
                Stars[2].gameObject.SetActive(true);
                // Star 2 uses the same sprite as star 0, turned 180 degrees on Y.
                Stars[2].transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                starEffects.Add(2);
                StarDesInfo[2].color = new Color(255f / 255f , 243f / 255f , 59f / 255f , 255f / 255f);
                StarTag[2].gameObject.SetActive(true);
            }

			// The flight plays only when all three stars are earned and star 1 or star 2 was not
			// held before. Example: with both previously held, no flight plays and clicks are
			// enabled at once.
			if(starEffects.Count == 3 &&
				(_stageInfoPass.startNum[1] <= 0 || _stageInfoPass.startNum[2] <= 0))
			{
				 Invoke("showEffect" , 0.5f);
			}
			else
			{
				uiEventAction = true;
			}
        } else {
            // On a first pass, stars 1 and 2 depend only on this run's rounds and coins and are
            // then animated through _showStarEffects.
            if(FeedbackClass.Global_Round <= _stageInfo.stage_arount) {
                starEffects.Add(1);
            }
            if(FeedbackClass.Global_Coin >= _stageInfo.stage_crown) {
                starEffects.Add(2);
            }
            Invoke("_showStarEffects" , startGapTime);
        }


        // Equipment and player stats are captured before the server reply reloads them.
        _saveUpdateDataBefore();
        List<FeedbackInformation> _feedBack = FeedbackClass.Global_Feedback;
        // Each entry adds its box ID once per box. Example: WoodBoxNum 2 with WoodBoxID 7 appends
        // "7|7|". The enemy id is appended once per entry.
        foreach(FeedbackInformation temp in _feedBack) {
            weaponNum += temp.MaterialWeapon;
            ringNum += temp.MaterialAccessories;
            clothNum += temp.MaterialCloth;
            woodBoxNum += temp.WoodBoxNum;
            redBoxNum += temp.RedBoxNum;
            goldBoxNum += temp.GoldBoxNum;
            monsterList = monsterList + temp.EnemyId.ToString() + "|";
            for(int times = 0; times < temp.WoodBoxNum; times++) {
                woodBoxList = woodBoxList + temp.WoodBoxID.ToString() + "|";
            }
            for(int times = 0; times < temp.RedBoxNum; times++) {
                redBoxList = redBoxList + temp.RedBoxID.ToString() + "|";
            }
            for(int times = 0; times < temp.GoldBoxNum; times++) {
                goldBoxList = goldBoxList + temp.GoldBoxID.ToString() + "|";
            }
        }
        // Drops the trailing pipe; a list with no entries stays empty.
        if(monsterList.Length > 0) {
            monsterList = monsterList.Remove(monsterList.Length - 1);
        }
        if(woodBoxList.Length > 0) {
            woodBoxList = woodBoxList.Remove(woodBoxList.Length - 1);
        }
        if(redBoxList.Length > 0) {
            redBoxList = redBoxList.Remove(redBoxList.Length - 1);
        }
        if(goldBoxList.Length > 0) {
            goldBoxList = goldBoxList.Remove(goldBoxList.Length - 1);
        }
        foreach(int temp in FeedbackClass.Global_BuffIDList) {
            buffList = buffList + temp.ToString() + "|";
        }
        if(buffList.Length > 0) {
            buffList = buffList.Remove(buffList.Length - 1);
        }
        // Started by name so that ErrorBtn can restart the same coroutine by that name.
        StartCoroutine("UpdateChangeToService");
    }

    IEnumerator UpdateChangeToService() {
        // Material field format is "weapon|ring|cloth", for example "3|0|1".
        string matIDmaterialList = weaponNum.ToString() + "|" + ringNum.ToString() + "|" + clothNum.ToString();
        string postString = "userid=" + PlayerClass.Global_UserId + "&stage="
                    + FeedbackClass.CurrentStageID.ToString() + "&round=" + FeedbackClass.Global_Round.ToString() +
                    "&crown=" + FeedbackClass.Global_Coin.ToString() +
                    "&material=" + matIDmaterialList + "&monster=" + monsterList +
                    "&woodbox=" + woodBoxList + "&redbox=" + redBoxList +
                    "&goldbox=" + goldBoxList + "&hide=" + FeedbackClass.Global_Hide.ToString() +
                    "&goldmonster=" + FeedbackClass.Global_GoldMonster.ToString()
                    + "&cleartime=" + ((int)FeedbackClass.Global_ClearTime).ToString()
                    + "&buff=" + buffList + "&fid=" + TeamManagerClass.SelectedTeammater.UserID
                    + "&hid=" + UIClass.MountainHID + "&harm=" + FeedbackClass.Global_Harm.ToString()
                    + "&onlyrole=" + FeedbackClass.Global_OnlyOneTypeSoldiers.ToString();
        WWW http = Http.FilterPostData("http://game-server.example/stage/count" , postString);
        // Suspends the coroutine until the POST request completes.
        yield return http;

        SysFunctionClass.NORNETRO("@@@@@@@@@@@@@@@@@@@@@@@@@postString: " + postString);
        SysFunctionClass.NORNETRO("text : " + http.text);
        // On a network failure, the retry key is recorded and the error popup's click is routed to
        // ErrorBtn, which reruns this coroutine.
        if(http.error != null) {
            UIClass.CurrentNetworkConnection = "UpdateChangeToService";
            UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
            yield break;
        }
        // Tested against the stage history as it stood before LoadStageHistory replaces it below.
        if(PlayerClass.Global_StageHistory.Count >= 16) {
            UIClass.HasSixFriend = false;
        }
        Boomlagoon.JSON.JSONObject getBackJson = Boomlagoon.JSON.JSONObject.Parse(http.text);
        // Error 0 loads the returned data and sets eventAction. Any other value shows the server
        // message, and eventAction stays false so clicks cannot advance.
        if(getBackJson["error"].Number == 0) {
            _getMaterialInfo(getBackJson["boxbonus"].Array);
            LoadData.LoadBasic(getBackJson["basic"].Array);
            LoadData.LoadEquipment(getBackJson["equipment"].Array);
            LoadData.LoadItem(getBackJson["item"].Array);
            // The role array is optional in the reply and is loaded only when present.
            if(getBackJson["role"] != null) {
                LoadData.LoadRole(getBackJson["role"].Array , true);
            }
            LoadData.LoadStageHistory(getBackJson["stage"].Array);
            // Moves curNewStageWin from 1 to 2; other values are left unchanged.
            if(UIClass.curNewStageWin == 1) {
                UIClass.curNewStageWin = 2;
            }
            _activeeventAction();
        } else {
			_showPopUp(getBackJson["msg"].Str);
        }
    }

    /// <summary>
    /// Error-popup click handler: closes the popup and restarts the coroutine named by
    /// CurrentNetworkConnection.
    /// </summary>
    public void ErrorBtn(GameObject go) {
        Http.CloseErrorPop();
        switch(UIClass.CurrentNetworkConnection) {
            case "UpdateChangeToService":
                StartCoroutine("UpdateChangeToService");
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Spawns the common system popup centred on this screen with single-button layout and
    /// ActionType 6.
    /// </summary>
    void _showPopUp(string contentInfo) {
        GameObject _popObj = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/Common/SystemPopUp"));
        _popObj.transform.parent = transform;
        _popObj.transform.localScale = new Vector3(1f , 1f , 1f);
        _popObj.transform.localPosition = new Vector3(0f , 0f , 0f);
        string _content = contentInfo;
        _popObj.GetComponent<UISystemPopUp>().Content.text = _content;
		_popObj.GetComponent<UISystemPopUp>().ResetSingleType();
        _popObj.GetComponent<UISystemPopUp>().ActionType = 6;
    }

    void turnToSettle() {
        instanceGameOver = null;
        // The settlement object is created only if the parent has no child named "SettleMent", so
        // repeated calls cannot stack duplicates.
        if(!transform.parent.FindChild("SettleMent")) {
            StartCoroutine("showSettleCenter");
        }
    }
    IEnumerator showSettleCenter() {
        GameObject settle = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/Settlement/SettleCenter"));
        // Yielding an ordinary object makes the coroutine resume on the next frame before the
        // settlement is placed.
        yield return settle;
        settle.transform.parent = transform.parent;
        // This name is the one turnToSettle looks for.
        settle.gameObject.name = "SettleMent";
        settle.transform.localScale = Vector3.one;
        settle.transform.localPosition = Vector3.zero;

        // The victory screen is destroyed only after the settlement is in place.
        Destroy(gameObject);
    }

    /// <summary>
    /// Clears the static instance and loads the Transition scene with the main map named as the
    /// next scene.
    /// </summary>
    void _failureTransition() {
        instanceGameOver = null;
        UIClass.NextSceneName = "Mainmap2D-iphone";
        Application.LoadLevel("Transition");
    }

    /// <summary>
    /// Fills updateBefore with ten values in a fixed order: weapon exp, ring exp, cloth exp, player
    /// exp, attack, hp, level, then weapon, ring and cloth debris. A ring or cloth id of -1 records
    /// 0. Readers of the list depend on this order.
    /// </summary>
    void _saveUpdateDataBefore() {
        UIClass.updateBefore.Clear();
        UIClass.updateBefore.Add(int.Parse(PlayerFunctionClass.GetEquipmentById(
            PlayerClass.Global_CurrentWeaponId.ToString()).current_equipment_exp));
        if(PlayerClass.Global_CurrentRingId != -1) {
            UIClass.updateBefore.Add(int.Parse(PlayerFunctionClass.GetEquipmentById(
                PlayerClass.Global_CurrentRingId.ToString()).current_equipment_exp));
        } else {
            UIClass.updateBefore.Add(0);
        }
        if(PlayerClass.Global_CurrentClothId != -1) {
            UIClass.updateBefore.Add(int.Parse(PlayerFunctionClass.GetEquipmentById(
                PlayerClass.Global_CurrentClothId.ToString()).current_equipment_exp));
        } else {
            UIClass.updateBefore.Add(0);
        }
        UIClass.updateBefore.Add(PlayerClass.Global_Exp);
        UIClass.updateBefore.Add(PlayerClass.Global_Attack);
        UIClass.updateBefore.Add(PlayerClass.Global_Hp);
        UIClass.updateBefore.Add(PlayerClass.Global_Level);
        UIClass.updateBefore.Add(PlayerClass.Global_Weapon_Debris);
        UIClass.updateBefore.Add(PlayerClass.Global_Ring_Debris);
        UIClass.updateBefore.Add(PlayerClass.Global_Cloth_Debris);
    }

    /// <summary>
    /// Rebuilds both drop lists from the box bonus array. Every drop is added to DropEquipmentList.
    /// Type "1" drops are checked with CheckHasItem and type "2" drops with CheckHasEquipment, and
    /// those not yet owned also go to DropNewEquipmentList.
    /// </summary>
    void _getMaterialInfo(Boomlagoon.JSON.JSONArray json) {
        UIClass.DropEquipmentList.Clear();
        UIClass.DropNewEquipmentList.Clear();
        foreach(Boomlagoon.JSON.JSONValue itemString in json) {
            // Each array element is turned back into text and parsed again as an object to read
            // its fields.
            Boomlagoon.JSON.JSONObject item = Boomlagoon.JSON.JSONObject.Parse(itemString.ToString());
            DropEquipmentItem _drop = new DropEquipmentItem();
            _drop.EquipId = item["id"].Str;
            _drop.EquipNum = item["num"].Str;
            _drop.EquipType = item["type"].Str;
            _drop.BoxID = item["box"].Str;
            UIClass.DropEquipmentList.Add(_drop);
            if(_drop.EquipType == "1") {
                if(!PlayerFunctionClass.CheckHasItem(_drop.EquipId.ToString()) &&
                    !UIClass.DropNewEquipmentList.Contains(_drop)) {
                    UIClass.DropNewEquipmentList.Add(_drop);
                }
            } else if(_drop.EquipType == "2") {
                if(!PlayerFunctionClass.CheckHasEquipment(_drop.EquipId.ToString()) &&
                    !UIClass.DropNewEquipmentList.Contains(_drop)) {
                    UIClass.DropNewEquipmentList.Add(_drop);
                }
            }
        }
    }
}

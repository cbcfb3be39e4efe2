/*
 * Validates a registration form and submits it. Each field's handler shows a warning sprite and
 * hides it once the value passes. The account needs 4 to 12 length units of ASCII letters, digits,
 * '_' or '.', the password 6 to 16 of those characters, the nickname 2 to 12 units, and the repeat
 * must match. Only when the agreement is ticked and all checks pass does a coroutine post the
 * data. Success stores the user id and loads the next scene; failure shows the server's message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UIRegisterPanelController : MonoBehaviour {
    public UIToggle CheckAgreement;
    public UIInput AccountInput, PswInput, PswRepeatInput, NickName;
    public UISprite[] WarningSets;
    public GameObject AgreePromption;

    private string userAccount, userPsw, userNickName;
    bool checkAgreementTrue, pswSame, accountInputCorrect;

    static Dictionary<string, int> lg;

	// Use this for initialization
	void Start () {
        
	}

    public void AccountInputWarnning(){
        if (!WarningSets[0].gameObject.activeSelf)
        {
            WarningSets[0].gameObject.SetActive(true);
        }
        // Chinese characters also raise a popup message; other failures only set the warning
        // sprite.
        if (_checkChinesExit(AccountInput.value))
        {
            Http.ShowMsgPop(ChineseConfig.LoginVariable[17], transform.parent.transform);
            WarningSets[0].spriteName = "denglu037";
        }
        else if (!lengthCheck(AccountInput.value, 4, 12, 0) || !_accountCheck(AccountInput.value))
        {
            WarningSets[0].spriteName = "denglu037";
        }
        else { WarningSets[0].gameObject.SetActive(false); }
    }

    public void PswInputWarnning(){
        if (!WarningSets[2].gameObject.activeSelf)
        {
            WarningSets[2].gameObject.SetActive(true);
        }
        if (!lengthCheck(PswInput.value, 6, 16, 2))
        {
            WarningSets[2].spriteName = "denglu037";
        }
        else if (!_accountCheck(PswInput.value))
        {
            WarningSets[2].spriteName = "denglu037";
        }
        else { WarningSets[2].gameObject.SetActive(false); }

        // The repeat field is rechecked only once something has been typed in it. Editing the
        // password then updates a mismatch warning without flagging an untouched repeat box.
        if (PswRepeatInput.value.Length > 0)
        {
            PswRepeatWarnning();
        }
    }

    public void PswRepeatWarnning(){
        if (!WarningSets[3].gameObject.activeSelf)
        {
            WarningSets[3].gameObject.SetActive(true);
        }

        if (PswRepeatInput.value != PswInput.value || PswRepeatInput.value.Length == 0)
        {
            WarningSets[3].spriteName = "denglu037";
        }
        else { WarningSets[3].gameObject.SetActive(false); }
    }

    public void NickNameWarnning(){
        if (!WarningSets[1].gameObject.activeSelf)
        {
            WarningSets[1].gameObject.SetActive(true);
        }
        if (!lengthCheck(NickName.value, 2, 12, 1))
        {
            WarningSets[1].spriteName = "denglu037";
        }
        else { WarningSets[1].gameObject.SetActive(false); }
    }

    public void ButtonCloseClick(){
        Destroy(gameObject);
    }

    /// <summary>
    /// The warning handlers never set the three flags, so the checks run again on every click.
    /// </summary>
    public void ButtonRegisterClick(){
        _checkAgreementClick();
        _makeSureInfoCorrect();

        if (checkAgreementTrue && pswSame && accountInputCorrect)
        {
            // The values are copied into fields so a retry from ErrorBtn resends exactly what was
            // submitted, even if the inputs change in the meantime.
            this.userAccount = AccountInput.value;
            this.userPsw = PswInput.value;
            this.userNickName = NickName.value;

            StartCoroutine("UserRegisterHandle");
        }
    }

    bool _checkChinesExit(string str){
        foreach (var s in str)
        {
            bool exit = UnicodeChange.ISChinese( s);
            if (exit)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// An empty string passes here, so emptiness is left to lengthCheck.
    /// </summary>
    bool _accountCheck(string input){
        foreach (char s in input)
        {
            if ((s >= 'a' && s <= 'z') || (s >= 'A' && s <= 'Z') || (s >= '0' && s <= '9') || s == '_' || s == '.')
            {

            }
            else { return false; }
        }
        return true;
    }

    /// <summary>
    /// Counts each character that UnicodeChange.ISChinese accepts as 2 and every other character as
    /// 1, then checks min and max inclusively. Example: "ab" followed by two such characters counts
    /// 6, and a single such character meets a minimum of 2.
    /// </summary>
    bool lengthCheck(string str, int min, int max, int index){
        bool result = false;
        int length = 0;

        foreach (char s in str)
        {
            if (UnicodeChange.ISChinese(s))
            {
                length += 2;
            }
            else { length += 1; }
        }

        if (length >= min && length <= max)
        {
            result = true;
        }

        return result;
    }

    void _checkAgreementClick(){
        if (CheckAgreement.value)
        {
            checkAgreementTrue = true;
            AgreePromption.gameObject.SetActive(false);
        }
        else { checkAgreementTrue = false; AgreePromption.gameObject.SetActive(true); }
    }

    /// <summary>
    /// Also refreshes the repeat warning. The nickname gets only the length check, not the
    /// character check. Two empty passwords still make pswSame true, but the password length check
    /// then makes accountInputCorrect false.
    /// </summary>
    void _makeSureInfoCorrect(){
        PswRepeatWarnning();

        if ( !_accountCheck(PswInput.value) || !_accountCheck(AccountInput.value) || !lengthCheck(AccountInput.value, 4, 12, 0) || !lengthCheck(PswInput.value, 6, 16, 2) || !lengthCheck(NickName.value, 2, 12, 1))
        {
            accountInputCorrect = false;
        }
        else { accountInputCorrect = true; }

        if (PswRepeatInput.value != PswInput.value)
        {
            pswSame = false;
        }
        else { pswSame = true; }
    }

    #region Handle
    IEnumerator UserRegisterHandle()
    {
        string postString = "nickname=" + userNickName + "&username=" + userAccount + "&pwd=" + userPsw;
        WWW http = Http.FilterPostData("http://game-server.example/user/register", postString);
        yield return http;

        // The request name is stored so that ErrorBtn, run from the error popup's click, knows
        // which coroutine to restart.
        if (http.error != null)
        {
            UIClass.CurrentNetworkConnection = "UserRegisterHandle";
            UIEventListener.Get(Http.ErrorPop(this.transform.parent.transform)).onClick = ErrorBtn;
            yield break;
        }

        JSONObject getBackJson = JSONObject.Parse(http.text);
        // An error value of 0 means success. All PlayerPrefs are deleted before the new userid is
        // saved, so no values stored for an earlier account remain.
        if (getBackJson["error"].Number == 0)
        {
            PlayerPrefs.DeleteAll();
            FeedbackClass.Global_GameMode = FeedbackClass.ADVENTURES;
            PlayerPrefs.SetString("userid", getBackJson["userid"].Str);
            UIClass.PlayerName = userNickName;
            UIClass.PlayerPaw = userPsw;
            UIClass.BackToMeNum = "InitData-iphone";
            UIClass.NextSceneName = "Comic-iphone";

            FeedbackClass.CurrentStageID = 1001;
            Application.LoadLevelAsync("Transition");
        }
        else {
            _showPop( getBackJson["msg"].Str);
        }
        
    }


    // ----------抽离错误弹出处理
    void ErrorBtn(GameObject go)
    {
        // Only the registration request is restarted; any other stored name just closes the popup.
        Http.CloseErrorPop();

        switch (UIClass.CurrentNetworkConnection)
        {
            case "UserRegisterHandle":
                StartCoroutine("UserRegisterHandle");
                break;
        }
    }

    /// <summary>
    /// Places the popup under this panel's parent at unit scale and origin before filling in the
    /// text.
    /// </summary>
    void _showPop(string content)
    {
        GameObject Asset = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/Common/SystemPopUp"));
        Asset.transform.parent = transform.parent.transform;
        Asset.transform.localScale = new Vector3(1f, 1f, 1f);
        Asset.transform.localPosition = new Vector3(0, 0, 0);

        UISystemPopUp SysPopUp = Asset.GetComponent<UISystemPopUp>();
        SysPopUp.Content.text = content;

        SysPopUp.ResetSingleType();
    }
    #endregion
}

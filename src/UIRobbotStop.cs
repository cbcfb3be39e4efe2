/*
 * Pause dialog with two buttons. ConfirmButton clears the drag flag on GameUIController and closes
 * the dialog. CancleButton ends the current run by reporting it to the server based on
 * FeedbackClass.Global_GameMode, then loads the next scene. In escort mode it posts a result with
 * rlt=0 and returns to "Robbot-iphone", and in ACTIVITY mode it posts stage failure data and
 * returns to "Mainmap2D-iphone". Both coroutines load the reply through LoadData, and a network
 * error lets ErrorBtn restart the same coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIRobbotStop : MonoBehaviour {
    public  UIEventListener[] EventAction;
	// Use this for initialization
	void Start () {
        for (int i = 0; i < EventAction.Length; i++)
        {
            EventAction[i].onClick = EventHandleAction;
        }


	}

    private void EventHandleAction(GameObject pt)
    {
        switch (pt.gameObject.name)
        {
            case "ConfirmButton":
                GameUIController.instant.NowIsUIDragFlg = false;
                Destroy(gameObject);
                break;
            case "CancleButton":
                // NextSceneName is set before the coroutine starts because the coroutine loads
                // that scene on success. In any other game mode this button does nothing.
                if (FeedbackClass.Global_GameMode == FeedbackClass.Escort)
                {
                    UIClass.NextSceneName = "Robbot-iphone";

                    StartCoroutine("RobbotSettleList");
                }
                else if(FeedbackClass.Global_GameMode == FeedbackClass.ACTIVITY)
                {
                    UIClass.NextSceneName = "Mainmap2D-iphone";
                    StartCoroutine("UpdatePauseChangeToService");
                }
                break;
        }
    }

    #region EscortCenter Code
    IEnumerator RobbotSettleList()
    {
        // Reports a result of 0 for the battle identified by the stored sid.
        string postString = "userid=" + PlayerClass.Global_UserId + "&sid=" + UIClass.RobbotTeamID + "&rlt=0";

        WWW http = Http.FilterPostData("http://game-server.example/snatch/result", postString);
        yield return http;

        SysFunctionClass.NORNETRO("robbot exit : " + http.text);
        if (http.error != null)
        {
            UIClass.CurrentNetworkConnection = "RobbotSettleList";
            UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
            yield break;
        }

        Boomlagoon.JSON.JSONObject getBackJson = Boomlagoon.JSON.JSONObject.Parse(http.text);
        if (getBackJson["error"].Number == 0)
        {
            LoadData.LoadBasic(getBackJson["basic"].Array);
            if (getBackJson.ContainsKey("equipment"))
            {
                LoadData.LoadEquipment(getBackJson["equipment"].Array);
            }

            if (getBackJson.ContainsKey("item"))
            {
                LoadData.LoadItem(getBackJson["item"].Array);
            }

            Application.LoadLevelAsync(UIClass.NextSceneName);
        }
        else
        {
            Http.ShowMsgPop(getBackJson["msg"].Str, transform.parent.transform);
        }
    }

    IEnumerator UpdatePauseChangeToService()
    {
        // With an empty stage history, fixed values are written into UIClass and UISelectWorld
        // before the failure is posted.
        if (PlayerClass.Global_StageHistory.Count == 0)
        {
            UIClass.willShowMission[0] = 0;
            UIClass.willShowMission[1] = 2;
            UIClass.needShowInfo[0] = 0;
            UISelectWorld.currentFieldNum = 1;
        }
        string buffList = string.Empty;
        foreach (int buffid in FeedbackClass.Global_BuffIDList)
        {
            buffList += buffid + "|";
        }

        if (buffList.Length > 0)
        {
            buffList = buffList.Remove(buffList.Length - 1);
        }

        string ftimeString = string.Empty;
        // Puts '|' only between entries, so [4,9] becomes "4|9". When the list is empty the ftimes
        // parameter is left out of the post entirely.
        for (int i = 0; i < FeedbackClass.ftimes.Count; i++)
        {
            ftimeString += FeedbackClass.ftimes[i];
            if (i + 1 < FeedbackClass.ftimes.Count)
            {
                ftimeString += "|";
            }
        }


        // Clear time is cast to int, which drops the fraction.
        string postString = "userid=" + PlayerClass.Global_UserId + "&buff=" + buffList + "&fid=" + TeamManagerClass.SelectedTeammater.UserID
                        + "&hide=" + FeedbackClass.Global_Hide + "&goldmonster=" + FeedbackClass.Global_GoldMonster
                        + "&stage=" + FeedbackClass.CurrentStageID + "&cleartime=" + (int)FeedbackClass.Global_ClearTime
                        + (ftimeString != string.Empty ? ("&ftimes=" + ftimeString) : string.Empty) + "&hid=" + UIClass.MountainHID;

        WWW http = Http.FilterPostData("http://game-server.example/stage/failure", postString);
        yield return http;

        if (http.error != null)
        {
            UIClass.CurrentNetworkConnection = "UpdatePauseChangeToService";
            UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
            yield break;
        }

        Boomlagoon.JSON.JSONObject getBackJson = Boomlagoon.JSON.JSONObject.Parse(http.text);
        if (getBackJson["error"].Number == 0)
        {
            LoadData.LoadBasic(getBackJson["basic"].Array);

            if (getBackJson.ContainsKey("equipment"))
            {
                LoadData.LoadEquipment(getBackJson["equipment"].Array);
            }

            if (getBackJson.ContainsKey("item"))
            {
                LoadData.LoadItem(getBackJson["item"].Array);
            }

            Application.LoadLevelAsync(UIClass.NextSceneName);
        }
        else
        {
            Http.ShowMsgPop(getBackJson["msg"].Str, transform.parent.transform);
        }
    }

    /// <summary>
    /// Closes the error popup and restarts whichever of the two coroutines recorded its name. Any
    /// other recorded name is ignored.
    /// </summary>
    private void ErrorBtn(GameObject go)
    {
        Http.CloseErrorPop();
        switch (UIClass.CurrentNetworkConnection)
        {
            case "UpdatePauseChangeToService":
                StartCoroutine("UpdatePauseChangeToService");
                break;
            case "RobbotSettleList":
                StartCoroutine("RobbotSettleList");
                break;

            default:
                break;
        }
    }
    #endregion
}

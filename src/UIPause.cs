/*
 * Pause panel for a stage. Start fills in the stage name, field progress and star requirements,
 * marks earned stars and blocks UI dragging. All three buttons share one handler that resumes,
 * restarts or asks about leaving. UpdateChangeToService is a coroutine that reports a failed stage
 * to the server with buff ids and retry times, then reloads player data and the main map scene. On
 * a network error it stores its own name so ErrorBtn can start it again.
 */
using UnityEngine;
using System.Collections;

public class UIPause : MonoBehaviour {

	public UIEventListener buttonBack;//继续游戏
	public UIEventListener buttonRestart;//重新开始游戏
	public UIEventListener buttonExit;//离开不扣除体力

	public UISprite[] starList;//显示所得星
	public UILabel[] starLabelList;//显示得星要求

	public UILabel mapnameLabel;//显示关卡的名字
	public UILabel curmapnameLabel;//显示当前是第几关，共几关

	private GameObject panelExit;//POP界面对象

	// Use this for initialization
	void Start () {
        MusicCtrl.PlayEffect("pop");//打开暂停界面时加载的音效
		GameUIController.instant.NowIsUIDragFlg=true;//当前暂停状态
		//界面文字显示设置
		buttonBack.onClick=buttonOnClick;
		buttonExit.onClick=buttonOnClick;
		buttonRestart.onClick=buttonOnClick;
		panelExit=Resources.Load("Prefabs/nornetro/Common/CommonPopUp2") as GameObject;
		string tempstageid=FeedbackClass.CurrentStageID.ToString();
		string mapname=StageClass.GetCurrentStageSimpleInfo(tempstageid).stage_name;
		mapnameLabel.text=mapname;
		// Shows the field as current/total, using RankManager's curField and Global_FieldNum.
		curmapnameLabel.text=ChineseConfig.popInfo[7]+RankManager.Instance.curField.ToString()+"/"+FeedbackClass.Global_FieldNum.ToString();
		starLabelList[0].text=FeedbackClass.Global_RoundCondition.ToString()+ChineseConfig.ChineseString_Game[3];
		starLabelList[1].text=ChineseConfig.ChineseString_Game[2]+FeedbackClass.Global_CoinCondition.ToString()+ChineseConfig.ChineseString_Game[1];
		PassStageStruct pong=StageClass.getPassStage(FeedbackClass.CurrentStageID.ToString());
		// Each of the three stars switches to the lit sprite only when its startNum entry is above
		// zero; the others keep their prefab sprite.
		if(pong.startNum[0]>0){
			starList[0].spriteName="tongyong044";
		}
		if(pong.startNum[1]>0){
			starList[1].spriteName="tongyong044";
		}
		if(pong.startNum[2]>0){
			starList[2].spriteName="tongyong044";
		}
		
		// Any screen width other than 1024 or 2048 scales the panel to 1.2 in x and y.
		if(UnityEngine.Screen.width!=1024&&UnityEngine.Screen.width!=2048){
			transform.localScale=new Vector3(1.2f,1.2f,1);
		}
		
	}
	private void buttonOnClick(GameObject sender){
		// Pause ends for every button, including Exit, before the branch runs.
		GameUIController.instant.isStopflg=false;//结束暂停状态
		MusicCtrl.PlayEffect("open");//播放“继续”按钮音效
		switch(sender.name){
		case "ButtonGoOn":
			GameUIController.instant.NowIsUIDragFlg=false;//打开UI拖动功能
			Controller.Recover();
			Destroy(gameObject);
			break;
		case "ButtonRestart":
			GameUIController.instant.NowIsUIDragFlg=false;//打开UI拖动功能
			// The current clear time is appended to ftimes before the retry, and
			// UpdateChangeToService later sends that list as the ftimes field.
			FeedbackClass.ftimes.Add(FeedbackClass.Global_ClearTime.ToString());
			RankManager.TryAgain();
			break;
		case "ButtonExit":
			//popinfo
			string audioinfo=ChineseConfig.EnergyRecharge[11];
			StageStruct stage=StageClass.GetCurrentStageInfo(FeedbackClass.CurrentStageID.ToString());
			// Exit only opens a two-button popup that shows the stage's energy cost.
			Http.ShowDoublePop(audioinfo+stage.energy.ToString()+ChineseConfig.EnergyRecharge[12],transform,24);
			break;
		}
	}

    IEnumerator UpdateChangeToService()
    {
        // With no stage history, the mission and field defaults are reset before the scene change.
        if (0 == PlayerClass.Global_StageHistory.Count)
        {
            UIClass.willShowMission[0] = 0;
            UIClass.willShowMission[1] = 2;
            UIClass.needShowInfo[0] = 0;
            UISelectWorld.currentFieldNum = 1;
        }

        GC.ChangeSceneShowEyE(this.gameObject, true, "nothing", -700f);
        string buffList = string.Empty;
        foreach (var buffid in FeedbackClass.Global_BuffIDList)
        {
            buffList += buffid.ToString() + "|";
        }
        if (buffList.Length > 0)
        {
            buffList = buffList.Remove(buffList.Length - 1);
        }

        string ftimeString = string.Empty;
        for (int i = 0; i < FeedbackClass.ftimes.Count; i++)
        {
            ftimeString += FeedbackClass.ftimes[i];
            // Separators go only between entries, so "12" and "30" give "12|30". With no entries,
            // the ftimes field is left out of the post.
            if (i + 1 < FeedbackClass.ftimes.Count) ftimeString += "|";
        }
        string postString = "userid=" + PlayerClass.Global_UserId
                                      + "&buff=" + buffList
                                      + "&fid=" + TeamManagerClass.SelectedTeammater.UserID
                                      + "&hide=" + FeedbackClass.Global_Hide
                                      + "&goldmonster=" + FeedbackClass.Global_GoldMonster
                                      + "&stage=" + FeedbackClass.CurrentStageID
                                      + "&cleartime=" + ((int)FeedbackClass.Global_ClearTime).ToString()
                                      + (ftimeString != string.Empty ? "&ftimes=" + ftimeString : string.Empty)
                                      + "&hid=" + UIClass.MountainHID;
        WWW http = Http.FilterPostData("http://game-server.example/stage/failure", postString);
        yield return http;
        // On a transport error the coroutine records its name, wires ErrorBtn to the error popup
        // and stops, leaving the retry to the player.
        if (http.error != null)
        {
            UIClass.CurrentNetworkConnection = "UpdateChangeToService";
            UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
            yield break;
        }
        Boomlagoon.JSON.JSONObject getBackJson = Boomlagoon.JSON.JSONObject.Parse(http.text);
        // An error number of zero means success: player basics and items are reloaded and the main
        // map loads asynchronously. Otherwise the server's msg is shown.
        if (getBackJson["error"].Number == 0)
        {
            LoadData.LoadBasic(getBackJson["basic"].Array);
            LoadData.LoadItem(getBackJson["item"].Array);

            UIClass.NextSceneName = "Mainmap2D-iphone";
            AsyncOperation asyn = Application.LoadLevelAsync(UIClass.NextSceneName);
        }
        else
        {
            Http.ShowMsgPop(getBackJson["msg"].Str, this.transform.parent.transform);
        }
    }

    void ErrorBtn(GameObject go)
    {
        Http.CloseErrorPop();
        switch (UIClass.CurrentNetworkConnection)
        {
            case "UpdateChangeToService":
                // Starting by name works because the coroutine is a method of this component. It
                // rebuilds the whole post, so the retry sends the current values.
                StartCoroutine("UpdateChangeToService");
                break;
            default: break;
        }
    }
}

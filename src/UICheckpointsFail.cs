/*
 * Runs the stage-failure screen. Start sets up button looks from the game mode and stage history,
 * may show a tutorial pointer, hooks up every button and works out the revive cost. Clicks are
 * routed by object name: exit opens a confirmation pop-up, continue loads the Main scene, and
 * restart either asks the server for a free revive or shows a paid-revive prompt. After a
 * successful revive, resurrection revives the player through RankManager and destroys the screen.
 * A network error opens an error pop-up whose button retries the request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UICheckpointsFail : MonoBehaviour
{
	
	/*************公共参数***************/
	public GameObject SmithyTrans;
	public UIEventListener[] EventHandle;
	public UISprite[] CenterBG;
	public UISprite Failure;
	public bool TutorialShow = false;	//如果新手指引显示了 则不允许屏幕交互
	/// <summary>
	/// Points to the live screen. Start sets it and resurrection clears it.
	/// </summary>
	public static UICheckpointsFail CheckFailInstant;
	
	public UILabel RedNumLabel;
	/*************私有字段***************/
	private string goBackString;
	private int restRelifeTime; //剩余复活次数
	private float needRedDimondValue;//需要红钻石数
	
	void Start ()
	{	
		if( FeedbackClass.Global_GameMode == FeedbackClass.ACTIVITY)//七夕比赛
		{
			// In ACTIVITY mode the second button is disabled by turning off its collider and
			// greying its sprite and label.
			EventHandle[1].GetComponent<BoxCollider>().enabled = false;
			EventHandle[1].transform.FindChild("background").GetComponent<UISprite>().spriteName = "youxi046";
			UILabel label = EventHandle[1].transform.FindChild("Label").GetComponent<UILabel>();
			label.color = new Color(200/255f,200/255f,200/255f);
			label.effectColor = new Color(70/255f,70/255f,70/255f);
		}
		TutorialShow = false;
		CheckFailInstant = this;
		
        MusicCtrl.PlayEffect("pop");
        MusicCtrl.PlayEffect("music_00020");
		
		// When the stage history has fewer than 2 entries, the three centre backgrounds are
		// swapped. The bag, smithy and upgrade handlers below act only from 2 entries upward.
		if(PlayerClass.Global_StageHistory.Count < 2)
		{
			CenterBG[0].spriteName = "youxi039";
		}
		if(PlayerClass.Global_StageHistory.Count < 2)
		{
			CenterBG[1].spriteName = "youxi041";
		}
		if(PlayerClass.Global_StageHistory.Count < 2)
		{
			CenterBG[2].spriteName = "youxi040";
		}
		
		// On stage 1003, if no H24 key exists, the H20 flag is stored and a pointer is placed 120
		// units above SmithyTrans. TutorialShow then blocks every click in currentEventHandle.
		if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H24") && FeedbackClass.CurrentStageID == 1003)
		{
			PlayerPrefs.SetInt(PlayerClass.Global_UserId + "H20",1);
			TutorialShow = true;
			//新手指引	强化
			GameObject tutorialobj = UIGlobalEquipmentController.GenerateTutorialAncle(SmithyTrans.transform.parent);
			UITutorialAncle tutorialcom = tutorialobj.GetComponent<UITutorialAncle>();
			tutorialcom.ActiveCurrentTypeAncle(0,string.Empty);
			tutorialobj.transform.localPosition = SmithyTrans.transform.localPosition + new Vector3(0,120,0);
		}
		
		for(int i = 0;i < EventHandle.Length;i++)
		{
			EventHandle[i].onClick = currentEventHandle;
		}
		
		//红钻石复活所需数计算~!
		StructVIP vipStruct = PlayerFunctionClass.GetVipByLevel(PlayerClass.Global_UserVipLevel);		
		// Free revives left are the VIP free count minus those already used. For example, 3 free
		// with 1 used gives 2, and the label shows a text instead of a price.
		restRelifeTime = vipStruct.relive_free_times - PlayerClass.Global_VIP_ResurrectionViews;
		// The paid price is the configured price raised to RelifeTimes+1. With price 2,
		// RelifeTimes 0 gives 2 and RelifeTimes 1 gives 4.
		needRedDimondValue = Mathf.Pow(PlayerClass.Global_Config_Relive_Price,(UIClass.RelifeTimes+1));
		SysFunctionClass.NORNETRO("restRelifeTime : " + restRelifeTime);
		if(restRelifeTime > 0)
		{
			RedNumLabel.text = ChineseConfig.EnergyRecharge[17];
		}
		else
		{
			RedNumLabel.text = "x" + needRedDimondValue.ToString();
		}
	}
	
	private void currentEventHandle(GameObject go)
    {
		MusicCtrl.PlayEffect("open");
		// The click sound plays even when the tutorial blocks the click.
		if(TutorialShow)
		{
			return;
		}
        switch (go.gameObject.name)
        {
            case "ButtonExit":
				string ReturnInfo = ChineseConfig.EnergyRecharge[11];
				_showPopUp(10,ReturnInfo);
                break;
            case "ButtonGoOn":
				GameUIController.instant.NowIsUIDragFlg = false;
				FeedbackClass.ftimes.Add(FeedbackClass.Global_ClearTime.ToString());
				Application.LoadLevel("Main");
                break;
            case "ButtonRestart":
				
				// A free revive goes straight to the server. Otherwise a confirmation pop-up with
				// code 22 shows the cost.
				if(restRelifeTime > 0)
				{
					StartCoroutine("UpdateRedTicketFuhuoToService");
				}
				else
				{
					Http.ShowDoublePop(ChineseConfig.EnergyRecharge[13] + needRedDimondValue.ToString() + ChineseConfig.PopText[9],this.transform,22);
				}
				break;		
            default:
                break;
        }
		
	}

	
    /// <summary>
    /// 红钻复活-----消耗
    /// </summary>
    /// <returns>The red ticket fuhuo to service.</returns>
    private IEnumerator UpdateRedTicketFuhuoToService()
    {	
		// The form body carries the user, stage, hide, gold-monster, whole-second clear time and
		// hid fields.
		string postString = "userid=" + PlayerClass.Global_UserId
			+"&stage=" + FeedbackClass.CurrentStageID.ToString() 
			+ "&hide=" + FeedbackClass.Global_Hide.ToString() 
			+ "&goldmonster=" + FeedbackClass.Global_GoldMonster.ToString() 
			+ "&cleartime=" + ((int)FeedbackClass.Global_ClearTime).ToString()
			+ "&hid=" + UIClass.MountainHID;	
		WWW http = Http.FilterPostData("http://game-server.example/stage/relive",postString);
        yield return http;
        if (http.error != null)
        {
			// Stores the coroutine name so ErrorBtn knows which request to retry.
			UIClass.CurrentNetworkConnection = "UpdateRedTicketFuhuoToService";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
            yield break;
        }
       	
		JSONObject getBackJson = JSONObject.Parse(http.text);
		// An error value of 0 means success. Raising the used-revive count lowers the free revives
		// the next time this screen starts.
		if(getBackJson["error"].Number == 0)
		{
			PlayerClass.Global_VIP_ResurrectionViews += 1;
			GameUIController.instant.NowIsUIDragFlg = false;
			
			LoadData.LoadBasic(getBackJson["basic"].Array);
			resurrection();
			
		}
		else
		{
			Http.ShowMsgPop(getBackJson["msg"].Str,transform.parent.transform);
		}
    }
	
	private void ErrorBtn(GameObject go)
	{
		Http.CloseErrorPop();
		// Retries only the request whose name was stored when the error happened. Any other value
		// just closes the pop-up.
		switch(UIClass.CurrentNetworkConnection)
		{
		case "UpdateRedTicketFuhuoToService":
			// 复活
			StartCoroutine("UpdateRedTicketFuhuoToService");
			break;
		default:break;
		}
	}
	
    public void resurrection()//复活 清除指定自己造成的影响
    {	
		// Revives first, then clears the static reference and destroys the screen.
		RankManager.Instance.Revive();		//复活 技能的commit
		CheckFailInstant = null;
        Destroy(this.gameObject);
    }
	
	private void _showFailureAction()
	{
		Failure.spriteName = "youxi008";
	}
	
	private void _showPopUp(int actiontype,string content)
	{
		// Adds the system pop-up as a child. ActionType tells it what to do when confirmed.
		Object popobj = Instantiate(Resources.Load("Prefabs/nornetro/Common/SystemPopUp"));
		GameObject tempobj = popobj as GameObject;
		tempobj.transform.parent = this.transform;
		tempobj.transform.localScale = new Vector3(1,1,1);
		tempobj.transform.localPosition = new Vector3(0,0,0);
		tempobj.GetComponent<UISystemPopUp>().Content.text = content;
		tempobj.GetComponent<UISystemPopUp>().ActionType = actiontype;
	}
	
	private void buttonBagOnClick()
	{
		// Stores the scene to open and asks for confirmation with action 29.
		if(PlayerClass.Global_StageHistory.Count >= 2 && !TutorialShow)
		{
			UIClass.GameCenterTurnToScene = "Bag-iphone";
			_showPopUp(29,ChineseConfig.EnergyRecharge[11]);
		}
	}
	
	private void buttonStrongOnClick()
	{
		if(PlayerClass.Global_StageHistory.Count >= 2)
		{
			UIClass.GameCenterTurnToScene = "Smithy-iphone";
			_showPopUp(29,ChineseConfig.EnergyRecharge[11]);
		}
	}
	
	private void buttonUpOnClick()
	{
		if(PlayerClass.Global_StageHistory.Count >= 2 && !TutorialShow)
		{
			UIClass.GameCenterTurnToScene = "MemberInfo-iphone";
			_showPopUp(29,ChineseConfig.EnergyRecharge[11]);
		}	
	}
   
}

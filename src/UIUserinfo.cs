/*
 * Shows the player's experience, stamina, currencies, avatar, level, name and VIP badge, and runs
 * a stamina countdown in which one point returns every 300 seconds. Start fills the labels and
 * resumes the countdown through RefreshStaminaTime. It then ticks changeEnergyTimeValue once a
 * second, which calls StaminaTime to redraw the clock and to add a point when a cycle ends. The
 * countdown carries across scenes because the team button saves its state into UIClass and
 * RefreshStaminaTime reads it back.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIUserinfo : MonoBehaviour {

	public UILabel user_exp;
	public UILabel user_eng;
	public UILabel user_red;
	public UILabel user_blue;
	public UILabel user_coin;
	
	public UISprite user_avatar;
	public UISprite user_property;
	
	public GameObject show;
	
	
	public UILabel user_level;//等级
	public UILabel user_name;//用户名
	
	public UISprite user_Attirbate;//阵营
	
	public UILabel engCheckTime;
	
	/// <summary>
	/// nowEngTime is the number of seconds left in the current 300-second cycle at the moment
	/// gameTime was taken; StaminaTime counts down from that pair.
	/// </summary>
	int nowEngTime = -1;
	float gameTime;
	
	bool canAdd = true;
	static Dictionary<string,int> informationDic;
	
	public GameObject buyEngObj;
	public int outTime;
	
	public Transform ShowWindowTransform;
	
	public UISprite vipBG;
	public UILabel vipLabel;
	
	public GameObject huodong;
	public GameObject qianghua;
	
	
	// Use this for initialization
	void Start () {
		
		RefreshStaminaTime();
		InvokeRepeating("changeEnergyTimeValue",0f,1f);//没一秒循环执行一次
		
		int exp = int.Parse(SysFunctionClass.GetCaptainPropertyByLevel(PlayerClass.Global_Level.ToString()).exp);//升级所需经验
		user_exp.text = PlayerClass.Global_Exp.ToString()+ "/" + exp;
		// The child sprite covers the missing part of the 255-wide experience bar and is hidden
		// when integer division gives 0. With exp 1000 and 600 earned, the width is 400*255/1000 =
		// 102.
		if(((exp-PlayerClass.Global_Exp)*255/exp) != 0)
		{
			user_exp.transform.GetChild(0).gameObject.SetActive(true);
			user_exp.transform.GetChild(0).GetComponent<UISprite>().width = (exp-PlayerClass.Global_Exp)*255/exp;
		}
		else
		{
			user_exp.transform.GetChild(0).gameObject.SetActive(false);
		}
		
		user_eng.text = PlayerClass.Global_Stamina.ToString()+"/120";
		// The stamina bar works the same way at 152 wide: 60 of 120 gives 60*152/120 = 76.
		if((120-PlayerClass.Global_Stamina)*152/120 != 0)
		{
			user_eng.transform.GetChild(0).gameObject.SetActive(true);
			user_eng.transform.GetChild(0).GetComponent<UISprite>().width = (120-PlayerClass.Global_Stamina)*152/120;
		}
		else
		{
			user_eng.transform.GetChild(0).gameObject.SetActive(false);
		}
		
		user_red.text = PlayerClass.Global_RedCoins.ToString();
		user_blue.text = PlayerClass.Global_WhiteCoins.ToString();
		user_coin.text = PlayerClass.Global_Gold.ToString();
		user_avatar.spriteName = PlayerClass.Global_CaptainId.ToString();
		user_level.text = PlayerClass.Global_Level + user_level.text;
		user_name.text = PlayerClass.Global_Nickname;
		
		
		VIP_Refresh();
		
		
		// Names containing "btn" get a new listener. Names containing "+" must already carry a
		// UIEventListener, because that one is fetched, not added.
		foreach(Transform trans in gameObject.transform.GetComponentsInChildren<Transform>())
		{
			if(trans.name.Contains("btn"))
			{
				UIEventListener	listener = trans.gameObject.AddComponent<UIEventListener>();
				listener.onClick = buttonClick;
			}	
			
			if(trans.name.Contains("+"))
			{
				UIEventListener addListener = trans.gameObject.GetComponent<UIEventListener>();
				addListener.onClick = buttonClick;
			}
		}
		
		if(UIClass.ShowAddFriend)
		{
			UIClass.ShowAddFriend = false;
			Invoke("_showNewFriendRequest",0.2f);
		}
		
		// The key is written before the tutorial shows, so the tutorial appears once per user id,
		// when the stage history holds exactly 20 entries.
		if(PlayerClass.Global_StageHistory.Count == 20 && !PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H46"))
		{
			PlayerPrefs.SetInt(PlayerClass.Global_UserId+"H46",1);
			UITutorialController.ShowCurrentTutorial("MainMap",gameObject.transform.parent.parent.gameObject);
		}
		
	}
	
	/// <summary>
	/// Runs every second. At full stamina the bar is hidden and the clock shows a placeholder.
	/// </summary>
	void changeEnergyTimeValue()
	{
		if(PlayerClass.Global_Stamina != 120)
		{
			user_eng.transform.GetChild(0).gameObject.SetActive(true);
			engCheckTime.text = StaminaTime();
		}
		else
		{
			user_eng.transform.GetChild(0).gameObject.SetActive(false);
			engCheckTime.text = "-:--";
		}
		
		
	}
	
	
	//刷新 userinformation
	public void RefreshPlayerMsg()
	{
		// Unlike Start, this sets the stamina bar width without hiding it at zero. The level
		// suffix comes from ChineseConfig instead of the label's current text.
		user_eng.text = PlayerClass.Global_Stamina.ToString()+"/" + 120;
		user_eng.transform.GetChild(0).GetComponent<UISprite>().width = (120-PlayerClass.Global_Stamina)*152/120;
		
		user_red.text = PlayerClass.Global_RedCoins.ToString();
		user_blue.text = PlayerClass.Global_WhiteCoins.ToString();
		user_coin.text = PlayerClass.Global_Gold.ToString();
		user_level.text = PlayerClass.Global_Level + ChineseConfig.ShowEngText[2];
		user_name.text = PlayerClass.Global_Nickname;
		
		int exp = int.Parse(SysFunctionClass.GetCaptainPropertyByLevel(PlayerClass.Global_Level.ToString()).exp);//升级所需经验
		user_exp.text = PlayerClass.Global_Exp.ToString()+ "/" + exp;
		if(((exp-PlayerClass.Global_Exp)*255/exp) != 0)
		{
			user_exp.transform.GetChild(0).gameObject.SetActive(true);
			user_exp.transform.GetChild(0).GetComponent<UISprite>().width = (exp-PlayerClass.Global_Exp)*255/exp;
		}
		else
		{
			user_exp.transform.GetChild(0).gameObject.SetActive(false);
		}
		
		RefreshStaminaTime();
		
		
		
		VIP_Refresh();
		
		
		UIMain.instance.transform.GetComponent<InitMian2D>().FieldShowPopup();
	
		
	}
	
	void _showNewFriendRequest()
	{
		GameObject item = GameObject.Instantiate(Resources.Load("Prefabs/nornetro/MainMap/AddNewFriend")) as GameObject;
		item.transform.parent = gameObject.transform.parent.parent.transform;
		item.gameObject.name = "AddNewFriend";
		item.transform.localPosition = Vector3.zero;
		item.transform.localScale = Vector3.one;
	}
	
	public void EngRefresh()
	{
		// Unlike the other refreshes, this label gets the stamina value alone, without "/120".
		user_eng.text = PlayerClass.Global_Stamina.ToString();
		user_eng.transform.GetChild(0).GetComponent<UISprite>().width = (120-PlayerClass.Global_Stamina)*152/120;
	}
	
	void buttonClick(GameObject sender)
	{
		MusicCtrl.PlayEffect("open");
		switch(sender.name)
		{
		case "btnTeam":
			// Saving the stamina, the leave time and the remaining seconds lets RefreshStaminaTime
			// resume the countdown when this scene loads again.
			UIClass.energyNum = PlayerClass.Global_Stamina;
			UIClass.outMainTime = Time.time;
			UIClass.energyTime = outTime;
			UIClass.willShowMission = new int[]{-1,-1};
			UIClass.BackToMeNum = "Mainmap2D-iphone";
			UIClass.NextSceneName = "MemberInfo-iphone";
			Application.LoadLevelAsync("MemberInfo-iphone");
			break;
		case "+":
			BugEnergy();
			break;
		}
	}
	public void RefreshStaminaTime()
	{
		// The saved countdown is used only if stamina is unchanged since leaving; otherwise the
		// last stored charge time is reused.
		if(UIClass.energyNum == PlayerClass.Global_Stamina)
		{
			int outMainTime = (int)(Time.time - UIClass.outMainTime);
			nowEngTime = UIClass.energyTime - outMainTime;
			if(nowEngTime < 0)
			{
				// Example: 100 seconds left and 700 seconds away give nowEngTime -600 and onetime
				// 2. Three points are regained, at 100, 400 and 700 seconds, with a fresh 300
				// left. Being away 250 seconds gives -150, one point and 150 left.
				int onetime = (int)(-nowEngTime/300f);
				PlayerClass.Global_Stamina += onetime+1;
				if(PlayerClass.Global_Stamina>120)
				{
					PlayerClass.Global_Stamina = 120;
				}
				nowEngTime = 300-(-nowEngTime - onetime*300);
			}
			UIClass.EnergyChargeTime = nowEngTime;
		}
		else
		{
			nowEngTime = UIClass.EnergyChargeTime;
		}
		gameTime = Time.time;
		outTime = nowEngTime;
	}
	string StaminaTime()
	{
		// The seconds elapsed since gameTime are subtracted and the result is wrapped by 300. The
		// C# remainder keeps the sign, so results of 0 or below get 300 added, giving a range of 1
		// to 300.
		int time = (nowEngTime - (int)Time.time + (int)gameTime)%300;
		if(time <= 0)
		{
			time += 300;
		}
		// A value larger than the one from the previous tick means the countdown passed zero and
		// restarted.
		bool rolled = outTime > 0 && time > outTime;
		outTime = time;
		int minute = time/60;
		// A point is due when time is exactly 300 or when the countdown wrapped past 300 between ticks.
		if(minute == 5 || rolled)
		{
			// canAdd prevents a second point on a following tick that is still due, and it resets
			// on the first tick that is not due.
			if(canAdd)
			{
				
				PlayerClass.Global_Stamina ++;
				user_eng.text = PlayerClass.Global_Stamina.ToString()+"/" + 120;
				user_eng.transform.GetChild(0).GetComponent<UISprite>().width = (120-PlayerClass.Global_Stamina)*152/120;
				canAdd = false;
			}
		}
		else
		{
			canAdd = true;
		}
		string second;
		// fen is the seconds part, padded to two digits, so 125 seconds reads 2:05.
		int fen = time-60*minute;
		if(fen < 10)
		{
			second = "0"+fen.ToString();
		}
		else
		{
			second = fen.ToString();
		}
		string value = minute.ToString()+":"+second;
		
		return value;
	}
	
	string _getCurrentMemberProperty(int id)
	{
		string value = string.Empty;
		// Ids 1001 to 1008 cycle through three sprite names, and any other id gets xuanguan066.
		switch(id)
		{
		case 1001:
			value = "xuanguan065";
			break;
		case 1002:
			value = "xuanguan064";
			break;
		case 1003:
			value = "xuanguan066";
			break;
		case 1004:
			value = "xuanguan065";
			break;
		case 1005:
			value = "xuanguan064";
			break;
		case 1006:
			value = "xuanguan066";
			break;
		case 1007:
			value = "xuanguan065";
			break;
		case 1008:
			value = "xuanguan064";
			break;
		default:
			value = "xuanguan066";
			break;
		}
		return value;
	}
	
	public void BugEnergy()
	{
		// Shows a two-button popup with the first ShowEngText entry, and stops the PageLiest map
		// from moving if that object exists.
		string messageText = ChineseConfig.ShowEngText[0];
		Http.ShowDoublePop(messageText,ShowWindowTransform,25);
		GameObject pageList = GameObject.Find("PageLiest");
		if(pageList)
		{
			LeveLMouse mouseScript = pageList.GetComponent<LeveLMouse>();
			mouseScript.canMove = false;
			mouseScript.InitMouseState();
		}
	}
	
	public void HuoDongRefresh()
	{
		// num is fixed at 1 here, so the badge always shows with that count.
		int num = 1;
		GameObject show = huodong.transform.FindChild("show").gameObject;
		if(num>0)
		{
			show.SetActive(true);
			show.transform.FindChild("Msg").GetComponent<UILabel>().text = num.ToString();
		}
		else
		{
			show.SetActive(false);
		}
	}
	
	public void QiangHuaRefresh()
	{
		int num = 1;
		GameObject show = qianghua.transform.FindChild("show").gameObject;
		if(num>0)
		{
			show.SetActive(true);
			show.transform.FindChild("Msg").GetComponent<UILabel>().text = num.ToString();
		}
		else
		{
			show.SetActive(false);
		}
	}
	
	void VIP_Refresh()
	{
		if(PlayerClass.Global_UserVipLevel > 0)
		{
			// UIClass.VipLevel records the level already announced, so the share popup opens once
			// for each rise in VIP level.
			if(UIClass.VipLevel < PlayerClass.Global_UserVipLevel)
			{
				GameObject item = GameObject.Instantiate(Resources.Load("Prefabs/nornetro/PromptionCenter/VIPShareController")) as GameObject;
				item.transform.parent = gameObject.transform.parent.parent.transform;
				item.transform.localScale = new Vector3(1f,1f,1f);
				item.transform.localPosition = new Vector3(0f,0f,0f);
				UIClass.VipLevel = PlayerClass.Global_UserVipLevel;
			}
			// Material values other than 1 to 3 leave the background sprite as it was.
			switch(PlayerFunctionClass.GetVipByLevel(PlayerClass.Global_UserVipLevel).vip_tips_Material)
			{
			case 1:
				vipBG.spriteName = "vip009";
				break;
			case 2:
				vipBG.spriteName = "vip008";
				break;
			case 3:
				vipBG.spriteName = "vip007";
				break;
			}
			vipLabel.text = "VIP"+PlayerClass.Global_UserVipLevel.ToString();
		}
		else
		{
			vipBG.spriteName = "vip010";
			
			vipLabel.text = string.Empty;
		}
	}
	
	void VIPClick()
	{
		// Opens the VIP center under this object's grandparent, the same parent the other popups
		// here use.
		GameObject item = GameObject.Instantiate(Resources.Load("Prefabs/nornetro/VIPCenter/VIPController")) as GameObject;
		item.transform.parent = gameObject.transform.parent.parent.transform;
		item.transform.localScale = new Vector3(1f,1f,1f);
		item.transform.localPosition = new Vector3(0f,0f,0f);
	}
}

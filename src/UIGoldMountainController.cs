/*
 * Entry screen for three gold levels. Start computes the remaining entries as the config base plus
 * the VIP bonus minus the history count, counts past entries per level and prices each level from
 * a cost table. Each EntryGameCenter method records the level, checks coins and then remaining
 * entries, and picks a random stage id from its range. A paid entry then asks for confirmation,
 * while a free one loads the scene directly.
 */
using UnityEngine;
/// <summary>
/// UI gold mountain controller.
/// </summary>
public class UIGoldMountainController : MonoBehaviour {
	public UILabel[] CostRedDimond;
	public UILabel RestTime;
	/// <summary>
	/// Past entries per level, indexed 0..2 for levels 1..3.
	/// </summary>
	private int[] entryTimes = new int[3];
	/// <summary>
	/// Current red-coin price for each level; 0 means the entry is free.
	/// </summary>
	private int[] entryCostRedDimondValue = new int[3];
	private int currentRestEntyTimes;
	private int currentTotalTime;

	// Use this for initialization
	void Start () {

		//Screen Adaptation
		if(Screen.width != 1024 && Screen.width != 2048) {
			transform.localScale = new Vector3(1.15f , 1.15f , 1f);
		}
		MusicCtrl.PlayEffect("DownOp");
		for(int i = 0;i<3;i++)
		{
			entryTimes[i] = 0;
			entryCostRedDimondValue[i] = 0;
		}

		StructVIP _vipInfo = PlayerFunctionClass.GetVipByLevel(PlayerClass.Global_UserVipLevel);
		currentTotalTime = PlayerClass.Global_Config_Mountain_Entry_Times + _vipInfo.coin_mountain_times_added;
		// Example: a base of 3 plus a VIP bonus of 2 with 4 entries in history leaves 1.
		currentRestEntyTimes = currentTotalTime - PlayerClass.Global_Mountain_History.Count ;
		this.RestTime.text = currentRestEntyTimes.ToString();
		
		foreach(int temp in PlayerClass.Global_Mountain_History)
		{
			// History values 1..3 map to indices 0..2; any other value throws
			// IndexOutOfRangeException.
			entryTimes[temp-1] ++;
		}

		for(int i = 0;i<3;i++)
		{
			initialCostInfo(i);
		}
	}

	void ButtonOffOnClick()
	{
		MusicCtrl.PlayEffect("DownCL");
		Destroy(gameObject);
	}

	public void EntryGameCenter0()
	{
		// The level is recorded before the coin and entry checks, so it changes even when entry is
		// refused.
		UIClass.MountaiLevel = 1;
		// Coins are checked before remaining entries, so a player short of both sees the coin
		// message.
		if(PlayerClass.Global_RedCoins >= entryCostRedDimondValue[0]) {
			if(currentRestEntyTimes > 0) {
				// Unity's integer Random.Range excludes the maximum, so this picks 4001, 4002 or
				// 4003.
				FeedbackClass.CurrentStageID = Random.Range(4001 , 4004);
				if(entryCostRedDimondValue[0]>0)
				{
					// A paid entry only opens a confirmation popup with ActionType 21; the scene
					// is not loaded here.
					showSysDoublePop(ChineseConfig.EnergyRecharge[13] + entryCostRedDimondValue[0].ToString() + ChineseConfig.GoldMountain[0]);

				}else {
					turnScene();
				}
			} else {
				showSysPop(ChineseConfig.PopText[8]);
			}

		}else {
			showSysPop(ChineseConfig.Stengthening[2]);
		}

	} 
	void showSysDoublePop(string info)
	{
		GameObject _systemObj = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/Common/SystemPopUp"));
		_systemObj.transform.parent = transform;
		_systemObj.transform.localScale = Vector3.one;
		_systemObj.transform.localPosition = Vector3.zero;
		_systemObj.transform.GetComponent<UISystemPopUp>().Content.text =info;
		_systemObj.transform.GetComponent<UISystemPopUp>().ActionType = 21;
	}
	/// <summary>
	/// Single-button popup with ActionType 0, used for refusal messages.
	/// </summary>
	void showSysPop(string info)
	{
		GameObject _systemObj = (GameObject)Instantiate(Resources.Load("Prefabs/nornetro/Common/SystemPopUp"));
		_systemObj.transform.parent = transform;
		_systemObj.transform.localScale = Vector3.one;
		_systemObj.transform.localPosition = Vector3.zero;
		_systemObj.transform.GetComponent<UISystemPopUp>().Content.text = info;
		_systemObj.transform.GetComponent<UISystemPopUp>().ResetSingleType();
		_systemObj.transform.GetComponent<UISystemPopUp>().ActionType = 0;

	}

	public void EntryGameCenter1()
	{
		UIClass.MountaiLevel = 2;
		if(PlayerClass.Global_RedCoins >= entryCostRedDimondValue[1])
		{
			if(currentRestEntyTimes>0)
			{
				// Stage ids 4004..4006 for level 2.
				FeedbackClass.CurrentStageID = Random.Range(4004,4007);
				if(entryCostRedDimondValue[1]>0)
				{
					showSysDoublePop(ChineseConfig.EnergyRecharge[13]+entryCostRedDimondValue[1].ToString()+ChineseConfig.GoldMountain[0]);
				}else{
					turnScene();
				}
			}else
			{
				showSysPop(ChineseConfig.PopText[8]);
				
			}
			
		}else{
			showSysPop(ChineseConfig.Stengthening[2]);
		}
	}
	public void EntryGameCenter2()
	{
		UIClass.MountaiLevel = 3;
		if(PlayerClass.Global_RedCoins >= entryCostRedDimondValue[2])
		{
			if(currentRestEntyTimes>0)
			{
				// Stage ids 4007..4009 for level 3.
				FeedbackClass.CurrentStageID = Random.Range(4007,4010);
				if(entryCostRedDimondValue[2]>0)
				{
					showSysDoublePop(ChineseConfig.EnergyRecharge[13]+entryCostRedDimondValue[2].ToString()+ChineseConfig.GoldMountain[0]);

				}else{
					turnScene();
				}
			}else
			{
				showSysPop(ChineseConfig.PopText[8]);
			}
			
		}else{
			showSysPop(ChineseConfig.Stengthening[2]);
		}
	}
	
	/// <summary>
	/// Switches the game mode to gold mountain and loads the Transition scene with "Main" as the
	/// next scene.
	/// </summary>
	private void turnScene()
	{
		FeedbackClass.Global_GameMode = FeedbackClass.GOLD_MOUNTAIN;
		UIClass.NextSceneName = "Main";
		Application.LoadLevel("Transition");
	}
	/// <summary>
	/// Picks the price from row index of Global_Config_Mountain_Cost. When past entries are at
	/// least the remaining entries it uses column 4, otherwise the column equal to the past-entry
	/// count. Example: 1 past entry and 3 remaining gives cost[index][1].
	/// </summary>
	private void initialCostInfo(int index)
	{
		if(entryTimes[index]>=currentRestEntyTimes)
		{
			entryCostRedDimondValue[index] = PlayerClass.Global_Config_Mountain_Cost[index][4];
		}else{
			entryCostRedDimondValue[index] = PlayerClass.Global_Config_Mountain_Cost[index][entryTimes[index]];
	}
	if(entryCostRedDimondValue[index]==0)
	{
			// A price of 0 shows the EnergyRecharge[15] text instead of a number.
			CostRedDimond[index].text = ChineseConfig.EnergyRecharge[15];
	}else{
			CostRedDimond[index].text = entryCostRedDimondValue[index].ToString();
	}
	}
}

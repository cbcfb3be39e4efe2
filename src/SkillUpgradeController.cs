/*
 * Runs a skill-upgrade screen. At start it lays out the anchors, builds a bar of skill icons,
 * selects the first owned role, fills the skill labels and spawns that role's captain model with
 * its weapon for a demo. Clicking an owned icon swaps the labels and rebuilds the demo, but only
 * while no demo attack is playing. An upgrade click checks player level, maximum level and gold,
 * then posts to the server; on success it reloads role data and refreshes the labels and icon.
 * While an error popup or the tutorial is up the model is hidden, and Update shows it again once
 * that popup object is gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillUpgradeController : MonoBehaviour
{
	public GameObject CloseBTN;
	public GameObject ButtonBar;
	public Transform TopLeft;
    public Transform TopRight;

	public UISprite Leader_icon;
	public UISprite Soldier_icon;
	public UISprite Top_skill_icon;
	public UILabel Top_skill_name;
	public UILabel Top_skill_level;
	public UILabel Top_skill_desc;
	public UILabel Right_skill_desc;
	public UILabel Total_coins;
	public UILabel Upgrade_coins;
	public UISprite Upgrade_btn_sprite;
	public GameObject PlayButton;
	public UISpecialStrengtheingController StrengtheingEffectionController;
	
	public Transform ErrorBoard;
	public GameObject UpgradeButton;
	public GameObject[] Shield;
	GameObject ErrorBoardMsg;
	
	bool updateState=false;
	bool tutorialState=false;
	
	List<GameObject> skill_icon_obj = new List<GameObject>(); 
    /// <summary>
    /// Start overwrites this with the first owned role.
    /// </summary>
    string current_role_id= "1001";
    /// <summary>
    /// Slot index of the selected owned icon, parsed from the clicked button's name; it stays 0
    /// until a click, which matches the icon highlighted at start.
    /// </summary>
    int skill_icon_obj_index;
    int level_num = 1;
    /// <summary>
    /// Role and skill ids in bar order, owned roles first; its Count also gives the slot for the
    /// next icon.
    /// </summary>
    List<string> already_have_role = new List<string>();
    GameObject modle;
    GameObject road;
	/// <summary>
	/// False while a demo attack plays; _btnOnCilck ignores icon clicks until it is true again.
	/// </summary>
	public static bool changeModel = true;
	Vector3 originSoldierPos = Vector3.zero;
	Soldiers capatainModle;
	
	string default_weapon_model_id;
	string default_weapon_id;
	
	UITutorialAncle TutorialAncleController;
	
	#region for ui adaptive
    float current_ver_width = 1024f;
    float current_ver_height = 768f;
	float width,height,lr_width;
	
	void Awake()
	{
		width = Screen.width;
		height = Screen.height;
        // Half the screen width in a 768-unit-tall layout; for example, 1136x640 gives 1136*1.2/2
        // = 681.6.
        lr_width = width * (current_ver_height/height)/2;
	}
	
	void _uiAdaptive()
	{
		TopLeft.localPosition = new Vector3(lr_width * -1, current_ver_height/2,0);
        TopRight.localPosition = new Vector3(lr_width, current_ver_height / 2, 0);
	}
	
	#endregion
	
	UISprite lastShinee;
	
    // Use this for initialization
    void Start()
    {
		changeModel = true;
		PlayButton.AddComponent<UIEventListener>().onClick = PlayButtonOnClick;
		CloseBTN.AddComponent<UIEventListener>().onClick = CloseButtonOnCilck;
        _uiAdaptive();
        _initSkillBar();
        // Needs _initSkillBar to have run first and the player to own at least one role.
        current_role_id = already_have_role[0];
        _setInfo();
        _setSkillDemo();
    }
	
	void Update()
	{
		// Set when the model is hidden for a popup; once the stored popup object is destroyed
		// (Unity then compares it equal to null), the model is shown again and the flag is
		// cleared.
		if(updateState==true)
		{
			if(modle.activeSelf==false)
			{
				if(ErrorBoardMsg==null)
				{
					updateState=false;
					modle.SetActive(true);
					SysFunctionClass.TORVEFEN("UITutorialController  <<<<<<< 3 ");
				}
			}
		}
	}

	/// <summary>
	/// Puts the tutorial pointer 120 units above the upgrade button and turns on every Shield
	/// object; a successful upgrade turns them off again.
	/// </summary>
	void SetCurrentTutorialPosition()
	{
		SysFunctionClass.TORVEFEN("UITutorialController  <<<<<<< 2 ");
		TutorialAncleController = UIGlobalEquipmentController.GenerateTutorialAncle(UpgradeButton.transform.parent.transform).GetComponent<UITutorialAncle>();
		TutorialAncleController.transform.parent = UpgradeButton.transform.parent.transform;
		TutorialAncleController.ActiveCurrentTypeAncle(0,string.Empty);
		
		TutorialAncleController.transform.localPosition = UpgradeButton.transform.localPosition + new Vector3(0,120,0);
		
		for(int i=0;i<Shield.Length;i++)
		{
			Shield[i].gameObject.SetActive(true);
		}
	}
	
	void _setInfo()
	{
		Leader_icon.spriteName=current_role_id+"_l";
		Soldier_icon.spriteName=current_role_id;
		Top_skill_icon.spriteName=current_role_id;
		Top_skill_name.text=SysFunctionClass.GetSkillPropertyById(current_role_id).name;
		// Skill levels start at 1, so SkillLevel[level_num-1] is the current level's text.
		level_num=int.Parse(PlayerFunctionClass.GetRoleById(current_role_id).current_skill_level);
		Top_skill_level.text=ChineseConfig.SkillLevel[level_num-1];

		Top_skill_desc.text=string.Format(ChineseConfig.SkillDesc[0],SysFunctionClass.GetRoleById(current_role_id).name);
		// Level 5 or above counts as maximum: the next-level text repeats the current one, and the
		// cost label "------" makes skillUpgradeClick refuse. Below that, level 2 for example
		// shows SkillLevel[2] and the coin cost of level "3".
		if(level_num>=5)
		{
			Right_skill_desc.text=string.Format(ChineseConfig.SkillDesc[1],ChineseConfig.SkillLevel[level_num-1]);
			Upgrade_coins.text="------";
			Upgrade_btn_sprite.spriteName="duiwu041";
		}
		else
		{
			Right_skill_desc.text=string.Format(ChineseConfig.SkillDesc[1],ChineseConfig.SkillLevel[level_num]);
			Upgrade_coins.text=SysFunctionClass.GetSkillLevelProperty(current_role_id,(level_num+1).ToString()).coins;
			Upgrade_btn_sprite.spriteName="duiwu017";
		}
		Total_coins.text=PlayerClass.Global_Gold.ToString();
	}
	
	void _initSkillBar()
	{
		// Slot n sits at x = -357 + 102n, so slot 3 is at -51.
		Vector3 origin_pos=new Vector3(-357,48.5f,0f);
		int offset = 102;
		//udpate icon in skill bar
		foreach(StructPlayerRoleList role in PlayerClass.Global_RoleList)
		{
			SysFunctionClass.TORVEFEN("create icon ------");
			GameObject btn=NGUITools.AddChild(ButtonBar,Resources.Load("Prefabs/IconPrefabs/skillicon",typeof(GameObject)) as GameObject);
 			btn.transform.localScale =new Vector3(1.05f,1.05f,1f);
			btn.transform.localPosition = origin_pos+new Vector3(offset*already_have_role.Count,0f,0f);
			// Named "roleid_slot" so _btnOnCilck can split it on '_' into the role id and the slot
			// index.
			btn.name = role.role_id+"_"+already_have_role.Count;
			SkillBtnObject tmpobj = btn.GetComponent<SkillBtnObject>();
			tmpobj.skill_icon_name = role.role_id;
			// The first owned icon starts highlighted and becomes lastShinee.
			if(already_have_role.Count == 0)
			{
				tmpobj.select_icon.gameObject.SetActive(true);
				lastShinee=tmpobj.select_icon;
			}
			SysFunctionClass.TORVEFEN("skill.s_id ====== "+role.role_id);
            // Stores the level minus one; icons for unowned skills get 9 instead.
            tmpobj.skill_level_num = int.Parse(role.current_skill_level)-1;
            btn.AddComponent<UIEventListener>().onClick+= _btnOnCilck;
			// Only owned icons go into this list, and they fill the first slots, so a slot index
			// is also their index here.
			skill_icon_obj.Add(btn);
            already_have_role.Add(role.role_id);
		}
		
		//udpate icon in skill bar
        foreach (StructSkillList skill in SysConfigClass.Global_Skill)
        {
            if (!already_have_role.Contains(skill.s_id)) {
                // Unowned skills are added only while the bar holds fewer than 8 entries; owned
                // roles are never capped.
                if (already_have_role.Count < 8) {
                    GameObject btn=NGUITools.AddChild(ButtonBar,Resources.Load("Prefabs/IconPrefabs/skillicon",typeof(GameObject)) as GameObject);
		 			btn.transform.localScale =new Vector3(1.05f,1.05f,1f);
					btn.transform.localPosition = origin_pos+new Vector3(offset*already_have_role.Count,0f,0f);
					// No click listener is attached here, so unowned icons cannot be selected.
					btn.name = skill.s_id;
					SkillBtnObject tmpobj = btn.GetComponent<SkillBtnObject>();
					tmpobj.skill_icon.GetComponent<UIWidget>().depth=10;
                    SysFunctionClass.TORVEFEN("skill.s_id ====== "+skill.s_id);
                    tmpobj.skill_level_num = 9;
                    already_have_role.Add(skill.s_id);
                }
            }
        }
	}
	
	void _setSkillDemo()
	{
		FeedbackClass.Global_GameMode=FeedbackClass.SKILLDEMO;
		// The soldier and the road were detached from modle in createModel, so each is destroyed
		// separately.
		if(modle!=null)
		{
			if(modle!=null)
			{
				Object.Destroy(modle);
			}
			if(capatainModle!=null)
			{
				Object.Destroy(capatainModle.gameObject);
			}
			if(road.gameObject!=null)
			{
				Object.Destroy(road.gameObject);
			}
		}
		string equip_id="3{0}001";
		string default_model="{0}01";
		
		// Defaults come from the last digit of the role id; for example, role "1003" gives model
		// "301" and equipment "33001".
		default_weapon_model_id=string.Format(default_model,current_role_id.Substring(current_role_id.Length-1));
        default_weapon_id = string.Format(equip_id,current_role_id.Substring(current_role_id.Length-1));
		
		List<StructPlayerEquipmentList> weaponlist=PlayerFunctionClass.GetEquipmentByUsedRoleId(current_role_id,true);
		// The first weapon used by this role whose model_id is not "0" replaces the defaults.
		foreach(StructPlayerEquipmentList weapon in weaponlist)
		{
			if(weapon.used_status==current_role_id)
			{
				if(weapon.model_id!="0")
				{
					default_weapon_id =weapon.equipment_id;
					default_weapon_model_id = weapon.model_id;
					SysFunctionClass.TORVEFEN("default_weapon_id  <<<<<<< "+default_weapon_id);
					SysFunctionClass.TORVEFEN("default_weapon_model_id <<<<<<< "+default_weapon_model_id);
					break;
				}
			}
		}
		
		// A cached equipment bundle builds the model at once; otherwise it is downloaded first.
		if(NetworkRes.NetworkResources.GetInstance().Equipments.ContainsKey(default_weapon_model_id))
		{
			_createModelAsync(default_weapon_model_id,default_weapon_id);
		}
		else
		{
			StartCoroutine(loadEquip(default_weapon_model_id,default_weapon_id));
		}
	}
	
    void CloseButtonOnCilck(GameObject go)
    {
        UIClass.NextSceneName = "Mainmap2D-iphone";
        Application.LoadLevel(UIClass.NextSceneName);
    }
	
	void PlayButtonOnClick(GameObject go)
    {
		// Locks role switching and hides Play until _activeSkillAnimtionShow runs, SkillTime plus
		// 0.5 seconds later.
		changeModel=false;
		PlayButton.SetActive(false);
		MusicCtrl.PlayEffect("open");
		SkillDemoManager.GetInstance().SetSoldiersInformation(capatainModle);
		// Returns the soldier to its spawn point so each demo starts from the same place.
		capatainModle.transform.position = originSoldierPos;
		capatainModle.Attack();
		Invoke("_activeSkillAnimtionShow",capatainModle.SkillTime+0.5f);
	}
	
	void _activeSkillAnimtionShow()
	{
		changeModel=true;
		PlayButton.SetActive(true);
	}
	
    void _btnOnCilck(GameObject go)
    {
		string[] gostrlist=go.name.Split('_');
		
		// Clicks on the current role, or any click during a demo, do nothing; for example,
		// "1002_1" selects role "1002" at slot 1.
		if(current_role_id != gostrlist[0] && changeModel==true)
        {
			lastShinee.gameObject.SetActive(false);
            SysFunctionClass.TORVEFEN(" BTNNAME ====  " + go.name);
            current_role_id = gostrlist[0];
			skill_icon_obj_index =int.Parse(gostrlist[1]);
            _setInfo();
            _setSkillDemo();
			lastShinee = go.GetComponent<SkillBtnObject>().select_icon;
			lastShinee.gameObject.SetActive(true);
            _showFrameEffects(lastShinee.gameObject);
        }
    }
	
    void _showFrameEffects(GameObject pg)
    {
		// Each selection adds new tweens that scale the highlight from 0.7 to 1 and rotate it from
		// 90 to 0 degrees over 0.5 seconds.
		TweenScale tween_scale=pg.AddComponent<TweenScale>();
		tween_scale.from=new Vector3(0.7f,0.7f,1f);
		tween_scale.to=Vector3.one;
		tween_scale.duration=0.5f;
		
		TweenRotation tween_position = pg.AddComponent<TweenRotation>();
		tween_position.from = new Vector3(0,0,90);
		tween_position.to=Vector3.zero;
		tween_position.duration = 0.5f;
    }

    void upgradeRefresh()
    {
		// Reads the reloaded role level into the selected icon; it runs after _setInfo, so
		// level_num already holds the new level.
		SkillBtnObject tmpobj = skill_icon_obj[skill_icon_obj_index].GetComponent<SkillBtnObject>();
        tmpobj.skill_level_num =int.Parse(PlayerFunctionClass.GetRoleById(current_role_id).current_skill_level)-1;

        tmpobj.SetInfo();
        capatainModle.SkillLevel = level_num + 1;
    }

    public void skillUpgradeClick(GameObject go)
    {
        SysFunctionClass.TORVEFEN(" sheng ji ====  " + go.name);
        SysFunctionClass.TORVEFEN(" Upgrade_coins.text  ====  " + Upgrade_coins.text);
        SysFunctionClass.TORVEFEN(" level_num  ====  " + level_num);
		// The first digit of the player level when it has two or more digits, otherwise 0; for
		// example, level 37 gives 3 and level 8 gives 0.
		int palyerlevel=PlayerClass.Global_Level.ToString().Length>1?int.Parse(PlayerClass.Global_Level.ToString().Substring(0,1)):0;
		// With palyerlevel 3, upgrades are refused once the skill level is above 4, and the popup
		// names level (3+1)*10 = 40.
		if(palyerlevel+1<level_num)
		{
			if(modle)
			{
				modle.SetActive(false);
			}
			updateState = true;
			ErrorBoardMsg=Http.ShowMsgPop(string.Format(ChineseConfig.SkillDesc[4],((palyerlevel+1)*10).ToString()),ErrorBoard);
		}
		else if(Upgrade_coins.text=="------")
		{
			if(modle)
			{
				modle.SetActive(false);
			}
			updateState = true;
			ErrorBoardMsg=Http.ShowMsgPop(ChineseConfig.SkillDesc[3],ErrorBoard);
		}
		else if(int.Parse(Upgrade_coins.text) > PlayerClass.Global_Gold)
        {
			if(modle)
			{
				modle.SetActive(false);
			}
			updateState = true;
            ErrorBoardMsg = Http.ShowMsgPop(ChineseConfig.SkillDesc[2],ErrorBoard);
        }
        else
        {
            StartCoroutine(UpdateChangeToService());
        }
    }

	/// <summary>
	/// skill strengteing...
	/// </summary>
	void _currentSkillStrengtheing()
	{
		StrengtheingEffectionController.SetStrengtheningIcon("duiwu043");
	}

    IEnumerator UpdateChangeToService()
    {
        string postString = "userid=" + PlayerClass.Global_UserId + "&roleid=" + current_role_id;
        WWW http = Http.FilterPostData("http://game-server.example/Intensify/skill", postString);
        yield return http;
        SysFunctionClass.TORVEFEN("UpdateChangeToService >>>>>>>>>>> :" + http.text);
        // Records which operation failed so ErrorBtn can retry that one.
        if(http.error!=null)
        {
			UIClass.CurrentNetworkConnection = "UpdateChangeToService";
			UIEventListener.Get(Http.ErrorPop(this.transform.parent.transform)).onClick = ErrorBtn;
			yield break;
        }
        Boomlagoon.JSON.JSONObject getBackJson=Boomlagoon.JSON.JSONObject.Parse(http.text);

        // An error of 0 means success; basic and role data are reloaded before _setInfo so the
        // labels read the new level and gold.
        if(getBackJson["error"].Number==0)
        {
            LoadData.LoadBasic(getBackJson["basic"].Array);
            LoadData.LoadRole(getBackJson["role"].Array,true);
			MusicCtrl.PlayEffect("Skill_UP");
			_currentSkillStrengtheing();
            _setInfo();
            upgradeRefresh();
			// A tutorial pointer exists only on the first visit; its PlayerPrefs key is set so
			// createModel will not show it again, and the shields are removed.
			if(TutorialAncleController!=null)
			{
				PlayerPrefs.SetInt(PlayerClass.Global_UserId+"H33",1);
				TutorialAncleController.ExitTutorialAncle();
				for(int i=0;i<Shield.Length;i++)
				{
					Shield[i].gameObject.SetActive(false);
				}
			}
        }
        else
        {
			// Any other error code shows the server's message.
			Http.ShowMsgPop(getBackJson["msg"].Str,ErrorBoard);
        }
    }

    IEnumerator loadEquip(string model_id, string wid)
    {
        // Downloads the equipment bundle and caches it with PushEquipment, so a later selection of
        // the same weapon skips the download.
        WWW equip = NetworkRes.NetworkResources.GetInstance().LoadEquipment(model_id, PlayerClass.Global_Config_Assetboundle_Version_Equipment);
        yield return equip;
        if (equip.error != null)
        {
			SysFunctionClass.TORVEFEN("equip.error <<<<<<< "+equip.error);
			UIClass.CurrentNetworkConnection = "loadEquip";
			UIEventListener.Get(Http.ErrorPop(this.transform.parent.transform)).onClick = ErrorBtn;
			yield break;
        }
        NetworkRes.NetworkResources.GetInstance().PushEquipment(equip, model_id);
        // Another hero was selected while this download ran, so its demo is no longer wanted.
        if(model_id!=default_weapon_model_id || wid!=default_weapon_id)
        {
            yield break;
        }
        _createModelAsync(model_id,wid);
    }
	
	void _createModelAsync(string model_id, string wid)
	{
		StartCoroutine(createModel(model_id,wid));
	}

    IEnumerator createModel(string model_id, string wid)
    {
		SysFunctionClass.TORVEFEN("equip.error <<<<<<< "+model_id+" ===  "+wid);
        GameObject weapon=NetworkRes.NetworkResources.GetInstance().GetEquipment(model_id,wid);
        // Spawned 10000 units off to the side under this object; the soldier and the road are then
        // moved to the scene root.
        modle = Object.Instantiate(Resources.Load("Prefabs/nornetro/SkillCaptain/" + current_role_id), new Vector3(10000, 0, 0), Quaternion.identity) as GameObject;
        modle.name = "Captain";
		modle.transform.parent = this.transform;
        capatainModle = modle.GetComponentInChildren<Soldiers>();
        capatainModle.ID = int.Parse(current_role_id);
        capatainModle.transform.parent=null;
        // Saved as the spawn point that PlayButtonOnClick restores before each attack.
        originSoldierPos=capatainModle.transform.position;
        capatainModle.Weapon = weapon;
        for (int i = 0; i < modle.transform.childCount; ++i)
        {
            if (modle.transform.GetChild(i).tag == "Road")
            {
                road = modle.transform.GetChild(i).gameObject;
                road.transform.parent = null;
            }
        }
		SysFunctionClass.TORVEFEN("level_num  <<<<  "+level_num);
        capatainModle.SkillLevel = level_num + 1;
		// Only when the tutorial key is missing: the model is hidden, and the tutorial popup is
		// stored as ErrorBoardMsg so Update shows the model again once the popup is gone.
		if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H33"))
		{
			if(modle!=null)
			{
				modle.SetActive(false);
				updateState=true;
			}
			ErrorBoardMsg = UITutorialController.ShowCurrentTutorial("Skill",this.gameObject);
			SysFunctionClass.TORVEFEN("UITutorialController  <<<<<<< 1");
			SetCurrentTutorialPosition();
		}
        yield return modle;
    }
	
	 /// <summary>
	 /// Closes the error popup and restarts whichever operation CurrentNetworkConnection names;
	 /// equipment is reloaded with the current default ids.
	 /// </summary>
	 void ErrorBtn(GameObject go)
    {
        Http.CloseErrorPop();
        switch(UIClass.CurrentNetworkConnection)
        {
            case "UpdateChangeToService":
            StartCoroutine("UpdateChangeToService");
            break;
            case "loadEquip":
            StartCoroutine(loadEquip(default_weapon_model_id,default_weapon_id));
            break;
            default:
            break;
        }
    }
}

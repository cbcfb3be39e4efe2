/*
 * Drives the upgrade panel for the member in CurrentStrengtheningMember: a level upgrade paid in
 * gold, a soul (add level) upgrade paid in soldier soul, and an unlock for locked members.
 * ShowAction sets which buttons are visible and caches the two prices that the click checks
 * compare against, so it must run before the buttons are used. Each accepted click starts a
 * coroutine that posts the user and role ids, reloads data through LoadData, and has
 * MemberController refresh the member. It then plays effects and shows before/after prompts. A
 * network failure stores the coroutine's name so the retry button can restart it.
 */
using UnityEngine;
using Boomlagoon.JSON;
using System.Collections;
using System.Collections.Generic;

public class UIMemberStrengthening : MonoBehaviour {
	
	/// <summary>
	/// temporary module for level, exp and atk
	/// </summary>
	
	//fancy effection for upgrade level
	public ParticleSystem levelUp_Effect;
	
	public bool Show;
	
	public UIEventListener[] UpgradeEventHandle;
	
	public UIMemberCenterController MemberController;
	
	public UILabel LevelUpgradePrice;
	
	public UILabel PropertyUpgradePrice;
	
	public UILabel UnlockPrice;
	
	public UIMemberDetail CurrentStrengtheningMember;
	
	public List<UISprite> SoulIcon;
	
	public GameObject SoldierUpgradePromptionTemple;
	
	/// <summary>
	/// Cleared on each accepted click and set again one second later by Invoke, or at once by
	/// ShowAction, so clicks made during that second are ignored.
	/// </summary>
	private bool eventActive = true;
	
	/// <summary>
	/// Before/after differences stored as strings. The service coroutines fill them, and the prompt
	/// methods, started later through Invoke, read them.
	/// </summary>
	private string levelAddValue = string.Empty;
	private string addValue = string.Empty;
	private string hpAddValue = string.Empty;
	private string atkAddValue = string.Empty;
	
	/// <summary>
	/// Cached by _showLevelStrengtheningPrice and _showSoulUpgradePrice. The click handlers compare
	/// these cached values, not the member's current fields.
	/// </summary>
	private int upgaredLvPrice;
	private int upgradeSoulPrice;
	
	private static Dictionary<string,int> rolePropertyMap;
    private static Dictionary<string,int> roleUltimateSkill;

	private void Start () 
	{
		// Every handle shares one callback, which tells the buttons apart by GameObject name.
		for(int i = 0; i < UpgradeEventHandle.Length; i++)
		{
			UpgradeEventHandle[i].onClick = UpgradeEventAction;
		}
	}
	
	private void UpgradeEventAction(GameObject pt)
	{
		// Input.touchCount < 2 drops clicks made during a multi-touch.
		if(eventActive && Input.touchCount < 2)
		{
			this.eventActive = false;
			Invoke("_activeEventAction", 1);
			// Only UpgradeLevelButton, UpgradePropertyButton and UnclockButton lead to an action,
			// but any other name still starts the one-second lockout.
			switch(pt.gameObject.name)
			{
			case "UpgradeLevelButton" :
				this._upgradeLevelAction();
				break;
			case "UpgradePropertyButton" :
				this._upgradePropertyAction();
				break;
			case "UnclockButton" :
				this._unclockCurrentMember();
				break;
			default :
				break;
			}
		}
	}
	
	public void ShowAction()
	{
		this._activeEventAction();
		//to get the member current level and exp and the upgrade price
		if(CurrentStrengtheningMember.IsLock)
		{
			this.LevelUpgradePrice.text = "------";
			this._updateLevelUpButton(true);
			this.UpgradeEventHandle[1].transform.parent.gameObject.SetActive(false);
			this.UpgradeEventHandle[2].transform.parent.gameObject.SetActive(true);
			this.UnlockPrice.text = this.CurrentStrengtheningMember.UpgradeSoulPrice.ToString();
		}
		else
		{
			if(PlayerClass.Global_Level >= PlayerClass.Global_Config_Arena_Join_Level_Limit)
			{
				this.UpgradeEventHandle[1].transform.parent.gameObject.SetActive(true);
				this.ResetSoulUpgradePrice();
			}
			else
				this.UpgradeEventHandle[1].transform.parent.gameObject.SetActive(false);
			this.UpgradeEventHandle[2].transform.parent.gameObject.SetActive(false);
			// Level upgrade is disabled once the member has caught up with the player, for example
			// player level 20 and member level 20.
			if(PlayerClass.Global_Level <= this.CurrentStrengtheningMember.RoleLevel)
			{
				this.LevelUpgradePrice.text = "------";
				this._updateLevelUpButton(true);
			}
			else
			{
				this._updateLevelUpButton(false);
			}
		}
		// The soul button is enabled here. _showSoulUpgradePrice disables it again when AddLevel
		// is 10 or more.
		this._updateSoulUpButton(false);
		this._showStrengtheningPrice();
	}
	
	public void ResetSoulUpgradePrice()
	{
		//reset all of the add level
		for(int i = 0; i < 10; i++)
		{
			SoulIcon[i].spriteName = "duiwu039";
			SoulIcon[i].MakePixelPerfect();
		}
	}
	
	private void _unclockCurrentMember()
	{
		// upgradeSoulPrice holds the value cached by the last _showSoulUpgradePrice. For a locked
		// member this is the unlock price that ShowAction displays.
		if(upgradeSoulPrice > PlayerClass.Global_SoldierSoul)
		{
			_showSystemPop(ChineseConfig.Stengthening[13]);
		}
		else
		{
			StartCoroutine("UpdateUnlockMemberToService");
		}
	}
	
	/// <summary>
	/// true greys the sprite and label and turns off the collider; false restores the active
	/// colours and the collider.
	/// </summary>
	private void _updateLevelUpButton(bool disActive)
	{
		if(disActive)
		{
			this.UpgradeEventHandle[0].transform.FindChild("1").GetComponent<UISprite>().spriteName = "duiwu041";
			UILabel label = UpgradeEventHandle[0].transform.FindChild("LevelUpIndex").GetComponent<UILabel>();
			label.color = new Color(200f/255f,200f/255f,200f/255f);
			label.effectColor = new Color(70f/255f,70f/255f,70f/255f);
			this.UpgradeEventHandle[0].GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			this.UpgradeEventHandle[0].transform.FindChild("1").GetComponent<UISprite>().spriteName = "duiwu017";
			UILabel label = UpgradeEventHandle[0].transform.FindChild("LevelUpIndex").GetComponent<UILabel>();
			label.color = new Color(255f/255f,241f/255f,9f/255f);
			label.effectColor = new Color(89f/255f,48f/255f,39f/255f);
			this.UpgradeEventHandle[0].GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	private void _updateSoulUpButton(bool disActive)
	{
		if(disActive)
		{
			this.UpgradeEventHandle[1].transform.FindChild("1").GetComponent<UISprite>().spriteName = "duiwu040";
			this.UpgradeEventHandle[1].GetComponent<BoxCollider>().enabled = false;
			this.PropertyUpgradePrice.color = new Color(200f/255f,200f/255f,200f/255f);
			this.PropertyUpgradePrice.effectColor = new Color(70f/255f,70f/255f,70f/255f);
		}
		else
		{
			this.UpgradeEventHandle[1].transform.FindChild("1").GetComponent<UISprite>().spriteName = "duiwu037";
			this.UpgradeEventHandle[1].GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	private void _activeEventAction()
	{
		this.eventActive = true;
	}
	
	private void _showStrengtheningPrice()
	{
		_showLevelStrengtheningPrice();
		_showSoulUpgradePrice();
	}
	
	private void _showLevelStrengtheningPrice()
	{
		upgaredLvPrice = CurrentStrengtheningMember.UpgradePrice;
		LevelUpgradePrice.text = upgaredLvPrice.ToString();
		// Shows dashes when the member is at or above the player's level or the price is 0, while
		// upgaredLvPrice still keeps the real number.
		if(PlayerClass.Global_Level <= CurrentStrengtheningMember.RoleLevel || upgaredLvPrice == 0)
			LevelUpgradePrice.text = "------";
	}
	
	private void _showSoulUpgradePrice()
	{
		upgradeSoulPrice = CurrentStrengtheningMember.UpgradeSoulPrice;
		PropertyUpgradePrice.text = upgradeSoulPrice.ToString();
		// Marks one icon per add level, so AddLevel 3 changes icons 0 to 2. AddLevel must not
		// exceed the SoulIcon count, and icons above AddLevel are only cleared by
		// ResetSoulUpgradePrice.
		for(int i = 0; i < CurrentStrengtheningMember.AddLevel; i++)
		{
			SoulIcon[i].spriteName = "duiwu006";
			SoulIcon[i].MakePixelPerfect();
		}
		// At 10 or more the price text is replaced and the button is disabled.
		if(CurrentStrengtheningMember.AddLevel >= 10)
		{
			this._updateSoulUpButton(true);
			PropertyUpgradePrice.text = ChineseConfig.MemberQuene[4];
		}
	}
	
	private void _upgradeLevelAction()
	{
		// The checks run in order, level cap first and then gold. Each failure shows its own
		// message, and no request is sent.
		if(CurrentStrengtheningMember.RoleLevel < PlayerClass.Global_Level)
		{
			if(upgaredLvPrice <= PlayerClass.Global_Gold)
			{
				MemberController.skillModleController.stop();
				StartCoroutine("UpdateLevelChangeToService");
			}
			else
			{
				_showSystemPop(ChineseConfig.Stengthening[9]);
			}
		}
		else
		{
			_showSystemPop(ChineseConfig.Stengthening[10]);
		}
	}
	
	private void _upgradePropertyAction()
	{
		// Blocked when the add level is already 10 or the player is below level 22. This is
		// checked before the soul balance.
		if(CurrentStrengtheningMember.AddLevel >= 10 || PlayerClass.Global_Level < 22)
		{
			_showSystemPop(ChineseConfig.Stengthening[14]);
		}
		else if(upgradeSoulPrice <= PlayerClass.Global_SoldierSoul)
		{
			MemberController.skillModleController.stop();
			StartCoroutine("UpdateSoulChangeToService");
		}
		else
		{
			_showSystemPop(ChineseConfig.Stengthening[13]);
		}
	}
	
	private void _showSystemPop(string content)
	{
		// Only one popup named pop may exist under the grandparent; while one is open, later
		// messages are dropped.
		if(!transform.parent.parent.transform.FindChild("pop"))
		{
			GameObject pop = Instantiate(Resources.Load("Prefabs/nornetro/common/SystemPopUp")) as GameObject;
			pop.transform.parent = transform.parent.parent.transform;
			pop.gameObject.name = "pop";
			pop.transform.localPosition = new Vector3(0, 70, -2500);
			pop.transform.localScale = new Vector3(1, 1, 1);

			pop.transform.GetComponent<UISystemPopUp>().Content.text = content;
			pop.transform.GetComponent<UISystemPopUp>().ResetSingleType(); 
		}
	}
	
	private IEnumerator _generateUpdatePromptino(string title, string valuei)
	{
		GameObject soldierUpgrade = Instantiate(SoldierUpgradePromptionTemple) as GameObject;
		// Yielding an object that is not a yield instruction makes the coroutine wait one frame
		// before the clone is set up.
		yield return soldierUpgrade;
		soldierUpgrade.gameObject.SetActive(true);
		soldierUpgrade.transform.parent = transform.parent.parent.transform;
		soldierUpgrade.transform.localPosition = Vector3.zero;
		soldierUpgrade.transform.localScale = Vector3.one;
			
		// Timeline: the scale goes from 0.5 to 1.5 over 0.2 s, then from 1.5 to 1 between 0.2 s
		// and 0.4 s. From 0.5 s the clone rises 40 units and fades from 1 to 0 over 1.3 s,
		// finishing at 1.8 s, when Exit is called on it.
		TweenScale tScale = soldierUpgrade.AddComponent<TweenScale>();
		tScale.from = new Vector3(0.5f, 0.5f, 1);
		tScale.to = new Vector3(1.5f, 1.5f, 1);
		tScale.duration = .2f;
		
		TweenScale tScale2 = soldierUpgrade.AddComponent<TweenScale>();
		tScale2.from = new Vector3(1.5f, 1.5f, 1);
		tScale2.to = new Vector3(1f, 1f, 1);
		tScale2.duration = .2f;
		tScale2.delay = .2f;
		
		TweenPosition tPositon = soldierUpgrade.AddComponent<TweenPosition>();
		tPositon.from = new Vector3(0, 0, -2000);
		tPositon.to = new Vector3(0, 40, -2000);
		tPositon.duration = 1.3f;
		tPositon.delay = .5f;
		
		TweenAlpha tAlpha = soldierUpgrade.AddComponent<TweenAlpha>();
		tAlpha.from = 1;
		tAlpha.to = 0;
		tAlpha.duration = 1.3f;
		tAlpha.delay = .5f;
		tAlpha.eventReceiver = soldierUpgrade.gameObject;
		tAlpha.callWhenFinished = "Exit";
		
		soldierUpgrade.GetComponent<UISoldierUpgradePromption>()
					  .InitialPormptionInfo(title, valuei);
	}
	
	private void _showLevelUpgradePromption()
	{
		// Prompts are chained one second apart: level now, HP after one second and attack after
		// two. The later prompts read the string fields at the time they run.
		StartCoroutine(_generateUpdatePromptino("chengjiu015", levelAddValue));
		Invoke("_showHPUpgradePromption", 1.0f);
	}
	
	private void _showAddUpgradePromption()
	{
		StartCoroutine(_generateUpdatePromptino("jingjichang025", addValue));
	}
	
	private void _showHPUpgradePromption()
	{
		StartCoroutine(_generateUpdatePromptino("tongyong071", hpAddValue));
		Invoke("_showAtkUpgradePromption", 1.0f);
	}
	
	private void _showAtkUpgradePromption()
	{
		StartCoroutine(_generateUpdatePromptino("tongyong072", atkAddValue));
	}
	
	private void _generateCelebrationEffects()
	{
		//show fancy explosion
		GameObject celebeateExplosion = Instantiate(Resources.Load("Prefabs/nornetro/GameOver/ExplosionProfab")) as GameObject;
		// The explosion is placed at the origin of the panel's parent.
		celebeateExplosion.transform.parent = transform.parent;
		celebeateExplosion.transform.localPosition = Vector3.zero;
		celebeateExplosion.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Retry restarts the coroutine whose name was stored when its request failed. Any other stored
	/// name only closes the error popup.
	/// </summary>
	private void ErrorBtn(GameObject go)
	{
		Http.CloseErrorPop();
		switch(UIClass.CurrentNetworkConnection)
		{
			case "UpdateLevelChangeToService" :
			    StartCoroutine("UpdateLevelChangeToService");
			    break;
			case "UpdateSoulChangeToService" :
			    StartCoroutine("UpdateSoulChangeToService");
			    break;
			case "UpdateUnlockMemberToService" :
				StartCoroutine("UpdateUnlockMemberToService");
			    break;
			default :
				break;
		}
	}

	private IEnumerator UpdateLevelChangeToService()
	{
		int roleID = CurrentStrengtheningMember.RoldID;
		
		string postString = "userid=" + PlayerClass.Global_UserId + "&roleid=" + roleID.ToString();

		WWW http = Http.FilterPostData("http://game-server.example/Intensify/role", postString);
		// The request is awaited. On a network error the method stops before parsing, so no data
		// changes are applied.
		yield return http;

		SysFunctionClass.NORNETRO("leveup : " + http.text);
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "UpdateLevelChangeToService";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject getBackJson = JSONObject.Parse(http.text);

		// error 0 means success; otherwise the server's msg text is shown in the popup.
		if(getBackJson["error"].Number == 0)
		{
			LoadData.LoadSystemRoleLevelProperty(getBackJson["property"].Array);
			LoadData.LoadSystemRoleAdded(getBackJson["added"].Array, true);
			// Basic and role data are loaded and awaited before the member is refreshed, so the
			// refresh sees the new role data.
			yield return LoadData.LoadBasic(getBackJson["basic"].Array);
			yield return LoadData.LoadRole(getBackJson["role"].Array, true);
			_generateCelebrationEffects();
			
			//the animation for the relative upgrade effection  ER_jishengji
			
			int levelB = CurrentStrengtheningMember.RoleLevel;
			int addVB = CurrentStrengtheningMember.AddLevel;
			int hpVB = CurrentStrengtheningMember.HPValue;
			int atkVB = CurrentStrengtheningMember.AtkValue;

			MusicCtrl.PlayEffect("Character_Up");		
			// SoulStrengthening is set to false before the refresh here, and to true in the soul
			// and unlock paths.
			MemberController.SoulStrengthening = false;
			MemberController.UpdateStrengtheningMemberDetail();
			
			MemberController.skillModleController.celebrate();
			
			// Once the member reaches the player's level, the level button is disabled and the
			// tutorial keys advance. If H7 is absent, H6 and H7 are stored; otherwise, if H8 is
			// absent, H8 is stored. The keys persist per user id, so each step runs once.
			if(PlayerClass.Global_Level <= CurrentStrengtheningMember.RoleLevel)
			{
				_updateLevelUpButton(true);
				if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H7"))
				{
					PlayerPrefs.SetInt(PlayerClass.Global_UserId + "H6", 1);
					PlayerPrefs.SetInt(PlayerClass.Global_UserId + "H7", 1);
					MemberController._updateTutorialAnclePosition();
				}
				else if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H8"))
				{
					PlayerPrefs.SetInt(PlayerClass.Global_UserId + "H8", 1);
					MemberController._updateTutorialToEnd();
				}
			}
			
			int levelA = CurrentStrengtheningMember.RoleLevel;
			int addVA = CurrentStrengtheningMember.AddLevel;
			int hpVA = CurrentStrengtheningMember.HPValue;
			int atkVA = CurrentStrengtheningMember.AtkValue;
			
			levelAddValue = (levelA - levelB).ToString();
			addValue = (addVA - addVB).ToString();
			hpAddValue = (hpVA - hpVB).ToString();
			atkAddValue = (atkVA - atkVB).ToString();
			
			//show the upgrade value prompion
			this._showLevelStrengtheningPrice();
			this._showLevelUpgradePromption();
			
			this.EffectShow();
		}
		else
		{
			_showSystemPop(getBackJson["msg"].Str);
		}
	}
	
	private IEnumerator UpdateSoulChangeToService()
	{
		int roleID = CurrentStrengtheningMember.RoldID;
		
		string postString = "userid=" + PlayerClass.Global_UserId + "&roleid=" + roleID.ToString();
		WWW http = Http.FilterPostData("http://game-server.example/intensify/soul", postString);
		yield return http;

		SysFunctionClass.NORNETRO("Soul : " + http.text);
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "UpdateSoulChangeToService";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject getBackJson = JSONObject.Parse(http.text);
	
		if(getBackJson["error"].Number == 0)
		{
			yield return LoadData.LoadBasic(getBackJson["basic"].Array);
			yield return LoadData.LoadRole(getBackJson["role"].Array, true);
			_generateCelebrationEffects();
			
			//the animation for the relative upgrade effection  ER_jishengji
			int addVB = CurrentStrengtheningMember.AddLevel;

			MusicCtrl.PlayEffect("Character_Up");		
			MemberController.SoulStrengthening = true;
			MemberController.UpdateStrengtheningMemberDetail();
			
			MemberController.skillModleController.celebrate();
			
			// Only the add level is checked here. The soul price and icons are redrawn from the
			// refreshed member.
			if(CurrentStrengtheningMember.AddLevel >= 10)
			{
				this._updateSoulUpButton(true);
			}
			int addVA = CurrentStrengtheningMember.AddLevel;
			addValue = (addVA - addVB).ToString();
			this._showSoulUpgradePrice();
			this._showAddUpgradePromption();
		}
		else
		{
			_showSystemPop(getBackJson["msg"].Str);
		}
	}
	
	private IEnumerator UpdateUnlockMemberToService()
	{
		int roleID = CurrentStrengtheningMember.RoldID;
		
		string postString = "userid=" + PlayerClass.Global_UserId + "&roleid=" + roleID.ToString();
		WWW http = Http.FilterPostData("http://game-server.example/Intensify/unlock", postString);
		yield return http;


		SysFunctionClass.NORNETRO("unlock : " + http.text);
		if(http.error != null)
		{
			UIClass.CurrentNetworkConnection = "UpdateUnlockMemberToService";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject getBackJson = JSONObject.Parse(http.text);
		
		if(getBackJson["error"].Number == 0)
		{
			yield return LoadData.LoadBasic(getBackJson["basic"].Array);
			yield return LoadData.LoadRole(getBackJson["role"].Array, true);
        
			
			this._showNewRolePop();
			this._generateCelebrationEffects();
			
			MusicCtrl.PlayEffect("Character_Up");		
			// The member is marked unlocked and its level button enabled before the refresh. The
			// soul button group appears only if the player meets the arena join level.
			CurrentStrengtheningMember.IsLock = false;
			MemberController.SoulStrengthening = true;
			this.CurrentStrengtheningMember.Comming.gameObject.SetActive(false);
			this.CurrentStrengtheningMember.CommingBG.gameObject.SetActive(false);
			this._updateLevelUpButton(false);
			
			MemberController.UpdateStrengtheningMemberDetail();
			MemberController.AddCurrentUnlocakWaitToWaitList();
			
			MemberController.skillModleController.celebrate();
			MemberController.UpdateSoulValue();
			
			this.UpgradeEventHandle[2].transform.parent.gameObject.SetActive(false);
			
			if(PlayerClass.Global_Level >= PlayerClass.Global_Config_Arena_Join_Level_Limit)
			{
				this.UpgradeEventHandle[1].transform.parent.gameObject.SetActive(true);
			}
		}
		else
		{
			_showSystemPop(getBackJson["msg"].Str);
		}
	}
	
	private void _showNewRolePop()
	{
		GameObject promption = Instantiate(Resources.Load("Prefabs/nornetro/PromptionCenter/PromptionPop")) as GameObject;
		// Parented to the controller's parent rather than this panel's, and told which role was
		// unlocked.
		promption.transform.parent = MemberController.transform.parent; 
        promption.transform.localPosition = Vector3.zero;
		promption.transform.localScale = Vector3.one;
		
		UIPromptionPopController promptionCon = promption.GetComponent<UIPromptionPopController>();
		promptionCon.SetAwardRolePromption(CurrentStrengtheningMember.RoldID.ToString());
	}
	
	
	private void EffectShow()
	{
		// Stopping a system that is already playing makes Play restart it from the beginning.
		if(levelUp_Effect.isPlaying == true)
		{
			levelUp_Effect.Stop();
		}
		levelUp_Effect.Play();
	}
}

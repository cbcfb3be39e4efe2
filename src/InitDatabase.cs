/*
 * Downloads the game's configuration tables from a config server at startup and parses each
 * response into static collections on SysConfigClass and PlayerClass. It then checks, and if
 * needed fetches, the world-1 asset files before showing the start buttons. Most loaders are
 * coroutines that fetch one URL, fill one collection, advance the progress bar and start the next
 * step by calling a startDownN method, so those calls fix the order. Some steps parse on a worker
 * thread, which signals completion by setting loadState; Update turns that signal into a
 * main-thread call. A failed request records its coroutine name in
 * UIClass.CurrentNetworkConnection and shows a popup whose button, through ErrorBtn, restarts that
 * coroutine.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using NetworkRes;
using Boomlagoon.JSON;

// 初始化数据库
public class InitDatabase : MonoBehaviour
{
	//url构造
	//下载列表url
	public const string DownSystemEquipmentURL = "http://config-server.example/sys/equipment/act/list";
	public const string DownSystemRoleURL = "http://config-server.example/sys/role/act/list";
	public const string DownSystemRoleAddedURL = "http://config-server.example/sys/role/act/property";
	public const string DownSystemRoleLevelAddedURL = "http://config-server.example/sys/role/act/added";
	public const string DownSystemRoleSoulLstURL = "http://config-server.example/sys/role/act/soul";
	public const string DownSystemEquipmentAddedURL = "http://config-server.example/sys/equipment/act/added";
	public const string DownSystemEvolutionURL = "http://config-server.example/sys/equipment/act/evolution";
	/// <summary>
	/// This is a prefix: DownSystemDropping appends "list" and DownSystemDroppingType appends
	/// "type".
	/// </summary>
	public const string DownSystemDroppingURL = "http://config-server.example/sys/dropping/act/";
	
	public const string DownSystemMonsterURL = "http://config-server.example/sys/monster/act/list";
	public const string DownSystemStageURL = "http://config-server.example/sys/stage/act/list";
	public const string DownSystemSkillURL = "http://config-server.example/sys/skill/act/list";
	public const string DownSystemSkillAddedURL = "http://config-server.example/sys/skill/act/property";
	public const string DownSystemUserAddedURL = "http://config-server.example/sys/user/act/list";
	public const string DownSystemAchievementURL = "http://config-server.example/sys/achievement/act/list";
	/// <summary>
	/// This is also a prefix: DownSystemShopList appends "0" and DownSystemItemRedCoins appends
	/// "3".
	/// </summary>
	public const string DownSystemItemBuffURL = "http://config-server.example/sys/shop/act/list/type/";
	public const string DownSystemItemDetailURL = "http://config-server.example/sys/shop/act/detail";
	public const string DownSystemItemListURL = "http://config-server.example/sys/item/act/list";
	public const string DownSystemTaskListURL = "http://config-server.example/sys/task/act/list";
	public const string DownSystemDailyAwardListURL = "http://config-server.example/sys/daily";
	public const string DownSystemAssetConfigURL = "http://config-server.example/sys/asset";
	public const string DownSystemVIPListURL = "http://config-server.example/sys/vip";
	public const string DownSystemIAPListURL = "http://config-server.example/sys/iap";
	
	
	//ui对象
	public GameObject ButtonSets;
	public GameObject ProgressSets;
	/// <summary>
	/// Progress, ProgressValue and LoadingEffects are handed to UIClass.ShowLoadingProgress on
	/// every bar update; ButtonSets is activated once loading is over.
	/// </summary>
	public UISlider Progress;
	public UILabel ProgressValue;
	public UILabel ProgressTips;
	public UISprite ProgressFront;
	public GameObject LoadingEffects;
	
	/// <summary>
	/// Carries the downloaded text from a coroutine to the worker thread it starts. It is written
	/// on the main thread just before Thread.Start. In the chain started from Start, the next step
	/// begins only after that thread signals, so two parsers never read it at the same time.
	/// </summary>
	private string threadWWWTextString;
	
	//标记下载是否成功
	private int loadState = 0;
	/// <summary>
	/// These hold the results of loadData's checks for world 1. cloth and monsters hold ids that
	/// CheckResources downloads one by one, and null means there is nothing to fetch. music, xml
	/// and background are true when no download is needed for that resource.
	/// </summary>
	private int[] cloth = null;
	private int[] monsters = null;
	private bool music = false;
	private bool background = false;
	private bool xml = false;
	/// <summary>
	/// True unless cloth and monsters are both null and all three flags are true; loadData computes
	/// it and CheckResources computes it again.
	/// </summary>
	private bool needToDownload = false;
	private static Dictionary<string, int> jj;
	/// <summary>
	/// These are the point values used by findptobj. findminuspt relies on them being ascending,
	/// because it takes the entry just before the first one larger than the target.
	/// </summary>
	private int[] ptarray = new int[]{10,20,20,40,50,60,70,90,100,400};
	
	/// <summary>
	/// Resets the download flags so a reloaded scene starts clean. When BackToMeNum equals
	/// "Mainmap2D-iphone", every download and check is skipped and the buttons appear at once.
	/// Otherwise it draws the first progress value and starts the chain after 0.1 s. If
	/// CheckNetworkState is negative, it shows a retry popup aimed at the first loader instead.
	/// </summary>
	void Start ()
	{
		Debug.Log ("userid :  "+PlayerPrefs.GetString("userid"));
		cloth = null;
		xml = false;
		music = false;
		background = false;
		monsters = null;
		needToDownload = false;
		PlayerClass.Global_Platform = "3";
		PlayerPrefs.SetInt("6eae7400-a52a-11e3-9e61-50e549e5cf2bH27",1);
		if(UIClass.BackToMeNum == "Mainmap2D-iphone")  //从游戏页面返回则直接显示选择按钮
		{
			_showButtonSet();
        }
		else
		{
            // progressSpeed is the bar's step size; every loader reports progressSpeed *
            // progressIndex, and CheckResources later switches it to 0.2.
            UIClass.progressSpeed = 0.055f;
            _showProgress(UIClass.progressSpeed * UIClass.progressIndex);
            
            int result = Http.CheckNetworkState();
			if(result<0)
			{
				// Naming the first loader means the retry in ErrorBtn starts the whole chain from
				// its beginning.
				UIClass.CurrentNetworkConnection = "DownSystemEquipment";
				UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			}
			else
			{
				Invoke("startDown1",0.1f);
			}
		}	
	}
	
	void Update ()
	{
		// Worker threads cannot start coroutines, so they only store a step number in loadState.
		// This check runs on the main thread every frame and calls startDown plus that number. For
		// example, loadState 9 from parseEquipmentValueAdded calls startDown9 and so
		// DownSystemSkill. The field is reset to 0 whether or not a method was found, so each
		// signal fires only once.
		if(loadState!=0)
		{
			debuglog("startDown"+loadState);
			// GetMethod without binding flags finds only public methods, which is why every
			// startDownN is public.
			System.Reflection.MethodInfo methodInfo = GetType().GetMethod("startDown"+loadState);
			if(methodInfo != null)
				methodInfo.Invoke(this, null);
			loadState = 0;
		}
	}
	
	/// <summary>
	/// Each startDownN starts one loader by name; the number is what a worker thread writes to
	/// loadState. The chain from Start runs through 1, 2, 5, 8, 9, 10, 11, 12, 13, 14, 15, 16, 18,
	/// 21, 22, 19 and 17.
	/// </summary>
	public void startDown1()
	{
		StartCoroutine("DownSystemEquipment"); 
	}
	
	public void startDown2()
	{
		StartCoroutine("DownSystemRole"); 
	}
	
	/// <summary>
	/// The role-property worker thread sets loadState 4 when done, which leads to startDown4; that
	/// loader's thread then sets 5 to reach startDown5.
	/// </summary>
	public void startDown3()
	{
		StartCoroutine("DownSystemRoleProperty");
		
	}
	
	public void startDown4()
	{
		StartCoroutine("DownSystemRoleLevelAdded");
	}
	
	public void startDown5()
	{
		StartCoroutine("DownSystemRoleSoul");
	}
	
	public void startDown8()
	{
		StartCoroutine("DownSystemEquipmentEnhanced");
	}
	
	public void startDown9()
	{
		StartCoroutine("DownSystemSkill");
	}
	
	public void startDown10()
	{
		StartCoroutine("DownSystemUserAdded");
	}
	
	public void startDown11()
	{
		StartCoroutine("DownSystemSkillProperty");
	}
	
	public void startDown12()
	{
		StartCoroutine("DownSystemAchievement");
	}
	
	public void startDown13()
	{
		StartCoroutine("DownSystemEvolution");
	}
	
	public void startDown14()
	{
		StartCoroutine("DownSystemStage");
	}
	
	public void startDown15()
	{
		StartCoroutine("DownSystemShopList");
	}
	
	public void startDown16()
	{
		StartCoroutine("DownSystemItemDetail");
	}
	
	public void startDown17()
	{
		StartCoroutine("DownSystemItemList");
	}
	
	public void startDown18()
	{
		StartCoroutine("DownSystemDailyAward");
	}
	
	public void startDown19()
	{
		StartCoroutine("DownSystemVIP");
	}
	
	public void startDown20()
	{
		// DownSystemIAP also continues with startDown17 when it finishes.
		StartCoroutine("DownSystemIAP");
	}
	
	public void startDown21()
	{
		StartCoroutine("DownSystemAssetConfig");
	}
    public void startDown22()
    {
        StartCoroutine("DownSystemAssetVersion");
    }
	
	/// <summary>
	/// This is the retry handler for every error popup. It closes the popup and restarts the
	/// coroutine whose name the failing step stored, so loading resumes at that step rather than
	/// from the start. loadData's confirm button also routes here, with "CheckResources" stored.
	/// The named cases start the same coroutine the default branch would.
	/// </summary>
	public void ErrorBtn(GameObject go)
	{
		Http.CloseErrorPop();
		switch(UIClass.CurrentNetworkConnection)
		{
		case "DownSystemEquipment":
			StartCoroutine("DownSystemEquipment");
			break;
		case "CheckResources":
			StartCoroutine("CheckResources");
		break;
		default:
			StartCoroutine(UIClass.CurrentNetworkConnection);
			break;
		}
	}
	
	//读取equipment表        修改为单线程
	public IEnumerator DownSystemEquipment()
	{
		debuglog("equipment start");
		
		// Yielding the WWW suspends the coroutine until the response arrives. On error, the
		// coroutine stores its own name for ErrorBtn, shows the popup and ends. The global list is
		// left untouched, because Clear runs only after a successful download.
		WWW w = new WWW (DownSystemEquipmentURL);
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemEquipment";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		
		string str = w.text;
		debuglog ("down end");
		SysConfigClass.Global_Equipment.Clear();
		// The response is a JSON array of string arrays, parsed as text rather than with a JSON
		// library. Splitting on "],[" gives one piece per row, and the Replace below strips every
		// [, ] and double quote. For [["1","2"],["3","4"]] the pieces are [["1","2" and "3","4"]],
		// which become 1,2 and 3,4 and then split on commas into fields.
		string[] linestr = Regex.Split(str, "\\],\\[", RegexOptions.IgnoreCase);
		// Yielding a plain object makes Unity resume this coroutine on the next frame, before the
		// rows are parsed.
		yield return linestr;
		foreach (string eachstr in linestr) 
		{
			string wstr = Regex.Replace(eachstr,"[\\[\\]\"]",string.Empty);
			// Fields are taken by position, so values must not contain commas, brackets or quotes.
			// A row with fewer than twelve fields throws IndexOutOfRangeException, which ends the
			// coroutine before startDown2 runs. An empty response yields one empty row and fails
			// the same way.
			string[] cut = wstr.Split(',');
			StructEquipmentListStruct equipment = new StructEquipmentListStruct(); 
			equipment.id = cut[0];                                 //装备ID
			equipment.type_id = cut[1];                         //类型ID
			equipment.property = cut[2];                           //属性类型
			// Text fields pass through UnicodeChange.ToChinese before storage; numeric fields are
			// kept as strings.
			equipment.name = UnicodeChange.ToChinese(cut[3]);                                 //名称
			equipment.star = cut[4];                                //星级
			equipment.property_value = cut[5];            //属性值
			equipment.sell_price = cut[6];                             //出售价格
			equipment.model_id = cut[7];                             //装备模型ID
			equipment.level_limit = cut[8];						//升级限制
			equipment.evolution_id = cut[9];						//进化ID
			equipment.evolution_price = cut[10];					//进化价格
			equipment.max_level = cut[11];						//装备等级上限
			SysConfigClass.Global_Equipment.Add(equipment);
		}
		debuglog("equipment end");
		// Progress is reported before the next step starts; whenever ShowLoadingProgress returns
		// true, _showProgress schedules loadData.
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		startDown2();
	}
	
	public IEnumerator DownSystemRole()
	{		
		debuglog("role start");
		WWW w = new WWW (DownSystemRoleURL);
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemRole";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		string str = w.text;
		// Because the list is cleared before parsing, a row that throws leaves it only partly
		// filled.
		SysConfigClass.Global_Role.Clear();
		debuglog("down end");
		string[] linestr = Regex.Split(str, "\\],\\[", RegexOptions.IgnoreCase);
		yield return linestr;
		foreach (string eachstr in linestr) 
		{
			string wstr = Regex.Replace(eachstr,"[\\[\\]\"]",string.Empty);
			string[] cut = wstr.Split(',');
			StructRoleListStruct role = new StructRoleListStruct(); 
			role.role_id = cut[0];                   //角色ID
			role.skill_id = cut[1];               //技能ID
			role.equipment_type_id = cut[2];                 //初始装备类型ID
			role.name = UnicodeChange.ToChinese(cut[3]);							//名称		
			role.property = cut[4];             //属性类型
			role.icon = cut[5];                   //角色形象
			role.atk_long = cut[6];              //最大攻击距离
			SysConfigClass.Global_Role.Add (role);
		}
		debuglog("role end");
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		// Continues with startDown5, the role-soul table.
		startDown5();
	}
	
	public IEnumerator DownSystemRoleProperty()
	{
		debuglog("roleproperty start");
		WWW w = new WWW (DownSystemRoleAddedURL);
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemRoleProperty";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		// The list is cleared here on the main thread before the worker starts, so the thread only
		// ever appends.
		SysConfigClass.Global_RoleLevelProperty.Clear ();
		debuglog("down end");
		threadWWWTextString = w.text;
		// This coroutine ends right after starting the thread and reports progress at once. The
		// next step begins only when the thread sets loadState and Update dispatches it.
		Thread ListenThread = new Thread(new ThreadStart(parseRoleLevelProperty));
		ListenThread.Start();
		debuglog("role property end");
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
	}
	
	/// <summary>
	/// Runs on the worker thread, using the same row split as the coroutines, with seven fields per
	/// row. Setting loadState 4 as the last step is the completion signal. If any row throws, the
	/// flag is never set and loading stops without a popup.
	/// </summary>
	void parseRoleLevelProperty()
	{
		string[] linestr = Regex.Split(threadWWWTextString, "\\],\\[", RegexOptions.IgnoreCase);
		foreach (string eachstr in linestr) 
		{
			string wstr = Regex.Replace(eachstr,"[\\[\\]\"]",string.Empty);
			string[] cut = wstr.Split(',');
			StructRoleLevelProperty rolelv = new StructRoleLevelProperty(); 
			rolelv.role_id = cut[0];        //角色ID
			rolelv.e_id = cut[1];         //装备ID
			rolelv.s_id = cut[2];         //技能ID
			rolelv.level = cut[3];        //角色等级
			rolelv.atk = cut[4];          //攻击力
			rolelv.hp = cut[5];           //生命值
			rolelv.price = cut[6];        //升级价格
			SysConfigClass.Global_RoleLevelProperty.Add (rolelv);
		}
		loadState = 4;
	}
	
	public IEnumerator DownSystemRoleLevelAdded()
	{
		debuglog("role level start");
		WWW w = new WWW (DownSystemRoleLevelAddedURL);
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemRoleLevelAdded";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		SysConfigClass.Global_RoleLevelAdded.Clear ();
		debuglog("down end");
		threadWWWTextString = w.text;
		Thread ListenThread = new Thread(new ThreadStart(ParseRoleLevelAdded));
		ListenThread.Start();
		debuglog("role level end");
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
	}
	
	/// <summary>
	/// This is the worker-thread parser for the role-level table, with five fields per row;
	/// loadState 5 makes Update call startDown5.
	/// </summary>
	void ParseRoleLevelAdded()
	{
		string[] linestr = Regex.Split(threadWWWTextString, "\\],\\[", RegexOptions.IgnoreCase);
		foreach (string eachstr in linestr) 
		{
			string wstr = Regex.Replace(eachstr,"[\\[\\]\"]",string.Empty);
			string[] cut = wstr.Split(',');
			StructRoleLevelAdded roleleA = new StructRoleLevelAdded(); 
			roleleA.role_id = cut[0];   //角色id
			roleleA.level = cut[1];     //角色等级
			roleleA.added = cut[2];     //百分比
			roleleA.atk = cut[3];       //攻击力
			roleleA.hp = cut[4];        //生命值
			SysConfigClass.Global_RoleLevelAdded.Add (roleleA);
		}
		loadState = 5;
	}
	
	public IEnumerator DownSystemRoleSoul()
	{
		debuglog("RoleSoul start");
		WWW w = new WWW (DownSystemRoleSoulLstURL);
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemRoleSoul";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		string str = w.text;
		SysConfigClass.Global_RoleSoul.Clear ();
		// This table is one flat array of prices. All brackets and quotes are stripped and the
		// whole text is split on commas, so the position gives the level, counted from 1.
		// ["100","250"] yields level "1" priced "100" and level "2" priced "250".
		string wstr = Regex.Replace(str,"[\\[\\]\"]",string.Empty);
		string[] cut = wstr.Split(',');
		int i = 1;
		foreach (string arraystr in cut)
		{
			StructRoleSoul soullist = new StructRoleSoul();
			soullist.add_level = i.ToString();
			soullist.price = arraystr;
			SysConfigClass.Global_RoleSoul.Add(soullist);
			i++;
		}
		
		debuglog("RoleSoul end");
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		startDown8();
	}
	
	public IEnumerator DownSystemDropping()
	{
		debuglog("dropping start");
		// Rows here have eight fields. This loader ends after reporting progress and does not
		// start another step; DownSystemDroppingType behaves the same way with three fields.
		WWW w = new WWW (DownSystemDroppingURL+"list");
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemDropping";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		string str = w.text;
		SysConfigClass.Global_Dropping.Clear();
		debuglog("down end");
		string[] linestr = Regex.Split(str, "\\],\\[", RegexOptions.IgnoreCase);
		yield return linestr;
		foreach (string eachstr in linestr) 
		{
			string wstr = Regex.Replace(eachstr,"[\\[\\]\"]",string.Empty);
			string[] cut = wstr.Split(',');
			StructDropList droplist = new StructDropList(); 
			droplist.id = cut[0];        
			droplist.drop_item_type = cut[1];         
			droplist.dropping_id = cut[2];         
			droplist.drop_item_id = cut[3];        
			droplist.rate = cut[4];          
			droplist.drop_min = cut[5];           
			droplist.drop_max = cut[6];        
			droplist.drop_name = cut[7];        
			SysConfigClass.Global_Dropping.Add (droplist);
		}
		debuglog("dropping end");
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
	}
	
	public IEnumerator DownSystemDroppingType()
	{
		debuglog("dropping type start");
		WWW w = new WWW (DownSystemDroppingURL+"type");
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemDroppingType";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		string str = w.text;
		SysConfigClass.Global_DroppingTypeList.Clear();
		debuglog("down end");
		string[] linestr = Regex.Split(str, "\\],\\[", RegexOptions.IgnoreCase);
		yield return linestr;
		foreach (string eachstr in linestr) 
		{
			string wstr = Regex.Replace(eachstr,"[\\[\\]\"]",string.Empty);
			string[] cut = wstr.Split(',');
			StructDropType droptype = new StructDropType(); 
			droptype.dropping_id = cut[0];        
			droptype.dropping_type = cut[1];        
			droptype.icon = cut[2];         
			SysConfigClass.Global_DroppingTypeList.Add (droptype);
		}
		debuglog("dropping type end");
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
	}
	
	public IEnumerator DownSystemEquipmentEnhanced()
	{
		debuglog("equipment level start");
		WWW w = new WWW (DownSystemEquipmentAddedURL);
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemEquipmentEnhanced";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		
		threadWWWTextString = w.text;
		// Both collections are cleared together because the worker thread fills them from the same
		// rows.
		SysConfigClass.Global_Enhanced.Clear ();
		SysConfigClass.Global_EquipmentAddition.Clear();
		
		debuglog("down end");
		Thread ListenThread = new Thread(new ThreadStart(parseEquipmentValueAdded));
		ListenThread.Start();
		debuglog("equipment level end");
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
	}
	
	/// <summary>
	/// Each row is stored twice. It is appended to Global_Enhanced in order, and keyed in
	/// Global_EquipmentAddition by id and level joined with an underscore, so id 7 level 3 gets key
	/// "7_3". The keyed Add runs first; if it throws on a repeated key, the thread stops there and
	/// loadState 9 is never set.
	/// </summary>
	void parseEquipmentValueAdded()
	{
		string[] linestr = Regex.Split(threadWWWTextString, "\\],\\[", RegexOptions.IgnoreCase);
		foreach (string eachstr in linestr) 
		{
			string wstr = Regex.Replace(eachstr,"[\\[\\]\"]",string.Empty);
			string[] cut = wstr.Split(',');
			StructEquipmentLevelAdded equipmentlvA = new StructEquipmentLevelAdded(); 
			equipmentlvA.id = cut[0];          
			equipmentlvA.level = cut[1];        
			equipmentlvA.added = cut[2];           
			equipmentlvA.exp = cut[3];             
			equipmentlvA.pt = cut[4];              
			equipmentlvA.price = cut[5];    
			equipmentlvA.redcard = cut[6];    
			SysConfigClass.Global_EquipmentAddition.Add(equipmentlvA.id+"_"+equipmentlvA.level,equipmentlvA);      
			SysConfigClass.Global_Enhanced.Add (equipmentlvA);
		}
		loadState = 9;
	}
	
	public IEnumerator DownSystemEvolution()
	{
		debuglog("equipment DownSystemEvolution start");
		WWW w = new WWW (DownSystemEvolutionURL);
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemEvolution";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		SysFunctionClass.TORVEFEN("<<<<<<  "+w.text);
		threadWWWTextString = w.text;
		// This collection is cleared on the main thread before the worker below starts filling it.
		SysConfigClass.Global_EquipmentEvolutionaryRecipeList.Clear ();
		debuglog("down end");
		Thread ListenThread = new Thread(new ThreadStart(parseEquipmentEvolution));
		ListenThread.Start();
		debuglog("equipment DownSystemEvolution end");
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
	}
	
	/// <summary>
	/// Groups rows into one recipe per equipment id and level. The first row for a key adds a new
	/// recipe holding one material detail, and each later row with that key appends another detail.
	/// Rows 10,1,20,1,2 and 10,1,21,1,3 give key "10_1" with two materials. loadState 14 then
	/// continues with DownSystemStage.
	/// </summary>
	void parseEquipmentEvolution()
	{
		string[] linestr = Regex.Split(threadWWWTextString, "\\],\\[", RegexOptions.IgnoreCase);
		foreach (string eachstr in linestr) 
		{
			string wstr = Regex.Replace(eachstr,"[\\[\\]\"]",string.Empty);
			string[] cut = wstr.Split(',');
			StructEvolutionaryRecipe equipmentededurl = new StructEvolutionaryRecipe();
			StructEvolutionaryRecipeDetail equipmentededuld = new StructEvolutionaryRecipeDetail();
			equipmentededurl.evolution = new List<StructEvolutionaryRecipeDetail>();
			equipmentededurl.equip_id = cut[0];
			equipmentededurl.equip_level = cut[1];
			equipmentededuld.mat_equip_id = cut[2];
			equipmentededuld.mat_equip_level = cut[3];
			equipmentededuld.mat_equip_amount = cut[4];
			
			equipmentededurl.evolution.Add(equipmentededuld);
			// A new recipe is built for every row, but it is only stored when the key is new.
			if(SysConfigClass.Global_EquipmentEvolutionaryRecipeList.ContainsKey(cut[0]+"_"+cut[1]))
			{
				StructEvolutionaryRecipe ss = (StructEvolutionaryRecipe)SysConfigClass.Global_EquipmentEvolutionaryRecipeList[cut[0]+"_"+cut[1]];
				StructEvolutionaryRecipeDetail ss1 = new StructEvolutionaryRecipeDetail();
				ss.equip_id = cut[0];
				ss.equip_level = cut[1];
				ss1.mat_equip_id = cut[2];
				ss1.mat_equip_level = cut[3];
				ss1.mat_equip_amount = cut[4];
				ss.evolution.Add(ss1);
				// Writing the entry back keeps the change even when StructEvolutionaryRecipe is a
				// value type.
				SysConfigClass.Global_EquipmentEvolutionaryRecipeList[cut[0]+"_"+cut[1]] = ss;
			}
			else
				SysConfigClass.Global_EquipmentEvolutionaryRecipeList.Add(cut[0]+"_"+cut[1],equipmentededurl);
		}
		loadState = 14;
	}	
	
	public IEnumerator DownSystemSkill()
	{
		debuglog("skill start");	
		WWW w = new WWW (DownSystemSkillURL);
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemSkill";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		string str = w.text;
		SysConfigClass.Global_Skill.Clear();
		debuglog("down end");	
		string[] linestr = Regex.Split(str, "\\],\\[", RegexOptions.IgnoreCase);
		yield return linestr;
		foreach (string eachstr in linestr) 
		{
			string wstr = Regex.Replace(eachstr,"[\\[\\]\"]",string.Empty);
			string[] cut = wstr.Split(',');
			StructSkillList skillList = new StructSkillList(); 
			skillList.s_id = cut[0];      
			skillList.type_id = cut[1];         
			skillList.name = UnicodeChange.ToChinese(cut[2]);          
			skillList.icon = cut[3]; 
			SysConfigClass.Global_Skill.Add(skillList);
		}
		debuglog("skill end");	
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		// Continues with startDown10, the user-level table.
		startDown10();
	}
	
	public IEnumerator DownSystemUserAdded()
	{
		debuglog("user level start ");
		WWW w = new WWW (DownSystemUserAddedURL);
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemUserAdded";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		string str = w.text;
		SysConfigClass.Global_User_Level_Property.Clear();
		debuglog("down end");
		string[] linestr = Regex.Split(str, "\\],\\[", RegexOptions.IgnoreCase);
		yield return linestr;
		foreach (string eachstr in linestr) 
		{
			string wstr = Regex.Replace(eachstr,"[\\[\\]\"]",string.Empty);
			string[] cut = wstr.Split(',');
			StructUserLevelProperty userLevelProperty = new StructUserLevelProperty(); 
			userLevelProperty.level = cut[0];
			userLevelProperty.atk = cut[1];
			userLevelProperty.hp = cut[2];
			userLevelProperty.exp = cut[3];
			userLevelProperty.max_pool = cut[4];
			SysConfigClass.Global_User_Level_Property.Add(userLevelProperty);
		}
		debuglog("user level  end");
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		// Continues with startDown11, the skill-level table.
		startDown11();
	}
	
	public IEnumerator DownSystemSkillProperty()
	{
		debuglog("SkillProperty start");	
		WWW w = new WWW (DownSystemSkillAddedURL);
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemSkillProperty";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		string str = w.text;
		SysConfigClass.Global_SkillLevelProperty.Clear();
		debuglog("down end");
		string[] linestr = Regex.Split(str, "\\],\\[", RegexOptions.IgnoreCase);
		yield return linestr;
		foreach (string eachstr in linestr) 
		{
			string wstr = Regex.Replace(eachstr,"[\\[\\]\"]",string.Empty);
			string[] cut = wstr.Split(',');
			StructSkillLevelProperty skillLevelProperty = new StructSkillLevelProperty(); 
			skillLevelProperty.id = cut[0];   
			skillLevelProperty.s_id = cut[1];         
			skillLevelProperty.level = cut[2];  
			skillLevelProperty.atk = cut[3];  
			skillLevelProperty.atk_area = cut[4]; 
			skillLevelProperty.atk_amount = cut[5];
			skillLevelProperty.coins = cut[6];
			skillLevelProperty.skillTime = cut[7];
			SysConfigClass.Global_SkillLevelProperty.Add(skillLevelProperty);
		}
		debuglog("SkillProperty end");
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		startDown12();
	}
	
	public IEnumerator DownSystemAchievement()
	{
		debuglog("Achievement start");
		WWW w = new WWW (DownSystemAchievementURL);
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemAchievement";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		string str = w.text;
		SysConfigClass.Global_Achievement.Clear();
		debuglog("down end:      ");		
		string[] linestr = Regex.Split(str, "\\],\\[", RegexOptions.IgnoreCase);
		yield return linestr;
		foreach (string eachstr in linestr) 
		{
			string wstr = Regex.Replace(eachstr,"[\\[\\]\"]",string.Empty);
			string[] cut = wstr.Split(',');
			StructAchievementList achList = new StructAchievementList(); 
			achList.id = cut[0];      
			achList.type_id = cut[1];         
			achList.name = UnicodeChange.ToChinese(cut[2]);          
			achList.value1 = cut[3]; 
			achList.value2 = cut[4]; 
			achList.desc = UnicodeChange.ToChinese(cut[5]);
			achList.icon = cut[6];
			achList.item_type = cut[7];
			achList.item_id = cut[8];
			achList.item_amount = cut[9];
			SysConfigClass.Global_Achievement.Add(achList);
		}
		debuglog("Achievement end");
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		startDown13();
	}
	
	public IEnumerator DownSystemStage()
	{
		debuglog("Stage start");
		
		WWW w = new WWW (DownSystemStageURL);
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemStage";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		string str = w.text;
		
		SysConfigClass.Global_Stage_Simple.Clear();
		debuglog("down end");		
		string[] linestr = Regex.Split(str, "\\],\\[", RegexOptions.IgnoreCase);
		yield return linestr;
		foreach (string eachstr in linestr) 
		{
			string wstr = Regex.Replace(eachstr,"[\\[\\]\"]",string.Empty);
			string[] cut = wstr.Split(',');
			StructStageSimpleList stageList = new StructStageSimpleList(); 
			stageList.stage_id = cut[0];      
			stageList.energy = cut[1];         
			stageList.stage_name = UnicodeChange.ToChinese(cut[2]);          
			stageList.stage_area = cut[3]; 
			stageList.stage_type = cut[4]; 
			stageList.is_boss = cut[5];
			SysConfigClass.Global_Stage_Simple.Add(stageList);
		}
		debuglog("Stage end");
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		startDown15();
	}
	
	public IEnumerator DownSystemShopList()
	{
		debuglog("ItemBuff start");
		
		// The shop endpoint takes a type suffix; this loader requests type "0" and fills the bag
		// list.
		WWW w = new WWW (DownSystemItemBuffURL+"0");
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemShopList";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		string str = w.text;
		SysConfigClass.Global_ShopItemList.Clear();
		debuglog("down end");		
		string[] linestr = Regex.Split(str, "\\],\\[", RegexOptions.IgnoreCase);
		yield return linestr;
		foreach (string eachstr in linestr) 
		{
			string wstr = Regex.Replace(eachstr,"[\\[\\]\"]",string.Empty);
			string[] cut = wstr.Split(',');
			StructBagList shopList = new StructBagList(); 
			shopList.bag_id = cut[0];      
			shopList.for_sale = cut[1];         
			shopList.bag_name = UnicodeChange.ToChinese(cut[2]);          
			shopList.pay_type = cut[3]; 
			shopList.price = cut[4]; 
			shopList.bag_icon = cut[5];
			shopList.description = UnicodeChange.ToChinese(cut[6]);
			SysConfigClass.Global_ShopItemList.Add(shopList);
		}
		debuglog("ItemBuff end");
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		startDown16();
	}	
	
	public IEnumerator DownSystemItemRedCoins() 
	{
		debuglog("RedCoins start");
		WWW w = new WWW (DownSystemItemBuffURL+"3");
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemItemRedCoins";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		string str = w.text;
		debuglog("down end");		
		// This is the only text-splitting-free shop loader; it waits a frame after parsing and
		// then starts DownSystemItemDetail directly by name.
		Boomlagoon.JSON.JSONArray inventory = JSONArray.Parse(str);
		yield return inventory;
		debuglog("RedCoins end");
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		StartCoroutine("DownSystemItemDetail");
	}
	
	public IEnumerator DownSystemItemDetail() 
	{
		debuglog("ItemDetail start");
		WWW w = new WWW (DownSystemItemDetailURL);
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemItemDetail";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		string str = w.text;
		SysConfigClass.Global_ShopItemDetail.Clear();
		debuglog("down end");		
		string[] linestr = Regex.Split(str, "\\],\\[", RegexOptions.IgnoreCase);
		yield return linestr;
		foreach (string eachstr in linestr) 
		{
			string wstr = Regex.Replace(eachstr,"[\\[\\]\"]",string.Empty);
			string[] cut = wstr.Split(',');
			StructBagProperty shopItemDetail = new StructBagProperty(); 
			shopItemDetail.bag_id = cut[0];      
			shopItemDetail.item_type = cut[1];         
			shopItemDetail.item_id = cut[2];          
			shopItemDetail.item_amount = cut[3]; 
			SysConfigClass.Global_ShopItemDetail.Add(shopItemDetail);
		}
		debuglog("ItemDetail end");
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		// Continues with startDown18 (DownSystemDailyAward); the item list is loaded last, after
		// the VIP table.
		startDown18();
	}
	public IEnumerator DownSystemVIP()
	{
		WWW w = new WWW(DownSystemVIPListURL);
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemVIP";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		SysFunctionClass.TORVEFEN("<<<<<<<>>>>>>>>  "+w.text);
		PlayerClass.Global_VIPList.Clear();
		// Parsed with Boomlagoon.JSON as an array of arrays. Each inner array is parsed again from
		// its string form and read by index. VIP levels are assigned by position, starting at 1.
		Boomlagoon.JSON.JSONArray inventory = JSONArray.Parse(w.text);
		int VIPLevel = 1;
		foreach(Boomlagoon.JSON.JSONValue val in inventory)
		{
			Boomlagoon.JSON.JSONArray list1 = JSONArray.Parse(val.ToString());
			StructVIP vip = new StructVIP();
			vip.level = VIPLevel; 
			// int.Parse and float.Parse throw on malformed values, which stops the coroutine
			// before startDown17.
			vip.user_nickname_color = int.Parse(list1[0].Str);
			vip.vip_tips_Material = int.Parse(list1[1].Str);
			vip.rmb_cost = int.Parse(list1[2].Str);
			SysFunctionClass.TORVEFEN("qian $$$$$$$$  "+list1[2].Str);
			vip.buy_energy_times_added = int.Parse(list1[3].Str);
			vip.coin_mountain_times_added = int.Parse(list1[4].Str);
			vip.arena_cd_time_reduce =int.Parse(list1[5].Str);
			// This field and the other float fields, including registration_award_added, are
			// multiplied by 100, so "0.5" is stored as 50.
			vip.arena_get_soul_added = float.Parse(list1[6].Str)*100;
			vip.battle_get_material_added = float.Parse(list1[7].Str)*100;
			vip.engulf_need_coins_reduce = float.Parse(list1[8].Str)*100;
			vip.evolution_need_coins_reduce = float.Parse(list1[9].Str)*100;
			vip.snatch_times_added = int.Parse(list1[10].Str);
			vip.redcard_lottery_free_times = int.Parse(list1[11].Str);
			vip.relive_free_times = int.Parse(list1[12].Str);
			vip.registration_award_added = float.Parse(list1[13].Str)*100;
			PlayerClass.Global_VIPList.Add(vip);
			VIPLevel++;
		}
		startDown17();
	}
	
	public IEnumerator DownSystemIAP()
	{
		WWW w = new WWW(DownSystemIAPListURL);
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemIAP";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		SysConfigClass.Global_IAPList.Clear();
		Boomlagoon.JSON.JSONArray inventory = JSONArray.Parse(w.text);
		foreach(Boomlagoon.JSON.JSONValue val in inventory)
		{
			// Each entry is an array of at least four strings, stored without conversion.
			Boomlagoon.JSON.JSONArray list1 = JSONArray.Parse(val.ToString());
			SysFunctionClass.TORVEFEN("<<<<<<<>>>>>>>>  "+val.ToString());
			StructIAPList itemList = new StructIAPList();
			itemList.iap_id = list1[0].Str;
			itemList.name = list1[1].Str;
			itemList.cny = list1[2].Str;
			itemList.recard = list1[3].Str;
			SysConfigClass.Global_IAPList.Add(itemList);
		}
		startDown17();
	}
	public IEnumerator DownSystemAssetConfig()
	{
		WWW w = new WWW(DownSystemAssetConfigURL);
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemAssetConfig";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		SysConfigClass.Global_Map_Monster_Asset.Clear();
		SysConfigClass.Global_Cloth_Asset.Clear();
		// The response is a JSON object and either key may be absent. Each "monster" entry is an
		// array of at least five numbers, stored under its world number as a string, so the first
		// entry goes under "1".
		Boomlagoon.JSON.JSONObject inventory = JSONObject.Parse(w.text);
		if(inventory.ContainsKey("monster"))
		{
			Boomlagoon.JSON.JSONArray arry = inventory["monster"].Array;
			int world=1;
			foreach(Boomlagoon.JSON.JSONValue val in arry)
			{
				Boomlagoon.JSON.JSONArray list = JSONArray.Parse(val.ToString());
				List<int> monster = new List<int>();
				monster.Add(int.Parse(list[0].Str));
				monster.Add(int.Parse(list[1].Str));
				monster.Add(int.Parse(list[2].Str));
				monster.Add(int.Parse(list[3].Str));
				monster.Add(int.Parse(list[4].Str));
				SysConfigClass.Global_Map_Monster_Asset.Add(world.ToString(), monster);
				world++;
			}
		}
		if(inventory.ContainsKey("cloth"))
		{
			Boomlagoon.JSON.JSONArray arry = inventory["cloth"].Array;
			foreach(Boomlagoon.JSON.JSONValue val in arry)
			{
				// cloth is a flat array of numbers, and each one is added as an int.
				SysConfigClass.Global_Cloth_Asset.Add(int.Parse(val.Str));
			}
		}
		// This log reads entry "1" and so needs at least one monster entry. Without one, the
		// lookup fails and startDown22 is not reached.
		SysFunctionClass.TORVEFEN("SysConfigClass.Global_Map_Monster_Asset  <<<<<   "+((List<int>)SysConfigClass.Global_Map_Monster_Asset["1"])[0].ToString()	);
		startDown22();
	}
    public IEnumerator DownSystemAssetVersion()
    {
        WWW http = Http.FilterPostData("http://config-server.example/sys/config", null);
        yield return http;
        if (http.error != null)
        {
            UIClass.CurrentNetworkConnection = "DownSystemAssetVersion";
            UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick = ErrorBtn;
            yield break;
        }
        SysFunctionClass.TORVEFEN(http.text);
        JSONObject inventory = JSONObject.Parse(http.text);
        // The config block is applied only when the reply's error number is 0. startDown19 follows
        // either way, so a nonzero error skips LoadData.LoadConfig and its progress update without
        // showing a popup.
        if (inventory.GetNumber("error") == 0)
        {
            LoadData.LoadConfig(inventory["config"].Obj);
            _showProgress(UIClass.progressSpeed * UIClass.progressIndex);
        }
        startDown19();
    }
	public IEnumerator DownSystemDailyAward()
	{
		WWW w = new WWW(DownSystemDailyAwardListURL);
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemDailyAward";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		SysConfigClass.Global_DailyAwardList.Clear();
		Boomlagoon.JSON.JSONArray inventory = JSONArray.Parse(w.text);
		SysFunctionClass.TORVEFEN("<<<<<<<>>>>>>>>  "+w.text);
		foreach(Boomlagoon.JSON.JSONValue val in inventory)
		{
			Boomlagoon.JSON.JSONObject list1 = JSONObject.Parse(val.ToString());
			StructdailyAward itemList = new StructdailyAward();
			itemList.condition = list1["condition"].Str;
			itemList.bonus = new List<int>();
			// Each bonus object becomes three ints in type, id, amount order, so two bonuses give
			// [t1, id1, a1, t2, id2, a2]. Readers must step through the list in threes.
			foreach(Boomlagoon.JSON.JSONValue i in list1["bonus"].Array)
			{
				Boomlagoon.JSON.JSONObject item = JSONObject.Parse(i.ToString());
				itemList.bonus.Add(int.Parse(item["type"].Str));
				itemList.bonus.Add(int.Parse(item["id"].Str));
				itemList.bonus.Add(int.Parse(item["amount"].Str));
			}
			SysConfigClass.Global_DailyAwardList.Add(itemList);
		}
		startDown21();
	}
	
	public IEnumerator DownSystemItemList() 
	{
		debuglog("ItemList start");	
		WWW w = new WWW (DownSystemItemListURL);
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemItemList";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		string str = w.text;
		SysConfigClass.Global_ItemList.Clear();
		debuglog("down end");		
		string[] linestr = Regex.Split(str, "\\],\\[", RegexOptions.IgnoreCase);
		yield return linestr;
		foreach (string eachstr in linestr) 
		{
			string wstr = Regex.Replace(eachstr,"[\\[\\]\"]",string.Empty);
			string[] cut = wstr.Split(',');
			StructItemList itemList = new StructItemList(); 
			itemList.item_id = cut[0];      
			itemList.item_type_id = cut[1];         
			itemList.item_name = UnicodeChange.ToChinese(cut[2]);       
			itemList.item_value1 = cut[3]; 
			itemList.item_value2 = cut[4]; 
			itemList.item_value3 = cut[5]; 
			itemList.item_star = cut[6];       
			itemList.item_icon = cut[7];       
			itemList.item_desc = UnicodeChange.ToChinese(cut[8]);       
			itemList.sell_price = cut[9]; 
			SysConfigClass.Global_ItemList.Add(itemList);
		}
		
		debuglog("ItemList end");
		_showProgress(UIClass.progressSpeed * UIClass.progressIndex);
		// This is the last table in the chain. Passing 1f reports the bar as full whatever the
		// running value is, and ShowLoadingProgress's result decides whether loadData runs.
		_showProgress(1f);
	}
	
	public IEnumerator DownSystemMonster()
	{
		debuglog("Monster start");
		WWW w = new WWW (DownSystemMonsterURL);
		yield return w;
		if(w.error != null)
		{
			UIClass.CurrentNetworkConnection = "DownSystemMonster";
			UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
			yield break;
		}
		
		string str = w.text;
		SysConfigClass.Global_Monster.Clear();
		debuglog("down end");	
		
		// Parsed with Boomlagoon.JSON; each row is an array of at least 22 strings. Yielding after
		// the parse and after each row spreads the work over one frame per row.
		Boomlagoon.JSON.JSONArray inventory = JSONArray.Parse(str);
		yield return inventory;
		foreach(Boomlagoon.JSON.JSONValue val in inventory)
		{
			Boomlagoon.JSON.JSONArray list = JSONArray.Parse(val.ToString());
			yield return list;
			StructMonsterList monsterList = new StructMonsterList(); 
			monsterList.id = list[0].Str;        
			monsterList.wood_box = list[1].Str;
			monsterList.dropWoodPercent = list[2].Str;
			monsterList.red_box = list[3].Str;
			monsterList.dropRedPercent = list[4].Str;
			monsterList.gold_box = list[5].Str;
			monsterList.dropGoldPercent = list[6].Str;
			monsterList.type = list[7].Str;
			monsterList.property = list[8].Str;
			monsterList.name = list[9].Str;
			monsterList.level = list[10].Str;
			monsterList.hp = list[11].Str;
			monsterList.atk = list[12].Str;
			monsterList.hp1 = list[13].Str;
			monsterList.hp2 = list[14].Str;
			monsterList.hp3 = list[15].Str;
			monsterList.monster_skill = list[16].Str;  
			monsterList.is_flyer = list[17].Str; 
			monsterList.monster_model = list[18].Str; 
			monsterList.monster_tga = list[19].Str; 
			monsterList.skill_color = list[20].Str;
			monsterList.angle_in_scene = list[21].Str;
			
			SysConfigClass.Global_Monster.Add(monsterList);
			list = null;
		}
		inventory = null;
		debuglog("all end ");
	}
	
	public void selectobj(int needpt)
	{
		findptobj(needpt);
	}
	
	/// <summary>
	/// Breaks a point value into entries of ptarray, largest first. If pt is not an entry, it
	/// subtracts the largest entry not above pt and recurses on the remainder until that remainder
	/// is an entry. For 130: 130−100=30, then 30−20=10, and 10 is found. The results are only
	/// logged.
	/// </summary>
	public void findptobj(int pt)
	{  
		
		if(findptobjatptval(pt))
		{
			Debug.Log("find over");
			
		}
		else
		{
			// The remainder is positive whenever pt is not itself an entry, because the entry
			// subtracted is then below pt.
			int minuspt = findminuspt(pt);
			if(minuspt>0)
			{
				findptobj(minuspt);
				return;
			}
		}
		Debug.Log("find over2");
	}
	
	/// <summary>
	/// Finds the first entry greater than pt and subtracts the entry just before it. When no entry
	/// is greater, it subtracts the last one, so 450 gives 450−400=50. pt must be at least
	/// ptarray[0], since the code reads index i−1 after the first entry greater than pt.
	/// </summary>
	public int findminuspt(int pt)
	{
		for(int i=0;i<ptarray.Length;i++)
		{
			Debug.Log("ptarray one "+i+" :  "+ptarray[i]);
			if(ptarray[i]>pt)
			{
				Debug.Log("minus one :  "+ptarray[i-1]);
				return pt-ptarray[i-1];
			}
		}
		return pt-ptarray[ptarray.Length-1];
	}
	
	public bool findptobjatptval(int pt)
	{
		foreach(int a in ptarray)
		{
			if(a==pt)
			{
				Debug.Log("find one :  "+a);
				return true;
			}
		}
		return false;
	}	
	
	
	 
	public void debuglog(string tag)
	{
		// Time.time is the number of seconds since startup, so the gaps between log lines show how
		// long each step took.
		Debug.Log(tag+" ::  "+Time.time);
	}
	
	private void _showProgress(float progressinfo)
	{
		// UIClass.ShowLoadingProgress draws the bar and returns whether loading may move on; in
		// that case loadData runs 0.1 s later.
		bool canDown = UIClass.ShowLoadingProgress(Progress, progressinfo, ProgressValue,LoadingEffects);
		if(canDown)
		{
			Invoke ("loadData",0.1f);
		}
	}
	/// <summary>
	/// Records NetworkResources' checks for world 1. A download is needed unless cloth and monsters
	/// are both null and music, xml and background are all true. If one is needed and
	/// CheckNetworkState is nonzero, a two-button prompt appears: confirm reaches CheckResources
	/// through ErrorBtn, and cancel quits the application. Otherwise CheckResources starts at once
	/// and, with nothing to fetch, only shows the buttons.
	/// </summary>
	private void loadData()
	{
		cloth = NetworkResources.GetInstance().CheckCurrentVersionEquipment();
		
		music = NetworkResources.GetInstance().CheckCurrentWorldMusic(1);
		
		monsters = NetworkResources.GetInstance().CheckCurrentWorldMonster(1);
		
		xml = NetworkResources.GetInstance().CheckXMLByWorld(1);
		
		background = NetworkResources.GetInstance().CheckCurrentWorldBackGround(1);
		needToDownload = !(null==cloth && null==monsters && music && xml && background);
		if(needToDownload && Http.CheckNetworkState()!=0)
		{
			UIClass.CurrentNetworkConnection = "CheckResources";
			HttpErrorTwoBtn errorTwoBtn = Http.ErrorTwoBtn(transform.parent.transform, ChineseConfig.Tips[0]);
			UIEventListener.Get(errorTwoBtn.btn_confirm).onClick =ErrorBtn;
			UIEventListener.Get(errorTwoBtn.btn_cancel).onClick =DownloadCancelBtn;
		}
		else
		{
			StartCoroutine("CheckResources");
		}
	}
	
	void DownloadCancelBtn(GameObject go)
	{
		Application.Quit();
	}
	
	/// <summary>
	/// Downloads the assets loadData flagged for world 1 in fixed phases, each taking a fifth of
	/// the bar: XML to 0.2, equipment to 0.4, monsters to 0.6, music to 0.8 and background to 1. A
	/// failed request shows a retry popup that restarts this whole coroutine. Finished phases are
	/// skipped because their flag is then true or their array null, but a failed equipment or
	/// monster phase repeats from its first item.
	/// </summary>
	private IEnumerator CheckResources()
	{
		NetworkResources.Clear();
		// We will load everything is needed in CheckResources, if the data file doesn't exist, will download it with its World.
		
		needToDownload = !(null==cloth && null==monsters && music && xml && background);
		if(needToDownload)
		{
			// Resets the shared progress state; progressSpeed 0.2 is the width of one phase and is
			// used in the per-item formulas below.
			UIClass.progressIndex = 0;	
			LoadingEffects.SetActive(true);
			LoadingEffects.GetComponent<UIWidget>().width = 749;
			float progressinfo = 0;
			UIClass.progressSpeed = 0.2f;
			UIClass.ShowLoadingProgress(Progress, progressinfo, ProgressValue,LoadingEffects);
			Debug.Log ("Loadxml");
			if(!xml)
			{
				WWW xmlres = NetworkResources.GetInstance().LoadXMLByWorld(1);
	
				yield return xmlres;
				if (xmlres.error != null)
				{
					UIClass.CurrentNetworkConnection = "CheckResources";
					UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
					Debug.Log (xmlres.error);
					yield break;
				}
			}
			Debug.Log ("LoadxmlComplete");
			xml = true;
			progressinfo = 0.2f;
			UIClass.ShowLoadingProgress(Progress, progressinfo, ProgressValue,LoadingEffects);
			Debug.Log ("LoadEquipment");
			if(null!=cloth)
			{
				for(int i=0; i<cloth.Length; ++i)
				{
					Debug.Log("Equip down"+i+"Equipment:"+cloth[i]);
					WWW equip = NetworkResources.GetInstance().LoadEquipment(cloth[i].ToString(),PlayerClass.Global_Config_Assetboundle_Version_Equipment);
					yield return equip;
					if (equip.error != null)
					{
						UIClass.CurrentNetworkConnection = "CheckResources";
						UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
						Debug.Log (equip.error);
						yield break;
					}
					Debug.Log(i+"Equipment:"+cloth[i]);
					// This is the bar position within the equipment phase: with 4 items, after
					// item i=1 it is 0.2 + 0.2 × 2/4 = 0.3.
					progressinfo = 0.2f+UIClass.progressSpeed*((1f*i+1f)/cloth.Length);
					UIClass.ShowLoadingProgress(Progress, progressinfo, ProgressValue,LoadingEffects);
				}
	
			}
	
			Debug.Log ("LoadEquipmentComplete");
			// Clearing the array marks this phase as done, so a later retry skips it.
			cloth =null;
			progressinfo = 0.4f;
			UIClass.ShowLoadingProgress(Progress, progressinfo, ProgressValue,LoadingEffects);
			Debug.Log ("LoadMonsters");
			if(null!=monsters)
			{
				for(int i=0; i<monsters.Length; ++i)
				{
					WWW monsterres = NetworkResources.GetInstance().LoadMonster(monsters[i].ToString(),PlayerClass.Global_Config_Assetboundle_Version_Moster);
					yield return monsterres;
					if (monsterres.error != null)
					{
						UIClass.CurrentNetworkConnection = "CheckResources";
						UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
						Debug.Log (monsterres.error);
						yield break;
					}
					// The same formula applies here, shifted to start at 0.4.
					progressinfo = 0.4f+UIClass.progressSpeed*((1f*i+1f)/monsters.Length);
					UIClass.ShowLoadingProgress(Progress, progressinfo, ProgressValue,LoadingEffects);
				}
			}
	
			Debug.Log ("LoadMonstersComplete");
			monsters =null;
			progressinfo = 0.6f;
			UIClass.ShowLoadingProgress(Progress, progressinfo, ProgressValue,LoadingEffects);
			Debug.Log ("LoadMusic");
			if(!music)
			{
				WWW musicres = NetworkResources.GetInstance().LoadMusicByWorld(1);
				yield return musicres;
				if (musicres.error != null)
				{
					UIClass.CurrentNetworkConnection = "CheckResources";
					UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
					Debug.Log (musicres.error);
					yield break;
				} 	
			}
	
			Debug.Log ("LoadMusicComplete");
			music = true;
			progressinfo = 0.8f;
			UIClass.ShowLoadingProgress(Progress, progressinfo, ProgressValue,LoadingEffects);
			Debug.Log ("LoadBackground");
			if(!background)
			{
				WWW bgres = NetworkResources.GetInstance().LoadStageByWorld(1);
				yield return bgres;
				if (bgres.error != null)
				{
					UIClass.CurrentNetworkConnection = "CheckResources";
					UIEventListener.Get(Http.ErrorPop(transform.parent.transform)).onClick =ErrorBtn;
					Debug.Log (bgres.error);
					yield break;
				}
			}
			Debug.Log ("LoadBackgroundComplete");
			background = true;
			progressinfo = 1f;
			UIClass.ShowLoadingProgress(Progress, progressinfo, ProgressValue,LoadingEffects);
		}
		
		// This line is reached whether or not anything was downloaded, and the buttons appear 0.3
		// s later.
		Invoke("_showButtonSet",0.3f);
       
	}
	
	/// <summary>
	/// Shows the start buttons and then calls the Java method anzhiLogin on the Android activity
	/// found through UnityPlayer.currentActivity.
	/// </summary>
	private void _showButtonSet()
	{
		ButtonSets.SetActive(true);
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
        jo.Call("anzhiLogin");
	}
}

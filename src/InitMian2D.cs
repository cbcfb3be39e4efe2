/*
 * Drives the 2D main map: on load it builds per-stage progress from saved stage data, works out
 * which new-player guide step applies, and shows the guide mask, the highlight ring and the
 * pointing hand over the right level node or menu button. Awake must build missionInfo (NewDate)
 * before anything indexes it, and must pick the step code (CheckNewPlayerState) before
 * ShowNewGuide reads it; Start then defers NewGuidePos so the hand is positioned by
 * GameObject.Find on scene buttons. The step code lives in nowHFN and is shared by the display,
 * positioning and click handlers, which switch on the same values. Completed guide steps are
 * remembered as per-user PlayerPrefs keys of the form user id + "H" + number.
 */
using UnityEngine;
using System.Collections;

public class InitMian2D : MonoBehaviour
{
		/// <summary>
		/// Number of stages NewDate builds; set to 140 there, so valid missionInfo indexes are 0 to
		/// 139.
		/// </summary>
		int allMission;
		/// <summary>
		/// Index i holds stage id 1000 + i + 1, so index 0 is stage 1001 and index 5 is stage 1006;
		/// star[0] &gt; 0 is used throughout as "this stage has been passed with stars".
		/// </summary>
		public MissionInfo[] missionInfo;
		public UIField uiField;
		UIMain uiMain;
		/// <summary>
		/// Earned-star counts for the four groups of 35 stages, filled by NewDate; a group after
		/// the first counts only when the last stage of the group before it has a star.
		/// </summary>
		public int F1Star, F2Star, F3Star, F4Star;
		public GameObject noodObj;//引导用遮罩
		public Transform level, hand, duiwu;//level为levelFather的子级
		/// <summary>
		/// Offset of the hand from its target: 125 units up, or subtracted together with a 180
		/// degree turn so the hand sits below the target.
		/// </summary>
		Vector3 handPos;
		/// <summary>
		/// Set by NewPlayerStateCheck once the H8 key exists; while false and stage 1006 is
		/// starred, the guide methods redirect to the strengthening shortcut.
		/// </summary>
		bool qiangHuaGuo = false;
		public Transform qianghua;
		public Transform youjian;
		public Transform bao;
		public Transform choujiang;
		public Transform tiejiangpu;
		public Transform renwu;
		public Transform huodong;
		public GameObject uiButton;
		bool once = true;
		/// <summary>
		/// Upper bound for the H key scans: HelpFaqState stops below it, NewPlayerStateCheck
		/// includes it.
		/// </summary>
		int helpFaqNum = 22;
		/// <summary>
		/// Current guide step code; -1 means no step. CheckNewPlayerState, HelpFaqState and
		/// NewPlayerStateCheck set it, and the other guide methods switch on it.
		/// </summary>
		public int nowHFN = -1;
		public Transform levelFather;
		/// <summary>
		/// While true, Update keeps moving the level ring onto levelFather each frame and blocks
		/// map scrolling.
		/// </summary>
		public bool posUpdate = false;//是否继续挨着父级物体
		public GameObject noEngObj;
		/// <summary>
		/// Cleared by Update after the first activity popup; no code here sets it back to true, so
		/// it fires once per component instance.
		/// </summary>
		bool onceEveryDay = true;//设置标记
		
		void Awake ()
		{
				MusicManage.Instance.Play ("BGM_0");
				// 125 units straight up; see handPos.
				handPos = Vector3.up * 125f;
				uiMain = GetComponent<UIMain> ();
				uiField = GetComponent<UIField> ();
				// Must run before any missionInfo index below, since it creates the array.
				NewDate ();//iphone
				// Stage index 18 starred unlocks the sweep feature at once and stores H99, which
				// in turn suppresses the one-time prompt in the next block.
				if (missionInfo [18].star [0] > 0) {
						UIField.openSaoDang = true;
						PlayerPrefs.SetInt (PlayerClass.Global_UserId + "H99", 1);
				} else {
						UIField.openSaoDang = false;
				}
				// Stage index 17 starred also unlocks sweeping; the prompt shows only while H99 is
				// absent, so it appears once per user and never if index 18 was already starred
				// first.
				if (missionInfo [17].star [0] > 0) {
						if (!PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H99")) {
								PlayerPrefs.SetInt (PlayerClass.Global_UserId + "H99", 1);
								string showString = ChineseConfig.FieldShowCN [9];
								Http.ShowPromptionPop (showString, transform, 27);
						}
						UIField.openSaoDang = true;
				}
				// Picks nowHFN first, because ShowNewGuide switches on it.
				CheckNewPlayerState ();
				ShowNewGuide ();//基于进入的阶段显示十四步手
				
				// Stores the player level under the user's "level" key only the first time; later
				// loads leave the saved value unchanged.
				if (!PlayerPrefs.HasKey (PlayerClass.Global_UserId + "level")) {
						PlayerPrefs.SetInt (PlayerClass.Global_UserId + "level", PlayerClass.Global_Level);
				}
				uiField.LandMoveFunction ();
				// Both entries set means a specific mission view is pending: every field is shrunk
				// to 0.8 and field 6 is hidden before InitMissionShow; otherwise the normal land
				// view is drawn.
				if (UIClass.willShowMission [0] != -1 && UIClass.willShowMission [1] != -1) {
						for (int i = 0; i < uiField.allMainField.Length; i++) {
								if (i == 6) {
										uiField.allMainField [i].transform.localScale = Vector3.one * 0.8f;
										uiField.allMainField [i].SetActive (false);
								}
								uiField.allMainField [i].transform.localScale = Vector3.one * 0.8f;
						}
						uiField.InitMissionShow ();
				} else {
						uiField.CurrentNumberCheck ();
						uiField.Land7Pic ();
				}
                this.FieldShowPopup();//iphone
		}
	
		void Start ()
		{
                if (gameObject.AddComponent<MainActivityClass>()) ;//计算活动接受时与服务器的偏移量
				// The hand is only placed for players with fewer than 18 stage-history entries;
				// the 0.01 s Invoke runs NewGuidePos later instead of inside Start.
				if (PlayerClass.Global_StageHistory.Count < 18) {
						Invoke ("NewGuidePos", 0.01f);
				}
				// Reloads the team-friend list only when some other code has flagged it as stale.
				if (UIClass.refreshTeamFriendState) {
						StartCoroutine ("loadTeamFriend");
				}
		}

		/// <summary>
		/// Fetches the team-friend list from the server. A network error or any reply clears
		/// refreshTeamFriendState, so there is no retry until something sets it again. The list is
		/// loaded only from a reply whose "error" field is 0.
		/// </summary>
		IEnumerator loadTeamFriend(){
				// Time.time is appended as a path segment so repeated requests in one session use
				// distinct URLs.
				WWW http = new WWW("http://game-server.example/user/teamfriend/act/list/userid/" + PlayerClass.Global_UserId+"/t/"+Time.time);
				yield return http;
				if (http.error != null) {
						UIClass.refreshTeamFriendState = false;
						yield break;
				}
				Boomlagoon.JSON.JSONObject getBackJson = Boomlagoon.JSON.JSONObject.Parse (http.text);
				SysFunctionClass.TORVEFEN ("_LoadSixFriend   " + http.text);
				UIClass.refreshTeamFriendState = false;
				// A non-zero error field leaves the stored list untouched, though the refresh flag
				// is already cleared.
				if (getBackJson ["error"].Number == 0) {
						LoadData.LoadTheSix (getBackJson ["list"].Array);
				}
		}
	
		void Update ()
		{
				// Waits until MainActivityClass reports its data loaded, then shows activity type
				// 1 a single time.
				if (GetComponent<MainActivityClass>().DataLoadDone && onceEveryDay) {
						UIActivityController.GenerateCurrentActivity (1, transform);//协同轰
						onceEveryDay = false;
				}
				// Step order matters: the ring snaps to its level node first, then the hand is
				// offset from the ring's new local position, so both track a scrolling map.
				if (posUpdate) {
						level.position = levelFather.position;
						hand.localPosition = level.localPosition + handPos;
						CanntMove ();//播放新手引导动画时不可关卡滑动
				}
	        
		}

		/// <summary>
		/// Builds missionInfo from StageClass pass data, tallies the group stars, and makes passed
		/// stages plus only the first unpassed stage clickable.
		/// </summary>
		void NewDate ()
		{
				allMission = 140;
				missionInfo = new MissionInfo[allMission];
				for (int i = 0; i < allMission; i++) {
			
						MissionInfo missoninfo = new MissionInfo ();
						missoninfo.id = (1000 + i + 1).ToString ();
						missoninfo.star = StageClass.getPassStage (missoninfo.id).startNum;
				
						// Group bounds: indexes 0-34, 35-69, 70-104 and 105-139. Each of the three
						// star slots above zero adds one, so star {1,1,0} at index 40 adds 2 to
						// F2Star if index 34 has star[0] > 0, and adds nothing otherwise.
						if (i <= 34) {
								for (int j = 0; j < 3; j++) {
										if (missoninfo.star [j] > 0) {
												F1Star++;
										}
								}
						} else if (i > 34 && i <= 69 && missionInfo [34].star [0] > 0) {
								for (int j = 0; j < 3; j++) {
										if (missoninfo.star [j] > 0) {
												F2Star++;
										}
								}
						} else if (i > 69 && i <= 104 && missionInfo [69].star [0] > 0) {
								for (int j = 0; j < 3; j++) {
										if (missoninfo.star [j] > 0) {
												F3Star++;
										}
								}
						} else if (i > 104 && missionInfo [104].star [0] > 0) {
								for (int j = 0; j < 3; j++) {
										if (missoninfo.star [j] > 0) {
												F4Star++;
										}
								}
						}
						// once is a field, so after the first unpassed stage it stays false and
						// every later unpassed stage is locked.
						if (!StageClass.StagePassflg (missoninfo.id)) {
								if (once) {
										missoninfo.canClick = true;
										once = false;
								} else {
										missoninfo.canClick = false;
								}
						} else {
								missoninfo.canClick = true;
						}
			
						missionInfo [i] = missoninfo;
				}
		}

		void CheckFieldOpen ()
		{
				// From player level 22 the collider on field index 2 is enabled so it can be
				// tapped; below that it is left as it is.
				if (PlayerClass.Global_Level >= 22) {
						GameObject _obj = uiField.allMainField [2];
						_obj.GetComponent<BoxCollider> ().enabled = true;
				}
		}

		public void HelpFaqState ()//基于全局阶段检查>如果正在进行新手指导时，调用此确定位置
		{
				// Past step 7 with strengthening not yet done (no H8) but stage 1006 starred:
				// clear the pending mission and return before the mask is shown, leaving
				// SetHelpFaqPos and HelpFaqEnter to use the strengthening shortcut.
				if (nowHFN > 7 && !qiangHuaGuo && missionInfo [5].star [0] > 0) {
						UIClass.willShowMission [0] = -1;
						UIClass.willShowMission [1] = -1;
						Debug.LogError ("enter");
						return;
				}
				// Beyond step 7 the step is re-derived from saved keys: the first missing H9 to
				// H21 key wins; if all exist, nowHFN keeps its value.
				if (nowHFN > 7) {
						for (int i = 9; i < helpFaqNum; i++) {
								if (!PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H" + i)) {
										nowHFN = i;
										break;
								}
						}
				}
				// The mask is shown before the switch; cases that should not show it (default and
				// several unstarred branches) hide it again, while -1 and 22 return or break with
				// it still active.
				noodObj.SetActive (true);
				switch (nowHFN) {
				case -1:
						return;
				// Level-node steps set the pending mission to group 0 with a stage index and write
				// the stage number into the mask's label, e.g. step 0 marks index 2 and labels
				// "1".
				case 0:
						UIClass.willShowMission [0] = 0;
						UIClass.willShowMission [1] = 2;
						UIClass.needShowInfo [0] = 0;
						noodObj.transform.FindChild ("level").FindChild ("font").GetComponent<UILabel> ().text = "1";
						break;
				case 3:
						UIClass.willShowMission [0] = 0;
						UIClass.willShowMission [1] = 2;
						UIClass.needShowInfo [0] = 0;
						noodObj.transform.FindChild ("level").FindChild ("font").GetComponent<UILabel> ().text = "2";
						break;
				case 4:
						// Step 4 branches on stage index 2: unstarred means guide to that stage,
						// starred means no pending mission and the team button is highlighted
						// instead (see SetHelpFaqPos).
						if (missionInfo [2].star [0] <= 0) {
								UIClass.willShowMission [0] = 0;
								UIClass.willShowMission [1] = 3;
								UIClass.needShowInfo [0] = 0;
								noodObj.transform.FindChild ("level").FindChild ("font").GetComponent<UILabel> ().text = "3";
						} else {
								UIClass.willShowMission [0] = -1;
								UIClass.willShowMission [1] = -1;
						}
						break;
				case 5:
						noodObj.transform.FindChild ("level").FindChild ("font").GetComponent<UILabel> ().text = "4";
						UIClass.willShowMission [0] = 0;
						UIClass.willShowMission [1] = 4;
						UIClass.needShowInfo [0] = 0;
						break;
				case 6:
						if (missionInfo [4].star [0] > 0) {
								UIClass.willShowMission [0] = 0;
								UIClass.willShowMission [1] = 6;
								UIClass.needShowInfo [0] = 0;
						} else {
								noodObj.SetActive (false);
						}
						break;
				case 7:
						UIClass.willShowMission [0] = 0;
						UIClass.willShowMission [1] = 6;
						UIClass.needShowInfo [0] = 0;
						noodObj.transform.FindChild ("level").FindChild ("font").GetComponent<UILabel> ().text = "6";
						break;
				case 9:
						// Step 9 prefers the mail guide when stage index 6 is starred; otherwise
						// it returns to stage 1006 only while that stage has no star, else it
						// hides the mask.
						if (missionInfo [6].star [0] > 0) {
								UIClass.willShowMission [0] = -1;
								UIClass.willShowMission [1] = -1;
						} else {
								if (missionInfo [5].star [0] < 1) {// 强化无星
										UIClass.willShowMission [0] = 0;
										UIClass.willShowMission [1] = 6;
										UIClass.needShowInfo [0] = 0;
										noodObj.transform.FindChild ("level").FindChild ("font").GetComponent<UILabel> ().text = "6";
								} else {
										noodObj.SetActive (false);
								}
						}
						break;
				case 10:
						UIClass.willShowMission [0] = -1;
						UIClass.willShowMission [1] = -1;
						break;
				case 11:
						// Steps 11, 13, 16 and 17 each wait for a specific stage star (indexes 8,
						// 9, 14, 16); until then the mask is hidden.
						if (missionInfo [8].star [0] > 0) {
								UIClass.willShowMission [0] = -1;
								UIClass.willShowMission [1] = -1;
						} else {
								noodObj.SetActive (false);
						}
						break;
				case 12:
						UIClass.willShowMission [0] = -1;
						UIClass.willShowMission [1] = -1;
						break;
				case 13:
						if (missionInfo [9].star [0] > 0) {
								UIClass.willShowMission [0] = -1;
								UIClass.willShowMission [1] = -1;
						} else {
								noodObj.SetActive (false);
						}
						break;
				case 16:
						if (missionInfo [14].star [0] > 0) {
								UIClass.willShowMission [0] = -1;
								UIClass.willShowMission [1] = -1;
						} else {
								noodObj.SetActive (false);
						}
						break;
				case 17:
						if (missionInfo [16].star [0] > 0) {
								UIClass.willShowMission [0] = -1;
								UIClass.willShowMission [1] = -1;
						} else {
								noodObj.SetActive (false);
						}
						break;
				case 22:
						break;
				default:
						noodObj.SetActive (false);
						break;
				}
		}

		/// <summary>
		/// Positions the ring and hand for the step chosen by HelpFaqState; its cases and
		/// conditions mirror that method so the two must change together.
		/// </summary>
		public void SetHelpFaqPos ()//设定手的位置
		{
				if (nowHFN == -1) {
						return;
				}
				if (nowHFN > 7 && !qiangHuaGuo && missionInfo [5].star [0] > 0) {
						noodObj.SetActive (true);
						qianghua.gameObject.SetActive (true);
						qianghua.position = GameObject.Find ("btnQianghua").transform.position;
						// Screens not 1024 or 2048 pixels wide get the ring at 1.5x; those two
						// widths keep the prefab scale.
						if (Screen.width != 1024f && Screen.width != 2048f) {
								qianghua.transform.localScale = Vector3.one * 1.5f;
						}
						// Buttons guided from below: the hand is turned 180 degrees and placed
						// handPos below the ring instead of above.
						hand.rotation = Quaternion.Euler (Vector3.forward * 180f);
						hand.localPosition = qianghua.localPosition - handPos;
						Debug.LogError ("Enter");
			 
						return;
				}
				switch (nowHFN) {
				case -1:
						return;
				case 0:
						level.gameObject.SetActive (true);
						// Level-node steps hand the tracking to Update: the ring follows
						// levelFather each frame via posUpdate, so no hand position is set here.
						levelFather = GameObject.Find ("level1").transform;
						posUpdate = true;
						break;
				case 3:
						level.gameObject.SetActive (true);
						levelFather = GameObject.Find ("level2").transform;
						posUpdate = true;
						break;
				case 4:
						if (missionInfo [2].star [0] <= 0) {
								level.gameObject.SetActive (true);
								levelFather = GameObject.Find ("level3").transform;
								posUpdate = true;
						} else {
								duiwu.gameObject.SetActive (true);
								duiwu.position = GameObject.Find ("btnTeam").transform.position;
								if (Screen.width != 1024f && Screen.width != 2048f) {
										duiwu.transform.localScale = Vector3.one * 1.5f;
								}
								hand.localPosition = duiwu.localPosition + handPos;
						}
						break;
				case 5:
						level.gameObject.SetActive (true);
						levelFather = GameObject.Find ("level4").transform;
						posUpdate = true;
						break;
				case 6:
						if (missionInfo [4].star [0] > 0) {
								duiwu.gameObject.SetActive (true);
								duiwu.position = GameObject.Find ("btnTeam").transform.position;
								if (Screen.width != 1024f && Screen.width != 2048f) {
										duiwu.transform.localScale = Vector3.one * 1.5f;
								}
								hand.localPosition = duiwu.localPosition + handPos;
						}
						break;
				case 7:
						level.gameObject.SetActive (true);
						levelFather = GameObject.Find ("level6").transform;
						posUpdate = true;
						break;
				case 9:
						if (missionInfo [6].star [0] > 0) {
								// ComeBackTruePos runs before highlighting main-menu buttons, so
								// the button layout is reset through UIMainButtons before
								// GameObject.Find reads their positions.
								ComeBackTruePos ();
								youjian.gameObject.SetActive (true);
								if (Screen.width != 1024f && Screen.width != 2048f) {
										youjian.localScale = Vector3.one * 1.5f;
								}
								youjian.position = GameObject.Find ("btnMail").transform.position;
								hand.localPosition = youjian.localPosition + handPos;
						} else {//强化无星
								if (missionInfo [5].star [0] < 1) {
										level.gameObject.SetActive (true);
										levelFather = GameObject.Find ("level6").transform;
										posUpdate = true;
								} 
						}
						break;
				case 10:
						noodObj.SetActive (true);
						ComeBackTruePos ();//位置还原置顶层，并可点击
						youjian.gameObject.SetActive (false);
						bao.gameObject.SetActive (true);
						bao.position = GameObject.Find ("btnBag").transform.position;
						if (Screen.width != 1024f && Screen.width != 2048f) {
								bao.localScale = Vector3.one * 1.5f;
						}
						hand.localPosition = bao.localPosition + handPos;
	        
						break;
				case 11:
						if (missionInfo [8].star [0] > 0) {
								choujiang.gameObject.SetActive (true);
								choujiang.position = GameObject.Find ("btnChoujiang").transform.position;
								if (Screen.width != 1024f && Screen.width != 2048f) {
										choujiang.localScale = Vector3.one * 1.5f;
								}
								hand.rotation = Quaternion.Euler (Vector3.forward * 180f);
								hand.localPosition = choujiang.localPosition - handPos;
						}
						break;
				case 12:
						ComeBackTruePos ();
						bao.gameObject.SetActive (true);
						bao.position = GameObject.Find ("btnBag").transform.position;
						if (Screen.width != 1024f && Screen.width != 2048f) {
								bao.localScale = Vector3.one * 1.5f;
						}
						hand.localPosition = bao.localPosition + handPos;
						break;
				case 13:
						if (missionInfo [9].star [0] > 0) {
								ComeBackTruePos ();
								bao.gameObject.SetActive (true);
								bao.position = GameObject.Find ("btnBag").transform.position;
								if (Screen.width != 1024f && Screen.width != 2048f) {
										bao.localScale = Vector3.one * 1.5f;
								}
								hand.localPosition = bao.localPosition + handPos;
						}
						break;
				case 16:
						if (missionInfo [14].star [0] > 0) {
								ComeBackTruePos ();
								bao.gameObject.SetActive (true);
								bao.position = GameObject.Find ("btnBag").transform.position;
								if (Screen.width != 1024f && Screen.width != 2048f) {
										bao.localScale = Vector3.one * 1.5f;
								}
								hand.localPosition = bao.localPosition + handPos;
						}
						break;
				case 17:
						if (missionInfo [16].star [0] > 0) {
			 
								duiwu.gameObject.SetActive (true);
								duiwu.position = GameObject.Find ("btnTeam").transform.position;
								if (Screen.width != 1024f && Screen.width != 2048f) {
										duiwu.transform.localScale = Vector3.one * 1.5f;
								}
								hand.localPosition = duiwu.localPosition + handPos;
						}
						break;
				default:
						break;
				}
		}

		void testtest ()
		{
				Debug.LogError ("test");
		}

		/// <summary>
		/// Acts on a guide tap: stage steps set adventure mode and the stage id, then load the
		/// Transition scene, which goes on to NextSceneName and returns to BackToMeNum.
		/// </summary>
		void HelpFaqEnter (GameObject btn)//2d主线引导进入
		{
				// Same condition as in HelpFaqState and SetHelpFaqPos; the three must agree or the
				// tap leads somewhere other than the highlighted button.
				if (nowHFN > 7 && !qiangHuaGuo && missionInfo [5].star [0] > 0) {
						uiButton.SendMessage ("changeSceneByLoad", "Strengthening-iphone");
						return;
				
				}
				switch (nowHFN) {
				case 0:
						FeedbackClass.Global_GameMode = FeedbackClass.ADVENTURES;
						FeedbackClass.CurrentStageID = 1001;
						UIClass.NextSceneName = "Main";
						UIClass.BackToMeNum = "Mainmap2D-iphone";
						// The first stage goes to the comic scene instead of Main until the user's
						// comic key has been saved.
						if (!PlayerPrefs.HasKey ("comic_Comic_step1" + PlayerClass.Global_UserId)) {
								UIClass.NextSceneName = "Comic-iphone";
						}
						Application.LoadLevel ("Transition");//new
						break;
				case 3:
						FeedbackClass.Global_GameMode = FeedbackClass.ADVENTURES;
						FeedbackClass.CurrentStageID = 1002;
						UIClass.NextSceneName = "Main";
						UIClass.BackToMeNum = "Mainmap2D-iphone";
						Application.LoadLevel ("Transition");//new
						break;
				case 4:
						if (missionInfo [2].star [0] <= 0) {
								FeedbackClass.Global_GameMode = FeedbackClass.ADVENTURES;
								FeedbackClass.CurrentStageID = 1003;
								UIClass.NextSceneName = "Main";
								UIClass.BackToMeNum = "Mainmap2D-iphone";
								Application.LoadLevel ("Transition");//new
						} else {
								UIClass.BackToMeNum = "Mainmap2D-iphone";
								UIClass.NextSceneName = "MemberInfo-iphone";
								Application.LoadLevel ("Transition");//new
						}
						break;
				case 5:
						FeedbackClass.Global_GameMode = FeedbackClass.ADVENTURES;
						FeedbackClass.CurrentStageID = 1004;
						UIClass.NextSceneName = "Main";
						UIClass.BackToMeNum = "Mainmap2D-iphone";
						Application.LoadLevel ("Transition");//new
						break;
				case 6:
						UIClass.BackToMeNum = "Mainmap2D-iphone";
						UIClass.NextSceneName = "MemberInfo-iphone";
						Application.LoadLevel ("Transition");//new
						break;
				case 7:
						FeedbackClass.Global_GameMode = FeedbackClass.ADVENTURES;
						FeedbackClass.CurrentStageID = 1006;
						UIClass.NextSceneName = "Main";
						UIClass.BackToMeNum = "Mainmap2D-iphone";
						Application.LoadLevel ("Transition");//new
						break;
				case 9:
						// The two checks are independent: stage 1006 unstarred loads it, and stage
						// index 6 starred opens the mail popup, so both can fire on one tap.
						if (missionInfo [5].star [0] < 1) {//强化无星
								FeedbackClass.Global_GameMode = FeedbackClass.ADVENTURES;
								FeedbackClass.CurrentStageID = 1006;
								UIClass.NextSceneName = "Main";
								UIClass.BackToMeNum = "Mainmap2D-iphone";
								Application.LoadLevel ("Transition");//new
						} 
						if (missionInfo [6].star [0] > 0) {
								noodObj.SetActive (false);
								uiButton.SendMessage ("_showMailPop");
						}
						break;
				case 10:
						uiButton.SendMessage ("changeSceneByLoad", "Bag-iphone");
						break;
				case 11:
						noodObj.SetActive (false);
						uiButton.SendMessage ("_ShowLottery");
						break;
				case 12:
						uiButton.SendMessage ("changeSceneByLoad", "Bag-iphone");
						break;
				case 13:
						uiButton.SendMessage ("changeSceneByLoad", "Bag-iphone");
						break;
				case 16:
						uiButton.SendMessage ("changeSceneByLoad", "Bag-iphone");
						break;
				case 17:
						UIClass.BackToMeNum = "Mainmap2D-iphone";
						UIClass.NextSceneName = "MemberInfo-iphone";
						Application.LoadLevel ("Transition");//new
						break;
				default:
						break;
				}
		}

		/// <summary>
		/// Moves the guide to step 10 and repositions the hand on the bag button.
		/// </summary>
		void Bag10 ()
		{
				nowHFN = 10;
				SetHelpFaqPos ();
		}

		/// <summary>
		/// Resets the main-menu buttons through the UIMainButtons component on uiButton:
		/// animation_ctrl is cleared, then LunState and SaveLunState run in that order.
		/// </summary>
		void ComeBackTruePos ()
		{
				uiButton.GetComponent<UIMainButtons> ().animation_ctrl = false;
				uiButton.GetComponent<UIMainButtons> ().LunState ();
				uiButton.GetComponent<UIMainButtons> ().SaveLunState ();
		}

		void NewPlayerStateCheck ()//基于全局阶段检查>设定手的位置，入口暂时有游戏单击进入时。每单击一次就检查并设定一次    //入口2:收到十声协同轰的消息
		{

				// nowHFN becomes the first i from 2 to 22 whose H key is missing; if every key
				// exists it keeps its previous value.
				for (int i = 2; i <= helpFaqNum; i++) {
						if (!PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H" + i)) {
								nowHFN = i;
								break;
						}
				}
				if (PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H8")) {
						qiangHuaGuo = true;
				}
	
				// Below step 12, features not yet reached are closed: lottery until stage index 8
				// has a star, and below step 10 also mail (index 6) and strengthening (index 5).
				if (nowHFN < 12 && nowHFN != -1) {
						if (missionInfo [8].star [0] < 1) {
								uiButton.SendMessage ("ChouJiangClose");
						}
						if (nowHFN < 10) {
								if (missionInfo [6].star [0] < 1) {
										uiButton.SendMessage ("MailClose");
								}				  
								if (missionInfo [5].star [0] < 1) {
										uiButton.SendMessage ("QiangHuaClose");
								}
						}
				}
	        
				// Only when nowHFN was already -1 and H2 to H22 all exist is the guide mask
				// destroyed.
				if (nowHFN == -1) {
						Destroy (noodObj);
				}
		}
	
		/// <summary>
		/// Chooses the start step from stage-history count, H keys and stage stars; the else-if
		/// chain stops at the first match, so order decides the step. For example, one history
		/// entry with H8 and H11 saved gives 12, while a missing H8 gives 5 at any non-zero count.
		/// With no match nowHFN keeps its current value.
		/// </summary>
		void CheckNewPlayerState ()
		{
				// With fewer than six history entries uiButton receives "CloseThree".
				if (PlayerClass.Global_StageHistory.Count < 6) {
						uiButton.SendMessage ("CloseThree");
				}
				if (PlayerClass.Global_StageHistory.Count == 0) {//多人对战申请没发
						nowHFN = 1;
				} else if (!PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H8")) {//qianghua
						nowHFN = 5;
				} else if (!PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H11")) {//youjian
						nowHFN = 9;
				} else if (PlayerClass.Global_StageHistory.Count == 1) {//遗迹无数据
						nowHFN = 12;
				} else if (PlayerClass.Global_StageHistory.Count == 2 && !PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H15")) {//huodong
						nowHFN = 15;
				} else if (PlayerClass.Global_StageHistory.Count == 2 && !PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H18")) {//choujiang
						nowHFN = 16;
				} else if (missionInfo [2].star [0] < 1) {
						if (!PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H24")) {//bag
								nowHFN = 9;
						} else {
								nowHFN = 20;
						}
				} else if (PlayerClass.Global_StageHistory.Count == 4 && !PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H27")) {//副本
						nowHFN = 26;
				} else if (PlayerClass.Global_StageHistory.Count == 5 && !PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H31")) {//qianghua
						nowHFN = 29;
				} else if (PlayerClass.Global_StageHistory.Count == 6 && !PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H33")) {
						nowHFN = 32;
				} else if (PlayerClass.Global_StageHistory.Count == 6 && !PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H34")) {//任务
						nowHFN = 34;
				} else if (PlayerClass.Global_StageHistory.Count == 6 && !PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H36")) {//推送抽奖
						nowHFN = 35;
				} else if (PlayerClass.Global_StageHistory.Count == 15 && !PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H39")) {//bag神官
						nowHFN = 39;
				} else if (PlayerClass.Global_StageHistory.Count == 17 && !PlayerPrefs.HasKey (PlayerClass.Global_UserId + "H43")) {
						//duiwu申请
						nowHFN = 41;
				}
		}

		/// <summary>
		/// Turns the step code into a pending mission and mask state; codes not listed (including
		/// -1) hide the mask.
		/// </summary>
		void ShowNewGuide ()
		{
				switch (nowHFN) {
				case 1:
						UIClass.willShowMission [0] = 0;
						UIClass.willShowMission [1] = 2;
						UIClass.needShowInfo [0] = 0;
						noodObj.transform.FindChild ("level").FindChild ("font").GetComponent<UILabel> ().text = "1";
						noodObj.SetActive (true);
						break;
				case 41:
				// Codes 41, 29 and 5 share one setup, pointing the pending mission at stage index
				// 6 in group 0.
				case 29:
				case 5:
						UIClass.willShowMission [0] = 0;
						UIClass.willShowMission [1] = 6;
						UIClass.needShowInfo [0] = 0;
						noodObj.SetActive (true);
						break;
				case 9:
						UIClass.willShowMission [0] = -1;
						UIClass.willShowMission [1] = -1;
						noodObj.SetActive (true);
						break;
				case 12:
						UIClass.willShowMission [0] = 0;
						UIClass.willShowMission [1] = 2;
						UIClass.needShowInfo [0] = 0;
						noodObj.transform.FindChild ("level").FindChild ("font").GetComponent<UILabel> ().text = "2";
						noodObj.SetActive (true);
						break;
				case 15:
						UIClass.willShowMission [0] = -1;
						UIClass.willShowMission [1] = -1;
						noodObj.SetActive (true);
						break;
				case 39:
				case 16:
				case 26:
						UIClass.willShowMission [0] = -1;
						UIClass.willShowMission [1] = -1;
						noodObj.SetActive (true);
						break;
				case 20:
						UIClass.willShowMission [0] = 0;
						UIClass.willShowMission [1] = 2;
						UIClass.needShowInfo [0] = 0;
						noodObj.transform.FindChild ("level").FindChild ("font").GetComponent<UILabel> ().text = "3";
						noodObj.SetActive (true);
						break;
				case 34:
						UIClass.willShowMission [0] = -1;
						UIClass.willShowMission [1] = -1;
						noodObj.SetActive (true);
						break;
				case 35:
						UIClass.willShowMission [0] = -1;
						UIClass.willShowMission [1] = -1;
						noodObj.SetActive (true);
						break;
				case 32:
						UIClass.willShowMission [0] = -1;
						UIClass.willShowMission [1] = -1;
						noodObj.SetActive (true);
						break;
				default:
						noodObj.SetActive (false);
						break;
				}
		}

		/// <summary>
		/// Places ring and hand for the step chosen in Awake; called through Invoke from Start.
		/// Rings here scale to 1.3x, against 1.5x in SetHelpFaqPos.
		/// </summary>
		void NewGuidePos ()//手至在进入gamemain才设定
		{
				switch (nowHFN) {
				case 1:
						level.gameObject.SetActive (true);
						levelFather = GameObject.Find ("level1").transform;//第一次进入游戏固定十一点钟，
						posUpdate = true;
						break;
				case 41:
				case 29:
				case 5:
						duiwu.gameObject.SetActive (true);
						duiwu.position = GameObject.Find ("btnTeam").transform.position;
						if (Screen.width != 1024f && Screen.width != 2048f) {
								duiwu.transform.localScale = Vector3.one * 1.3f;
						}
						hand.localPosition = duiwu.localPosition + handPos;
						break;
				case 9:
						tiejiangpu.gameObject.SetActive (true);
						tiejiangpu.position = GameObject.Find ("btnSmith").transform.position;
						if (Screen.width != 1024f && Screen.width != 2048f) {
								tiejiangpu.localScale = Vector3.one * 1.3f;
						}
						hand.localPosition = tiejiangpu.localPosition + handPos;
						break;
				case 12:
						level.gameObject.SetActive (true);
						levelFather = GameObject.Find ("level2").transform;//第一次进入游戏固定十一点钟，
						posUpdate = true;
						break;
				case 15:
						ComeBackTruePos ();
						huodong.gameObject.SetActive (true);
						huodong.position = GameObject.Find ("btnHuodong").transform.position;
						if (Screen.width != 1024f && Screen.width != 2048f) {
								huodong.localScale = Vector3.one * 1.3f;
						}
						// The activity button is guided from below: hand offset subtracted and
						// turned 180 degrees.
						hand.localPosition = huodong.localPosition - handPos;
						hand.rotation = Quaternion.Euler (Vector3.forward * 180f);
						break;
				case 39:
				case 16:
				case 26:
						ComeBackTruePos ();
						bao.gameObject.SetActive (true);
						bao.position = GameObject.Find ("btnBag").transform.position;
						if (Screen.width != 1024f && Screen.width != 2048f) {
								bao.localScale = Vector3.one * 1.3f;
						}
						hand.localPosition = bao.localPosition + handPos;
						// Clears any 180 degree turn left from another step so the hand points
						// down at the bag.
						hand.localRotation = Quaternion.identity;
						break;
				case 20:
						level.gameObject.SetActive (true);
						levelFather = GameObject.Find ("level3").transform;//第一次进入游戏固定十一点钟，
						posUpdate = true;
						break;
				case 34:
						renwu.gameObject.SetActive (true);
						renwu.position = GameObject.Find ("btnTask").transform.position;
						if (Screen.width != 1024f && Screen.width != 2048f) {
								renwu.localScale = Vector3.one * 1.3f;
						}
						hand.localPosition = renwu.localPosition + handPos;
						break;
				case 35:
						choujiang.gameObject.SetActive (true);
						choujiang.position = GameObject.Find ("btnChoujiang").transform.position;
						if (Screen.width != 1024f && Screen.width != 2048f) {
								choujiang.localScale = Vector3.one * 1.3f;
						}
						hand.rotation = Quaternion.Euler (Vector3.forward * 180f);
						hand.localPosition = choujiang.localPosition - handPos;
						break;
				case 32:
						qianghua.gameObject.SetActive (true);
						qianghua.position = GameObject.Find ("btnQianghua").transform.position;
						if (Screen.width != 1024f && Screen.width != 2048f) {
								qianghua.transform.localScale = Vector3.one * 1.3f;
						}
						hand.rotation = Quaternion.Euler (Vector3.forward * 180f);
						hand.localPosition = qianghua.localPosition - handPos;
						break;
				default:
						break;
				}
		}

		/// <summary>
		/// Handles a tap on the start-of-session guide; each code matches the target that
		/// NewGuidePos highlighted.
		/// </summary>
		void ClickNewGuideButton ()
		{
				GameObject _loadTheUi = null;
				switch (nowHFN) {
				case 1:
						FeedbackClass.Global_GameMode = FeedbackClass.ADVENTURES;
						FeedbackClass.CurrentStageID = 1001;
						UIClass.NextSceneName = "Main";
						UIClass.BackToMeNum = "Mainmap2D-iphone";
						if (!PlayerPrefs.HasKey ("comic_Comic_step1" + PlayerClass.Global_UserId)) {
								UIClass.NextSceneName = "Comic-iphone";
						}
						Application.LoadLevel ("Transition");//new
						break;
				case 41:
				case 29:
				case 5:
						UIMainButtons.instance.OutMainScene();
						// The pending mission is cleared before leaving so the map does not reopen
						// a mission view on return.
						UIClass.willShowMission = new int[]{ -1, -1 };
						UIMainButtons.instance.changeSceneByLoad("MemberInfo-iphone",false);
						break;
				case 9:
						UIMainButtons.instance.OutMainScene();
						UIClass.willShowMission = new int[]{ -1, -1 };
						UIMainButtons.instance.changeSceneByLoad("Smithy-iphone",false);
						break;
				case 12:
						FeedbackClass.Global_GameMode = FeedbackClass.ADVENTURES;
						FeedbackClass.CurrentStageID = 1002;
						UIClass.NextSceneName = "Main";
						UIClass.BackToMeNum = "Mainmap2D-iphone";
						Application.LoadLevel ("Transition");//new
						break;
				case 15:
						// The activity step opens activity type 3 in place and hides its ring and
						// the mask instead of changing scene.
						UIActivityController.GenerateCurrentActivity (3, transform);
						huodong.gameObject.SetActive (false);
						noodObj.SetActive (false);
						break;
				case 39:
				case 16:
				case 26:
						UIClass.willShowMission = new int[]{ -1, -1 };
						UIMainButtons.instance.OutMainScene();
						UIMainButtons.instance.changeSceneByLoad("Bag-iphone",false);
						break;
				case 20:
						FeedbackClass.Global_GameMode = FeedbackClass.ADVENTURES;
						FeedbackClass.CurrentStageID = 1003;
						UIClass.NextSceneName = "Main";
						UIClass.BackToMeNum = "Mainmap2D-iphone";
						Application.LoadLevel ("Transition");//new
						break;
				case 34:
						// The mission panel is loaded from Resources, parented here at unit scale
						// and pushed to z -2.
						_loadTheUi = Instantiate (Resources.Load ("Prefabs/nornetro/MissionCenter/MissionCenter")) as GameObject;
						_loadTheUi.transform.parent = transform;
						_loadTheUi.transform.localScale = Vector3.one;
						_loadTheUi.transform.localPosition = new Vector3 (0, 0, -2);
						noodObj.SetActive (false);
						renwu.gameObject.SetActive (false);
						break;
				case 35:
						_loadTheUi = Instantiate (Resources.Load ("Prefabs/renbenex/NewPrefab/LotteryUI")) as GameObject;
						_loadTheUi.transform.parent = transform;
						_loadTheUi.transform.localScale = new Vector3 (1, 1, 1);
						_loadTheUi.transform.localPosition = new Vector3 (0, 0, 0);
						noodObj.SetActive (false);
						break;
				case 32:
						UIClass.willShowMission = new int[]{ -1, -1 };
						UIMainButtons.instance.OutMainScene();
						UIMainButtons.instance.changeSceneByLoad("SkillUpgrade-iphone",false);
						break;
				default:
						break;
				}
		}

		/// <summary>
		/// If the "PageLiest" object exists, its LeveLMouse has canMove cleared and InitMouseState
		/// called; called every frame by Update while posUpdate is set.
		/// </summary>
		void CanntMove ()
		{
				GameObject obj = GameObject.Find ("PageLiest");
				if (obj) {
						LeveLMouse mou = obj.GetComponent<LeveLMouse> ();
						mou.canMove = false;
						mou.InitMouseState ();
				}
		}

        /// <summary>
        /// Shows the field popup once per user when the player level equals one of the configured
        /// open levels; index 2 is checked first, then 1, then 0, and only the first match shows.
        /// </summary>
        public void FieldShowPopup() {
            GameObject _obj = null;
            
            if (PlayerClass.Global_Level == PlayerClass.Global_Config_Model_Open_Level_Inc[2] && !PlayerPrefs.HasKey(PlayerClass.Global_UserId + "level" + PlayerClass.Global_Config_Model_Open_Level_Inc[2]))
            {
                // The per-user key is written before the popup is created, so the popup never
                // shows again for that level.
                PlayerPrefs.SetInt(PlayerClass.Global_UserId + "level" + PlayerClass.Global_Config_Model_Open_Level_Inc[2], 1);
                _obj = NGUITools.AddChild(gameObject,Resources.Load("Prefabs/Mainmap2D/FieldShowPopup") as GameObject);
                // Vector3.back moves the popup one unit along -z from where AddChild placed it.
                _obj.transform.localPosition += Vector3.back;
            }
            else if (PlayerClass.Global_Level == PlayerClass.Global_Config_Model_Open_Level_Inc[1] && !PlayerPrefs.HasKey(PlayerClass.Global_UserId + "level" + PlayerClass.Global_Config_Model_Open_Level_Inc[1]))
            {
                PlayerPrefs.SetInt(PlayerClass.Global_UserId + "level" + PlayerClass.Global_Config_Model_Open_Level_Inc[1], 1);
                _obj = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/Mainmap2D/FieldShowPopup") as GameObject);
                _obj.transform.localPosition += Vector3.back;
            }
            else if (PlayerClass.Global_Level == PlayerClass.Global_Config_Model_Open_Level_Inc[0] && !PlayerPrefs.HasKey(PlayerClass.Global_UserId + "level" + PlayerClass.Global_Config_Model_Open_Level_Inc[0]))
            {
                PlayerPrefs.SetInt(PlayerClass.Global_UserId + "level" + PlayerClass.Global_Config_Model_Open_Level_Inc[0], 1);
                _obj = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/Mainmap2D/FieldShowPopup") as GameObject);
                _obj.transform.localPosition += Vector3.back;
            }
        }

}

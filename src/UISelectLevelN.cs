/*
 * Runs the level-select page for one field. It wires child buttons and levels to btnClick, scrolls
 * the page list to the page holding the current-level marker, and turns a level click into stage
 * id 1000 + field*35 + level. A level click checks stamina and records the chosen field, level and
 * info flags in UIClass. It then fires one-time tutorials and opens the member and buff selector,
 * or, with fewer than 12 stages in the history, loads the Transition scene. Next and previous
 * slide the page list 2732 units with colliders off until Reset.
 */
using UnityEngine;
using System.Collections;
using System;

public class UISelectLevelN : MonoBehaviour 
{
	/// <summary>
	/// Set by _generateSelectTemple; ShowSelectorPop uses it only when the stage history has at
	/// least 12 entries, the same condition under which Start schedules its creation.
	/// </summary>
	UIMemberBuffSelect memberBuffController;
	bool generateTeamInfo = false; 
	bool refreshSelectInfo = false; 
	
	public GameObject next;
	public GameObject previous;
	public GameObject pageList;	
	public GameObject back;		
	public Transform[] showFather;
	public GameObject nowEffect;
	public GameObject noEngWindows;
	
	public InitMian2D initMian2D;
	public MissionInfo[] mInfo;
	
	bool max1=false;
	bool max2=false;
	bool max3=false;
	
	private IEnumerator Start()
	{
		initMian2D = GameObject.Find( "Anchor" ).GetComponent< InitMian2D >();
        mInfo = initMian2D.missionInfo;
		addListener();
		
		if( PlayerClass.Global_StageHistory.Count >=12 )
		{
			// Polls _generateSelectTemple every 0.1 seconds until UIClass.refreshTeamFriendState
			// clears.
			StartCoroutine( "DownRecommendedBuddyList" );
		}
		
		_setMaxInitial();
		// After six stages, any maxed weapon, cloth or ring sets the strengthening flag; the popup
		// itself shows only if this user has no PlayerPrefs key for it.
		if(PlayerClass.Global_StageHistory.Count >= 6){
			if(max1 || max2 || max3)
			{
				UIClass.StrengtheningTutorialMain=true;
			if(!PlayerPrefs.HasKey("TutorialStrengtheing"+PlayerClass.Global_UserId))
			UITutorialController.ShowCurrentTutorial("Strengtheing", this.gameObject);
			}
			
		}
		
		
		if(nowEffect.activeSelf)
		{
			// The marker's parent is a level object, so level14 gives 14. Levels 11–20, 21–30 and
			// above 30 scroll to pages 1, 2 and 3 at 2732 units each (-2732, -5464, -8196); 10 or
			// below stays on page 0.
			int nowNum = int.Parse(nowEffect.transform.parent.name.Substring(5));
			
			if(nowNum > 10 && nowNum < 21)
			{
				TweenPosition tp=pageList.GetComponent<TweenPosition>();
                if(tp){
				    UnityEngine.Object.Destroy(tp);		
                }
                tp=pageList.AddComponent<TweenPosition>();
                tp.to=new Vector3(-2732,-40,0);
                tp.duration=0.5f;
			}	
			else if(nowNum > 20 && nowNum < 31)
			{
				
				TweenPosition tp=pageList.GetComponent<TweenPosition>();
                if(tp){
				    UnityEngine.Object.Destroy(tp);		
                }
                tp=pageList.AddComponent<TweenPosition>();
                tp.to=new Vector3(-5464,-40,0);
                tp.duration=0.5f;
            }
			else if(nowNum > 30)
			{
                TweenPosition tp=pageList.GetComponent<TweenPosition>();
                if(tp){
                    UnityEngine.Object.Destroy(tp);
                }
                tp=pageList.AddComponent<TweenPosition>();
                tp.to=new Vector3(-8196,-40,0);
                tp.duration=0.5f;
            }
		}
		// Scales the back button by 1.5 unless the width is 1024 or the height is 2048.
		if(Screen.width!=1024 && Screen.height!=2048)
		{
			back.transform.localScale*=1.5f;	
		}
		float offset = Screen.width / 1024.0f * 50;
		float myX = UIField.RightX - offset;
		back.SetActive( false );
		
		// The back button stays hidden until Reset runs after this half-second wait.
		yield return new WaitForSeconds(0.5f);
		Reset();
	}
	
	private void Update()
	{
		if (UIMainButtons.instance)
		{
			if (UIMainButtons.instance.btn_back)
			{
				// Keeps this back button on the shared main back button's world position every
				// frame.
				back.transform.position = UIMainButtons.instance.btn_back.transform.position;
			}
			
		}	
	}
	
	
	public void AddEffect(GameObject level)
	{
        nowEffect.SetActive(true);
		nowEffect.transform.parent = level.transform;
		nowEffect.transform.localPosition = Vector3.zero;
        Debug.LogError(UISelectWorld.currentFieldNum);
		// Stage id is 1000 + (currentFieldNum - 1) * 35 + level, so field 2, level 7 gives 1042.
		// The Light child is hidden for boss stages and shown otherwise.
		if ( SysFunctionClass.GetStageSimpleById(( 1000 + ( UISelectWorld.currentFieldNum - 1 ) * 35 + int.Parse( level.name.Substring( 5 ) ) ).ToString()).is_boss == "1")
		{
			nowEffect.transform.FindChild("Light").gameObject.SetActive( false );
		}
		else
		{
			nowEffect.transform.FindChild("Light").gameObject.SetActive( true );
		}
	}
	
	
	
	void addListener()
	{
		// GetComponentsInChildren includes this object itself. A listener is added here without
		// removing an existing one, while the overload below replaces it.
		foreach( Transform child in transform.GetComponentsInChildren<Transform>() )
		{
			if( child.name.Contains( "btn" ) || child.name.Contains( "level" ) )	
			{
				UIEventListener listener = child.gameObject.AddComponent<UIEventListener>();
				listener.onClick = this.btnClick;
			}	
		}	
	}
	
	void addListener( GameObject obj )
	{
		UIEventListener listener = obj.GetComponent<UIEventListener>();
		
		if( listener )
		{
			Destroy( listener );	
		}
		
		listener = obj.AddComponent<UIEventListener>();
		listener.onClick = this.btnClick;
	} 
	
	void btnClick( GameObject sender )
	{
		Debug.Log( "button : " + sender.name );
		
		if( sender.name.Contains( "level" ) )
		{
			// Ignores a level whose MissionUIShow font object is inactive.
			if( !sender.GetComponent< MissionUIShow >().font.gameObject.activeSelf )
            {
                return;
            }
				
			int level = int.Parse( sender.name.Substring( 5 ) );
			int fieldNum;
			// A currentFieldNum of 1 or less maps to field 0.
			if(UISelectWorld.currentFieldNum - 1 <= 0)
			{
				fieldNum = 0;
			}
			else
			{
				fieldNum = UISelectWorld.currentFieldNum-1;
			}
			
			int nowNum = 1000 + fieldNum * 35 + level;
			

			StructStageSimpleList s = SysFunctionClass.GetStageSimpleById(nowNum.ToString());
			// Stops the page list from being dragged while the stage opens.
			GameObject pagelist = GameObject.Find("PageLiest");
			if(pagelist){
				LeveLMouse mouse=pagelist.GetComponent<LeveLMouse>();
				mouse.InitMouseState();
				mouse.canMove=false;
			}
			// Without enough stamina for the stage's energy cost, a prompt is shown and nothing
			// else is written.
			if(PlayerClass.Global_Stamina < int.Parse(s.energy))
			{
				string pName = ChineseConfig.FieldShowCN[8];
				Http.ShowPromptionPop( pName, initMian2D.transform, 27 );
				return;
			}
			
			// With fewer than four stages in the history, the field is forced to 0; otherwise
			// currentFieldNum - 1 is used as it is.
			if(PlayerClass.Global_StageHistory.Count < 4){	
				UIClass.willShowMission[0] = 0;
			}
			else
				UIClass.willShowMission[0] = UISelectWorld.currentFieldNum-1;
			UIClass.willShowMission[1] = level;
			int fieldNumber;
			
			// missionInfo[35k + 34] is level 35 of field k, since the index is stage id - 1001. A
			// star on field 1's level 35 (index 69) gives fieldNumber 2.
			if(initMian2D.missionInfo[104].star[0] > 0)
			{
				fieldNumber = 3;	
			}
			else if(initMian2D.missionInfo[69].star[0] > 0)
			{
				fieldNumber = 2;	
			}
			else if(initMian2D.missionInfo[34].star[0] > 0)
			{
				fieldNumber = 1;	
			}
			else
			{
				fieldNumber = 0;	
			}
			
			if( UIClass.willShowMission[0] == fieldNumber )
            {
				UIClass.needShowInfo[0] = 1;
				// Example: field 1 gives beginNum 34, so level 10 reads mInfo[44]; field 0 gives
				// -1, so level 10 reads mInfo[9].
				int beginNum = UIClass.willShowMission[0] * 35 - 1;
				// Only levels 10, 20, 30 and 35 write needShowInfo[1]. It becomes 0 once starred,
				// otherwise 1 for 10, 20 or 30 and 2 for 35; other levels leave it unchanged.
				if(UIClass.willShowMission[1] == 10 || UIClass.willShowMission[1] == 20 || UIClass.willShowMission[1] == 30 )
				{
					if(mInfo[beginNum+level].star[0] > 0)
					{
						UIClass.needShowInfo[1] = 0;	
					}
					else
					{
						UIClass.needShowInfo[1] = 1;	
					}
				}
				else if(UIClass.willShowMission[1] == 35)
				{
					if(mInfo[beginNum+level].star[0] > 0)
					{
						UIClass.needShowInfo[1] = 0;	
					}
					else
					{
						UIClass.needShowInfo[1] = 2;	
					}
				}
			}
			else
			{
				UIClass.needShowInfo[0] = 0;
				UIClass.needShowInfo[1] = 0;  
			}
			
			
			FeedbackClass.CurrentStageID = nowNum;
			UIClass.CurrentShareID = nowNum.ToString();
			MusicCtrl.PlayEffect("open");
            Debug.Log( UISelectWorld.currentFieldNum + "," + FeedbackClass.CurrentStageID );
			FeedbackClass.Global_GameMode = FeedbackClass.ADVENTURES;
			FeedbackClass.ftimes.Clear();
			UIClass.BackToMeNum = "Mainmap2D-iphone";
			
			// Each tutorial shows once per user, only at a history count of exactly 12 or 18, and
			// its PlayerPrefs key is written before showing.
			if ( nowNum == 1013 && PlayerClass.Global_StageHistory.Count == 12 ) 
			{
				if ( !PlayerPrefs.HasKey( PlayerClass.Global_UserId + "H37" ) ) 
				{
					PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H37", 1 );
					UITutorialController.ShowCurrentTutorial ( "BuffSelect", this.gameObject );
				}
			}
			else if ( nowNum == 1019 && PlayerClass.Global_StageHistory.Count == 18 ) 
			{
				if (  !PlayerPrefs.HasKey( PlayerClass.Global_UserId + "H45" ) ) 
				{
					PlayerPrefs.SetInt( PlayerClass.Global_UserId + "H45", 1 );
					UITutorialController.ShowCurrentTutorial ( "FriendSelect", this.gameObject );
				}
			}
			
			if (SysFunctionClass.GetStageSimpleById(nowNum.ToString()).is_boss == "1") 
			{
				// Stage 1001 is index 0; an unstarred boss stage is recorded as BossMissionID.
				if (initMian2D.missionInfo[nowNum-1001].star[0] < 1)
				{
					UIClass.BossMissionID = nowNum;
				}
			}
			ShowSelectorPop();
		}
		
		else if( sender.name.Contains( "btnBack" ) )
        {
        	MusicCtrl.PlayEffect("open");
			// Destroys this panel, then has UIField go back using its stored tempClick.
			NGUITools.Destroy(gameObject);
			
			GameObject anchor = GameObject.Find("Anchor");
			UIField field = anchor.GetComponent<UIField>();
			field.ChangeBack(field.tempClick);
        }
        else if ( sender.name.Contains( "btnNext" ) )
        {
        	MusicCtrl.PlayEffect("open");
            // Slides one page of 2732 units left; colliders stay off until the finished tween
            // calls Reset on this object.
            TweenPosition tw=pageList.AddComponent<TweenPosition>();
            tw.duration=0.5f;
            tw.from=pageList.transform.localPosition;
            tw.to=tw.from+Vector3.left*2732;
            tw.Play();
            tw.eventReceiver=this.gameObject;
            Box(false);
            tw.callWhenFinished="Reset";
        }
		else if ( sender.name.Contains( "btnPrevious" ) )
        {
        	MusicCtrl.PlayEffect("open");
            TweenPosition tw=pageList.AddComponent<TweenPosition>();
            tw.duration=0.5f;
            tw.from=pageList.transform.localPosition;
            tw.to=tw.from+Vector3.right*2732;
            tw.Play();
            tw.eventReceiver=this.gameObject;
            Box(false);
            tw.callWhenFinished="Reset";
        }
		
		else if( sender.name.Contains( "btnClean" ) )
        {
			MusicCtrl.PlayEffect("open");
			GameObject saoDangPanel = Instantiate(Resources.Load("Prefabs/nornetro/SaoDangCenter/SaoDangPanel")) as GameObject;
			saoDangPanel.transform.parent = transform;
			saoDangPanel.transform.localPosition = Vector3.zero;
			saoDangPanel.transform.localScale = Vector3.one;
			// The sender's parent is the level object; here the field part is currentFieldNum - 1
			// without the floor at 0 used for level clicks.
			int mID = int.Parse(sender.transform.parent.name.Substring(5));
			UnityEngine.Debug.LogError("current Num : " + UISelectWorld.currentFieldNum);
			FeedbackClass.CurrentStageID = 1000+(UISelectWorld.currentFieldNum-1)*35+mID;
			GameObject pagelist = GameObject.Find("PageLiest");
			if(pagelist){
				LeveLMouse mouse=pagelist.GetComponent<LeveLMouse>();
				mouse.InitMouseState();
				mouse.canMove=false;
			}
        }
    }
	
	void Reset()
	{
		back.SetActive( true );
		Box( true );
	}
	
	void _generateSelectTemple()
	{
		// The first call after refreshTeamFriendState clears cancels the repeat, so only one
		// selector is built and placed at y 1500.
		if( UIClass.refreshTeamFriendState )
		{
			return ;	
		}
		
		CancelInvoke( "_generateSelectTemple" );
		
		GameObject memberBuffSelectedController = Instantiate( Resources.Load("Prefabs/nornetro/MainMap/MemberBuffSelect") ) as GameObject;
        memberBuffSelectedController.transform.parent = transform;
        memberBuffSelectedController.gameObject.name = "MemberBuffSelect";
        memberBuffSelectedController.transform.localScale = new Vector3( 1, 1, 1 );
        memberBuffSelectedController.transform.localPosition = new Vector3( 0, 1500, -20 );
		memberBuffController = memberBuffSelectedController.GetComponent< UIMemberBuffSelectController >().MemeberBuffSelectedController;
		
		// Team, buff and map info are filled only the first time.
		if( !generateTeamInfo )
		{
			generateTeamInfo = true;
			memberBuffController.UpdateTeamateList();
			memberBuffController.UpdateBuffInfo();
			memberBuffController.UpdateMapInfo();
		}
	}
	
	IEnumerator DownRecommendedBuddyList()
	{
		InvokeRepeating( "_generateSelectTemple", 0.1f, 0.1f );
		yield return null;
	}
	
	public void ShowSelectorPop()
	{
        if( PlayerClass.Global_StageHistory.Count >= 12 )
        {
			memberBuffController.CurrentStageID = FeedbackClass.CurrentStageID.ToString();
			memberBuffController.UpdateMapInfo();
			
			// The first showing skips refreshBuffInfo; later showings refresh the buff info before
			// the animation plays.
			if( refreshSelectInfo )
			{
				memberBuffController.refreshBuffInfo();
			}
			
			memberBuffController.transform.parent.GetComponent<UIMemberBuffSelectController>().DDAnimation.Play();
			memberBuffController.transform.parent.GetComponent<UIMemberBuffSelectController>().AddBlackBGEffection();
			
			if( !refreshSelectInfo )
			{
				refreshSelectInfo = true;	
			}
        }
        else
        {
            // Below 12 stages there is no selector, so the game moves to the Transition scene with
            // Main as the next scene.
            UIClass.NextSceneName = "Main";
            Application.LoadLevel( "Transition" );
        }
	}

    public void Box(bool b)
    {
        // Every btn or level object under pageList must carry a BoxCollider; turning them off
        // blocks clicks during a slide.
        foreach (Transform child in pageList.GetComponentsInChildren<Transform>())
        {
            if (child.name.Contains("btn") || child.name.Contains("level"))
            {
                child.GetComponent<BoxCollider>().enabled=b;
            }
        }
    }
	
	bool _getCurrentEquipmentMaxInfo ( int id )
	{
		ObtainedEquiptmentStruct ee = EquipmentClass.GetCurrentObtainedEquiptEnhanceDetail( id );
		int i_exp = ee.ExpValue;
		int i_level = ee.EquitLevel;
		EquiptmentEnhanceStruct es = EquipmentClass.GetCurrentEquiptEnhanceDetail( id, i_level.ToString() );
		int i_exp_max = es.EquitProficiency;
		
		bool isMax = false;
		
		// Max only when the experience equals the current level's EquitProficiency and that
		// level's EnhancePriceValue is positive.
		if ( i_exp == i_exp_max )
		{
			EquiptmentEnhanceStruct es1 = EquipmentClass.GetCurrentEquiptEnhanceDetail( id, i_level.ToString() );
			
			if ( es1.EnhancePriceValue > 0 )		//有下一级，所以是满级
			{
				isMax =  true;
			}
		}
	
		return isMax;
	}
	
	void _setMaxInitial ()
	{
		// Weapon, cloth and ring in turn; Start reads these flags for the strengthening tutorial.
		max1 = _getCurrentEquipmentMaxInfo( int.Parse( PlayerFunctionClass.GetEquipmentById( PlayerClass.Global_CurrentWeaponId.ToString() ).id ) );
		max2 = _getCurrentEquipmentMaxInfo( int.Parse( PlayerFunctionClass.GetEquipmentById( PlayerClass.Global_CurrentClothId.ToString() ).id ) );
		max3 = _getCurrentEquipmentMaxInfo( int.Parse( PlayerFunctionClass.GetEquipmentById( PlayerClass.Global_CurrentRingId.ToString() ).id ) );
	}
}

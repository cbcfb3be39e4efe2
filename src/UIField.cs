/*
 * Drives a horizontally paged map of four field panels built with NGUI. It builds the pages from
 * prefabs, lets the player drag or flick between them, and zooms an unlocked field into a
 * level-selection screen between two sliding cloud sprites. Input is read only while
 * UIMain.currentMode is 1: InputFunction records press and release, StateCheck classifies the
 * gesture, and PosCheck either drags the "fieldlist" parent or tweens it to a page, after which
 * MoveStateInit leaves a collider only on the page in view. A field after the first counts as
 * unlocked when the last mission of the field before it, missionInfo[field*35-1], has a star.
 * Steps chain through NGUI tweens whose callWhenFinished names a method that is sent to
 * eventReceiver, here this GameObject, so those strings must match method names below.
 */
using UnityEngine;
using System.Collections;

public class UIField : MonoBehaviour {
	public System.Collections.ArrayList fieldNames;
	
	public System.Collections.ArrayList fieldPositions;
	
	public GameObject currentField;

    /// <summary>
    /// One-based number of the page in view or to be opened; CurrentNumberCheck and
    /// RefreshMoveState keep moveState in step with it.
    /// </summary>
    public int currentFieldNumber;

    public static UIField instance;
	
	public int currentNumber;
	
	/// <summary>
	/// Number of field pages; InitMissionShow uses it as the bound when moving on to the next
	/// field.
	/// </summary>
	private const int MoveStateCount = 4;
	
	//1 -> <- 2 -> <- 3 -> <- 4 ->
	public enum MoveState {
		/// <summary>
		/// Page states are powers of two so that StateCheck can step to a neighbouring page with a
		/// one-bit shift: TWO (2) &gt;&gt; 1 gives ONE, and TWO &lt;&lt; 1 gives THREE (4).
		/// </summary>
		ONE=1,TWO=2,THREE=4,FOUR=8
    };
	
 	/// <summary>
 	/// Length in seconds of the page-snap, land and cloud tweens.
 	/// </summary>
 	private float animationDuration = 0.5F;
	
	void Awake ( ){
		// moveRate scales drag offsets in PosCheck. RightX is the page width, Screen.width scaled
		// by 384/Screen.height: a 1920x1080 screen gives round(682.67) = 683 and moveRate
		// 1024/1920 ≈ 0.533.
		moveRate = 1024f / Screen.width;
		RightX = Mathf.Round(Screen.width * (384f / Screen.height));
		mInfo = gameObject.GetComponent<InitMian2D>();
	}
	
	/// <summary>
	/// Set by StateCheck on a flick so that PosCheck keeps the page it chose instead of recomputing
	/// one from the list position.
	/// </summary>
	bool isFast = false;
	
	const float moveDuration = 0.5f;
	/// <summary>
	/// The four field pages built by InitMissionShow or init. destoryField and reset walk this
	/// array, so every slot must hold an object by the time they run.
	/// </summary>
	public GameObject[] lands = new GameObject[4];
	public GameObject fieldObj;
	/// <summary>
	/// Field last clicked, or the page shown by InitMissionShow; Level3Open zooms it.
	/// </summary>
	public GameObject tempClick;
	/// <summary>
	/// The "fieldlist" container whose x position selects the visible page; page n rests at x =
	/// -(n-1)*RightX.
	/// </summary>
	public GameObject parent;
	
	/// <summary>
	/// True from a press on a field until the release; MoveFunction classifies and moves the list
	/// only while it is set.
	/// </summary>
	private bool isListener = false;
	public MouseState mouseState = MouseState.None;
	private float moveRate = 1.0f;
	/// <summary>
	/// Per-frame horizontal mouse delta divided by 384.
	/// </summary>
	private float mouseOffest;
	
	/// <summary>
	/// Vector3.forward marks these positions as unset. Input.mousePosition has a z of 0, so a
	/// recorded position can't equal the marker.
	/// </summary>
	private Vector3 firstPos = Vector3.forward;
	private Vector3 tempPos = Vector3.forward;
	private Vector3 finalPos = Vector3.forward;
	
	/// <summary>
	/// Time.time at press and at release; StateCheck treats a release within 0.5 s of the press as
	/// a possible flick.
	/// </summary>
	public float firstTime;
	public float finalTime;
	/// <summary>
	/// Zero-based field index that RefreshMissionUI derives from moveState.
	/// </summary>
	public int intState;
	public InitMian2D mInfo;
	public UIMainButtons uiMainButtons;
	public GameObject effectLock;
	private int missionState;
	/// <summary>
	/// Allows loadSelectLevel to add one level-select instance; it is cleared after adding and set
	/// again by ChangeBack.
	/// </summary>
	private bool canAdd = true;
	private GameObject effect_1;
	private GameObject effect_2;
	private GameObject effect_3;
	public enum MouseState {
		None,
		FastMove,
		Drag
	};
	public MoveState moveState = MoveState.ONE;
	
	void Start() {
		
		// In field mode, the first six map lands stop their LandSize component and shrink to 0.8
		// scale; allMainField[6] is left as it is.
		if (isCurrentMode_FieldMode()) {
			for (int i = 0;i < 6;++i) {
				allMainField[i].GetComponent<LandSize>().enabled = false;
				allMainField[i].transform.localScale = Vector3.one * 0.8f;
			}
		}
	}

    /// <summary>
    /// Seven map lands. Index 6 is the centre piece: Land7Pic switches its first four children, and
    /// LandMoveFunction uses its entry to drive the ball rotation.
    /// </summary>
    public GameObject[] allMainField = new GameObject[7];

    /// <summary>
    /// fieldClick clears this while a field is zoomed so that Update skips paging; SizeBig sets it
    /// again.
    /// </summary>
    public bool fieldCanMove = true;

    /// <summary>
    /// Lets MoveFunction turn off the colliders under parent once per drag, so that the release of
    /// a drag is not taken as a click; each new press sets it back.
    /// </summary>
    bool canClose = true;
    /// <summary>
    /// Target offsets for the Effect_1, Effect_2 and Effect_3 children, indexed by field (0 to 3).
    /// init and reset use half of each entry, e.g. e1V3[2]/2 = (-50, 90, 0).
    /// </summary>
    public static Vector3[] e1V3 = {Vector3.up * 200,Vector3.up * 150,new Vector3(-100,180,0),Vector3.up * 190};
    public static Vector3[] e2V3 = {Vector3.down * 160,Vector3.down * 95,Vector3.down * 150,Vector3.down * 170};
    public static Vector3[] e3V3 = {Vector3.zero,Vector3.zero,new Vector3(110,110,0),new Vector3(110,-150,0)};

    /// <summary>
    /// Passed as the argument of the "Show" message to each clickable mission entry in
    /// RefreshMissionUI.
    /// </summary>
    public static bool openSaoDang = false;

    /// <summary>
    /// InitMissionShow sets this when UIClass.ShowAddFriend was set, just before clearing that
    /// flag.
    /// </summary>
    public static bool needShow = false;

    void Update () {
		if (!isCurrentMode_FieldMode()) {
			return ;
		}
		if (fieldCanMove) {
			MoveFunction();	
		}
	}

    #region NEW land animation
    #region LandPos function
    /// <summary>
    /// Reveals map lands for the player's level band. When LandPosCheck reports a newly reached
    /// band, each land except animeNum is shown or hidden, and on the centre land (index 6) uiBall
    /// and ball are tweened to the new land's angle; CreateNewLand runs once uiBall finishes.
    /// Otherwise the lands are only shown or hidden. Both paths read landPos after LandPosCheck has
    /// refilled it.
    /// </summary>
    public void LandMoveFunction() {
        if (LandPosCheck()) {
            UIClass.willShowMission[0] = -1;
            UIClass.willShowMission[1] = -1;
            for (int i = 0; i < allMainField.Length; ++i) {
                if (i != animeNum) {
                   
                    // Vector3.up in landPos marks a land that is not open in the current band; any
                    // other value is a z rotation in degrees.
                    if (landPos[i] == Vector3.up)
                        allMainField[i].SetActive(false);
                    else {
                        allMainField[i].SetActive(true);
                        allMainField[i].GetComponent<LandSize>().enabled = true;
                        if (i == 6) {
                            TweenRotation tr = uiBall.GetComponent<TweenRotation>();
                            if (tr)
                                Destroy(tr);
                            // Any running rotation tween is removed first so that the new one
                            // starts from the current rotation.
                            tr = uiBall.AddComponent<TweenRotation>();
                            tr.from = uiBall.transform.localRotation.eulerAngles;
                            // e.g. in band F4, animeNum is 3 and landPos[3] is (0,0,150), so
                            // uiBall turns to z = 150 and ball to 150/1.5 = 100.
                            tr.to = landPos[animeNum];
                            tr.duration = animationDuration;
                            tr.callWhenFinished = "CreateNewLand";
                            tr.eventReceiver = gameObject;

                            TweenRotation tr2 = ball.GetComponent<TweenRotation>();
                            if (tr2)
                                Destroy(tr2);
                            tr2 = ball.AddComponent<TweenRotation>();
                            tr2.from = ball.transform.localRotation.eulerAngles;
                            tr2.to = landPos[animeNum] / 1.5F;
                            tr2.duration = animationDuration;
                        }
                    } 
                }
            }
        }
        else {
            for (int i = 0; i < allMainField.Length; ++i) {
                if (landPos[i] == Vector3.up)
                    allMainField[i].SetActive(false);
                else
                    allMainField[i].GetComponent<LandSize>().enabled = true;
            }
        }
        
	}

    /// <summary>
    /// Runs when uiBall's rotation tween ends: the new land grows from zero to 1.2 scale, then
    /// ShowNewLandLabel runs.
    /// </summary>
    void CreateNewLand() {
        allMainField[animeNum].SetActive(true);
        TweenScale ts = allMainField[animeNum].AddComponent<TweenScale>();
        ts.from = Vector3.zero;
        ts.to = Vector3.one * 1.2F;
        ts.duration = animationDuration;
        ts.callWhenFinished = "ShowNewLandLabel";
        ts.eventReceiver = gameObject;
    }
    void ShowNewLandLabel() {
        ShowLandOpen.SetActive(false);
        // Saving the current level makes the next LandPosCheck find the same band, so the reveal
        // plays once per band.
        PlayerPrefs.SetInt(PlayerClass.Global_UserId + "level", PlayerClass.Global_Level);
    }
    /// <summary>
    /// Per-land target: Vector3.up for hidden, otherwise a z angle; filled by LandPosPass.
    /// </summary>
    public Vector3[] landPos = new Vector3[7];

    /// <summary>
    /// Index of the land that appears in the newest band. F2 leaves it unchanged, which holds
    /// because F2 is the lowest band and a rise can't end there.
    /// </summary>
    public int animeNum = -1;

    /// <summary>
    /// Band of the current level, set by LandPosCheck.
    /// </summary>
    public FieldState nowFState;
    public GameObject ShowLandOpen;
    /// <summary>
    /// Fills landPos for nowFState. Each higher band opens one more land and names it in animeNum
    /// (F3 land 2, F4 land 3, F5 land 1, F6 land 0); lands 4, 5 and 6 are open in every band.
    /// </summary>
    void LandPosPass() {
        switch (nowFState) {
            case FieldState.F2:
                landPos[0] = Vector3.up; landPos[1] = Vector3.up; landPos[2] = Vector3.up; landPos[3] = Vector3.up;
                landPos[4] = Vector3.forward * 120; landPos[5] = Vector3.forward * 60; landPos[6] = Vector3.forward * 90;
                break;
            case FieldState.F3:
                landPos[0] = Vector3.up; landPos[1] = Vector3.up; landPos[2] = Vector3.forward * 30; landPos[3] = Vector3.up;
                landPos[4] = Vector3.forward * 120; landPos[5] = Vector3.forward * 60; landPos[6] = Vector3.forward * 90;
                animeNum = 2;
                break;
            case FieldState.F4:
                landPos[0] = Vector3.up; landPos[1] = Vector3.up; landPos[2] = Vector3.forward * 30; landPos[3] = Vector3.forward * 150;
                landPos[4] = Vector3.forward * 120; landPos[5] = Vector3.forward * 60; landPos[6] = Vector3.forward * 90;
                animeNum = 3;
                break;
            case FieldState.F5:
                landPos[0] = Vector3.up; landPos[1] = Vector3.forward * 180; landPos[2] = Vector3.forward * 30; landPos[3] = Vector3.forward * 150;
                landPos[4] = Vector3.forward * 120; landPos[5] = Vector3.forward * 60; landPos[6] = Vector3.forward * 90;
                animeNum = 1;
                break;
            case FieldState.F6:
                landPos[0] = Vector3.zero; landPos[1] = Vector3.forward * 180; landPos[2] = Vector3.forward * 30; landPos[3] = Vector3.forward * 150;
                landPos[4] = Vector3.forward * 120; landPos[5] = Vector3.forward * 60; landPos[6] = Vector3.forward * 90;
                animeNum = 0;
                break;

        }
    }
    /// <summary>
    /// Compares the band of the level saved by ShowNewLandLabel with the band of the current level.
    /// Both branches refresh nowFState and landPos, but only a rise shows ShowLandOpen and returns
    /// true. A missing key reads as 0 from PlayerPrefs.GetInt, so a first run compares against the
    /// band of level 0.
    /// </summary>
    bool LandPosCheck() {
        int playerLocalLevel = PlayerPrefs.GetInt(PlayerClass.Global_UserId + "level");
        int playerLevel = PlayerClass.Global_Level;
        if (StateCk(playerLocalLevel) < StateCk(playerLevel)) {
            nowFState = (FieldState)StateCk(playerLevel);
            LandPosPass();
            ShowLandOpen.SetActive(true);
            return true;
        }
        else {
            nowFState = (FieldState)StateCk(playerLevel);
            LandPosPass();
            return false;
        }
    }

    /// <summary>
    /// Maps a level to a FieldState number with nested thresholds. Any level of 30 or more gives
    /// F6, levels from Inc[2] up to 29 give F5, and so on down to F2 below Inc[0]. The bands come
    /// out in order only if Inc[0] ≤ Inc[1] ≤ Inc[2] ≤ 30.
    /// </summary>
    int StateCk(int i) {
        FieldState rF;
        if (i < 40) {
            rF = FieldState.F6;
            if (i < 30) {
                rF = FieldState.F5;
                if (i < PlayerClass.Global_Config_Model_Open_Level_Inc[2]) {
                    rF = FieldState.F4;
                    if (i < PlayerClass.Global_Config_Model_Open_Level_Inc[1]) {
                        rF = FieldState.F3;
                        if (i < PlayerClass.Global_Config_Model_Open_Level_Inc[0]) {
                            rF = FieldState.F2;
                        }
                    }
                }
            }
        }
        else
            rF = FieldState.F6;
        return (int)rF ;
    }

    /// <summary>
    /// Sets currentNumber to the highest unlocked field by testing, in turn, the gate missions 34,
    /// 69 and 104, the last missions of fields 1, 2 and 3. A field counts only if every earlier
    /// gate is starred too.
    /// </summary>
    public void CurrentNumberCheck() {
        if (mInfo.missionInfo[34].star[0] > 0) {
            currentNumber = 2;
            moveState = MoveState.TWO;
            if (mInfo.missionInfo[69].star[0] > 0) {
                currentNumber = 3;
                moveState = MoveState.THREE;
                if (mInfo.missionInfo[104].star[0] > 0) {
                    currentNumber = 4;
                    moveState = MoveState.FOUR;
                }
            }
        }
        else {
            currentNumber = 1;
            moveState = MoveState.ONE;
        }
    }


    /// <summary>
    /// Leaves active only the child of the centre land that matches currentNumber; e.g.
    /// currentNumber 2 keeps child 1. The centre land needs at least four children.
    /// </summary>
    public void Land7Pic() {
        for (int j = 0; j < 4; ++j) {
            if (j + 1 == currentNumber) {
                allMainField[6].transform.GetChild(j).gameObject.SetActive(true);
            }
            else
                allMainField[6].transform.GetChild(j).gameObject.SetActive(false);
        }
    }


    #endregion
    #endregion

    #region MyFunction
	/// <summary>
	/// Runs each Update while paging is allowed: it reads the pointer, then, while the press lasts,
	/// classifies it and moves the list.
	/// </summary>
	private void MoveFunction() {
		//滑动面板
		InputFunction();
		if (isListener) {
			//计算状态
			StateCheck();
			PosCheck();
		}

		if (mouseState == MouseState.Drag && canClose) {
			// After the snap, MoveStateInit turns on the collider of the visible page only.
			foreach (Transform t in parent.GetComponentsInChildren<Transform>()) {
				if (t.GetComponent<BoxCollider>())
					t.GetComponent<BoxCollider>().enabled = false;
			}
			canClose = false;
		}
	}
	
	/// <summary>
	/// Stops each UISpriteAnimation under the "Anime" child of every page; every page must have
	/// that child.
	/// </summary>
	void Animekiru(){
		for (int i = 0; i < parent.transform.GetChildCount(); i++) {
			Transform animeObj = parent.transform.GetChild(i).FindChild("Anime");
			for (int j = 0; j < animeObj.GetChildCount(); j++) {
				animeObj.GetChild(j).GetComponent<UISpriteAnimation>().enabled = false;
			}
		}
	}
	
	/// <summary>
	/// A press starts tracking only when the ray hits an object whose grandparent is named like
	/// fieldObj. A release always ends tracking and snaps the list, and a held press updates
	/// mouseOffest each frame.
	/// </summary>
	void InputFunction() {
		if (Input.GetMouseButtonDown(0) && !isListener) {
			Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if( Physics.Raycast( ray,out hit ) )
				
			{
                // A hit object whose parent has no parent is ignored.
                if (hit.transform.parent.parent == null) {
                    return;
                }
				if (hit.transform.parent.parent.name == fieldObj.name){
					
					// Stops a page snap that is still running so that the drag starts from where
					// the list is now.
					if (parent.GetComponent<TweenPosition>() != null)
						NGUITools.Destroy(parent.GetComponent<TweenPosition>());

					firstPos = Input.mousePosition;
					firstTime = Time.time;
					isListener = true;
					finalPos = Vector3.forward;
					// The back button is disabled for the gesture; Animehoso enables it again when
					// the snap ends.
					uiMainButtons.btn_back.GetComponent<BoxCollider>().enabled = false;
					canClose = true;
				}
			}
		}
		if (Input.GetMouseButtonUp(0)) {

			Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
			finalPos = Input.mousePosition;
			finalTime = Time.time;
			isListener = false;
			tempPos = Vector3.forward;
			// StateCheck sees finalPos set and may detect a flick. mouseState is then forced to
			// FastMove so that PosCheck always snaps to a page, and InputInit clears the gesture.
			StateCheck();
			mouseState = MouseState.FastMove;
			PosCheck();
			InputInit();
		}
		if (Input.GetMouseButton(0) && isListener) {
			// The first held frame only seeds tempPos with the press point, which gives an offset
			// of 0.
			if (tempPos == Vector3.forward) {
				tempPos = firstPos;
                mouseOffest = 0;
			}
			else {
				// The delta is divided by 384: a 96-pixel move gives 0.25, which PosCheck scales
				// by moveRate.
				mouseOffest = (Input.mousePosition.x - tempPos.x) / 24f / 16f;
				tempPos = Input.mousePosition;
			}
		}
	}
	
	public GameObject uiBall;
	
	/// <summary>
	/// Drag adds the offset to parent's x. FastMove tweens parent to the page for moveState and
	/// ends in Animehoso.
	/// </summary>
	void PosCheck() {
		switch(mouseState) {
		case(MouseState.Drag): {
                Transform t = parent.transform.parent;
                // With no parent, localPosition is the world position, so the offset is applied in
                // world units; assigning the parent back keeps that world position.
                parent.transform.parent = null;
                parent.transform.localPosition += new Vector3(mouseOffest * moveRate, 0, 0);
                parent.transform.parent = t;
				}
				break;
		case(MouseState.FastMove) : {
			//判断当前应该往那个方向设置状态
			if (!isFast) {
				// Without a flick, the page is picked from parent's x. With RightX 683 the
				// interval is -341.5: x in [-341.5, 0) gives ONE, [-1024.5, -341.5) gives TWO,
				// [-1707.5, -1024.5) gives THREE and [-2049, -1707.5) gives FOUR. An x at or above
				// 0, or below -2049, keeps the current state.
				float interval = -RightX/2;
				float localX = parent.transform.localPosition.x;
				if (localX < 0 && localX >= interval) {
					moveState = MoveState.ONE;
				}
				else if (localX < interval && localX >= interval * 3) {
					moveState = MoveState.TWO;
				}
				else if (localX < interval*3 && localX >= interval * 5) {
					moveState = MoveState.THREE;
				}
				else if (localX < interval * 5 && localX >= interval * 6) {
					moveState = MoveState.FOUR;
				}
			}
				TweenPosition tp = parent.GetComponent<TweenPosition>();
				if (tp != null)
					NGUITools.Destroy(parent.GetComponent<TweenPosition>());
					
				TweenPosition tweenPosition = parent.AddComponent<TweenPosition>();

				tweenPosition.from = parent.transform.localPosition;
				tweenPosition.duration = animationDuration;
				
				tweenPosition.callWhenFinished = "Animehoso";
				tweenPosition.eventReceiver = gameObject;
				
				// Page n rests at x = -(n-1)*RightX, which puts that field where field0 starts.
				switch(moveState) {
				case (MoveState.ONE) : {
					tweenPosition.to = new Vector3(0,0,0);
				}break;
				case (MoveState.TWO) :
				{
					tweenPosition.to = new Vector3(-RightX, 0,0);
				}break;
				case (MoveState.THREE) :
				{
					tweenPosition.to = new Vector3(-RightX * 2, 0,0);
				}break;
				case (MoveState.FOUR) : {
					tweenPosition.to = new Vector3(-RightX * 3, 0,0);
				}break;
				}
			}
			break;
		}	
	}
	
	/// <summary>
	/// Runs when a page snap or the intro ends: the back button collider comes back on and only the
	/// visible field stays clickable.
	/// </summary>
	void Animehoso(){
			uiMainButtons.btn_back.GetComponent<BoxCollider>().enabled = true;
			MoveStateInit();
	}
	/// <summary>
	/// True while field i is locked, that is, while the last mission of field i-1 has no star; for
	/// i = 1 it reads missionInfo[34].
	/// </summary>
	bool canShowAnime(int i) {
		
		if (mInfo.missionInfo[(i) * 35 - 1].star[0] > 0) {
			return false;
		}
		return true;
	}
	/// <summary>
	/// Puts every gesture value back to its unset marker; called after each release and before
	/// zooming or returning.
	/// </summary>
	public void InputInit() {
		firstPos = Vector3.forward; tempPos = Vector3.forward; finalPos = Vector3.forward;
		firstTime = -1; finalTime = -1;
		mouseState = MouseState.None; mouseOffest = 0;
		isFast = false;
	}
	/// <summary>
	/// While the press lasts (finalPos unset), the state becomes Drag once a press has been
	/// recorded. After release, a gesture of at most 0.5 s covering at least RightX/30 pixels is a
	/// flick, which needs about 22.8 pixels when RightX is 683. Moving right shifts moveState down
	/// one page and moving left shifts it up one; ONE and FOUR stay put at the ends.
	/// </summary>
	void StateCheck() {
		if (finalPos == Vector3.forward) {
			if (firstPos == Vector3.forward )
				mouseState = MouseState.None;
			else
				mouseState = MouseState.Drag;
		}
		else if ((finalTime - firstTime <= 0.5f) && (Mathf.Abs(finalPos.x - firstPos.x) >= RightX / 30)) {

			if ((finalPos.x - firstPos.x) > 0) {
				if (((int)moveState >> 1) >= 1)
					moveState = (MoveState)((int)moveState >> 1);
			}else {
				if (((int)moveState << 1) <= 8)
					moveState = (MoveState)((int)moveState << 1);
			}
			isFast = true;
			mouseState = MouseState.FastMove;
		}
		else {
			mouseState = MouseState.None;
		}
	}
	
	/// <summary>
	/// Page width shared by every instance, set in Awake and read wherever pages are placed.
	/// </summary>
	public static float RightX = 0;
	public static float TopY = 0;
	/// <summary>
	/// Finds the pages by the names field0 to field3 given when they were built; moveState picks
	/// the single page that keeps its collider.
	/// </summary>
	void MoveStateInit() {
		Transform a = parent.transform.FindChild("field0");
		Transform b = parent.transform.FindChild("field1");
		Transform c = parent.transform.FindChild("field2");
		Transform d = parent.transform.FindChild("field3");
		switch(moveState) {
		case (MoveState.ONE) : {
			
			a.GetComponent<BoxCollider>().enabled = true;
			b.GetComponent<BoxCollider>().enabled = false;
			c.GetComponent<BoxCollider>().enabled = false;
			d.GetComponent<BoxCollider>().enabled = false;
		}break;
		case (MoveState.TWO) :
		{
			a.GetComponent<BoxCollider>().enabled = false;
			b.GetComponent<BoxCollider>().enabled = true;
			c.GetComponent<BoxCollider>().enabled = false;
			d.GetComponent<BoxCollider>().enabled = false;
		}break;
		case (MoveState.THREE) :
		{
			a.GetComponent<BoxCollider>().enabled = false;
			b.GetComponent<BoxCollider>().enabled = false;
			c.GetComponent<BoxCollider>().enabled = true;
			d.GetComponent<BoxCollider>().enabled = false;
		}break;
		case (MoveState.FOUR) : {
			a.GetComponent<BoxCollider>().enabled = false;
			b.GetComponent<BoxCollider>().enabled = false;
			c.GetComponent<BoxCollider>().enabled = false;
			d.GetComponent<BoxCollider>().enabled = true;
		}break;
		}
	}
	void Box(bool b) {
		foreach (Transform t in parent.GetComponentsInChildren<Transform>()) {
			if (t.GetComponent<BoxCollider>())
				t.GetComponent<BoxCollider>().enabled = b;
		}
	}
	/// <summary>
	/// Values outside 1 to 4 leave moveState unchanged.
	/// </summary>
	void RefreshMoveState() {
		switch(currentNumber) {
 			case 1 : moveState = MoveState.ONE;break;
			case 2 : moveState = MoveState.TWO;break;
			case 3 : moveState = MoveState.THREE;break;
			case 4 : moveState = MoveState.FOUR;break;
		}
	}

		/// <summary>
		/// Rebuilds the pages directly in field mode. The page comes from
		/// UIClass.willShowMission[0], a zero-based field, and moves on to the next field when
		/// needShowInfo[1] is 2 and that field is now unlocked. Otherwise the field is opened with
		/// its level-select screen already added.
		/// </summary>
		public void InitMissionShow() {
		bool showSecond = false;

		if (UIClass.needShowInfo[0] == 0) {
			showSecond = false;
			currentNumber = UIClass.willShowMission[0] + 1;
			RefreshMoveState();
		}else if (UIClass.needShowInfo[1] == 2){
			// e.g. willShowMission[0] of 1 checks missionInfo[69]; if it is starred, currentNumber
			// becomes 3 and the newly unlocked field is shown instead of a level list.
			if (UIClass.willShowMission[0] + 1 < MoveStateCount
				&& mInfo.missionInfo[(UIClass.willShowMission[0] + 1) * 35 - 1].star[0] > 0) {
				showSecond = true;
				currentNumber = UIClass.willShowMission[0] + 2;
				RefreshMoveState();
			}else {
				showSecond = false;
				currentNumber = UIClass.willShowMission[0] + 1;
				RefreshMoveState();
			}
		}else {
			showSecond = false;
			currentNumber = UIClass.willShowMission[0] + 1;
			RefreshMoveState();
		
		}
		UIMain.currentMode = 1;
        GameObject covergameObject = GameObject.Find("cover");
        NGUITools.SetActiveChildren(covergameObject, true);
        fieldNames = LevelDesign.sharedDesign.getFieldName();
        string address = "Prefabs/Mainmap2D/";
        currentField = allMainField[6];
        UIMain.instance.uiField = GetComponent<UIField>();
        parent = GameObject.Find("fieldlist");
        clear(parent.transform);
        // Once the children sit at RightX*i, this puts the page for currentNumber at x = 0.
        parent.transform.localPosition = new Vector3((currentNumber - 1) * -RightX, 0, 0);
        
        int i = 0;
        foreach (string s in fieldNames) {
            GameObject go = Resources.Load(address + s) as GameObject;
            GameObject child = null;
            child = NGUITools.AddChild(parent, go);
            
            // Field 0 skips the lock check. Later fields are greyed and show their lock while
            // their gate mission (i*35-1) has no star; the children are matched by name
            // containment.
            if (i != 0) {
                foreach (Transform t in child.GetComponentsInChildren<Transform> ()) {
		                        
                    if (t.name.Contains("Label")) {
                        fFont = t.gameObject;
                    }
                    else if (t.name.Contains("lock")) {
                        fLock = t.gameObject;
                    }
                    else if (t.name.Contains("StarShow")) {
                        fStar = t.gameObject;
                    }
                }

                if (mInfo.missionInfo[(i) * 35 - 1].star[0] > 0) {
                    fStar.SetActive(true);
                    fFont.SetActive(true);
                    fLock.SetActive(false);
                }
                else {
                    child.GetComponent<UISprite>().color = new Color(99.0F/255, 99.0F / 255, 99.0F / 255, 1.0F);
                    fFont.SetActive(true);
                    fLock.SetActive(true);
                    fStar.SetActive(false);
                }
            }
            lands[i] = child;
            allMainField[6].GetComponent<BoxCollider>().enabled = false;
            if (child != null) {
                addListener(child);
                // getFieldNumber and MoveStateInit rely on this "field" + index name.
                child.name = "field" + i.ToString();
                UIWidget uiWidget = child.GetComponent<UIWidget>();
                // Depths grow with the index so that later pages draw above earlier ones; Effect_1
                // and Effect_3 are fixed at 7.
                uiWidget.depth = i + 10;
                foreach (Transform t in child.GetComponentsInChildren<Transform> ()) {
		                        
                    if (t.name == "Effect_1" || t.name == "Effect_3") {
                        
		                t.gameObject.GetComponent<UIWidget>().depth = 7;
                    }
                    else if (t.name == "Effect_2") {
                        t.gameObject.GetComponent<UIWidget>().depth += i + 10;
                    }
                    else if (t.name == "Label") {
                        t.gameObject.GetComponent<UIWidget>().depth = i + 8;
                    }
                    else if (t.name == "Sprite (yj1)") {
                        t.gameObject.GetComponent<UIWidget>().depth = i + 11;
                    }
                    else if (t.name == "lock") {
                        t.gameObject.GetComponent<UIWidget>().depth = i + 12;
                    }
                    else if (t.name == "StarShow") {
                        foreach (Transform t2 in t.GetComponentsInChildren<Transform> ()) {
                            if (t2.name == "starLabel")
                                t2.GetComponent<UILabel>().depth += i + 10;
                            else if (t2.GetComponent<UIWidget>() != null)
                                t2.GetComponent<UIWidget>().depth += i + 10;
                        }
                    }
                    
                }
                // Without showSecond, the current field stays zoomed at 2.5 with its label and
                // stars hidden, matching the level-select state. With showSecond it sits at 1.7
                // and stays clickable.
                if (currentNumber == i+1) {
                    if (!showSecond) {
                        child.transform.localScale = Vector3.one * 2.5F;
                        child.transform.FindChild("StarShow").gameObject.SetActive(false);
                        GameObject go2 = child.transform.FindChild("Label").gameObject;
                        go2.SetActive(false);
                        go2.transform.localPosition = new Vector3(0, 350, 0);
                    }else {
                        child.transform.localScale = Vector3.one * 1.7F;
                        child.transform.GetComponent<BoxCollider>().enabled = true;
                    }
                }
                child.transform.localPosition = new Vector3(RightX * i, 0, 0);
                child.GetComponent<FieldSize>().enabled = false;
                ++i;
            }
        }
        if(!showSecond)
        {
            GameObject go2 = Resources.Load("Prefabs/Mainmap2D/selectlevel") as GameObject;
            // tempClick is set to the page being shown, the same role fieldClick gives it.
            tempClick = parent.transform.GetChild(UIClass.willShowMission[0]).gameObject;
            sysIns = NGUITools.AddChild(gameObject, go2);
            RefreshMissionUI();
            // The start mission moves on by one if it is already starred and needShowInfo[1] is
            // non-zero. The list page then counts ten missions per page: zero of 15 gives -1 and
            // an x of -2732, and anything over 30 gives -3.
            int zero;
            if (mInfo.missionInfo[UIClass.willShowMission[1]].star[0] > 0 
                && UIClass.needShowInfo[1] != 0) {
                zero = UIClass.willShowMission[1] + 1;
            }
            else {
                zero = UIClass.willShowMission[1];
            }
            int muchMuch = 0;
            if (zero <= 10) {
                muchMuch = 0;
            }else if (zero <= 20) {
                muchMuch = -1;
            }else if (zero <= 30) {
                muchMuch = -2;
            }else {
                muchMuch = -3;
            }
            TweenPosition.Begin(sysIns.GetComponent<UISelectLevelN>().pageList,
                                0.5F,
                                new Vector3(muchMuch * 2732, -40,0)
                                );
        }else {
            // Next-field path: it shows the unlock effect, lets all four pages resize, and
            // forwards any pending add-friend prompt through needShow.
            GameObject go2 = Instantiate(effectLock, Vector3.back, Quaternion.identity) as GameObject;
            go2.transform.parent = transform;
            go2.transform.localScale = Vector3.one;
            for (int p = 0; p < 4; ++p) {
                parent.transform.GetChild(p).GetComponent<FieldSize>().enabled = true;
            }
            
            if (UIClass.ShowAddFriend) {
                UIField.needShow = true;
            }
            UIClass.ShowAddFriend = false;
            effectLock.GetComponent<LockEffectFunction>().showEffect = true;
            GameObject.Find("UIPanel").GetComponent<UIMainButtons>().showBack = true;
        }
        uiMainButtons.HideUI();
	}
		
	
	/// <summary>
	/// Builds the pages on entering field mode and animates them in. Each page gets a MoveScript
	/// from a start position to (RightX*i, -40) over 0.75 s, with callBack as its finish target,
	/// and the current field also grows and fans out its label, stars and effects. currentMode is
	/// set to 1 only in callBack, so Update ignores input until the intro ends.
	/// </summary>
	public void init() {
		if (isCurrentMode_FieldMode()) return;
        UIMain.instance.showCover();
        string address = "Prefabs/Mainmap2D/";
        parent = GameObject.Find("fieldlist");
        clear(parent.transform);
        parent.transform.localPosition = new Vector3((currentNumber - 1) * -RightX, 0, 0);

        int i = 0;
        Debug.LogError("CurrentNumber = " + currentNumber);
        foreach (string s in fieldNames) {
            GameObject go = Resources.Load(address + s) as GameObject;
            GameObject child = null;
            int num = i - currentNumber + 1;
            child = NGUITools.AddChild(parent, go);
            Vector3 v3;
            if (i != 0) {
                foreach (Transform t in child.GetComponentsInChildren<Transform> ()) {

                    if (t.name.Contains("Label")) {
                        fFont = t.gameObject;
                    }
                    else if (t.name.Contains("lock")) {
                        fLock = t.gameObject;
                    }
                    else if (t.name.Contains("StarShow")) {
                        fStar = t.gameObject;
                    }
                }

                if (mInfo.missionInfo[(i) * 35 - 1].star[0] > 0) {
                    fStar.SetActive(true);
                    fFont.SetActive(true);
                    fLock.SetActive(false);
                }
                else {
                    child.GetComponent<UISprite>().color = new Color(99.0F / 255, 99.0F / 255, 99.0F / 255, 1.0F);
                    fFont.SetActive(true);
                    fLock.SetActive(true);
                    fStar.SetActive(false);
                }
            }
            lands[i] = child;
            child.GetComponent<BoxCollider>().enabled = false;

            // The current field's prefab must have Effect_1 and Effect_2; Effect_3 is optional.
            if (currentNumber == i + 1) {
                foreach (Transform t in child.GetComponentsInChildren<Transform> ()) {
                    if (t.name == "Effect_1") {
                        effect_1 = t.gameObject;
                    }
                    else if (t.name == "Effect_2") {
                        effect_2 = t.gameObject;
                    }
                    else if (t.name == "Effect_3") {
                        effect_3 = t.gameObject;
                    }
                }
                // Start positions: the current field starts from (currentNumber-1)*RightX. Earlier
                // fields start two slots to the left of their index and later ones at their own
                // slot, both offset by currentField's position.
                v3 = new Vector3((currentNumber - 1) * RightX, 0, 0);
                child.GetComponent<BoxCollider>().enabled = true;
                TweenScale ts = child.GetComponent<TweenScale>();
                if (ts)
                    NGUITools.Destroy(ts);
                ts = child.AddComponent<TweenScale>();
                ts.from = Vector3.one * 1.2F ;
                ts.to = Vector3.one * 1.5F;
                ts.duration = 0.750F;
                
                Transform tLabel = child.transform.FindChild("Label");
                
                TweenPosition tp = tLabel.GetComponent<TweenPosition>();
                if (tp)
                    NGUITools.Destroy(tp);
                tp = tLabel.gameObject.AddComponent<TweenPosition>();
                tp.from = transform.localPosition;
                tp.to = Vector3.up * 350F/2;
                tp.duration = 0.750F;
                
                Transform tStar = child.transform.FindChild("StarShow");
                TweenScale ts2 = tStar.GetComponent<TweenScale>();
                if (ts2)
                    NGUITools.Destroy(ts2);
                ts2 = tStar.gameObject.AddComponent<TweenScale>();
                ts2.from = Vector3.zero;
                ts2.to = Vector3.one * 0.70F;
                ts2.duration = 0.750F;

                TweenScale ts3 = effect_1.GetComponent<TweenScale>();
                TweenPosition tp2 = effect_1.GetComponent<TweenPosition>();
                if (ts3)
                    NGUITools.Destroy(ts3);
                if (tp2)
                    NGUITools.Destroy(tp2);
                tp2 = effect_1.AddComponent<TweenPosition>();
                ts3 = effect_1.AddComponent<TweenScale>();
                tp2.from = transform.localPosition;
                tp2.to = e1V3[i]/2;
                ts3.from = Vector3.zero;
                ts3.to = Vector3.one;
                tp2.duration = 0.750F;
                ts3.duration = 0.750F;

                TweenScale ts4 = effect_2.GetComponent<TweenScale>();
                TweenPosition tp3 = effect_2.GetComponent<TweenPosition>();
                TweenAlpha ta = effect_2.GetComponent<TweenAlpha>();
                if (ts4)
                    NGUITools.Destroy(ts4);
                if (tp3)
                    NGUITools.Destroy(tp3);
                if (ta)
                    NGUITools.Destroy(ta);
                tp3 = effect_2.AddComponent<TweenPosition>();
                ts4 = effect_2.AddComponent<TweenScale>();
                ta = effect_2.AddComponent<TweenAlpha>();
                tp3.from = transform.localPosition;
                tp3.to = e2V3[i]/2;
                ts4.from = Vector3.zero;
                ts4.to = Vector3.one;
                ta.from = 0;
                ta.to = 1;
                tp3.duration = 0.750F;
                ta.duration = 0.750F;
                ts4.duration = 0.750F;

                if (effect_3) {
                    TweenScale ts5 = effect_3.GetComponent<TweenScale>();
                    TweenPosition tp4 = effect_3.GetComponent<TweenPosition>();
                    if (ts5)
                        NGUITools.Destroy(ts5);
                    if (tp4)
                        NGUITools.Destroy(tp4);
                    tp4 = effect_3.AddComponent<TweenPosition>();
                    ts5 = effect_3.AddComponent<TweenScale>();
                    tp4.from = transform.localPosition;
                    tp4.to = e3V3[i]/2;
                    ts5.from = Vector3.zero;
                    ts5.to = Vector3.one;
                    tp4.duration = 0.750F;
                    ts5.duration = 0.750F;
                }
            }
			else if (i < currentNumber) {
				v3 = new Vector3((i - 2) * RightX, 0, 0) + currentField.transform.localPosition;
			}
			else {
				v3 = new Vector3((i) * RightX, 0, 0) + currentField.transform.localPosition;
			}
				
			if (child != null) {
                addListener(child);
                child.name = "field" + i.ToString();
                UIWidget uiWidget = child.GetComponent<UIWidget>();
                uiWidget.depth = i + 10;
                foreach (Transform t in child.GetComponentsInChildren<Transform> ()) {

                    if (t.name == "Effect_1" || t.name == "Effect_3") {

                        t.gameObject.GetComponent<UIWidget>().depth = 7;
                    }
                    else if (t.name == "Effect_2") {
                        t.gameObject.GetComponent<UIWidget>().depth += i + 10;
                    }
                    if (t.name == "Label") {

                        // The current field's label draws above the others during the intro (depth
                        // i+20); callBack returns it to i+8.
                        if (currentNumber == i + 1) {
                            t.gameObject.GetComponent<UIWidget>().depth = i + 20;
                        }
                        else {
                            t.gameObject.GetComponent<UIWidget>().depth = i + 8;
                        }
                    }
                    else if (t.name == "Sprite (yj1)") {
						
                        t.gameObject.GetComponent<UIWidget>().depth = i + 11;
                    }
                    else if (t.name == "lock") {
                        t.gameObject.GetComponent<UIWidget>().depth = i + 12;

                    }
                    else if (t.name == "StarShow") {
                        foreach (Transform t2 in t.GetComponentsInChildren<Transform> ()) {
                            if (t2.name == "starLabel")
                                t2.GetComponent<UILabel>().depth += i + 10;
                            else if (t2.GetComponent<UIWidget>() != null)
                                t2.GetComponent<UIWidget>().depth += i + 10;
                        }
                    }					
                }
                MoveScript ms = child.AddComponent<MoveScript> ();
                ms.fromPosition =  v3;
                ms.toPosition = new Vector3(RightX * i, -40, 0);
                ms.durationTime = 0.75f;
                ms.callWhenFinished = "callBack";
                ms.eventReceiver = gameObject;
				
                ms.move();
                ++i;
            }
        }
    }
	
	// clear the uitrans
	public void destoryField() {
		
		// Destroys the four page objects; the lands array itself is not cleared.
		foreach(GameObject o in lands) {
			GameObject.Destroy(o);
		}
	}
	
	
	/// <summary>
	/// Reverses init using a one-based counter. The current field tweens back to slot (i-1)*RightX
	/// while its label, stars and effects shrink away. Earlier fields leave to the left of
	/// currentField and later ones to its right, and every page scales to 1.2 over 0.5 s. With
	/// currentNumber 3, field 1 goes to currentField.x - 2*RightX and field 4 to currentField.x +
	/// 4*RightX.
	/// </summary>
	public void reset() {
		int i = 1;
		foreach (GameObject uiTransform in lands) {
			uiTransform.GetComponent<BoxCollider>().enabled = false;
			TweenPosition tp = uiTransform.GetComponent<TweenPosition>();
			GameObject.Destroy(tp);
			GameObject.Destroy(uiTransform.GetComponent<FieldSize> ());
			tp = uiTransform.AddComponent<TweenPosition>();
			tp.from = uiTransform.transform.localPosition;
			if (i == currentNumber) {
				tp.to = new Vector3((i - 1) * RightX, 0,0);

				Transform tLabel = uiTransform.transform.FindChild("Label");
				// Depth 50 keeps the current label above the pages while it slides back.
				tLabel.GetComponent<UIWidget>().depth = 50 ;
				TweenPosition tPositionLabel = tLabel.GetComponent<TweenPosition>();
				if (tPositionLabel)
					NGUITools.Destroy(tPositionLabel);
				tPositionLabel = tLabel.gameObject.AddComponent<TweenPosition>();
				tPositionLabel.from = tLabel.transform.localPosition;
				tPositionLabel.to = Vector3.zero;
				tPositionLabel.duration = 0.5f;

				foreach (Transform t in uiTransform.GetComponentsInChildren<Transform> ()) {
					if (t.name == "Effect_1") {
						effect_1 = t.gameObject;
					}
					else if (t.name == "Effect_2") {
						effect_2 = t.gameObject;
					}
					else if (t.name == "Effect_3"){
						effect_3 = t.gameObject;
					}
				}
				
					TweenScale ts3 = effect_1.GetComponent<TweenScale>();
					TweenPosition tp2 = effect_1.GetComponent<TweenPosition>();
					if (ts3)
						NGUITools.Destroy(ts3);
					if (tp2)
						NGUITools.Destroy(tp2);
					tp2 = effect_1.AddComponent<TweenPosition>();
					ts3 = effect_1.AddComponent<TweenScale>();
				tp2.from = e1V3[currentNumber-1]/2;
					tp2.to = Vector3.zero;
					ts3.from = Vector3.one;
					ts3.to = Vector3.zero;
					tp2.duration = 0.5F;
					ts3.duration = 0.5F;

					TweenScale ts4 = effect_2.GetComponent<TweenScale>();
					TweenPosition tp3 = effect_2.GetComponent<TweenPosition>();
					TweenAlpha ta = effect_2.GetComponent<TweenAlpha>();
					if (ts4)
						NGUITools.Destroy(ts4);
					if (tp3)
						NGUITools.Destroy(tp3);
					if (ta)
						NGUITools.Destroy(ta);
					tp3 = effect_2.AddComponent<TweenPosition>();
					ts4 = effect_2.AddComponent<TweenScale>();
					ta = effect_2.AddComponent<TweenAlpha>();
				tp3.from = e2V3[currentNumber-1]/2;
					tp3.to = Vector3.zero;
					ts4.from = Vector3.one;
					ts4.to = Vector3.zero;
					ta.from = 1;
					ta.to = 0;
					tp3.duration = 0.5F;
					ta.duration = 0.5F;
					ts4.duration = 0.5F;

					if (effect_3) {
						TweenScale ts5 = effect_3.GetComponent<TweenScale>();
						TweenPosition tp4 = effect_3.GetComponent<TweenPosition>();
						if (ts5)
							NGUITools.Destroy(ts5);
						if (tp4)
							NGUITools.Destroy(tp4);
						tp4 = effect_3.AddComponent<TweenPosition>();
						ts5 = effect_3.AddComponent<TweenScale>();
					tp4.from = e3V3[currentNumber-1]/2;
						tp4.to = Vector3.zero;
						ts5.from = Vector3.one;
						ts5.to = Vector3.zero;
						tp4.duration = 0.5F;
						ts5.duration = 0.5F;
					}
			}
			else if (i < currentNumber) {
				tp.to = currentField.transform.localPosition + new Vector3((-i - 1) * RightX, 0,0);
			}
			else {
				tp.to = currentField.transform.localPosition + new Vector3((i) * RightX, 0,0);
			}

			Transform tStar = uiTransform.transform.FindChild("StarShow");
			TweenScale ts2 = tStar.GetComponent<TweenScale>();
			if (ts2)
				NGUITools.Destroy(ts2);
			ts2 = tStar.gameObject.AddComponent<TweenScale>();
			ts2.from = Vector3.one * 0.8F;
			ts2.to = Vector3.zero;
			ts2.duration = 0.5F;

			tp.duration = 0.5f;
			TweenScale ts = uiTransform.GetComponent<TweenScale>();
			GameObject.Destroy(ts);
			ts = uiTransform.AddComponent<TweenScale>();
			ts.duration = 0.5f;
			ts.from = uiTransform.transform.localScale;
			ts.to = Vector3.one * 1.20f;
			++i;
		}
	}
	
	/// <summary>
	/// Returns 1 for values up to 2 and -1 above.
	/// </summary>
	public int factor(int i) {
		if (i > 2) {
			return -1;
		}
		return 1;
		
	}
	
	/// <summary>
	/// Destroys every descendant of the given transform; the check skips the transform itself,
	/// which GetComponentsInChildren also returns.
	/// </summary>
	private void clear(Transform parent) {
		foreach (Transform t in parent.GetComponentsInChildren<Transform>()) {
			if (t != parent)
				NGUITools.Destroy(t.gameObject);
		}
	}
	
	/// <summary>
	/// Finish target of the intro MoveScripts: it turns on field mode and paging input, restores
	/// the current label depth and lets every page resize again.
	/// </summary>
	void callBack() {
        UIMain.currentMode = 1;
        InputInit();
        Animehoso();
		for (int i = 0; i < parent.transform.GetChildCount(); i ++) {
			if (i + 1 == currentNumber) {
				Transform tmp = parent.transform.GetChild(i);
				
				tmp.FindChild("Label").GetComponent<UIWidget>().depth = i + 8;
			}
			parent.transform.GetChild(i).GetComponent<FieldSize>().enabled = true;
		}
		uiMainButtons.btn_back.SetActive(true);
		uiMainButtons.btn_back.GetComponent<BoxCollider>().enabled = true;
        Debug.Log("call back ");
	}
	
	private void initArrayMove() {
		ArrayList list = LevelDesign.sharedDesign.getFieldPosition();
		ArrayMove.instance.initArray(list);
	}
	
	private void initArrayScale() {
		ArrayList list = LevelDesign.sharedDesign.getFieldScale();
		ArrayScale.instance.initArray(list);
	}

	private void moveNext() {
		
	}
	
	private void movePrevious() {
		
	}

	public GameObject ball;

	
	
	private void scaleNext() {
		ArrayScale.instance.moveNext();
	}
	
	private void scalePrevious() {
		ArrayScale.instance.movePrevious();
	}
	
	/// <summary>
	/// Replacing any existing listener keeps a rebuilt page from holding more than one click
	/// handler.
	/// </summary>
	private void addListener(GameObject go) {
		UIEventListener uie = go.GetComponent<UIEventListener>();
		if (uie)
			NGUITools.Destroy(uie);
		uie = go.AddComponent<UIEventListener>();
		uie.onClick = fieldClick;
	}
	
	/// <summary>
	/// Opens an unlocked field. The one-based number comes from the name, and any field after the
	/// first is refused while its gate mission is unstarred: "field2" gives 3 and checks
	/// missionInfo[69]. Paging then stops and the clouds move, leading to Level3Open, scaleField
	/// and loadSelectLevel in turn.
	/// </summary>
	void fieldClick(GameObject sender) {
		if (isCurrentMode_FieldMode() && sender.name.Contains("field")) {
			Debug.LogError("GEtField number : " + getFieldNumber(sender));
            UISelectWorld.currentFieldNum = getFieldNumber(sender);
            Debug.Log(FeedbackClass.Global_FieldNum);
			tempClick = sender;
			if ( (UISelectWorld.currentFieldNum - 1) != 0) {
				if (mInfo.missionInfo[(UISelectWorld.currentFieldNum -1) * 35-1 ].star[0] <= 0) {
					return ;
				}
			}
            MusicCtrl.PlayEffect("open");
            fieldCanMove = false;
            InputInit();
            GameObject.Find("UIPanel").GetComponent<UIMainButtons>().btn_back.SetActive(false);
            Could3LevelOpen();
		}
	}
	
	/// <summary>
	/// Zooms the field to 2.5 over 0.5 s and hides its label and stars; loadSelectLevel runs when
	/// the tween ends.
	/// </summary>
	private void scaleField(GameObject field) {
		TweenScale ts = field.AddComponent<TweenScale>();
		ts.duration = 0.5F;
		ts.from = field.transform.localScale;
		ts.to = Vector3.one * 2.5f;
		ts.Play();
		ts.eventReceiver = gameObject;
		ts.callWhenFinished = "loadSelectLevel";
		field.transform.FindChild("Label").gameObject.SetActive(false);
		field.transform.FindChild("StarShow").gameObject.SetActive(false);
		field.GetComponent<FieldSize>().enabled = false;
		Debug.LogError(field.name);
	}

	/// <summary>
	/// Undoes scaleField: the current page becomes clickable again and the field shrinks to 1.5,
	/// after which SizeBig brings the clouds back and restores paging. canAdd is set so that the
	/// next zoom can add a level-select screen again.
	/// </summary>
	public void ChangeBack(GameObject field)
	{
		parent.transform.GetChild(currentNumber - 1).GetComponent<BoxCollider>().enabled = true;
		TweenScale ts = field.AddComponent<TweenScale>();
		ts.duration = 0.5F;
		ts.from = field.transform.localScale;
		ts.to = Vector3.one * 1.5f;
		ts.Play();
		ts.eventReceiver = gameObject;
		ts.callWhenFinished = "SizeBig";
		canAdd = true;
		Debug.LogError(field.name);
		InputInit();
		field.transform.FindChild("Label").gameObject.SetActive(true);
		field.transform.FindChild("StarShow").gameObject.SetActive(true);
        MusicCtrl.PlayEffect("open");
	}

    void SizeBig() {
        Could3LevelBack();
        uiMainButtons.btn_back.GetComponent<BoxCollider>().enabled = true;
        uiMainButtons.btn_back.SetActive(true);
        uiMainButtons.btn_back.GetComponent<UIButton>().disabledColor = Color.white;
        for (int j = 0; j < 4; ++j) {
            parent.transform.GetChild(j).GetComponent<FieldSize>().enabled = true;
            
        }
        fieldCanMove = true;
    }
	
	/// <summary>
	/// The guard keeps repeated finish callbacks from adding more than one level-select instance.
	/// </summary>
	void loadSelectLevel() {
        if (canAdd) {
            GameObject go = Resources.Load("Prefabs/Mainmap2D/selectlevel") as GameObject;
			sysIns = NGUITools.AddChild(gameObject, go);
            canAdd = false;
            RefreshMissionUI();
        }
	}
    void _SelectLevel() {
    }
	/// <summary>
	/// Reads the index after the five-character "field" prefix and returns it one-based, so
	/// "field0" gives 1. A name with no number after the prefix makes int.Parse throw.
	/// </summary>
	private int getFieldNumber(GameObject go) {
		string name = go.name;
		int a = int.Parse(name.Substring(5));
		return a + 1;
	}
	
	public bool isCurrentMode_FieldMode() {
		if ( UIMain.currentMode == 1) {
			return true;
		}
		return false;
	}
	
	
	/// <summary>
	/// Level-select screen added by InitMissionShow or loadSelectLevel; RefreshMissionUI reads it.
	/// </summary>
	private GameObject sysIns;
	
	/// <summary>
	/// Label, lock and star children of the page currently being styled in the build loops.
	/// </summary>
	private GameObject fFont;
	private GameObject fLock;
	private GameObject fStar;
	
	/// <summary>
	/// Fills the level-select screen in sysIns for the field given by moveState, so moveState must
	/// be set first. Each field owns 35 consecutive missionInfo entries, split into groups of 10,
	/// 10, 10 and 5 on showFather[0] to [3], while the entry names run from level1 to level35
	/// across all groups: for moveState TWO, mission 47 goes to "level13" under showFather[1].
	/// Clickable missions get their stars and a "Show" message; the rest get "NoShow".
	/// </summary>
	void RefreshMissionUI() {
        int perField = 35;
		int i = 1;
		switch(moveState) {
			case MoveState.ONE : {intState =0;break;}
			case MoveState.TWO :{intState =1;break;}
			case MoveState.THREE :{intState =2;break;}
			case MoveState.FOUR :{intState =3;break;}
			
		}
        for (int j = intState * perField; j < (intState + 1) * perField; ++j) {
            int cTemp;
            if (j < intState * perField + 10) {
                cTemp = 0;
            }
            else if (j < intState * perField + 20) {
                cTemp = 1;
            }
            else if (j < intState * perField + 30) {
                cTemp = 2;
            }
            else {
                cTemp = 3;
            }
            Transform trans = sysIns.GetComponent<UISelectLevelN> ().showFather[cTemp].FindChild( "level" + i.ToString());
            if (mInfo.missionInfo[j].canClick) {
                trans.GetComponent<MissionUIShow>().starLight = mInfo.missionInfo[j].star;
                trans.SendMessage("Show", openSaoDang);
            }
            else {
                
                trans.SendMessage("NoShow");
            }
            ++i;
        }
	}

    /// <summary>
    /// Tweens the list to the page for currentNumber, then starts the cloud sequence in
    /// UseMainBack; this method sets no target for a currentNumber outside 1 to 4.
    /// </summary>
    public void MoveToTruePos() {
        if (parent.GetComponent<TweenPosition>() != null)
            NGUITools.Destroy(parent.GetComponent<TweenPosition>());

        TweenPosition tweenPosition = parent.AddComponent<TweenPosition>();

        tweenPosition.from = parent.transform.localPosition;
        tweenPosition.duration = animationDuration;

        tweenPosition.callWhenFinished = "UseMainBack";
        tweenPosition.eventReceiver = gameObject;
        switch(currentNumber) {
            case 1: {
                    tweenPosition.to = new Vector3(0, 0, 0);
                } break;
            case 2: {
                    tweenPosition.to = new Vector3(-RightX, 0, 0);
                } break;
            case 3: {
                    tweenPosition.to = new Vector3(-RightX * 2, 0, 0);
                } break;
            case 4: {
                    tweenPosition.to = new Vector3(-RightX * 3, 0, 0);
                } break;
        }
    }

    /// <summary>
    /// Slides the clouds 2000 units out to either side; when the left one finishes, UseMainBack2
    /// brings them back.
    /// </summary>
    void UseMainBack() {
        TweenPosition tp1 = UIMain.instance.leftCloud.GetComponent<TweenPosition>();
        if (tp1)
            NGUITools.Destroy(tp1);
        tp1 = UIMain.instance.leftCloud.gameObject.AddComponent<TweenPosition>();
        tp1.from = Vector3.zero;
        tp1.to = Vector3.left * 2000;
        tp1.eventReceiver = gameObject;
        tp1.callWhenFinished = "UseMainBack2";
        tp1.duration = animationDuration;

        TweenPosition tp2 = UIMain.instance.rightCloud.GetComponent<TweenPosition>();
        if (tp2)
            NGUITools.Destroy(tp2);
        tp2 = UIMain.instance.rightCloud.gameObject.AddComponent<TweenPosition>();
        tp2.from = Vector3.zero;
        tp2.to = Vector3.right * 2000;
        tp2.duration = animationDuration;
        
    }

    /// <summary>
    /// Sets the cloud panels to depth 0 and the cloud sprites to 11 before sliding them back to
    /// zero, then calls UIMainButtons.instance.BtnFuncition.
    /// </summary>
    void UseMainBack2() {
        UIMain.instance.leftCloud.transform.parent.GetComponent<UIPanel>().depth = 0;
        UIMain.instance.leftCloud.transform.GetComponent<UIWidget>().depth = 11;
        TweenPosition tp1 = UIMain.instance.leftCloud.GetComponent<TweenPosition>();
        if (tp1)
            NGUITools.Destroy(tp1);
        tp1 = UIMain.instance.leftCloud.gameObject.AddComponent<TweenPosition>();
        tp1.from = Vector3.left * 2000;
        tp1.to = Vector3.zero;
        tp1.duration = animationDuration;

        UIMain.instance.rightCloud.transform.parent.GetComponent<UIPanel>().depth = 0;
        UIMain.instance.rightCloud.transform.GetComponent<UIWidget>().depth = 11;
        TweenPosition tp2 = UIMain.instance.rightCloud.GetComponent<TweenPosition>();
        if (tp2)
            NGUITools.Destroy(tp2);
        tp2 = UIMain.instance.rightCloud.gameObject.AddComponent<TweenPosition>();
        tp2.from = Vector3.right * 2000;
        tp2.to = Vector3.zero;
        tp2.duration = animationDuration;
        UIMainButtons.instance.BtnFuncition();  
    }

    /// <summary>
    /// Moves the clouds out before the clicked field zooms; the left cloud's tween triggers
    /// Level3Open.
    /// </summary>
    void Could3LevelOpen() {
        TweenPosition tp1 = UIMain.instance.leftCloud.GetComponent<TweenPosition>();
        if (tp1)
            NGUITools.Destroy(tp1);
        tp1 = UIMain.instance.leftCloud.gameObject.AddComponent<TweenPosition>();
        tp1.from = Vector3.zero;
        tp1.to = Vector3.left * 2000;
        tp1.eventReceiver = gameObject;
        tp1.callWhenFinished = "Level3Open";
        tp1.duration = animationDuration;

        TweenPosition tp2 = UIMain.instance.rightCloud.GetComponent<TweenPosition>();
        if (tp2)
            NGUITools.Destroy(tp2);
        tp2 = UIMain.instance.rightCloud.gameObject.AddComponent<TweenPosition>();
        tp2.from = Vector3.zero;
        tp2.to = Vector3.right * 2000;
        tp2.duration = animationDuration;
    }
 
    void Level3Open() {
        scaleField(tempClick);
    }
    /// <summary>
    /// Slides both clouds from 2000 units out back to zero, with panel depth 2 and sprite depth 50,
    /// above the depths UseMainBack2 sets.
    /// </summary>
    void Could3LevelBack() {
        UIMain.instance.rightCloud.transform.parent.GetComponent<UIPanel>().depth = 2;
        UIMain.instance.rightCloud.transform.GetComponent<UIWidget>().depth = 50;
        TweenPosition tp1 = UIMain.instance.rightCloud.GetComponent<TweenPosition>();
        if (tp1)
            NGUITools.Destroy(tp1);
        tp1 = UIMain.instance.rightCloud.gameObject.AddComponent<TweenPosition>();
        tp1.from = Vector3.right * 2000;
        tp1.to = Vector3.zero;
        tp1.duration = animationDuration;

        UIMain.instance.leftCloud.transform.GetComponent<UIWidget>().depth = 50;
        UIMain.instance.leftCloud.transform.parent.GetComponent<UIPanel>().depth = 2;
        TweenPosition tp2 = UIMain.instance.leftCloud.GetComponent<TweenPosition>();
        if (tp2)
            NGUITools.Destroy(tp2);
        tp2 = UIMain.instance.leftCloud.gameObject.AddComponent<TweenPosition>();
        tp2.from = Vector3.left * 2000;
        tp2.to = Vector3.zero;
        tp2.eventReceiver = gameObject;
        tp2.callWhenFinished = "";
        tp2.duration = animationDuration;
    }
    #endregion

    /// <summary>
    /// Level bands that StateCk returns as int values, from F2 = 0 up to F6 = 4; StateCk does not
    /// produce F7.
    /// </summary>
    public enum FieldState { F2,F3, F4, F5, F6, F7};
}

/*
 * Runs one side of a turn-based battle scene: it owns the soldier and enemy queues, hands control
 * in turn to the soldiers, the enemies, the optional trap manager and the player's Controller, and
 * finds out each frame whether the stage is won or lost. When the enemy queue is empty it either
 * moves to the next field through RankManager or, on the last field, marks the stage passed and
 * shows the result screen. In activity mode it first posts the stage results to the game server
 * and loads the returned player data before showing that screen. Most state is shared through
 * static classes such as FeedbackClass, PlayerClass and UIClass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Boomlagoon.JSON;

public class GameManager : MonoBehaviour
{
    public const float MoveSpeed = 50f;
    public CameraFollow camFlow;
    public RankManager Rank;

    public SoldiersQueueClass SoldiersQueue;
    public EnemyQueueClass EnemyQueue;
    public TrapManager trapManager;

    private bool win;
    public bool Win { get { return win; } set { win = value; } }


    public bool Pass = false;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so other components can reach the scene's manager
    /// from their own Start.
    /// </summary>
    public static GameManager Instance;

	private GameObject malaria;
    public bool ControlPower = false;
    /// <summary>
    /// Turn step used by nextControlPower: 0 soldiers, 1 enemies, 2 traps, 3 player controller,
    /// then back to 0.
    /// </summary>
    private int curQueue = 0;
    /// <summary>
    /// Static default shared by every instance; never read in this class.
    /// </summary>
    public static float KillZ = -200f;

    private Controller controller;
    public Controller Controller
    {
        get { return controller; }
        set { controller = value; }
    }

    public bool LoadNextRank = false;
    public float hurt;

    public void Swap(Transform targetTransform)
    {
        // Swaps are refused once the stage is won or while the controller is dragging to fire.
        // controller is only assigned in Start, so this needs Start to have run.
        if (Instance.IsWin() || controller.DragFire == true)
        {
            return;
        }
        if (RankManager.SetupComplete == true)
        {
            SoldiersQueue.Swap(targetTransform);
        }
    }
    public void Swap(int ID)
    {
        if (Instance.IsWin() || controller.DragFire == true)
        {
            return;
        }
        // Index 0 is skipped, so the soldier at the head of the queue is never matched by ID. A
        // match goes through Swap(Transform), which also checks that rank setup is complete.
        for (int i = 1; i < SoldiersQueue.QueueList.Count; i++)
        {
            if (SoldiersQueue.QueueList[i].GetComponent<Soldiers>().GetInstanceID() == ID)
            {
                Swap(SoldiersQueue.QueueList[i].transform);
                break;
            }
        }
    }
    public void Swap(Soldiers s1, Soldiers s2)
    {
        if (Instance.IsWin() || controller.DragFire == true)
        {
            return;
        }
        if (RankManager.SetupComplete == true)
        {
            SoldiersQueue.Swap(s1, s2);
        }
    }

    private void Awake()
    {
        // The queues get a reference back to this manager and are built before Instance is
        // published.
        SoldiersQueue = new SoldiersQueueClass(this);
        EnemyQueue = new EnemyQueueClass(this);

        Application.targetFrameRate = 300;
		camFlow = Camera.mainCamera.GetComponent<CameraFollow>();
        ControlPower = false;
        Instance = this;
    }

    void Start()
    {
        Pass = false;
        // RankManager is added at runtime rather than set in the scene, so Rank is null until
        // Start has run.
        Rank = this.gameObject.AddComponent<RankManager>();
        malaria = Resources.Load("Prefabs/Shenlizhong/Malaria") as GameObject;
		controller = Camera.mainCamera.GetComponent<Controller>();
        win = false;
    }

    //UI stuff
    public bool First = true;
    public GameObject GameUI;
    public GameObject UIInfo;

    public void SetupUI()
    {
        this.GameUI = Resources.Load("Prefabs/renbenex/NewPrefab/NewGameUI") as GameObject;
        this.UIInfo = Instantiate(GameUI, new Vector3(-500, 0, -500), Quaternion.identity) as GameObject;
        UICamera = UIInfo.GetComponentInChildren<Camera>();
        // Runs after UIInfo is set, because UpdateDrop does nothing while UIInfo is null.
        UpdateDrop();

        // Control reaches the player's controller after one second, once the UI has been built.
        Controller.Invoke("GetControlPower", 1);


        //新手不弹菜单
        if (this.Controller.novice == true)
        {
            GameUIController.instant.InvisibleBottom();
        }
    }

    public void UpdateDrop()
    {
        // PK mode never refreshes the drop info.
        if (UIInfo != null && FeedbackClass.Global_GameMode != FeedbackClass.PK)
        {
            GameUIController.instant.updateAllInfo();
        }
    }

    #region 结算
    private bool showPassGame = false;
    public Camera UICamera;
    public bool IsWin()
    {
        return win;
    }

    /// <summary>
    /// Called through Invoke from Update; the showPassGame latch makes sure the settlement is shown
    /// or sent only once, even if the Invoke fires again.
    /// </summary>
    private void _nextMap()
    {
        Debug.Log("pass!!");
        if (showPassGame == false)
        {
            showPassGame = true;
            if (FeedbackClass.Global_GameMode == FeedbackClass.ACTIVITY)
            {
                StartCoroutine("UpdateChangeToService");
            }
            else
            {
                UIGameSettleCenter.ShowCurrentSettle(FeedbackClass.Global_GameMode, 1, GameUIController.instant.AllChildParent);
            }
        }
    }

    /// <summary>
    /// Sums the material counts over all feedback entries and builds pipe-separated ID lists before
    /// posting them. A box ID is repeated once per box, so an entry with WoodBoxNum 2 and WoodBoxID
    /// 7 adds "7|7|". The trailing pipe is removed afterwards, and an empty list stays empty.
    /// </summary>
    IEnumerator UpdateChangeToService()
    {
        List<FeedbackInformation> feedInfo = FeedbackClass.Global_Feedback;

        int weaponNum = 0;
        int clothNum = 0;
        int ringNum = 0;

        int woodBoxNum = 0;
        int redBoxNum = 0;
        int goldBoxNum = 0;

        string monsterList = string.Empty;
        string woodBoxList = string.Empty;
        string goldBoxList = string.Empty;
        string redBoxList = string.Empty;
        string buffList = string.Empty;

        foreach (FeedbackInformation item in feedInfo)
        {
            weaponNum += item.MaterialWeapon;
            ringNum += item.MaterialAccessories;
            clothNum += item.MaterialCloth;

            woodBoxNum += item.WoodBoxNum;
            redBoxNum += item.RedBoxNum;
            goldBoxNum += item.GoldBoxNum;

            monsterList += item.EnemyId.ToString() + "|";
            for (int i = 0; i < item.WoodBoxNum; i++)
            {
                woodBoxList += item.WoodBoxID.ToString() + "|";
            }
            for (int i = 0; i < item.RedBoxNum; i++)
            {
                redBoxList += item.RedBoxID.ToString() + "|";
            }
            for (int i = 0; i < item.GoldBoxNum; i++)
            {
                goldBoxList += item.GoldBoxID.ToString() + "|";
            }
        }

        if (monsterList.Length > 0)
        {
            monsterList = monsterList.Remove(monsterList.Length - 1);
        }
        if (woodBoxList.Length > 0)
        {
            woodBoxList = woodBoxList.Remove(woodBoxList.Length - 1);
        }
        if (redBoxList.Length > 0)
        {
            redBoxList = redBoxList.Remove(redBoxList.Length - 1);
        }
        if (goldBoxList.Length > 0)
        {
            goldBoxList = goldBoxList.Remove(goldBoxList.Length - 1);
        }

        foreach (int buffid in FeedbackClass.Global_BuffIDList)
        {
            buffList += buffid.ToString() + "|";
        }

        if (buffList.Length > 0)
        {
            buffList = buffList.Remove(buffList.Length - 1);
        }


        // Takes the snapshot before the request, because the loaders below overwrite the player
        // data with the server's values. This keeps the "before" numbers for the settlement
        // screen.
        _saveUpdateDataBefore();

        // Material order in the post is weapon, ring, cloth. This differs from the order in which
        // the variables are declared.
        string matIDmaterialList = weaponNum.ToString() + "|" + ringNum.ToString() + "|" + clothNum.ToString();

        string postString = "userid=" + PlayerClass.Global_UserId
            + "&stage=" + FeedbackClass.CurrentStageID.ToString()
            + "&round=" + FeedbackClass.Global_Round.ToString()
            + "&crown=" + FeedbackClass.Global_Coin.ToString()
            + "&material=" + matIDmaterialList
            + "&monster=" + monsterList
            + "&woodbox=" + woodBoxList
            + "&redbox=" + redBoxList
            + "&goldbox=" + goldBoxList
            + "&hide=" + FeedbackClass.Global_Hide.ToString()
            + "&goldmonster=" + FeedbackClass.Global_GoldMonster.ToString()
            + "&cleartime=" + ((int)FeedbackClass.Global_ClearTime).ToString()
            + "&buff=" + buffList
            + "&fid=" + TeamManagerClass.SelectedTeammater.UserID
            + "&hid=" + UIClass.MountainHID
            + "&harm=" + FeedbackClass.Global_Harm.ToString()
            + "&onlyrole=" + FeedbackClass.Global_OnlyOneTypeSoldiers.ToString();

        WWW http = Http.FilterPostData("http://game-server.example/stage/count", postString);

        yield return http;

        SysFunctionClass.YULULU("@@@@@@@@@@@@@@@@@@@@@@@@@postString: " + postString);
        SysFunctionClass.YULULU("text : " + http.text);

        // On a network error, stores this coroutine's name so that ErrorBtn can restart the whole
        // post when the retry button is clicked.
        if (http.error != null)
        {
            UIClass.CurrentNetworkConnection = "UpdateChangeToService";
            UIEventListener.Get(Http.ErrorPop(GameUIController.instant.transform)).onClick = ErrorBtn;
            yield break;
        }

        if (PlayerClass.Global_StageHistory.Count >= 16)
        {
            UIClass.HasSixFriend = false;
        }

        JSONObject getBackJson = JSONObject.Parse(http.text);

        // An error value of 0 means success. "role" is optional in the reply, but the other arrays
        // are read without a null check.
        if (getBackJson["error"].Number == 0)
        {
            _getMaterialInfo(getBackJson["boxbonus"].Array);
            LoadData.LoadBasic(getBackJson["basic"].Array);
            LoadData.LoadEquipment(getBackJson["equipment"].Array);
            LoadData.LoadItem(getBackJson["item"].Array);
            if (getBackJson["role"] != null)
            {
                LoadData.LoadRole(getBackJson["role"].Array, false);
            }
            LoadData.LoadStageHistory(getBackJson["stage"].Array);

            if (UIClass.curNewStageWin == 1)
            {
                UIClass.curNewStageWin = 2;
            }

            UIGameSettleCenter.ShowCurrentSettle(FeedbackClass.Global_GameMode, 1, GameUIController.instant.AllChildParent);
        }
        else
        {
            Http.ShowMsgPop(getBackJson["msg"].Str, GameUIController.instant.transform);
        }
    }

    /// <summary>
    /// Restarts the request recorded in UIClass.CurrentNetworkConnection; only the stage-count post
    /// is handled.
    /// </summary>
    public void ErrorBtn(GameObject go)  //所有请求的重试请求
    {
        Http.CloseErrorPop();
        switch (UIClass.CurrentNetworkConnection)
        {

            case "UpdateChangeToService":
                StartCoroutine("UpdateChangeToService");
                break;
        }
    }
    /// <summary>
    /// Rebuilds both drop lists from scratch. A drop goes into the "new" list only if the player
    /// does not already own it, with type "1" checked as an item and type "2" as equipment. Other
    /// types appear only in the full list.
    /// </summary>
    private void _getMaterialInfo(JSONArray json)
    {
        UIClass.DropEquipmentList.Clear();
        UIClass.DropNewEquipmentList.Clear();
        foreach (JSONValue eachDrop in json)
        {
            JSONObject jo = JSONObject.Parse(eachDrop.ToString());
            DropEquipmentItem fullEach = new DropEquipmentItem();
            fullEach.EquipId = jo["id"].Str;
            fullEach.EquipNum = jo["num"].Str;
            fullEach.EquipType = jo["type"].Str;
            fullEach.BoxID = jo["box"].Str;
            UIClass.DropEquipmentList.Add(fullEach);
            if (fullEach.EquipType == "1")
            {
                if (PlayerFunctionClass.CheckHasItem(fullEach.EquipId.ToString()) == false && UIClass.DropNewEquipmentList.Contains(fullEach) == false)
                {
                    UIClass.DropNewEquipmentList.Add(fullEach);
                }
            }
            else if (fullEach.EquipType == "2")
            {
                if (PlayerFunctionClass.CheckHasEquipment(fullEach.EquipId.ToString()) == false && UIClass.DropNewEquipmentList.Contains(fullEach) == false)
                {
                    UIClass.DropNewEquipmentList.Add(fullEach);
                }
            }
        }
    }

    /// <summary>
    /// Fills updateBefore with a fixed order of 10 values: weapon, ring and cloth equipment exp,
    /// then exp, attack, hp, level and weapon, ring and cloth debris. The settlement code reads
    /// these by position. A ring or cloth ID of -1 means nothing is equipped and is stored as 0.
    /// The weapon is looked up without that check.
    /// </summary>
    private void _saveUpdateDataBefore()
    {
        UIClass.updateBefore.Clear();
        UIClass.updateBefore.Add(int.Parse(PlayerFunctionClass.GetEquipmentById(PlayerClass.Global_CurrentWeaponId.ToString()).current_equipment_exp));
        if (PlayerClass.Global_CurrentRingId != -1)
        {
            UIClass.updateBefore.Add(int.Parse(PlayerFunctionClass.GetEquipmentById(PlayerClass.Global_CurrentRingId.ToString()).current_equipment_exp));
        }
        else
        {
            UIClass.updateBefore.Add(0);
        }

        if (PlayerClass.Global_CurrentClothId != -1)
        {
            UIClass.updateBefore.Add(int.Parse(PlayerFunctionClass.GetEquipmentById(PlayerClass.Global_CurrentClothId.ToString()).current_equipment_exp));
        }
        else
        {
            UIClass.updateBefore.Add(0);
        }

        UIClass.updateBefore.Add(PlayerClass.Global_Exp);
        UIClass.updateBefore.Add(PlayerClass.Global_Attack);
        UIClass.updateBefore.Add(PlayerClass.Global_Hp);
        UIClass.updateBefore.Add(PlayerClass.Global_Level);
        UIClass.updateBefore.Add(PlayerClass.Global_Weapon_Debris);
        UIClass.updateBefore.Add(PlayerClass.Global_Ring_Debris);
        UIClass.updateBefore.Add(PlayerClass.Global_Cloth_Debris);
    }
    #endregion
    void Update()
    {
        // Counts scaled time, so slow motion from Slow also slows the recorded clear time.
        FeedbackClass.Global_ClearTime += Time.deltaTime;
        SoldiersQueue.Update();
        EnemyQueue.Update();
        // After a pass, waits until every soldier reports complete, then shows the settlement two
        // seconds later. The IsInvoking check stops a new Invoke being queued on every frame.
        if (Pass == true && SoldiersQueue.CompleteNum == SoldiersQueue.QueueList.Count)
        {
            SoldiersQueue.Pass();
            if (this.IsInvoking("_nextMap") == false)
            {
                Invoke("_nextMap", 2f);
            }
        }

        // LoadNextRank latches this block so it runs once per cleared field. win is set even if
        // CanWin fails, which also blocks further swaps.
        if (EnemyQueue.Initialize == true && EnemyQueue.QueueList.Count == 0 && LoadNextRank == false)
        {
            win = true;
            if (SoldiersQueue.CanWin() == true)
            {
                // On the last field the stage is marked passed. Otherwise the soldiers run their
                // field-clear step and _nextRank loads the next field one second later.
                if (Rank.curField == Rank.maxMap)
                { 
                    Pass = true;
                }
                else
                    SoldiersQueue.Win();
                LoadNextRank = true;
                Invoke("_nextRank", 1);
            }
        }

        // ControlPower on the manager means "choose the next side to act"; each transfer clears it
        // again, so one step runs per time it is set.
        if (ControlPower == true)
        {
            nextControlPower();
        }

    }

    public void _nextRank()
    {
        // On the last field, records how many fields were escorted and resets rank and field to 1
        // before the win camera takes over.
        if (Rank.curField == Rank.maxMap)
        {
            escortComplete = Rank.curField;
            Rank.curRank = 1;
            Rank.curField = 1;
            camFlow.ChangeState(new CameraWinState());
        }
        else
            Rank.NextLevel();
    }
    public void GameLose()
    {
        UIGameSettleCenter.ShowCurrentSettle(FeedbackClass.Global_GameMode, 0, GameUIController.instant.AllChildParent);
    }

    private int escortComplete = 0;
    public int EscortComplete { get { return escortComplete; } }

    private void nextControlPower()
    {
        // The very first turn after a reset goes straight to the player's controller, skipping the
        // AI sides.
        if (First == true)
        {
            _transferToController(false);
            ControlPower = false;
            First = false;
            return;
        }

        Debug.Log(curQueue);
        switch (curQueue)
        {
                case 0:
                _transferControlPower(SoldiersQueue);
                curQueue += 1;
                break;
                case 1:
                _transferControlPower(EnemyQueue);
                curQueue += 1;
                break;
                case 2:
                if (trapManager != null)
                {
                    _transferControlPower(trapManager);
                }
                curQueue += 1;
                break;
                case 3:
                // If no soldier is left before a win, the round ends. Gold mountain mode counts
                // this as a pass and empties the enemy queue. Otherwise it is a loss, and
                // escortComplete counts only the fields before the current one, so losing on field
                // 3 records 2.
                if (SoldiersQueue.CurrentSoldiers() == null && win == false)
                {
                    if (FeedbackClass.Global_GameMode == FeedbackClass.GOLD_MOUNTAIN)
                    {
                        Pass = true;
                        ControlPower = false;
                        EnemyQueue.QueueList.Clear();
                        return;
                    }
                    escortComplete = Rank.curField - 1;
                        camFlow.ChangeState(new CameraLoseState());
                        ControlPower = false;
                        curQueue = 0;
                    return;
                }
                // Reached only while a soldier remains or after a win; the cycle then starts again
                // with the soldiers.
                _transferToController();
                curQueue = 0;
                break;
        }
    }

    /// <summary>
    /// Unity's Invoke delay runs on scaled time, so the delay is multiplied by scale to keep
    /// restoretime in real seconds. For example, scale 0.5 and restoretime 2 gives a 1-second
    /// scaled delay, which lasts 2 real seconds. If a restore is already pending, its timer is kept
    /// and only the scale changes.
    /// </summary>
    public void Slow(float scale, float restoretime)
    {
        Time.timeScale = scale;
        if (!this.IsInvoking("Restore"))
        {
            Invoke("Restore", restoretime * scale);
        }
    }

    public void Restore()
    {
        if (this.IsInvoking("Restore")) { this.CancelInvoke("Restore"); }
        Time.timeScale = 1;
    }

    /// <summary>
    /// timeScale and the static references outlive the scene, so they are reset here to keep the
    /// next scene from inheriting slow motion or a dead instance.
    /// </summary>
    void OnDestroy()
    {
        Time.timeScale = 1f;
        ResourcesManagerClass.GetInstance().Clear();
        SpriteInformation.BloodDepth = 0;
        Instance = null;
        RankManager.Instance = null;
        
    }

    public void AddGameObject(GameObject obj)
    {
        // The tag alone picks the queue: soldiers are sorted descending, everything else goes to
        // the enemy queue ascending. MaxEnemy follows the count after each add.
        if (obj.tag == "Soldiers")
        {
            SoldiersQueue.AddObject(obj, QueueAbstract.Global_Sort.DES);
        }
        else
        {
            EnemyQueue.AddObject(obj, QueueAbstract.Global_Sort.ASC);
            EnemyQueue.MaxEnemy = EnemyQueue.QueueList.Count;
        }
    }
    public void FindAndDestoryObject(GameObject obj)
    {
        if (obj.tag == "Soldiers")
        {
            SoldiersQueue.FindAndDestory(obj);
        }
        else
        {
            EnemyQueue.FindAndDestory(obj);
        }
    }

    public void NextSoldiers()
    {
        SoldiersQueue.NextSoldiers();
    }

    public bool isLaunch()
    {
        // True while the current soldier index still points inside the queue.
        return SoldiersQueue.CurSoldiers < SoldiersQueue.QueueList.Count;
    }

    public void Reset(bool revive=false)
    {
        curQueue = 0;
        First = true;
        Time.timeScale = 1f;
        SoldiersQueue.Reset();
        EnemyQueue.Reset();
        // A revive keeps the enemy queue marked as initialized and turns the princess back to face
        // 90 degrees.
        if (revive == true)
        {
            EnemyQueue.Initialize = true;
            SoldiersQueue.Princess.transform.localRotation = Quaternion.Euler(0, 90f, 0);
        }
        SoldiersQueue.CurSoldiers = 0;
        camFlow.FollowComplete = true;
        // Cancels any scheduled call to _transferToController so an old turn cannot hand control
        // to the player after the reset.
        if (this.IsInvoking("_transferToController"))
        {
            this.CancelInvoke("_transferToController");
        }
    }

    public void ResetAllBasicAttack()
    {
        SoldiersQueue.ResetBasicState();
        EnemyQueue.ResetBasicState();
    }

    private void _transferControlPower(QueueAbstract q)
    {
        q.ControlPower = true;
        ControlPower = false;
    }

    private void _nextSoldiersMove()
    {
        SoldiersQueue.NextMove();
    }
    /// <summary>
    /// Unless the stage is won, passed or lost, the camera follows the leader and the next soldier
    /// moves half a second later, in step with the camera change.
    /// </summary>
    private void _transferToController(bool lose = false)
    {
        controller.ControlPower = true;
        ControlPower = false;
        if (!Instance.IsWin() && !Instance.Pass && !lose)
        {  
			camFlow.ChangeState(new FollowLeaderState(controller.FireCameraSize, 0.5f));
            Invoke("_nextSoldiersMove", 0.5f);
        }
    }

    private void _transferControlPower(TrapManager manager)
    {
        // The bounds start at extreme values so the first object replaces them. For positions
        // (2,5) and (-3,1), rangeX becomes (-3,2) and rangeY becomes (1,5). With both queues
        // empty, the ranges keep the starting extremes.
        float minX = 1073741824f;
        float minY = 1073741824f;
        float maxX = -1073741824f;
        float maxY = -1073741824f;

        List<GameObject> allList = new List<GameObject>();
        allList.AddRange(SoldiersQueue.QueueList);
        allList.AddRange(EnemyQueue.QueueList);
        Debug.Log("count:" + allList.Count);
        for (int i = 0; i < allList.Count; i++)
        {
            float x = allList[i].transform.position.x;
            float y = allList[i].transform.position.y;
            if (minX > x)
            {
                minX = x;
            }
            if (minY > y)
            {
                minY = y;
            }
            if (maxX < x)
            {
                maxX = x;
            }
            if (maxY < y)
            {
                maxY = y;
            }
        }

        manager.rangeX = new Vector2(minX, maxX);
        manager.rangeY = new Vector2(minY, maxY);
        manager.ControlPower = true;
        ControlPower = false;
    }

    /// <summary>
    /// Takes control away from every participant, including the trap manager when there is one.
    /// </summary>
    public void Reform()
    {
        ControlPower = false;
        SoldiersQueue.Reform();
        EnemyQueue.Reform();
        controller.ControlPower = false;
        if (trapManager != null)
        {
            trapManager.Reform();
        }
    }
}

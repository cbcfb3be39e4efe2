/*
 * Builds a battle stage from per-stage XML checkpoints and runs the move from one checkpoint to
 * the next. Start preloads prefabs. _setup then works out the stage number and world from
 * FeedbackClass, plays the world's music and feeds every checkpoint XML into xmlLoader.
 * _secondSetup calls SetupRank, which lays every checkpoint out side by side in world space,
 * spawning roads, pickups, rocks, walls and traps, and places the army and the first enemies; map
 * coordinates go through ProportionOfTheScreen to screen pixels and then ScreenToWorldPoint to
 * world units. NextLevel spawns the next checkpoint's enemies, and a second later NextRank starts
 * Update sliding every stage object left by a precomputed distance before Admittance brings the
 * army back in. State is shared through static flags, the public Instance and the GameManager
 * singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkRes; 

public class RankManager : MonoBehaviour {

    /* 
     *  RankManager is an singleton class. It generates all rank obeject and make checkpoint.
     *  
     */

	public int curRank = 1;
	/// <summary>
	/// One-based index of the active checkpoint. Code reads xmlLoader.CheckPointList[curField - 1]
	/// and moveDistanceList[curField - 2], so it must stay between 1 and the checkpoint count.
	/// </summary>
	public int curField = 1;

    /// <summary>
    /// Depth passed to every screen-to-world conversion; _setup also copies it into SwitchingSpeed.
    /// </summary>
    private const float posZ = 500; //最大值

    public const int NormalLevels = 1;

    public const int ActivityLevels = 2;

    /// <summary>
    /// Set in Awake to the latest instance so other scripts can reach it.
    /// </summary>
    public static RankManager Instance;

    /// <summary>
    /// Cached in Awake and used for all conversions; ScreenToWorldPoint and SetupBackGround change
    /// its size and position for a moment and then put them back.
    /// </summary>
    private Camera camera;

    /// <summary>
    /// Screen size in pixels, cached in Awake and refreshed by each ProportionOfTheScreen call.
    /// </summary>
    private float width, height;

    /// <summary>
    /// Objects that belong to the stage and must slide with it during a checkpoint switch; Update
    /// translates each non-null entry and NextRank drops destroyed ones.
    /// </summary>
    public List<GameObject> StageObjList = new List<GameObject>();

    private XMLLoaderClass xmlLoader;

    /// <summary>
    /// Player lineup in spawn order: first soldier, princess, then the other soldiers. The revive
    /// branch of SetupArmy depends on this order matching the slots it builds.
    /// </summary>
    public List<GameObject> SoldiersQueue = new List<GameObject>();

    /// <summary>
    /// Snapshot of the manager's queue taken by Revive and NextRank; SetupArmy takes the soldiers
    /// to reposition from here, in order.
    /// </summary>
    private List<GameObject> sq = new List<GameObject>();

    public int curTrap = 0;
    
    /// <summary>
    /// Number of checkpoint XMLs for the stage. _setup finds it by probing until a load fails; in
    /// Escort it is the opponent team count.
    /// </summary>
    public int maxMap;//格鬥戰鬥關卡數

    private GameManager manager;

    /// <summary>
    /// Cleared at the start of _setup and set one second after SetupRank through Invoke.
    /// </summary>
    public static bool SetupComplete = false;

    /// <summary>
    /// While true, Update moves the stage left each frame; NextRank sets it and Update clears it
    /// once the distance is used up.
    /// </summary>
    public static bool Switching = false;

    public static bool ReadySwitching = false;

    /// <summary>
    /// Distance still to slide in the current switch, counted down by Update.
    /// </summary>
    private float moveDistance = 0;

    /// <summary>
    /// Gap between consecutive checkpoints, filled by SetupRank; the entry read with curField - 2
    /// is the slide into checkpoint curField.
    /// </summary>
    private List<float> moveDistanceList = new List<float>();

    /// <summary>
    /// World x shift that MyInstantiate adds and roads receive, so each checkpoint's objects sit to
    /// the right of the previous one; SetupRank grows it per checkpoint and sets it back to 0 at
    /// the end.
    /// </summary>
    public float offset = 0;
    
    /// <summary>
    /// Slide speed in units per second; _setup overwrites it with posZ.
    /// </summary>
    public static float SwitchingSpeed = 100;

    /// <summary>
    /// First checkpoint index probed and loaded by _setup.
    /// </summary>
    public static int initRank = 1;

    /// <summary>
    /// Set at the end of SetupRank: 2 for PK and Escort, otherwise the stage row's stage_type.
    /// </summary>
    public static int StageType = 0;

    /// <summary>
    /// World number, taken from the part before the dash in the stage's background type; it selects
    /// the music, the background and a few special cases.
    /// </summary>
    public int world;

    /// <summary>
    /// Bonus added to every nonzero gold box drop percent; _loadPrincessBuff sums it from princess
    /// buffs of type 8.
    /// </summary>
    private int GoldBoxPercent = 0;

    public int Bg_Index;

    /// <summary>
    /// Set by _loadEnemyInformation when a spawned monster's model is 501 to 504, and cleared at
    /// the start of each SetupEnemy; it selects the boss variant of FollowEnemyState.
    /// </summary>
    private bool curStageBoss = false;

    /// <summary>
    /// Pickup prefabs loaded once in Awake and cloned by SetupCoin, SetupSweet and SetupHeart.
    /// </summary>
    private GameObject coin;

    private GameObject sweet;

    private GameObject heart;

    /// <summary>
    /// Input for SetupArmy: a map-space start position, its checkpoint, and whether this is a
    /// revive.
    /// </summary>
    [System.Serializable]
    public struct ArmyParameter
    {
        public Vector2 pos;
        public Field f;

        public bool revive;
        /// <summary>
        /// Takes a Vector3 but keeps only its x and y in pos.
        /// </summary>
        public ArmyParameter(Vector3 p, Field field, bool r = false)
        {
            pos = p; f = field; revive = r;
        }
    }

    #region For Editing XML (Tool)

    /// <summary>
    /// Lets editing tools reach the loader that holds the parsed checkpoints.
    /// </summary>
    public XMLLoaderClass XmlLoader
    {
        set
        {
            xmlLoader = value;
        }

        get
        {
            return xmlLoader;
        }
    }

#endregion

	void _setupComplete(){
		    // Called by name through Invoke in SetupRank.
		    SetupComplete = true;
	}

    private void Awake()
    {
        // Runs before Start, so every later setup step can convert coordinates with this camera
        // and these screen sizes.
        camera = Camera.mainCamera;
        width = camera.GetScreenWidth();
        height = camera.GetScreenHeight();
        Instance = this;
        coin = Resources.Load("Prefabs/Dorlerex/Materials/StarPrefabs") as GameObject;
        sweet = Resources.Load("Prefabs/Dorlerex/Materials/MuguPrefab") as GameObject;
        heart = Resources.Load("Prefabs/Dorlerex/Materials/HeartPrefab") as GameObject;
    }

    /// <summary>
    /// Converts a screen point to world space as if the camera sat at the origin with a size set
    /// from the map width, so the result does not depend on where the camera is following. The size
    /// is 48/2048 × MapWidth × (4/3 ÷ aspect): a 2048-wide map on a 4:3 screen gives 48, and on a
    /// 16:9 screen gives 36. The camera's size and position are restored before returning.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 pos, Field f)
    {
        float orthographicSize = camera.orthographicSize;
        Vector3 camPosition = camera.transform.position;
        camera.transform.position = Vector3.zero;

        camera.orthographicSize = 48/2048f * f.MapWidth * (4f/3f/(width/height));
        Vector3 v = camera.ScreenToWorldPoint(pos);
        camera.orthographicSize = orthographicSize;
        camera.transform.position = camPosition;
        return v;
    }

    public static void TryAgain()
    {
        Application.LoadLevel("Main");
    }

    string windowsPath(string fileName)
    {
        string path = "e:/syvalio/stage/"+world+"/"+ fileName + ".xml";
        return path;
    }
   
    WWW _localXML(string fileName)
    {

        string path = "file:///e:/syvalio/stage/" + world  + "/"+fileName + ".xml"; 

        WWW www = new WWW(path);

        return www;
    }

    void _setup()
    {

        Debug.LogError(FeedbackClass.CurrentStageID);
        // The static flags and the road offset are reset here because static fields keep their
        // values across a scene reload.
        SwitchingSpeed = posZ;
        LineRoad.offsetz = 0f;
        SetupComplete = false;
        Switching = false;
        ReadySwitching = false;
        xmlLoader = new XMLLoaderClass();
        manager = GameManager.Instance;

		// Normal stages fold IDs above 1000 into 1 to 35: 1036 gives 36 % 35 = 1, and 1035 gives
		// 0, which becomes 35.
		curRank = FeedbackClass.CurrentStageID - 1000; //关卡id
		curField = 1;      //关卡
		
		curRank = curRank%35;
		if(curRank==0) curRank = 35;
		
		// Built here, but the loading loop below overwrites it.
		string rankID = curRank.ToString() + "-" + curField.ToString();
        // The background type is a "world-index" string, and the world is the part before the
        // dash.
        world = int.Parse(SysFunctionClass.GetStage_bg_typeByID(FeedbackClass.CurrentStageID.ToString()).Split('-')[0]);
        // Some modes replace the rank. ACTIVITY subtracts 7000, PK picks 1 to 5 at random (the int
        // upper bound is excluded), Escort always uses 1, and GOLD_MOUNTAIN takes the ID modulo
        // 4000, so 4012 gives 12.
        switch ( FeedbackClass.Global_GameMode) {

			case FeedbackClass.ACTIVITY:
				curRank = FeedbackClass.CurrentStageID - 7000;
				break;
            case FeedbackClass.PK:
                curRank = Random.Range(1, 6);
                break;
            case FeedbackClass.Escort:
                curRank = 1;
                break;
            case FeedbackClass.GOLD_MOUNTAIN:
                curRank = FeedbackClass.CurrentStageID % 4000;
                break;
            
			
        }
        // The music asset name is "BGM_" followed by the world number.
        AudioClip music = NetworkResources.GetInstance().Music.Load("BGM_"+world)as AudioClip;
        MusicManage.Instance.Play(music);           //置換背景音樂

        // Probes "rank-1", "rank-2" and so on until an XML asset is missing. With 5-1 to 5-3
        // present, the fourth load returns null and maxMap becomes 3.
        int tempCurrank = initRank;
        while (true)
        {
            UnityEngine.Object o = NetworkResources.GetInstance().XMLs.Load(curRank + "-" + tempCurrank);

            if (o == null)
            {
                maxMap = tempCurrank - 1;
            
                break;
            }

            tempCurrank ++;
        }

        // In Escort each opponent team gets one checkpoint, so the count comes from the opponent
        // list instead of the probe.
        if(FeedbackClass.Global_GameMode == FeedbackClass.Escort)
        {
            //竞技场是多张
            maxMap = PlayerClass.Global_OpponentTeamPropertyList.Count;
        }

        // Each checkpoint XML is loaded as text and handed to xmlLoader in order, so
        // CheckPointList index 0 is checkpoint initRank.
        for (int i = initRank; i <= maxMap; i++)
        {
            rankID = curRank + "-" + i;

          
            rankID = (NetworkResources.GetInstance().XMLs.Load(rankID)).ToString();

            // When a DOCTYPE declaration is present, a fixed 61-character span starting at it is
            // removed before the text is parsed.
            if( rankID.IndexOf("<!DOCTYPE") >= 0 )
            {
                rankID = rankID.Remove(rankID.IndexOf("<!DOCTYPE"), 61);
            }

            xmlLoader.Load(rankID);
        }

        

    }

    void _secondSetup()
    {

        // The camera starts at the follow script's maximum size before the stage is built.
        camera.orthographicSize = camera.GetComponent<CameraFollow>().MaxSize;

        // SetupRank has to come before the camera state below, because spawning the enemies
        // decides curStageBoss.
        SetupRank();

        camera.GetComponent<CameraFollow>().UpdateFollowPoint();
        if (!curStageBoss)
        {
            camera.GetComponent<CameraFollow>().ChangeState(new FollowEnemyState());
        }
        else
        {
            camera.GetComponent<CameraFollow>().ChangeState(new FollowEnemyState(true));
        }
        // Runs after SetupRank, so the type 4 bonus is added on top of the crown cost that
        // SetupRank set instead of being overwritten by it; the type 8 gold box bonus applies to
        // enemies spawned later by NextLevel.
        _loadPrincessBuff();
        //生成UI
        manager.SetupUI();

    }

   

    void Start()
    {
        // Registers skill effect prefabs with ResourcesManagerClass; SetupRank later instantiates
        // everything registered, and _setupAllResources clones the GameObjects.
        ResourcesManagerClass.GetInstance().Load("sword_Ground", "Prefabs/Garrorio/AnimationSkill/sword_Ground", true);//載入所有技能
        ResourcesManagerClass.GetInstance().Load("ArcherArrow", "Prefabs/Dorlerex/Stage/Archer/Arrow", true);
        ResourcesManagerClass.GetInstance().Load("Spear", "Prefabs/Garrorio/AnimationSkill/Spear", true);
        ResourcesManagerClass.GetInstance().Load("Magic", "Prefabs/Garrorio/AnimationSkill/Magic", true);
        ResourcesManagerClass.GetInstance().Load("NinjaSkill", "Prefabs/Dorlerex/Stage/Ninja/NinjaSkill", true);
        ResourcesManagerClass.GetInstance().Load("Bullet", "Prefabs/Dorlerex/Stage/Guner/Bullet", true);
        ResourcesManagerClass.GetInstance().Load("MonkSkill", "Prefabs/Garrorio/AnimationSkill/MonkSkillBeta", true);
        ResourcesManagerClass.GetInstance().Load("BlackHole", "Prefabs/Dorlerex/Stage/Executor/BlackHole", true);

        // Soldier prefabs exist for IDs 1001 to 1008, each in a plain form and an "_L" form;
        // _setupSoldiers builds the same names for non-captains and captains.
        for (int i = 1001; i <= 1008; i++)
        {
            ResourcesManagerClass.GetInstance().Load(i.ToString(), "Prefabs/Dorlerex/Soldiers/" + i + "/" + i, false);
            ResourcesManagerClass.GetInstance().Load(i + "_L", "Prefabs/Dorlerex/Soldiers/" + i + "/" + i + "_L", false);

           
        }


        FeedbackClass.Global_OnlyOneTypeSoldiers = 0;
        FeedbackClass.Global_Harm = 1;

        // _secondSetup needs the checkpoints that _setup loads, so these two must run in this
        // order.
        _setup();
        _secondSetup();
    }

    void Update()
    {
        // During a switch, each frame slides the stage left by SwitchingSpeed × deltaTime until
        // moveDistance runs out.
        if (Switching)
        {
            // The switch finishes on the frame after the distance reaches zero: the flags clear,
            // the camera goes back to following enemies, every queued unit gets the Reborn state
            // bit, and Admittance runs a second later.
            if (moveDistance == 0)
            {
                Switching = false;
                ReadySwitching = false;
                //切換完之後
                if (!curStageBoss)
                {
                    camera.GetComponent<CameraFollow>()
                          .ChangeState(new FollowEnemyState());
                }
                else
                {
                    camera.GetComponent<CameraFollow>()
                          .ChangeState(new FollowEnemyState(true));
                }
                for (int i = 0; i < manager.SoldiersQueue.QueueList.Count; i++)
                {
                    manager.SoldiersQueue.QueueList[i].GetComponent<UnitAbstract>().BasicState |=
                        UnitAbstract.state.Reborn;
                }

                Invoke("Admittance", 1.0f);

                return;
            }
            // The step is limited to what remains. With moveDistance 10 and a step of 500 × 0.016
            // = 8, the first frame moves 8 and the next frame moves the last 2.
            float move = 0;
            if (moveDistance - Time.deltaTime * SwitchingSpeed >= 0)
            {
                moveDistance -= Time.deltaTime * SwitchingSpeed;
                move = Time.deltaTime * SwitchingSpeed;
            }
            else
            {
                move = moveDistance;
                moveDistance = 0;
            }

            // Stage objects, the background and the soldiers all move by the same amount, so their
            // layout relative to each other stays the same while the next checkpoint slides into
            // view.
            for (int i = 0; i < StageObjList.Count; i++)
            {
                if (StageObjList[i] != null)
                {
                    StageObjList[i].transform.Translate(Vector3.left * move, Space.World);
                }

            }

            if (BackGroundMove.Instance != null)
            {
                BackGroundMove.Instance.Move(Vector3.left * move);
            }

            for (int i = 0; i < manager.SoldiersQueue.QueueList.Count; i++)
            {
                manager.SoldiersQueue.QueueList[i].transform.Translate(
                    Vector3.left * move,
                    Space.World);
            }
        }
    }

    /// <summary>
    /// Brings the army to the current checkpoint's start position; curField is above 1 by this
    /// point, so SetupArmy takes its reposition branch.
    /// </summary>
    public void Admittance()
    {
        ArmyParameter ap = new ArmyParameter(
                xmlLoader.CheckPointList[curField - 1].SoldiersPosition,
                xmlLoader.CheckPointList[curField - 1]);

        SetupArmy(ap);
    }

    /// <summary>
    /// x is scaled by screen width / MapWidth, and y is flipped (screen height minus the scaled
    /// pos.y), so map y grows downward. For a 2048-wide map on a 1024×768 screen: x = pos.x / 2, y
    /// = 768 − pos.y / 2.
    /// </summary>
    public Vector2 ProportionOfTheScreen(Vector2 pos, Field f)
    {/// pos:二维坐标
        width = camera.GetScreenWidth();
        height = camera.GetScreenHeight();
        Vector2 origin = new Vector2(pos.x / f.MapWidth * width,
            (height - pos.y / ((f.MapWidth/1024f)*768) / (4f/3f/(width/height))* height));
        // Maps wider than 2048 are lowered by a sixth of the screen height per extra 2048 units,
        // doubled and scaled by aspect: MapWidth 4096 at 4:3 lowers the point by height / 3, while
        // 2048 lowers it by 0.
        origin.y -= (height / 6f) * (f.MapWidth / 2048f - 1f) * 2 * (width / height / (4f / 3f));
        return origin;
    }

    /// <summary>
    /// Adds the current checkpoint offset to x before cloning.
    /// </summary>
    public Object MyInstantiate(Object obj, Vector3 pos, Quaternion quaternion)
    {
        pos.x += offset;
        return Object.Instantiate(obj, pos, quaternion);
    }

    public Object MyInstantiate(Object obj, Vector3 pos)
    {
        pos.x += offset;
        return MyInstantiate(obj,pos,Quaternion.identity);
               
    }

    /// <summary>
    /// Input for SetupEnemy: the monster or slot list, its checkpoint, and an x shift added to
    /// every spawn.
    /// </summary>
    [System.Serializable]
    public struct EnemyParameter
    {
        public List<UnitInfoClass> enemyList;
        public Field f;
        public float offsetx;
    }

    /// <summary>
    /// Spawns one checkpoint's enemies after resetting the enemy queue's MaxHP and the boss flag.
    /// </summary>
    public void SetupEnemy(EnemyParameter ep)
    {
        manager.EnemyQueue.MaxHP = 0;
        List<UnitInfoClass> enemyList = ep.enemyList;
        Field f = ep.f;
        float offsetx =ep.offsetx;
        curStageBoss = false;
        // Monster modes: each entry's Number is a monster ID. Its map position is converted,
        // shifted by offsetx, moved 10 units along −z, and registered with its weak points.
        if (FeedbackClass.Global_GameMode == FeedbackClass.ADVENTURES || FeedbackClass.Global_GameMode == FeedbackClass.GOLD_MOUNTAIN || FeedbackClass.Global_GameMode == FeedbackClass.ACTIVITY)
        {
            for (int i = 0; i < enemyList.Count; i++)//i 怪物數量
            {
                Vector2 pos = ProportionOfTheScreen(enemyList[i].Position, f);
                Vector3 worldPos = ScreenToWorldPoint(new Vector3(pos.x, pos.y, posZ), f) ;
				worldPos.x += offsetx;

				Enemy enemy = _setupEnemy(enemyList[i].Number.ToString());	//實例化怪物
                enemy.transform.position = worldPos + new Vector3(0f,0f,-10f);
                enemy.SetupWeaknesses(enemy.transform);
                StageObjList.Add(enemy.gameObject);				//將怪物放入StageObjList

                _loadEnemyInformation(enemy, enemyList[i].Number.ToString(), FeedbackClass.CurrentStageID.ToString());//讀取怪物資訊
            }
        }
        else
        {

            // PK and Escort: the opponent team takes the place of the monsters, and the
            // checkpoint's entries only supply positions.
            List<StructPlayerTeamMember> test;

            if (FeedbackClass.Global_GameMode == FeedbackClass.Escort)//競技場
            {
                Debug.Log("Curfield:" + curField);
                test = PlayerClass.Global_OpponentTeamPropertyList[curField - 1];
            }
            else
            {
                test = PlayerClass.Global_OpponentTeamProperty;
            }

            for (int i = 0; i < test.Count; ++i)
            {
                StructPlayerTeamMember attr = test[i];

                // A melee role takes the first slot without LongDis and a ranged role the first
                // slot with LongDis; if none matches, slot 0 is used. The slot is then removed so
                // teammates do not share it, so the list needs at least one entry per opponent.
                int findIndexOfEnemyList = 0;
                if (SysFunctionClass.GetRoleById(attr.role_id).atk_long == "0")
                {
                    for (int j = 0; j < enemyList.Count; j++)
                    {
                        if (!enemyList[j].LongDis)
                        {
                            findIndexOfEnemyList = j;
                            break;
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < enemyList.Count; j++)
                    {
                        if (enemyList[j].LongDis)
                        {
                            findIndexOfEnemyList = j;
                            break;
                        }
                    }
                }

                Vector2 pos = ProportionOfTheScreen(enemyList[findIndexOfEnemyList].Position, f);
                Vector3 worldPos = ScreenToWorldPoint(new Vector3(pos.x, pos.y, posZ), f);
                worldPos.x += offsetx;
                // Opponents are built from the PK prefabs and face the other way, turned 270°
                // about y.
                Soldiers enemy = _setupSoldiers(int.Parse(attr.role_id), worldPos, Quaternion.Euler(0, 270, 0), attr.is_leader, true);

                StageObjList.Add(enemy.gameObject);
                _loadSoldiers(enemy, attr);

                // The position is set again after _loadSoldiers has run.
                enemy.transform.position = worldPos + new Vector3(0, 0, -10);
                enemyList.RemoveAt(findIndexOfEnemyList);
            }
        
        
        }

    }
   

    /// <summary>
    /// Puts a defeated army back at the current checkpoint. The camera zooms in on the leader, the
    /// manager and controller are reset, and SetupArmy runs with revive set, which brings the
    /// snapshot units in from 50 units to the left.
    /// </summary>
    public void Revive()
    {
        manager.camFlow.MinSize = manager.camFlow.MaxSize - 28f;
        manager.camFlow.ChangeState(new FollowLeaderState(manager.camFlow.MinSize + 4f, 0.5f));
        // The snapshot is taken before the manager is reset, and SetupArmy reads sq for the units
        // to revive.
        sq.Clear();
        for (int i = 0; i < manager.SoldiersQueue.QueueList.Count; i++)
        {
            sq.Add(manager.SoldiersQueue.QueueList[i]);
        }

        manager.Reset(true);
        manager.Controller.Reset();
        manager.Controller.ControlPower = true;

        ArmyParameter ap = new ArmyParameter(
                xmlLoader.CheckPointList[curField - 1].SoldiersPosition,
                xmlLoader.CheckPointList[curField - 1],
                true);

        SetupArmy(ap);

    }

    /// <summary>
    /// Overload with no x shift, used for the first checkpoint.
    /// </summary>
    public void SetupEnemy(List<UnitInfoClass> enemyList, Field f)
    {
        EnemyParameter ep;
        ep.enemyList = enemyList;
        ep.f = f;
        ep.offsetx = 0;
        SetupEnemy(ep);
    }

    /// <summary>
    /// Clones a monster prefab from its model's asset bundle, found by tga name, and turns it to
    /// face direction 1.
    /// </summary>
    private Enemy _setupEnemy(string enemyID)
    {

        StructMonsterList monster_js = SysFunctionClass.GetMonsterById(enemyID);
        AssetBundle monsterBundle = NetworkResources.GetInstance().Monsters[monster_js.monster_model] as AssetBundle;
        Debug.Log(monster_js.monster_tga);
        GameObject monsterObject = 
            monsterBundle.Load(monster_js.monster_tga, typeof(GameObject)) as GameObject;

        Enemy enemy = (GameObject.Instantiate(monsterObject) as GameObject).GetComponent<Enemy>();
        enemy.MonsterID = int.Parse(monster_js.monster_tga);
        enemy.RotateAngle = float.Parse(monster_js.angle_in_scene);
        enemy.Direction = 1;
        enemy.Turn();
        
        if (monsterObject == null)
        {
            UnityEngine.Debug.LogError("monster is null. tga=" + monster_js.monster_tga + ".   modelid=" + monster_js.monster_model);
        }

        return enemy;


    }

    /// <summary>
    /// Fills a spawned monster's stats and drops from its monster table row and from the stage row.
    /// </summary>
    private void _loadEnemyInformation(Enemy e, string enemyID, string rankID)
    {
        int min;
        int max;

        int boxmin = 0;
        int boxmax = 0;


        StructMonsterList monster_js = SysFunctionClass.GetMonsterById(enemyID);

        e.SkillObject = Resources.Load("Prefabs/MonsterSkill/" + monster_js.monster_model) as GameObject;
        
        
        e.Properties = int.Parse(monster_js.property);
        e.Atk = float.Parse(monster_js.atk);
        e.HP = float.Parse(monster_js.hp);
         
        Debug.Log("Global_StageHistory:" + PlayerClass.Global_StageHistory.Count);
        
        // When the stage history count is exactly 2, monsters in world 1, rank 3 get ten times
        // their HP, unless the per-user "H24" PlayerPrefs key exists.
        if (PlayerClass.Global_StageHistory.Count == 2)
        {
            if (world == 1 && curRank == 3 && !PlayerPrefs.HasKey(PlayerClass.Global_UserId+"H24"))
            {

                e.HP *= 10;
            }
        }

        // MaxHP is recorded after that multiplier, so information.MaxHP matches the final HP.
        e.information.MaxHP = e.HP;
        e.Level = int.Parse(monster_js.level);
        // The table type is one-based, while the switch below works on it zero-based.
        e.Type = int.Parse(monster_js.type) - 1;
        e.SkillType = 0;
        e.WoodBoxID = int.Parse(monster_js.wood_box);
        e.RedBoxID = int.Parse(monster_js.red_box);
        e.GoldBoxID = int.Parse(monster_js.gold_box);

        e.DropWoodPercent = int.Parse(monster_js.dropWoodPercent);
        e.DropRedPercent = int.Parse(monster_js.dropRedPercent);
        e.DropGoldPercent = int.Parse(monster_js.dropGoldPercent);
        // Only monsters that can already drop gold boxes get the bonus: 5 with a bonus of 3
        // becomes 8, while 0 stays 0.
        if (e.DropGoldPercent != 0)
        {
            e.DropGoldPercent += GoldBoxPercent;
        }


        e.ID = int.Parse(enemyID);

        if (monster_js.is_flyer == "2") 
        {
            e.Fly = true;
        }
        else
        {
            e.Fly = false;
        }
        e.ModelID = int.Parse(monster_js.monster_model);

        // Models 501 to 504 switch the camera to its boss follow mode.
        if (e.ModelID >= 501 && e.ModelID <= 504)
        {
            curStageBoss = true;
        }

        e.tga = int.Parse(monster_js.monster_tga);

        StructStageList stage_js = SysFunctionClass.GetStageById(rankID);

        // Rewritten for each monster, always from the same stage row.
        FeedbackClass.Global_CoinCondition = int.Parse(stage_js.crown_require);
        FeedbackClass.Global_RoundCondition = int.Parse(stage_js.round_require);

        switch (e.Type)
        {
            case 0:

                min = int.Parse(stage_js.monster_material_min);
                max = int.Parse(stage_js.monster_material_max);
                // Random.Range with ints excludes the upper bound, so max + 1 makes the range
                // inclusive: min 2 and max 4 give 2, 3 or 4.
                e.RealMaterial = Random.Range(min, max + 1);

                boxmin = int.Parse(stage_js.monster_drop_min);
                boxmax = int.Parse(stage_js.monster_drop_max);
                e.RealBox = Random.Range(boxmin, boxmax + 1);
                break;
            case 1: //mini_boss
                min = int.Parse(stage_js.little_boss_material_min);
                max = int.Parse(stage_js.little_boss_material_max);
                e.RealMaterial = Random.Range(min, max + 1);

                boxmin = int.Parse(stage_js.little_boss_drop_min);
                boxmax = int.Parse(stage_js.little_boss_drop_max);
                e.RealBox = Random.Range(boxmin, boxmax + 1);

                Debug.Log("bossID:" + enemyID);
                Debug.Log("realbox:" + e.RealBox);


                // Weak points 1 to 3 take hp1 to hp3 in order and stop at the first zero. With hp1
                // = 500 and hp2 = 0, only weak point 1 is set. A weak point with no transform is
                // skipped.
                for (int i = 1; i <= 3; i++)
                {
                    float hp = 0;
                    switch (i)
                    {
                        case 1:
                            hp = float.Parse(monster_js.hp1);
                            break;
                        case 2:
                            hp = float.Parse(monster_js.hp2);
                            break;
                        case 3:
                            hp = float.Parse(monster_js.hp3);
                            break;
                    }
                    if (hp == 0f)
                    {
                        break;
                    }
                    Transform tran = e.GetWeaknesses(e.transform, i);
                    if (tran != null)
                    {
                        tran.GetComponent<EnemyWeakness>().HP = hp;
                    }

                }

                break;

            case 2: //boss

                min = int.Parse(stage_js.big_boss_material_min);
                max = int.Parse(stage_js.big_boss_material_max);
                e.RealMaterial = Random.Range(min, max + 1);

                boxmin = int.Parse(stage_js.big_boss_drop_min );
                boxmax = int.Parse(stage_js.big_boss_drop_max );
                e.RealBox = Random.Range(boxmin, boxmax + 1);
                // Bosses are also scaled up by half.
                e.transform.localScale = e.transform.localScale * 1.5f;

                Debug.Log("bossID:" + enemyID);
                Debug.Log("realbox:" + e.RealBox);

                for (int i = 1; i <= 3; i++)
                {
                    float hp = 0;
                    switch (i)
                    {
                        case 1:
                            hp = float.Parse(monster_js.hp1);
                            break;
                        case 2:
                            hp = float.Parse(monster_js.hp2);
                            break;
                        case 3:
                            hp = float.Parse(monster_js.hp3);
                            break;
                    }
                    if (hp == 0f)
                    {
                        break;
                    }
                    Transform tran = e.GetWeaknesses(e.transform, i);
                    if (tran != null)
                    {
                        tran.GetComponent<EnemyWeakness>().HP = hp;
                    }

                }
                break;

            case 4://宝箱怪

                e.transform.localScale *= 2.0f;
                break;
        }



    }

    /// <summary>
    /// Creates one road object per entry; each road receives its field and the current offset
    /// rather than being shifted through MyInstantiate.
    /// </summary>
    public void SetupLineRoad(List<RoadClass> roadList, Field f)
    {
        // Reset to 0 on every call, so the counter starts over for each checkpoint's roads.
        LineRoad.Global_ID = 0;

        GameObject lineRoad = Resources.Load( "Prefabs/Dorlerex/LineRoadPrefab") as GameObject;
        for (int i = 0; i < roadList.Count; i++)
        {
            GameObject road = Object.Instantiate(lineRoad)  as GameObject;
            road.GetComponent<LineRoad>().field = f;
            road.GetComponent<LineRoad>().Offset = offset;
            road.GetComponent<LineRoad>().RoadInfo = roadList[i];

         }

    }

    public void SetupSweet(List<Vector2> sweetList, Field f)
    {

        // Sweets get their checkpoint's shift through MyInstantiate and join StageObjList so they
        // slide during switches.
        for (int i = 0; i < sweetList.Count; i++)
        {
            Vector2 pos = ProportionOfTheScreen(sweetList[i], f);
            Vector3 worldPos = ScreenToWorldPoint(new Vector3(pos.x, pos.y, posZ), f);
            GameObject sweetObj = MyInstantiate(sweet, worldPos, Quaternion.identity)as GameObject;
            StageObjList.Add(sweetObj);
        }

    }

    public void SetupHeart(List<Vector2> heartList, Field f)
    {

        for (int i = 0; i < heartList.Count; i++)
        {
            Vector2 pos = ProportionOfTheScreen(heartList[i], f);
            Vector3 worldPos = ScreenToWorldPoint(new Vector3(pos.x, pos.y, posZ), f);
            StageObjList.Add(MyInstantiate(heart, worldPos, Quaternion.Euler(0, 180, 0)) as GameObject);
        }

    }

    public void SetupRock(List<RockClass> rockList, Field f)
    {
        GameObject stageObj = null;
        for (int i = 0; i < rockList.Count; i++)
        {
            // The prefab is loaded on the first entry only, so an empty list loads nothing.
            if (stageObj == null)
            {
                stageObj = Resources.Load("Prefabs/Dorlerex/Stage/Rock") as GameObject;
            }
            RockClass rock = rockList[i];
            Vector2 pos = ProportionOfTheScreen(rock.Position, f);
            Vector3 worldPos = ScreenToWorldPoint(new Vector3(pos.x, pos.y, posZ), f);
            // Lowered from the converted point by half of the prefab's y scale.
            worldPos = new Vector3(worldPos.x,(worldPos.y - stageObj.transform.localScale.y / 2),worldPos.z);
            GameObject robj = MyInstantiate(stageObj, worldPos, Quaternion.identity) as GameObject;

            robj.GetComponent<Rock>().Atk = rock.Atk;
            StageObjList.Add(robj);
           
        }
    }

    public void SetupSpecialWall(List<SpecialWallClass> wallList, Field f)
    {
        GameObject stageObj = null;
        for (int i = 0; i < wallList.Count; i++)
        {
            if (stageObj == null)
            {
                stageObj = Resources.Load("Prefabs/Dorlerex/Stage/SpecialWall") as GameObject;
            }
            SpecialWallClass wall = wallList[i];
            Vector2 pos = ProportionOfTheScreen(wall.Position, f);
            Vector3 worldPos = ScreenToWorldPoint(new Vector3(pos.x, pos.y, posZ), f);
            GameObject robj = MyInstantiate(stageObj, worldPos, Quaternion.identity) as GameObject;

            robj.GetComponent<SpecialWall>().HP = wall.HP;
            StageObjList.Add(robj);
        }
    }

    public void SetupCoin(List<Vector2> coinList, Field f)
    {
        for (int i = 0; i < coinList.Count; i++)
        {
            Vector2 pos = ProportionOfTheScreen(coinList[i], f);
            Vector3 worldPos = ScreenToWorldPoint(new Vector3(pos.x, pos.y, posZ), f);
            GameObject c = MyInstantiate(coin, worldPos, Quaternion.Euler(0, 180, 0)) as GameObject;
            StageObjList.Add(c);
            // Counts every coin placed across all checkpoints; SetupRank sets the counter to zero
            // first.
            FeedbackClass.Global_MaxCoin++;
        }
    }

    public void SetupTrap(Field xml)
    {

        // A TrapManager is added for each checkpoint that has thunder or malaria, and
        // manager.trapManager then points to the last one added. Thunder.Atk is static, so the
        // value from the last such checkpoint is the one that remains.
        if (xml.Thunder || xml.Malaria)
        {
            manager.trapManager = manager.gameObject.AddComponent<TrapManager>();

            manager.trapManager.Thunder = xml.Thunder;
            manager.trapManager.Malaria = xml.Malaria;
            Thunder.Atk = xml.ThunderAtk;
            Debug.Log(manager.trapManager);
        }

    }

    /// <summary>
    /// Clones a soldier. For the player it uses the plain or "_L" prefab depending on captain; when
    /// enemy is set it uses the PK prefabs instead. It then applies the role data and the attack
    /// ranges.
    /// </summary>
    private Soldiers _setupSoldiers(int armyID, Vector3 world_pos, Quaternion qua, bool captain = false ,bool enemy = false)
    {
        Soldiers army = null;

        if (!enemy)
        {
            string assetbundleName = armyID.ToString();
            if (captain)
            {
                assetbundleName += "_L";
            }

            GameObject obj = ResourcesManagerClass.GetInstance().Load(assetbundleName, "Prefabs/Dorlerex/Soldiers/" + armyID + "/" + assetbundleName, true) as GameObject;
            
            army = (GameObject.Instantiate(obj, world_pos, qua) as GameObject).GetComponent<Soldiers>();
        }else
        {
            GameObject test1 = Resources.Load("Prefabs/Dorlerex/PK/L" + armyID) as GameObject;
            GameObject test2 = Resources.Load("Prefabs/Dorlerex/PK/" + armyID) as GameObject;
            if (captain)
            {
                army = (GameObject.Instantiate(test1, world_pos, qua) as GameObject).GetComponent<Soldiers>();
            }
            else
            {
                army = (GameObject.Instantiate(test2, world_pos, qua) as GameObject).GetComponent<Soldiers>();
                
            }
            army.IsEnemy = true;
            army.Direction = 1;
        }

        army.IsLong = (SysFunctionClass.GetRoleById(armyID.ToString()).atk_long == "1");
        army.ID = armyID;
        // Attack ranges are indexed by ID modulo 1000 minus 1, so IDs must be 1001 to 1008: ID
        // 1003 uses index 2, which gives 0 and 7.5.
        army.MinArea = minArea[armyID % 1000 - 1];
        army.MaxArea = maxArea[armyID % 1000 - 1];
        army.IsLeader = captain;

        return army;
    }
    /// <summary>
    /// One entry per soldier ID from 1001 to 1008, in order.
    /// </summary>
    private float[] minArea = new float[] { 8, 20, 0, 20, 5, 5, 0, 20 };
    private float[] maxArea = new float[] { 15, 30, 7.5f, 26, 20, 100, 8, 50 };

    /// <summary>
    /// Spawns the princess using the equipped cloth model, or the default prefab when that
    /// equipment is not available, then enables her collider, gravity, animator controller and
    /// PrincessMono.
    /// </summary>
    private GameObject _setupPrincess(Vector3 pos, Quaternion q)
    {
        

        GameObject princessObj = NetworkResources.GetInstance().GetEquipment(PlayerClass.Global_CurrentClothModelId.ToString(), PlayerClass.Global_CurrentClothId.ToString());
                                 
        
        if (princessObj == null)
        {
            princessObj = Resources.Load("Prefabs/Dorlerex/princess/Princess") as GameObject;
        }

        Debug.Log(PlayerClass.Global_CurrentClothModelId);
        Debug.Log(PlayerClass.Global_CurrentClothId);

        GameObject princess = GameObject.Instantiate(princessObj, pos, q) as GameObject;

        princess.GetComponent<Collider>().enabled = true;

        princess.rigidbody.useGravity = true;

        princess.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("AnimatorController/PrincessController") as RuntimeAnimatorController;

        princess.GetComponent<PrincessMono>().enabled = true;

        // Added to StageObjList so she slides with the stage, and to SoldiersQueue right after the
        // first soldier.
        StageObjList.Add(princess);
        SoldiersQueue.Add(princess);
        manager.SoldiersQueue.Princess = princess;

        return princess;
    }

    /// <summary>
    /// Places the player's army at the checkpoint position. On the first wave without revive it
    /// clones each team member in a row running left from the start point; otherwise it moves the
    /// existing units back into those slots.
    /// </summary>
    public void SetupArmy(ArmyParameter p)
    {
        Vector2 pos = p.pos;
        Field f = p.f;
        bool revive = p.revive;
        manager.SoldiersQueue.QueueList.Clear();
        manager.SoldiersQueue.MaxHP = 0;
        if (curField == 1 && !revive)
        {
            Vector2 soldierScreenPosition = ProportionOfTheScreen(pos, f);

            //主角队伍的位置
            Vector3 soldierPos = ScreenToWorldPoint(new Vector3(soldierScreenPosition.x,
                                                                soldierScreenPosition.y,
                                                                posZ - 20),
                                                    f);

            // Moved down 1 and 10 units along +z from the converted point.
            soldierPos.y -= 1;
            soldierPos.z += 10;

            for (int i = 0; i < PlayerClass.Global_TeamProperty.Count; i++)
            {
                Soldiers app;
                
                StructPlayerTeamMember attr =
                    PlayerClass.Global_TeamProperty[i];

                app = _setupSoldiers(int.Parse(attr.role_id), soldierPos,
                                    Quaternion.Euler(0, 90, 0), attr.is_leader);


                _loadSoldiers(app, attr);

                // Spacing is the x gap to the unit ahead. The second soldier measures to the first
                // soldier, skipping the princess, which gives 16; later soldiers measure to the
                // previous entry, which gives 4.
                if (SoldiersQueue.Count >= 1)
                {
                   
                    
                    
                    if (i == 1)
                    {
                        app.Spacing = (SoldiersQueue[0].transform.position.x -  app.transform.position.x);
                        if (attr.is_leader)
                            app.IsFriend = true;
                    }
                    else
                    {
                        app.Spacing = (SoldiersQueue[SoldiersQueue.Count - 1].transform.position.x - app.transform.position.x);
                    }
                   
                }

                SoldiersQueue.Add(app.gameObject);

                // The princess goes 4 units behind the first soldier; a further 8, plus the usual
                // 4, leaves 16 units before the next soldier.
                if (i == 0)
                {
                    soldierPos.x -= 4;

                    manager.Controller.princess = _setupPrincess(soldierPos, Quaternion.Euler(0, 90, 0)).GetComponent<PrincessMono>();

                    soldierPos.x -= 8;
                }

                soldierPos.x -= 4;

            }



        }
        else
        {

            Vector2 soldierScreenPosition = ProportionOfTheScreen(pos, f);

            Vector3 worldPos = ScreenToWorldPoint(new Vector3(soldierScreenPosition.x,
                                                                soldierScreenPosition.y,
                                                                posZ - 20),
                                                    f);

            worldPos.y -= 1f;
            worldPos.z += 10f;

            // Rebuilds the same slots as the first wave. With three members starting at x, the
            // slots are x, x − 4 (princess), x − 16 and x − 20, matching the order of
            // SoldiersQueue.
            List<Vector3> posLIST = new List<Vector3>();

            for (int i = 0; i < PlayerClass.Global_TeamProperty.Count; i++)
            {

                posLIST.Add( worldPos );

                
                 
                if (i == 0)
                {
                    worldPos.x -= 4;


                    posLIST.Add( worldPos );
                    worldPos.x -= 8;
                }

                worldPos.x -= 4;

            };


            worldPos = posLIST[0];
            

            int idSQ = 0;
            // Each unit starts 50 units left of its slot and is sent to the slot. Soldiers are
            // taken from sq in order, while the princess is taken from SoldiersQueue.
            for (int i = 0; i < posLIST.Count; i++)
            {
                Vector3 goToPosition = posLIST[i];

                Vector3 endingPosition = posLIST[i];

                goToPosition.x -= 50f;

                switch (SoldiersQueue[i].tag)
                {

                    case "Soldiers":
                        
                        
                        Soldiers go = sq[idSQ++].GetComponent<Soldiers>();


                        go.ChangeTarget(endingPosition);
                        go.Revive(goToPosition, revive);
                        go.Spacing = SoldiersQueue[i].GetComponent<Soldiers>().OriginSpacing;

                        manager.AddGameObject(go.gameObject);

                        if (FeedbackClass.Global_GameMode == FeedbackClass.Escort)
                        {
                            go.EatHeart(0.5f);

                        }

                        break;

                    case "Princess":
                       
                        SoldiersQueue[i].GetComponent<PrincessMono>().ChangeTarget(endingPosition);
                        SoldiersQueue[i].GetComponent<PrincessMono>().SetAction(0);
                        SoldiersQueue[i].transform.position = goToPosition;
                        break;
                    default:
                        Debug.LogError("unknown type");
                        break;


                }
            }

            // Tells the UI once every unit has been sent.
            GameUItoMoveSoldier.instant.goToNewRound();
        }
    }

    /// <summary>
    /// Applies role stats, weapon and skill, then the additive princess buff, the multiplicative
    /// global buff, and finally any PK or Escort modifiers. For example, atk 100 with a +10 buff,
    /// Global_Buff[0] of 1.2 and an attacker harm addition of 1.1 ends at 145.2.
    /// </summary>
    private void _loadSoldiers(Soldiers s, StructPlayerTeamMember role_js)
    {

        s.HP = float.Parse(role_js.hp);
        s.information.MaxHP = s.HP;
        s.Atk = float.Parse(role_js.atk);
        s.CommonAtk = s.Atk;
        s.Level = int.Parse(role_js.level);
        s.Properties = int.Parse(role_js.role_property);
        s.ID = int.Parse(role_js.role_id);
        s.SkillLevel = int.Parse(role_js.skill_level);
        s.SkillCoefficient = float.Parse(role_js.skill_atk);

        Debug.Log(role_js.equip_model_id);   
        Debug.Log(role_js.equip_id);   
        Debug.Log("Prefabs/Weapon/" + role_js.equip_model_id + "/" + role_js.equip_id  );   
        
         GameObject weaponObj = NetworkResources.GetInstance().GetEquipment(
                                    role_js.equip_model_id,
                                    role_js.equip_id);

        s.Weapon = weaponObj;

        Debug.Log(weaponObj);
        // A skill ID that differs from the role ID is only logged; the skill ID still decides the
        // state machine.
        if (role_js.skill_id != role_js.role_id)
        {
            Debug.LogError(role_js.skill_id);
            Debug.LogError(role_js.role_id);
        }
        _loadSoldiersSkill(s, role_js.skill_id, role_js.skill_level);
        _princessBuff(s);
        _Buff(s);

        if (FeedbackClass.Global_GameMode == FeedbackClass.PK || FeedbackClass.Global_GameMode == FeedbackClass.Escort)
        {

            List<StructPlayerTeamMember> test = null;
            switch (FeedbackClass.Global_GameMode)
            {
                case FeedbackClass.PK:
                    test = PlayerClass.Global_OpponentTeamProperty;
                    break;
                case FeedbackClass.Escort:
                    test = PlayerClass.Global_OpponentTeamPropertyList[curField - 1];
                    break;
            }

            //防守方
            if (s.IsEnemy)
            {
                s.Atk *= PlayerClass.Global_Config_Defender_Harm_Addition;
                s.CommonAtk = s.Atk;
                s.HP *= PlayerClass.Global_Config_Defender_Hp_Addition;

                // Defender HP grows with the level gap between the two team leads. A player lead
                // of 40 against an opponent lead of 30 gives 10, so HP is multiplied by 1 + 0.1 ×
                // the extra factor; a gap of 0 or less adds nothing.
                float subOfLevel = float.Parse(PlayerClass.Global_TeamProperty[0].level) - float.Parse(test[0].level);
                if (subOfLevel > 0)
                {
                    s.HP *= 1 + ((subOfLevel / 100) * PlayerClass.Global_Config_Defender_Hp_Extra_Addition);
                }

                s.MaxHP = s.HP;
            }
            //进攻方
            else
            {
                s.Atk *= PlayerClass.Global_Config_Attacker_Harm_Addition;
                s.CommonAtk = s.Atk;
                s.HP *= PlayerClass.Global_Config_Attacker_Hp_Addition;
                s.MaxHP = s.HP;
            }

        }
    }

    /// <summary>
    /// Installs the state machine for the skill ID and sets SkillType to 2 for every listed ID
    /// except 1006; an unknown ID leaves the state unchanged. The attack amount and skill time then
    /// come from the skill level table.
    /// </summary>
    private void _loadSoldiersSkill(Soldiers s, string skill_id, string skill_level)
    {
        switch (skill_id)
        {
            case "1001":
                s.ChangeState(new SwordmanStateClass<UnitAbstract>());
				s.SkillType = 2;
                break;
            case "1002":
                s.ChangeState(new ArcherStateClass<UnitAbstract>());
				s.SkillType = 2;
                break;
            case "1003":
                s.ChangeState(new GunMessagerStateClass<UnitAbstract>());
                s.information.hitMove = false; //guner
				s.SkillType = 2;
                break;
            case "1004":
                s.ChangeState(new MagicianStateClass<UnitAbstract>());
				s.SkillType = 2;
                break;
            case "1005":
                s.ChangeState(new NinjaStateClass<UnitAbstract>());
				s.SkillType = 2;
                break;
            case "1006":
                s.ChangeState(new GunerStateClass<UnitAbstract>());//messager
                
                break;
            case "1007":
                s.ChangeState(new MonkStateClass<UnitAbstract>());
				s.SkillType = 2;
                break;
            case "1008":
                s.ChangeState(new ExecutorStateController<UnitAbstract>());
				s.SkillType = 2;
                break;

        }
        int atkAmount = 0;
        StructSkillLevelProperty skill_js = SysFunctionClass.GetSkillLevelProperty(skill_id.ToString(), skill_level);
        SkillSoundsClass.SetupAllSounds();
        atkAmount = int.Parse(skill_js.atk_amount);
        s.SetAtkAmount(atkAmount);

        s.SkillTime = float.Parse(skill_js.skillTime);
    }

    /// <summary>
    /// Adds princess cloth buffs: type 1 raises attack, and type 2 raises HP and max HP. Adventures
    /// applies both buff slots. In PK and Escort the player's soldiers get slot 0, while opponents
    /// get the per-checkpoint buff in Escort or slot 1 in PK. Other modes add nothing.
    /// </summary>
    private void _princessBuff(Soldiers s)
    {
        if (FeedbackClass.Global_GameMode == FeedbackClass.ADVENTURES)
        {
            for (int i = 0; i < 2; i++)
            {
                PrincessBuff pb = PlayerClass.Global_ClothBuffQueue[i];
                switch (pb.buffType)
                {
                    case 1:
                        s.Atk += pb.num;
                        s.CommonAtk = s.Atk;
                        break;
                    case 2:
                        s.HP += pb.num;
                        s.MaxHP = s.HP;
                        break;
                }
            }
        }
        else if (FeedbackClass.Global_GameMode == FeedbackClass.PK || FeedbackClass.Global_GameMode == FeedbackClass.Escort)
        {
            PrincessBuff pb = PlayerClass.Global_ClothBuffQueue[0];
            //玩家编队
            if (s.tag == "Soldiers")
            {
                pb = PlayerClass.Global_ClothBuffQueue[0];
                switch (pb.buffType)
                {
                    case 1:
                        s.Atk += pb.num;
                        s.CommonAtk = s.Atk;
                        break;
                    case 2:
                        s.HP += pb.num;
                        s.MaxHP = s.HP;
                        break;
                }
            }
            //对手编队
            else
            {

                switch (FeedbackClass.Global_GameMode)
                {
                    case FeedbackClass.Escort:
                        pb = PlayerClass.Global_OpponentClothBuffQueue[curField - 1];

                        break;
                    case FeedbackClass.PK:
                        pb = PlayerClass.Global_ClothBuffQueue[1];

                        break;
                }

                switch (pb.buffType)
                {
                    case 1:
                    
                        s.Atk += pb.num;
                        s.CommonAtk = s.Atk;
                        break;
                    case 2:
                        s.HP += pb.num;
                        s.MaxHP = s.HP;
                        break;

                }

            }
        }
    }

    /// <summary>
    /// In Adventures and Gold Mountain, applies the princess buffs that are not combat stats,
    /// summed over both slots: type 4 raises the crown-to-coin proportion, and type 8 raises the
    /// gold box percent.
    /// </summary>
    private void _loadPrincessBuff()
    {
        SysFunctionClass.TORVEFEN("Global_CrownToCoinProportion : 0__ " + PlayerClass.Global_ClothBuffQueue[0].num.ToString());

        if (FeedbackClass.Global_GameMode == FeedbackClass.ADVENTURES || FeedbackClass.Global_GameMode == FeedbackClass.GOLD_MOUNTAIN)
        {
            for (int i = 0; i < 2; i++)
            {
                
                
                PrincessBuff pb = PlayerClass.Global_ClothBuffQueue[i];
                switch (pb.buffType)
                {
                    case 4:
                        FeedbackClass.Global_CrownToCoinProportion += (int)pb.num;
                        SysFunctionClass.TORVEFEN("Global_CrownToCoinProportion :  " + i + "___" + pb.num);
                        break;
                    case 8:/*动态道具 金宝箱掉率增加*/
                        GoldBoxPercent += (int)pb.num;
                        break;
                    default:
                        break;

                }
            }
        }
    }
    /// <summary>
    /// Spawns the background chosen by the world and the index from the stage's background type,
    /// adding a snow effect to two world 2 backgrounds. If the bundle lacks the prefab, it returns
    /// before spawning anything.
    /// </summary>
    public void SetupBackGround(Field f)
    {
        GameObject backgroundObj = null;
        /// world : as class
        /// curRank : as map ID maybe different depend on each gamemode
        /// curField : as wave in battle its number change when change wave
        Bg_Index = int.Parse(SysFunctionClass.GetStage_bg_typeByID(FeedbackClass.CurrentStageID.ToString()).Split('-')[1]);
       
			
		AssetBundle backgrounds = NetworkResources.GetInstance().Backgrounds;
		// The prefab name is 1000 + world, a dash and the index: world 2 with index 3 loads
		// "1002-3".
		int temp = 1000 + world;  // get world use to find prefab correctly
		backgroundObj = backgrounds.Load( temp + "-" + Bg_Index,typeof(GameObject)) as GameObject;
		if (backgroundObj == null) return;

        if (world == 2)
        {
            if (Bg_Index == 1)
            {
                GameObject o = Resources.Load("Prefabs/Effect_Battle/Stage/Snow1") as GameObject;
                GameObject Item = Object.Instantiate(o) as GameObject;
                // Parented to the camera so it stays in view.
                Item.transform.parent = camera.transform;
                Item.transform.localPosition = Vector3.forward * 10 + Vector3.up * 60;
            }
            else if (Bg_Index == 3)
            {
                GameObject o = Resources.Load("Prefabs/Effect_Battle/Stage/Snow2") as GameObject;
                GameObject Item = Object.Instantiate(o) as GameObject;
                Item.transform.parent = camera.transform;
                Item.transform.localPosition = Vector3.forward * 10 + Vector3.up * 60;
            }
        }

        Vector3 backgroundPos = Vector3.zero;
        float tempOrthographicSize = camera.orthographicSize;
        Vector3 tempCamPos = camera.transform.position;
        camera.orthographicSize = 48;
        camera.transform.position = Vector3.zero;
        //All background Height are correct exept back1-6.


        Vector2 backgroundTemp = new Vector2(0, f.MapHeight / 2 - f.MapHeight / 12);
        // Anchored at x 0 and 5/12 of the map height (640 for a height of 1536), then converted
        // like any other map point.
        Vector2 backtemp = ProportionOfTheScreen(backgroundTemp, f);
        backgroundPos = ScreenToWorldPoint(new Vector3(backtemp.x, backtemp.y, 0), f);

        camera.orthographicSize = tempOrthographicSize;
        camera.transform.position = tempCamPos;
        // SetupRank calls this while offset is still 0; the clone gets BackGroundMove and joins
        // StageObjList.
        GameObject bgObj = MyInstantiate(backgroundObj, backgroundPos, Quaternion.identity) as GameObject;
        bgObj.AddComponent<BackGroundMove>();
        StageObjList.Add(bgObj);
    }

    /// <summary>
    /// Multiplies attack by Global_Buff[0] and HP by Global_Buff[1], then resets max HP and
    /// CommonAtk to match.
    /// </summary>
    private void _Buff(Soldiers s)
    {
        Debug.Log("buff:" + PlayerClass.Global_Buff[0]);
        s.Atk *= (PlayerClass.Global_Buff[0]);
        s.HP *= (PlayerClass.Global_Buff[1]);
        s.MaxHP = s.HP;
        s.CommonAtk = s.Atk;

    }

    // 關卡設置
    public void SetupRank()
    {
        
        // Builds the whole stage once: every checkpoint's objects are placed side by side, then
        // the army and the first checkpoint's enemies, and finally the stage-wide counters are set
        // from the stage row.
        StructStageList stage_js = SysFunctionClass.GetStageById(FeedbackClass.CurrentStageID.ToString());
        
        
        SetupBackGround(xmlLoader.CheckPointList[0]);//放入第一張地圖

        FeedbackClass.Global_MaxCoin = 0;
        
        ResourcesManagerClass.GetInstance().Load("Accessories", "Prefabs/Dorlerex/Fall/Accessories", true);
        ResourcesManagerClass.GetInstance().Load("Cloth", "Prefabs/Dorlerex/Fall/Cloth", true);
        ResourcesManagerClass.GetInstance().Load("Weapon", "Prefabs/Dorlerex/Fall/Weapon", true);
        ResourcesManagerClass.GetInstance().Load("WoodBox", "Prefabs/Dorlerex/Fall/WoodBox", true);
        ResourcesManagerClass.GetInstance().Load("RedBox", "Prefabs/Dorlerex/Fall/RedBox", true);
        ResourcesManagerClass.GetInstance().Load("GoldBox", "Prefabs/Dorlerex/Fall/GoldBox", true);

        ResourcesManagerClass.GetInstance().Load("Parabolic", "Prefabs/Dorlerex/Stage/Materials/Parabolic", true);

        ResourcesManagerClass.GetInstance().Load("numberSet", "Prefabs/Dorlerex/Stage/SpriteInformation/NumberSet", true);

        // Converting widthVector gives half the visible width in world units. It is added once
        // before each checkpoint after the first and once after every checkpoint. If every
        // half-width is 64, checkpoints sit at 0, 128 and 256, and moveDistanceList becomes [128,
        // 128], each entry being the offset minus the sum of earlier entries.
        for (int i = 0; i < xmlLoader.CheckPointList.Count; i++)
        {
            Vector3 widthVector = new Vector3(width, 0, 0);
            if (i != 0)
            {
                offset += ScreenToWorldPoint(widthVector, xmlLoader.CheckPointList[i]).x;
                if (moveDistanceList.Count == 0)
                {
                    moveDistanceList.Add(offset);
                }
                else
                {
                    float count = 0;
                    for (int j = 0; j < moveDistanceList.Count; j++)
                    {
                        count += moveDistanceList[j];
                    }
                    moveDistanceList.Add(offset - count);
                }
            }
             SetupLineRoad(xmlLoader.CheckPointList[i].RoadList, xmlLoader.CheckPointList[i]);
            SetupSweet(xmlLoader.CheckPointList[i].SweetList, xmlLoader.CheckPointList[i]);
            SetupHeart(xmlLoader.CheckPointList[i].HeartList, xmlLoader.CheckPointList[i]);
            SetupCoin(xmlLoader.CheckPointList[i].CoinList, xmlLoader.CheckPointList[i]);
            SetupRock(xmlLoader.CheckPointList[i].RockList, xmlLoader.CheckPointList[i]);
            SetupSpecialWall(xmlLoader.CheckPointList[i].SpecialWallList, xmlLoader.CheckPointList[i]);
            SetupTrap(xmlLoader.CheckPointList[i]);

            offset += ScreenToWorldPoint(widthVector, xmlLoader.CheckPointList[i]).x;
        }

        // Set back to 0 so later MyInstantiate calls are not shifted; later enemies get their
        // shift through offsetx instead.
        offset = 0;

        ArmyParameter ap = new ArmyParameter(
                xmlLoader.CheckPointList[0].SoldiersPosition,
                xmlLoader.CheckPointList[0]);

        SetupArmy(ap);
        SetupEnemy(xmlLoader.CheckPointList[0].EnemyList, xmlLoader.CheckPointList[0]);

        // SetupComplete becomes true one second later.
        Invoke("_setupComplete", 1.0f);
        manager.UpdateDrop();
        ResourcesManagerClass.GetInstance().InstantiateAllGameObject();
        _setupAllResources();
        // The stage counters are reset only when starting from the first checkpoint.
        if (curField == 1)
        {
            FeedbackClass.Reset();
        }

        if (FeedbackClass.Global_GameMode == FeedbackClass.PK || FeedbackClass.Global_GameMode == FeedbackClass.Escort)
        {
            StageType = 2;
        }
        else
        {
			StageType 	= int.Parse(stage_js.stage_type);                    	// 关卡类型 集资型与否, switch scale of coins changed by player in stage
            FeedbackClass.Global_CrownToCoinProportion =
                int.Parse(stage_js.crown_cost);           // 可以赎回金币的价格，需要扣除的宝石数

            FeedbackClass.Global_FieldNum = int.Parse(stage_js.stage_area);
            
			
			// For example, a crown cost of 5 with a team lead at level 20 gives 100.
			if(FeedbackClass.Global_GameMode == FeedbackClass.GOLD_MOUNTAIN)  // if buy scale of glod for crown*level of player
            {
                FeedbackClass.Global_CrownToCoinProportion *=
                int.Parse(PlayerClass.Global_TeamProperty[0].level);
            }                 

        }
    }

    /// <summary>
    /// For each registered key that has a loaded entry, clones the GameObject 1300 units in front
    /// of the camera and deactivates the clone; keys with no entry are logged and skipped.
    /// </summary>
    void _setupAllResources()
    {
        for (int i = 0; i < ResourcesManagerClass.GetInstance().Keys.Count; i++)
        {

            if (!ResourcesManagerClass.GetInstance().hash.ContainsKey(ResourcesManagerClass.GetInstance().Keys[i]))
            {
                Debug.Log("Key=" + ResourcesManagerClass.GetInstance().Keys[i]);
                continue;
            }
            System.Object o = ResourcesManagerClass.GetInstance().hash[
                ResourcesManagerClass.GetInstance().Keys[i]];
            if (o is GameObject)
            {
                GameObject g = Object.Instantiate(o as Object, camera.transform.position + Vector3.forward * 1300f, Quaternion.identity) as GameObject;
                g.SetActive(false);

            }

        }
    }

    // Switch stage
    public void NextLevel()      //由下一場景控制關卡切換
    {
        // Moves on to the next checkpoint: resets the manager and controller and spawns that
        // checkpoint's enemies at offsetx = moveDistanceList[curField − 2], so going from
        // checkpoint 1 to 2 uses entry 0. After Update slides them left by the same distance they
        // land in view; NextRank starts that slide one second later.
        curField++;
        camera.GetComponent<CameraFollow>().UpdateFollowPoint();
        manager.Reform();
        manager.Reset();
        manager.Controller.Reset();
        ReadySwitching = true;
        
        Vector3 p = camera.transform.position;
        
        EnemyParameter ep;
        ep.enemyList = xmlLoader.CheckPointList[curField - 1].EnemyList;
        ep.f = xmlLoader.CheckPointList[curField - 1];
        ep.offsetx = moveDistanceList[curField - 2];
        SetupEnemy(ep);
        manager.UpdateDrop();
        Invoke("NextRank", 1.0f);
		// Wait to let player to get rest
       
        manager.Win = false;

    }

    /// <summary>
    /// Starts the slide: sets Switching and this checkpoint's distance, refreshes the UI, snapshots
    /// the soldiers into sq for Admittance, and schedules the controller's _setup one second later.
    /// </summary>
    public void NextRank()
    {
        manager.Controller.Invoke("_setup", 1.0f);
        Switching = true;

        manager.LoadNextRank = false;
        GameUIController.instant.updateBlood(1);
        sq.Clear();
        for (int i = 0; i < manager.SoldiersQueue.QueueList.Count; i++)
        {
            sq.Add(manager.SoldiersQueue.QueueList[i]);
        }
        Vector3 position = new Vector3(width, 0, 0);
        moveDistance = moveDistanceList[curField - 2];
        // Removes destroyed entries, starting again from index 0 after each removal; the index
        // only moves forward past live objects.
        for (int i = 0; i < StageObjList.Count; )
        {
            if (StageObjList[i] == null)
            {
                StageObjList.RemoveAt(i);
                i = 0;
            }
            else
            {
                i++;
            }
        }

    }

}

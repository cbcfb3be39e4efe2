/*
 * Base component for soldiers and enemies. Awake gathers the unit's attack boxes and box colliders
 * from its hierarchy and attaches a SpriteInformation that the stat properties forward to, while
 * conditions are tracked as bit flags in BasicState. Behaviour is delegated to a state object set
 * through ChangeState, which Attack and BeAttacked call into. BeAttacked is the damage path: it
 * lowers HP, shows a floating number, runs death effects or knockback and informs the state; in
 * SKILLDEMO mode setup is cut short and hits only play a sound and reach the state.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class UnitAbstract : MonoBehaviour 
{
    /// <summary>
    /// Each flag is a distinct power of two, OR-ed into BasicState and tested with a mask, so
    /// several can be set at once; state.Reborn continues the sequence at 128.
    /// </summary>
    public const int READYTOATTACK = 1;
    public const int SKILL = 2;
    public const int DIE = 4;
    public const int INVINCIBLE = 8;
    public const int MALARIA = 16;
    public const int BEENHURT = 32;
    public const int BIG = 64;
    public class state
    {
        public const int Reborn = 128;
    }
    
    /// <summary>
    /// Values of Direction; ChangeDirection sets them from the nearest opponent and Turn maps them
    /// to a yaw.
    /// </summary>
    public const int RIGHT = 0;
    public const int LEFT = 1;

    public const int DEATHLAYER = 12;
    public const int SOLDIERSDEATHLAYER = 15;
    public const int SOLDIERSLAYER = 9;

    /// <summary>
    /// Speed given to the rigidbody when a surviving unit is knocked back.
    /// </summary>
    private const int BACKFACTOR = 13;

    public const int CLOSEST = 0;

    public int Direction;

    public GameObject NumberSet;

    public List<AttackCollision> atkBoxList = new List<AttackCollision>();

    public float RotateAngle;

    public List<BoxCollider> ColliderList = new List<BoxCollider>();

    public List<GameObject> SkillList = new List<GameObject>();

    /// <summary>
    /// Per-direction skill prefabs; InstantiateSkill falls back to SkillObject when the one for the
    /// current Direction is null.
    /// </summary>
    public GameObject LSkillObject;

    public GameObject RSkillObject;

    public GameObject SkillObject;

    public int SkillType;

    public int BasicState;

    /// <summary>
    /// Created in _setup; every stat property forwards to it. The SKILLDEMO branch of Awake skips
    /// _setup, so it is not assigned there.
    /// </summary>
    public SpriteInformation information;

    public int Type;

    public Animator Anim;

    public StateAbstract<UnitAbstract> CurState;

    public Vector3 AttackTarget;

    public bool ControlPower;

    protected GameManager manager;

    protected Camera camera;

    public QueueAbstract parent;

    public CameraFollow CamFollow;

    /// <summary>
    /// Drops by 0.5 on each counted hit so successive damage numbers spawn at different depths:
    /// after three hits it is -1.5, giving the number a z of 200 - 1.5 - 30 = 168.5.
    /// </summary>
    private float bloodZ;

    /// <summary>
    /// Spawned for three seconds when a Type 2 enemy is the last to die on the final field.
    /// </summary>
    private GameObject bossDown;

    public AudioSource Injured;

    protected UnitSoundsClass soundsResources;

    /// <summary>
    /// Walks the whole hierarchy including the root; it runs after _setUpAttackCollision, so attack
    /// boxes, which carry BoxColliders, end up in ColliderList too.
    /// </summary>
    private void _dfsBoxCollider(Transform t)
    {
        if (t.GetComponent<BoxCollider>() != null)
        {
            ColliderList.Add(t.GetComponent<BoxCollider>());
        }
        
        for (int i = 0; i < t.childCount; ++i)
        {
            _dfsBoxCollider(t.GetChild(i));
        }
    }

    /* 生命值 */
    public float MaxHP
    {
        // Setting MaxHP or HP also refreshes the blood bar; Atk, CommonAtk and Level only store
        // the value.
        set
        {
            information.MaxHP = value;
            information.UpdateBlood();
        }
        get
        {
            return information.MaxHP;
        }
    }

    public float HP
    {
        set
        {
            information.Hp = value;
            information.UpdateBlood();
        }
        get
        {
            return information.Hp;
        }
    }

    /* 属性 */
    public int Properties
    {
        set
        {
            // An exception from the assignment, such as when information is null, is logged as a
            // warning and dropped; the getter has no such guard.
            try
            {
                information.Properties = value;
            }
            catch
            {
                Debug.LogWarning("information Error");
            }
        }
        get
        {
            return information.Properties;
        }
    }

    /* 攻击力 */
    public float Atk
    {
        set
        {
            information.Atk = value;
        }
        get
        {
            return information.Atk;
        }
    }

    /* 技能伤害 */
    public float CommonAtk
    {
        set
        {
            information.CommonAtk = value;
        }
        get
        {
            return information.CommonAtk;
        }
    }

    /* 等级 */
    public int Level
    {
        set
        {
            information.Level = value;
        }
        get
        {
            return information.Level;
        }
    }

    public void ChangeDirection()
    {
        Debug.Log(gameObject.name+":changedirection");
        Vector3 target = Vector3.zero;
        // Sentinel of int.MaxValue >> 1, which is 1073741823; if it survives the search, no
        // opponent qualified.
        float distance = int.MaxValue >> 1;
        Vector3 pos1 = Vector3.zero;
        if (tag == "Soldiers")
        {
            for (int i = 0; i < manager.EnemyQueue.QueueList.Count; ++i)
            {
                pos1 = manager.EnemyQueue.QueueList[i].transform.position;
                // Flattening z to this unit's depth makes the distance depend only on x and y.
                pos1.z = transform.position.z;
                float dis = Vector3.Distance(pos1, transform.position);
                UnitAbstract unit = manager.EnemyQueue.QueueList[i].GetComponent<UnitAbstract>();
                if (dis < distance && unit.Die() == false)
                {
                    distance = dis;
                    target = manager.EnemyQueue.QueueList[i].transform.position;
                }
            }
        }
        else if (tag == "Enemy")
        {
            for (int i = 0; i < manager.SoldiersQueue.QueueList.Count; ++i)
            {
                pos1 = manager.SoldiersQueue.QueueList[i].transform.position;
                pos1.z = transform.position.z;
                float dis = Vector3.Distance(pos1, transform.position);
                UnitAbstract unit = manager.SoldiersQueue.QueueList[i].GetComponent<UnitAbstract>();
                // Enemies also skip invincible soldiers; soldiers skip only dead enemies. Units
                // tagged neither search nothing and fall to the default facing.
                if (dis < distance && unit.Die() == false && unit.Invincible() == false)
                {
                    distance = dis;
                    target = manager.SoldiersQueue.QueueList[i].transform.position;
                }
            }
        }
        if (distance != int.MaxValue >> 1)
        {
            if (target.x > transform.position.x)
            {
                Direction = RIGHT;                
            }
            else
            {
                Direction = LEFT;
            }
            Turn();
            AttackTarget = target;
        }
        else
        {
            // With no target, enemies face left and everything else right, and AttackTarget keeps
            // its previous value.
            if (tag == "Enemy")
            {
                Direction = LEFT;
            }
            else
            {
                Direction = RIGHT;
            }
            Turn();
        }
        Debug.Log(Direction);
    }

    public void Turn()
    {
        // With RotateAngle 0, RIGHT gives yaw 90 and LEFT -90; when RotateAngle is exactly 90,
        // RIGHT also takes the second branch and gets -180.
        if (Direction == RIGHT && RotateAngle != 90)
        {
            transform.localRotation = Quaternion.Euler(0, 90 - RotateAngle, 0);
        }
        else
        {
            transform.localRotation = Quaternion.Euler(0, -90 - RotateAngle, 0);
        }
    }

    protected void setupSounds()
    {
        Injured.clip = soundsResources.Injured;
    }
    protected void Awake()
    {
        // This branch returns before manager, camera, NumberSet, information and ColliderList are
        // set up; only the animator, attack boxes and audio source exist afterwards.
        if (FeedbackClass.Global_GameMode == FeedbackClass.SKILLDEMO)
        {
            Anim = GetComponent<Animator>();
            /* 设置攻击盒 */
            _setUpAttackCollision(transform);
            Injured = gameObject.AddComponent<AudioSource>();
            return;
        }
        bossDown = ResourcesManagerClass.GetInstance().Load("bossDown", "Prefabs/Shenlizhong/BossDown") as GameObject;
        manager = GameManager.Instance;
        _setup();
    }

    private void _setup()
    {
        SysFunctionClass.SHENGLIZHONG("Awake");
        information = gameObject.AddComponent<SpriteInformation>();
        Anim = GetComponent<Animator>();
        NumberSet = ResourcesManagerClass.GetInstance().Load("numberSet", "Prefabs/Shenlizhong/Stage/SpriteInformation/NumberSet") as GameObject;
        CamFollow = Camera.mainCamera.GetComponent<CameraFollow>();
        camera = Camera.mainCamera;
        _setUpAttackCollision(transform);
        Injured = gameObject.AddComponent<AudioSource>();
        _dfsBoxCollider(transform);
    }

    void Update()
    {
    }

    public void SetLayer(Transform trans, int layer)
    {
        trans.gameObject.layer = layer;
        for (int i = 0; i < trans.childCount ; ++i)
        {
            SetLayer(trans.GetChild(i),layer);//递归实现
        }
    }

    public virtual void Reform()
    {

    }

    public void Transfer()
    {
        TransferControlPower(parent);
    }

    /// <summary>
    /// The queue's flag is raised and the unit's own cleared.
    /// </summary>
    public void TransferControlPower(QueueAbstract q)
    {
        q.ControlPower = true;
        ControlPower = false;
    }
    /// <summary>
    /// For each AtkBox-tagged transform in the hierarchy, replaces any AttackCollision components
    /// with one new one and makes its BoxCollider a trigger.
    /// </summary>
    private void _setUpAttackCollision(Transform trans)
    {
        if (trans == null)
        {
            return;
        }
        if (trans.tag == "AtkBox")
        {
            // DestroyImmediate removes the component at once; with the deferred Destroy,
            // GetComponent would keep finding it and the loop would not end.
            while (trans.gameObject.GetComponent<AttackCollision>() != null)
            {
                DestroyImmediate(trans.gameObject.GetComponent<AttackCollision>());
            }
            AttackCollision att = trans.gameObject.AddComponent<AttackCollision>();
            trans.GetComponent<BoxCollider>().isTrigger = true;
            if (trans.root.tag == "Enemy")
            {
                // Unity reports trigger contacts only when one collider has a Rigidbody; gravity
                // is off so the added body does not fall.
                trans.gameObject.AddComponent<Rigidbody>().useGravity = false;
            }
           atkBoxList.Add(att);
        }
        for (int i = 0; i < trans.childCount; ++i)
        {
            _setUpAttackCollision(trans.GetChild(i));
        }
    }

    public void Attack()
    {
        if (CurState != null)
        {
            CurState.Attack(this);
        }
    }

    public virtual void BeAttacked(float damage, SpriteInformation info, Vector3 atk_pos)
    {
        /* 技能模式 */
        if (FeedbackClass.Global_GameMode == FeedbackClass.SKILLDEMO)
        {
            PlayInjured();
            if (CurState != null)
            {
                // Restarting the animation when the unit is already in the hit state makes a
                // repeated hit replay it from the start.
                if (CurState.State == (int)AnimationStateClass.STATE.BEATTACKED)
                {
                    Anim.ForceStateNormalizedTime(0.0f);
                }
                CurState.BeAttacked(this);
            }
            return;
        }
        // Invincible units and units already at zero HP ignore the hit entirely: no sound, number
        // or state change.
        if (Invincible()) 
        {
            return;
        }
        if (HP == 0)
        {
            return;
        }
        PlayInjured();
        // Damage is rounded up, then raised to at least 1: 0.2 becomes 1, 7.1 becomes 8, and 0 or
        // -3 becomes 1.
        damage = Mathf.CeilToInt(damage);

        
        if (this is Enemy)
        {
            // Type 4 enemies set up their coin drop on every hit that gets this far, not only the
            // fatal one.
            if ((this as Enemy).Type == 4)
            {
                /* 设置掉落 */
                (this as Enemy).SetupDropCoin();
            }
            
        }
        if (damage < 1)
        {
            damage = 1;
        }	
        bloodZ -= 0.5f;
        HP -= damage;
        if (HP <= 0)
        {
            HP = 0;
            PlayDeath();
        }
        /* 出现掉血量 */
        if (FeedbackClass.Global_GameMode == FeedbackClass.PK || FeedbackClass.Global_GameMode == FeedbackClass.Escort)
        {
            QueueAbstract.PKUpdateBlood();
        }
        /* 随机偏移量 */
        float offsetX = UnityEngine.Random.Range(0,4);
        /* 出问题~~偏移量 */
        Vector3 pos = atk_pos;
        pos.z = 200;
        /* 出现掉血量 */
        if (FeedbackClass.Global_GameMode != FeedbackClass.GOLD_MOUNTAIN && FeedbackClass.Global_GameMode != FeedbackClass.SKILLDEMO)
        {
            Number number = (Instantiate(NumberSet, pos + new Vector3(0.0f, offsetX, bloodZ - 30), Quaternion.identity) as GameObject).GetComponent<Number>();
            if (transform.tag == "Soldiers")
            {
               
                /* 设置颜色 */
                number.OriginColor = new Color(1, 0, 0, 1);
                number.SetUp(Mathf.CeilToInt(damage).ToString(), 3);
            }
            else
            {
                // Properties are 1-based, hence the minus one. If the attacker's row against this
                // unit's column is 1, style 1 is used; if only the reverse entry is 1, the number
                // is raised 2 units and uses style 2; otherwise style 3.
                if (RankManager.StageType == 2)
                {
                    if (PropertiesTableClass.Table[info.Properties - 1, information.Properties - 1] == 1)
                    {
                        number.SetUp(Mathf.CeilToInt(damage).ToString(), 1);
                    }
                    else if (PropertiesTableClass.Table[information.Properties - 1, info.Properties - 1] == 1)
                    {
                        number.transform.position += new Vector3(0, 2, 0);
                        number.SetUp(Mathf.CeilToInt(damage).ToString(), 2);
                    }
                    else
                    {
                        number.SetUp(Mathf.CeilToInt(damage).ToString(), 3);
                    }
                }
                else
                {
                    number.SetUp(Mathf.CeilToInt(damage).ToString(), 3);
                }
            }
        }
        // For enemies, parent must be an EnemyQueueClass; its bar is refreshed on every hit.
        if (transform.tag == "Enemy")
        {
            (parent as EnemyQueueClass).UpdateBlood();
        }
        // The DIE flag is set before FindAndDestoryObject, and the all-enemies-dead check reads
        // the queue count after that call.
        if (information.Hp <= 0)
        { 
            /* 设置为死亡状态 */
            BasicState |= DIE;
            /* 进场特效处理 */
            manager.FindAndDestoryObject(gameObject);
            /* 怪物全部死亡顶贴 */
            if (transform.tag == "Enemy" && RankManager.Instance.curField == RankManager.Instance.maxMap && manager.EnemyQueue.QueueList.Count == 0)
            {
                // The effect point is the collider's bounds centre, or 3 units above the pivot
                // without a collider.
                Collider cld = transform.GetComponent<Collider>();
                Vector3 pos1 = transform.position + new Vector3(0, 3, 0);
                if (cld != null)
                {
                    pos1 = cld.bounds.center;
                }
                if (Type == 2)
                {
                    /* 销毁顶贴 */
                    {
                        Destroy(Instantiate(bossDown, pos1 + new Vector3(0, 0, -20), Quaternion.identity),3);
                    }
                }
                CamFollow.SetTarget(pos1, CamFollow.MinSize, 0.5f);
                GameManager.Instance.Slow(0.3f, 1.3f);
                CamFollow.Flicker(2.5f, Color.red);
            }
            information.Hp = 0;
            information.UpdateBlood();
            CurState.Death(this);
        }
        else
        {
            information.UpdateBlood();
            // Knockback happens only when the attacker's info has hitMove and this body is not
            // kinematic; it pushes along x away from the attacker, and an attacker at the same x
            // pushes it left.
            if (info.hitMove && rigidbody.isKinematic == false)
            {
                if (info.transform.position.x < transform.position.x)
                {
                    rigidbody.velocity = Vector3.right * BACKFACTOR;
                }
                else
                {
                    rigidbody.velocity = Vector3.left * BACKFACTOR;
                }
            }
            if (CurState != null)
            {
                if (CurState.State == (int)AnimationStateClass.STATE.BEATTACKED)
                {
                    Anim.ForceStateNormalizedTime(0.0f);
                }
                CurState.BeAttacked(this);
            }
        }
    }
    
    public void DestroyMe()
    {
        Destroy(information.BloodObj.gameObject);
        Destroy(gameObject);
    }

    public void Death()
    {
        Debug.Log("changeLayer");
        PlayDeath();
        // Rotation and z are frozen while gravity is on and kinematic off, so the body falls
        // within its x-y plane; the animator state becomes DIE, which is 4.
        gameObject.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
        rigidbody.useGravity = true;
        rigidbody.isKinematic = false;
        Anim.SetInteger("state", (int)AnimationStateClass.STATE.DIE);
    }

    //改变状态
    public void ChangeState(StateAbstract<UnitAbstract> nextState)
    {
        // Passing null calls Exit on the current state but leaves CurState pointing at it, without
        // calling Enter.
        if (CurState != null)
        {
            CurState.Exit(this );
        }

        if (nextState != null)
        {
            CurState = nextState;
            CurState.Enter(this);
        }
    }

    //设置是否属于触发器
    public void isTrigger(bool b, Transform trans)
    {

        if (trans == null)
        {
            return;
        }
        BoxCollider box = trans.GetComponent<BoxCollider>();
        if (box != null)
        {
            box.isTrigger = b;
        }
        //递归
        for (int i = 0; i < trans.childCount; ++i)
        {
            isTrigger(b, trans.GetChild(i));
        }
    }

    public  bool ReadyToAttack()
    {
        // Masks bit 1, the READYTOATTACK flag. For example, BasicState 36 is DIE plus BEENHURT, so
        // Die and BeenHurt return true and Invincible false.
        return (BasicState & 1) == 1;
    }

    public bool Die()
    {
        return (BasicState & DIE) == DIE;
    }

    public bool Invincible()
    {
        return (BasicState & INVINCIBLE) == INVINCIBLE;
    }

    public bool Poisoning()
    {
        return (BasicState & MALARIA) == MALARIA;
    }

    public bool BeenHurt()
    {
        return (BasicState & BEENHURT) == BEENHURT;
    }

    public bool Skill()
    {
        return (BasicState & SKILL) == SKILL;
    }

    public bool Big()
    {
        return (BasicState & BIG) == BIG;
    }

    public void ResetAttackCollision(Transform trans)
    {
        if (trans == null)
        {
            return;
        }
        if (trans.tag == "AtkBox")
        {
            trans.GetComponent<AttackCollision>().Reset();
        }
        for (int i = 0; i < trans.childCount; ++i)
        {
            ResetAttackCollision(trans.GetChild(i));
        }
    }

    public void ResetBasicState()
    {
        // The flag is subtracted only when set, so other bits are never disturbed; each attack box
        // is then cleared.
        if (BeenHurt())
        {
            BasicState -= BEENHURT;
        }
        for (int i = 0; i < atkBoxList.Count; ++i)
        {
            atkBoxList[i].Clear();
        }
    }

    public GameObject InstantiateSkill(Vector3 pos, Quaternion rotation, bool skillobjRotation = false)
    {
        GameObject skill = null;
        Skill s = null;
        SkillSoundsClass ss;
        GameObject SkillObj = null;
        if (Direction == LEFT && LSkillObject != null)
        {
            SkillObj = LSkillObject;
        }
        else if (Direction == RIGHT && RSkillObject != null)
        {
            SkillObj = RSkillObject;
        }
        else
        {
            SkillObj = SkillObject;
        }
        // The sound set is looked up from the chosen prefab's name, not from the spawned copy.
        ss = _searchSkillSounds(SkillObj.name);

        if (skillobjRotation)
        {
            rotation = SkillObj.transform.rotation;
        }
        skill = Instantiate(SkillObj, pos, rotation) as GameObject;
        s = skill.GetComponent<Skill>();
        s.info = information;
        s.unit = this;
        if (RankManager.Instance != null)
        {
            RankManager.Instance.StageObjList.Add(skill);
        }
        s.skillSounds = ss;
        s.PlayShoot();
        s.PlayProcess();
        // Only Big units get their skill enlarged by 1.3; the other overload enlarges every skill
        // it spawns.
        if (Big())
        {
            s.Largen(s.transform, 1.3f);
        }
        return skill;
    }

    /* 相机视线 */
    protected void look()
    {
        // Uses a point 20 × Global_OffsetY above the unit. In the outer quarters of the screen (x
        // ≤ 200 or x > 600 on an 800-pixel screen) the camera retargets to it when the point is
        // off-screen or the unit faces that edge.
        Vector3 Off = transform.position + new Vector3(0, 20 * XMLLoaderClass.Global_OffsetY, 0);
        Vector3 screenPos = camera.WorldToScreenPoint(Off);

        if (screenPos.x <= camera.GetScreenWidth() / 4)
        {
            if (screenPos.x <= 0)
            {
                camera.GetComponent<CameraFollow>().SetTarget(Off, -1, 0.5f);
            }
            else if (Direction == LEFT)
            {
                camera.GetComponent<CameraFollow>().SetTarget(Off, -1, 0.5f);
            }
        }
        else if(screenPos.x > camera.GetScreenWidth() / 4 * 3)
        {
            if (screenPos.x >= camera.GetScreenWidth())
            {
                camera.GetComponent<CameraFollow>().SetTarget(Off, -1, 0.5f);
            }
            else if (Direction == RIGHT)
            {
                camera.GetComponent<CameraFollow>().SetTarget(Off, -1, 0.5f);
            }
        }
    }

    public GameObject InstantiateSkill(GameObject obj, Vector3 pos, Quaternion rotation)
    {
        GameObject skill = Instantiate(obj, pos, rotation) as GameObject;
        Skill s = null;
        s = skill.GetComponent<Skill>();
        s.info = information;
        s.unit = this;
        SkillSoundsClass ss = _searchSkillSounds(obj.name);
        s.skillSounds = ss;
        s.PlayShoot();
        s.PlayProcess();
        s.Largen(s.transform, 1.3f);
        if (RankManager.Instance != null)
        {
            RankManager.Instance.StageObjList.Add(skill);
        }
        return skill;
    }

    private SkillSoundsClass _searchSkillSounds(string skillName)
    {
        // The suffix test looks anywhere in the name but always drops the last two characters:
        // "Fire_L" gives "Fire", while "Ice_Rx" gives "Ice_".
        if (skillName.Contains("_D") || skillName.Contains("_L") || skillName.Contains("_R"))
        {
            return new SkillSoundsClass(skillName.Substring(0, skillName.Length - 2));
        }
        return new SkillSoundsClass(skillName);
    }
    public bool Hostile(Transform trans)
    {
        // Compares against the other transform's root tag, so any child part of an opposing unit
        // counts; other tag pairs return false.
        if ((gameObject.tag == "Soldiers" && trans.root.tag == "Enemy") || (gameObject.tag == "Enemy" && trans.root.tag == "Soldiers"))
        {
            return true;
        }
        return false;
    }

    public void ShowBlood()
    {
        information.BloodObj.SetRendererEnable(true);
    }

    public void HideBlood()
    {
        information.BloodObj.SetRendererEnable(false);
    }

    /* 播放伤害音效 */
    public void PlayInjured()
    {
        // Both branches play the clip at the unit's position, so whether Injured is already
        // playing makes no difference.
        if (Injured.isPlaying)
        {
            SysFunctionClass.PlayClipAtPoint(Injured.clip, transform.position);
        }
        else
        {
            SysFunctionClass.PlayClipAtPoint(Injured.clip, transform.position);
        }
    }

    /* 播放死亡音效 */
    public void PlayDeath()
    {
        if (soundsResources.Death != null)
        {
            SysFunctionClass.PlayClipAtPoint(soundsResources.Death, transform.position);
        }
    }
}

/*
 * Runs a draw screen that is either a slot reel, scrolled through a texture offset, or a turntable
 * rotated in world space. A click on a one-draw or ten-draw button, raycast only while nothing
 * spins, presses the button, checks bag space and coins, asks LotteryController.downAward for the
 * result and pulls the lever. PlayAnimationGo then sets state so Update spins every frame, and
 * SpeedPlus raises the speed in steps. SpeedMinus, called from outside, takes the steps back.
 * StopAnimation then sets stopState, and Update waits for the target, snaps to it, restores the
 * buttons and calls showIcon.
 */
using UnityEngine;

public class Lottery : MonoBehaviour {

    public GameObject AnimationTarget;
    public GameObject AnimationHandle;
    public static Lottery Instance;

    public LotteryType lotteryType;
    public GameObject LotteryOnce;
    public GameObject LotteryTen;

    /// <summary>
    /// Number of 0.3-second speed steps SpeedPlus adds and SpeedMinus later removes.
    /// </summary>
    public int SpeedPlusNum = 3;
    public int StopType = 1;
    public float Speed = 0.01f;
    /// <summary>
    /// Current vertical texture offset of the reel. Update advances it by Speed each frame and
    /// wraps it to 0 at 1.
    /// </summary>
    public float speedBasic = 0.05f;
    public float AngleSpeed = 10f;

    /// <summary>
    /// Steps applied so far. SpeedMinus counts it back to 0 before the stop is scheduled.
    /// </summary>
    private int speedPlusNum = 0;

    public bool canStop = false;
    private bool state = false;
    private bool stopState = false;
    private bool rock_state = false;
    /// <summary>
    /// True for a ten-draw, in which case StopAnimation always stops the reel at the vsPurple
    /// offset.
    /// </summary>
    private bool tenPopClick = false;

    private bool isOnce = true;
    private float onceScrollTimes = 2.5f;
    private float tenScrollTimes = 8f;

    private Vector3 LotteryOnceV3 = Vector3.one;
    private Vector3 LotteryTenV3 = Vector3.one;

    private int oneSale;
    private int tenSale;

    /// <summary>
    /// Reel offsets for the three stop types. Update accepts any offset within 0.05 of the chosen
    /// one, then snaps to it exactly.
    /// </summary>
    private const float vsBasic = 0.35f;
    private const float vsPurple = 0.68f;
    private const float vsGolden = 0.99f;

    void Start()
    {
        Instance = this;
        // Resting positions of both buttons, kept so ResetBtn and the stop code can return them
        // after a press.
        LotteryOnceV3 = LotteryOnce.transform.localPosition;
        LotteryTenV3 = LotteryTen.transform.localPosition;

        //老虎机售价
        oneSale = SysConfigClass.Global_Lottery_Cost[UIClass.LotteryMethod];
        // The ten-draw price sits four entries after the one-draw price for the same
        // LotteryMethod.
        tenSale = SysConfigClass.Global_Lottery_Cost[UIClass.LotteryMethod + 4];

    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !state)
        {

            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            bool isCollider = Physics.Raycast(ray, out hit);

            if (isCollider)
            {
                if (hit.collider.name == "anniu_1" || hit.collider.name == "anniu2_1" || hit.collider.name == "popOne")
                {
                    // One-draw clicks are taken only until the first tutorial step is marked done.
                    // The ten-draw branch below is taken only while no tutorial action is showing.
                    if(!LotteryController.instant.TutorialShowFirstStepDone)
                    {
                    /*
                     * 点击 进行一次抽奖
                     */
                    tenPopClick = false;

                    MusicCtrl.PlayEffect("open");

                    if (lotteryType == LotteryType.Tiger)
                    {
                        LotteryOnce.transform.localPosition = new Vector3(-0.31f, 0f, 0.52f);
                        // On the reel, the first tutorial step is marked done when the per-user
                        // PlayerPrefs key is absent and a tutorial action is showing.
                        if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H36") && LotteryController.instant.TutorialShowAction)
                        {
                            LotteryController.instant.TutorialShowFirstStepDone = true;
                        }
                    }
                    else
                    {
                        LotteryOnce.transform.localPosition = new Vector3(-0.34f, 0f, 0.475f);
                    }
                    isOnce = true;
                    // The button has already been moved into its pressed position; a full bag puts
                    // it back through ResetBtn before returning.
                    if (PlayerFunctionClass.GetBagSpaceCount() <= 0)
                    {
                        Http.ShowMsgPop(ChineseConfig.SaoDangVar[13], LotteryController.instant.transform.parent.transform);
                        ResetBtn();
                        return;
                    }

                    //老虎机  小抽一次直接弹出面板
                    if (lotteryType == LotteryType.Tiger&&PlayerClass.Global_RedCoins >= oneSale)
                    {
                        // When the player has enough coins, the reel shows a notice with the draw
                        // count and returns the button to rest. The draw still goes on through
                        // PlayAnimation.
                        ShowSiglePop();
                    }
                    PlayAnimation();
                }
                }
                else if (hit.collider.name == "anniu_2" || hit.collider.name == "anniu2_2" || hit.collider.name == "popTen")
                {
                    if (!LotteryController.instant.TutorialShowAction)
                    {
                        /*
                         * 点击 进行10次抽奖
                         */
                        tenPopClick = true;

                        MusicCtrl.PlayEffect("open");

                        if (lotteryType == LotteryType.Tiger)
                        {
                            LotteryTen.transform.localPosition = new Vector3(-0.31f, 0f, 0.52f);
                        }
                        else
                        {
                            LotteryTen.transform.localPosition = new Vector3(-0.34f, 0f, 0.48f);
                        }
                        isOnce = false;
                        if (PlayerFunctionClass.GetBagSpaceCount() <= 0)
                        {
                            Http.ShowMsgPop(ChineseConfig.SaoDangVar[13], LotteryController.instant.transform.parent.transform);
                            ResetBtn();
                            return;
                        }

                        if (lotteryType == LotteryType.Tiger && PlayerClass.Global_RedCoins >= tenSale)
                        {
                            ShowTenPop();
                        }

                        PlayAnimation();
                    }
                }

                
            }
        }

        //老虎机
        if (lotteryType == LotteryType.Tiger && state)
        {
            // The reel moves by Speed per frame, not per second. At 0.01 the offset wraps from 1
            // back to 0 every 100 frames.
            speedBasic += Speed;
            if (speedBasic >= 1f)
            {
                speedBasic = 0f;
            }

            AnimationTarget.renderer.material.mainTextureOffset = new Vector2(0f, speedBasic);

            if (stopState)
            {
                switch (StopType)
                {
                    case 1:
                        // With Speed at 0.01 per frame, the 0.1-wide window cannot be skipped.
                        // StopType 1, for example, accepts offsets from 0.30 to 0.40.
                        if (Mathf.Abs(AnimationTarget.renderer.material.mainTextureOffset.y - vsBasic) <= 0.05f)
                        {
                            state = false;
                            stopState = false;
                            AnimationTarget.renderer.material.mainTextureOffset = new Vector2(0f, vsBasic);
                            LotteryTen.transform.localPosition = LotteryTenV3;
                            LotteryOnce.transform.localPosition = LotteryOnceV3;
                            showIcon();
                        }
                        break;
                    case 2:
                        if (Mathf.Abs(AnimationTarget.renderer.material.mainTextureOffset.y - vsPurple) <= 0.05f)
                        {
                            state = false;
                            stopState = false;
                            AnimationTarget.renderer.material.mainTextureOffset = new Vector2(0f, vsPurple);
                            LotteryTen.transform.localPosition = LotteryTenV3;
                            LotteryOnce.transform.localPosition = LotteryOnceV3;
                            showIcon();
                        }
                        break;
                    case 3:
                        if (Mathf.Abs(AnimationTarget.renderer.material.mainTextureOffset.y - vsGolden) <= 0.05f)
                        {
                            state = false;
                            stopState = false;
                            AnimationTarget.renderer.material.mainTextureOffset = new Vector2(0f, vsGolden);
                            LotteryTen.transform.localPosition = LotteryTenV3;
                            LotteryOnce.transform.localPosition = LotteryOnceV3;
                            showIcon();
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        //转盘
        else if (lotteryType == LotteryType.Turntable && state)
        {
            // AngleSpeed is in degrees per second, scaled by frame time, unlike the per-frame reel
            // step.
            AnimationTarget.transform.Rotate(Vector3.down * Time.deltaTime * AngleSpeed, Space.World);
            if (stopState)
            {
                string id = "19000";
                if (LotteryController.instant.awardList.Count > 0)
                    id = LotteryController.instant.awardList[0].awardID;
                // The target is recomputed every frame, picking one of two Euler triples at
                // random. The wheel stops once its local Euler angles come within 3 of the target.
                if (Vector3.Distance(AnimationTarget.transform.localRotation.eulerAngles, currentTabelAncle(id)) < 3f)
                {
                    state = false;
                    stopState = false;
                    LotteryTen.transform.localPosition = LotteryTenV3;
                    LotteryOnce.transform.localPosition = LotteryOnceV3;
                    showIcon();
                }
            }
        }

        
    }

    /// <summary>
    /// Maps an award id to the Euler angles the wheel stops at. The 11009–11012 test must come
    /// before the 11001–12044 one, since that wider range contains it. Ids outside all three tests
    /// use the last pair.
    /// </summary>
    private Vector3 currentTabelAncle(string itemid)
    {
        int item = int.Parse(itemid);
        Vector3 angle = new Vector3(72.2f, 88.1f, 271.2f);

        int j = Random.Range(0, 2);
        if (item == 19000)
        {
            if (j == 0) angle = new Vector3(340f, 87f, 270f);
            else angle = new Vector3(21f, 267f, 89f);
        }
        else if (item >= 11009 && item <= 11012)
        {
            if (j == 0) angle = new Vector3(69f, 87f, 270f);
            else angle = new Vector3(291f, 267f, 89f);
        }
        else if (item >= 11001 && item <= 12044)
        {
            if (j == 0) angle = new Vector3(295.5f, 87f, 270f);
            else angle = new Vector3(66f, 267f, 89f);
        }
        else 
        {
            if (j == 0) angle = new Vector3(27f, 87f, 270f);
            else angle = new Vector3(336f, 267f, 89f);
        }

        return angle;
    }

    public void PlayAnimation()
    {
        //进行服务器请求刷新数据
        if (lotteryType == LotteryType.Tiger)
        {
            if (isOnce)
            {
                // While the per-user PlayerPrefs key is absent, a single reel draw is requested
                // without the coin check.
                if (!PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H36"))
                {
                    LotteryController.instant.downAward("1", "1");
                }
                else
                {
                    // When coins are short, a notice is shown, the button returns to rest, and the
                    // method returns before the lever moves or the progress flag is raised.
                    if (PlayerClass.Global_RedCoins < oneSale)
                    {
                        LotteryController.instant.addSimplePop(ChineseConfig.PopText[1]);
                        ResetBtn();
                        return;
                    }
                    LotteryController.instant.downAward("1", "1");
                }
               
            }
            else
            {
                if (PlayerClass.Global_RedCoins < tenSale)
                {
                    LotteryController.instant.addSimplePop(ChineseConfig.PopText[1]);
                    ResetBtn();
                    return;
                }
                LotteryController.instant.downAward("1", "10");
            }
        }
        else if (lotteryType == LotteryType.Turntable)
        {
            if (isOnce)
            {
                if (PlayerClass.Global_WhiteCoins < oneSale)
                {
                    LotteryController.instant.addSimplePop(ChineseConfig.PopText[2]);
                    ResetBtn();
                    return;
                }
                LotteryController.instant.downAward("0", "1");
            }
            else
            {
                if (PlayerClass.Global_WhiteCoins < tenSale)
                {
                    LotteryController.instant.addSimplePop(ChineseConfig.PopText[2]);
                    ResetBtn();
                    return;
                }
                LotteryController.instant.downAward("0", "10");
            }
        }

        // Raised only for a draw that starts, after the coin checks.
        LotteryController.instant.AwardShowProgerss = true;

        //拉拉杆的动画
        AnimationHandle.transform.localRotation = new Quaternion(-0.3f, -0.3f, 0.7f, 0.6f);
        // The lever is first set to one pose; 0.05 s later PlayAnimationGo moves it to a second
        // pose and starts the spin.
        Invoke("PlayAnimationGo", 0.05f);
    }

    private void PlayAnimationGo()
    {
        MusicCtrl.PlayEffect("Lottery_Turn");

        AnimationHandle.transform.localRotation = new Quaternion(-0.4f, -0.5f, 0.6f, 0.5f);
        state = true;

        // Speed rises every 0.3 s until SpeedPlus has taken SpeedPlusNum steps, then SpeedPlus
        // cancels itself.
        InvokeRepeating("SpeedPlus", 0.3f, 0.3f);

        Invoke("Rock", 0.3f);
        // Rock reads rock_state when it runs 0.3 s later, so this value still applies even though
        // it is set after the Invoke, and the Animator gets state 1.
        rock_state = true;
    }

    private void ShowSiglePop()
    {
        string content = string.Format(ChineseConfig.LottertyVar[3], "1");
        LotteryController.instant.addSimplePop(content);
        ResetBtn();
    }

    private void ShowTenPop()
    {
        string content = string.Format(ChineseConfig.LottertyVar[3], "10");
        LotteryController.instant.addSimplePop(content);
        ResetBtn();
    }

    private void SpeedPlus()
    {
        // With SpeedPlusNum 3 and the default start values, three steps take Speed from 0.01 to
        // 0.04 and AngleSpeed from 10 to 610. The fourth call cancels the repetition.
        if (speedPlusNum == SpeedPlusNum)
        {
            CancelInvoke("SpeedPlus");
        }
        else
        {
            speedPlusNum += 1;
            Speed += 0.01f;
            AngleSpeed += 200f;
        }
    }

    public void SpeedMinus()
    {
        // Once all steps are removed, StopAnimation and Rock run 0.3 s later. rock_state is false
        // by then, so Rock sets the Animator state to 0.
        if (speedPlusNum == 0)
        {
            CancelInvoke("SpeedMinus");
            Invoke("StopAnimation", 0.3f);
            Invoke("Rock", 0.3f);
            rock_state = false;
        }
        else
        {
            speedPlusNum -= 1;
            Speed -= 0.01f;
            AngleSpeed -= 200f;
            InvokeRepeating("SpeedMinus", 0.3f, 0.3f);
        }
    }

    private void StopAnimation()
    {
        SysFunctionClass.TORVEFEN("StopAnimation <<<<<<<  " + rock_state);
        if (tenPopClick)
        {
            StopType = 2;
        }
        else
        {
            // A single draw picks its stop from the first award's starLevel: 3 selects vsBasic, 4
            // selects vsGolden, and any other value selects vsPurple. Without an award, starLevel
            // stays 1.
            int starLevel = 1;
            if (LotteryController.instant.awardList.Count > 0)
                starLevel = LotteryController.instant.awardList[0].starLevel;
            if (starLevel == 3)
                StopType = 1;
            else if (starLevel == 4)
                StopType = 3;
            else
                StopType = 2;
        }
        stopState = true;
    }

    public void ErrorState()
    {
        Invoke("ErrorStop", 0.5f);
    }

    /// <summary>
    /// Forces a stop toward vsBasic and sets the Animator state to 0. Update still waits for the
    /// reel to reach that offset.
    /// </summary>
    public void ErrorStop()
    {
        StopType = 1;
        stopState = true;
        gameObject.GetComponent<Animator>().SetInteger("state", 0);
    }

    private void showIcon()
    {
        MusicCtrl.StopEffect();
        // isOnce selects showAward for a single draw and showLostAward for a ten-draw.
        if (isOnce)
        {
            LotteryController.instant.showAward();
        }
        else
        {
            LotteryController.instant.showLostAward();
        }
    }

    private void Rock()
    {
        if (rock_state)
        {
            gameObject.GetComponent<Animator>().SetInteger("state", 1);
        }
        else
        {
            gameObject.GetComponent<Animator>().SetInteger("state", 0);
        }
    }

    private void ResetBtn()
    {
        LotteryTen.transform.localPosition = LotteryTenV3;
        LotteryOnce.transform.localPosition = LotteryOnceV3;
    }

    public enum LotteryType
    {
        Tiger = 0,
        Turntable = 1,
    }
}

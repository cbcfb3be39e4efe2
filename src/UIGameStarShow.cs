/*
 * Shows a stage info panel that slides between a visible position (y 0) and a hidden one (y 220),
 * and fills its labels and three star sprites from the stage globals. Show and the back button set
 * the target state and raise startMove. Update then eases the panel toward the target each frame,
 * snaps it into place when close, rotates the back arrow and stops. The info is re-read on every
 * toggle.
 */
using UnityEngine;

public class UIGameStarShow : MonoBehaviour {

    /// <summary>
    /// Set in Awake so other objects can call Show on the live panel.
    /// </summary>
    public static UIGameStarShow instant;

    public UILabel name_label;
    public UILabel round_label;
    public UILabel startkill_label;
    public UILabel startcrown_label;

    public Transform ToMoveTrans;
    public Transform ButtonBackTrans;

    public UISprite[] StartList;
    private bool curShowFlg = false;
    private bool startMove = false;

    private Vector3 upV3 = new Vector3(0, 220, -5);
    private Vector3 downV3 = new Vector3(0, 0, -5);

    void Awake()
    {
        instant = this;
    }

	// Use this for initialization
	void Start () {

        curShowFlg = false;
        startMove = false;

        initInfo();
	}
	
	// Update is called once per frame
	void Update () {
        move();
	}

    private void initInfo()
    {
        name_label.text = FeedbackClass.StageName;

        // Shown as the current field over the stage's total field count.
        round_label.text = RankManager.Instance.curField + "/" + FeedbackClass.Global_FieldNum;

        startcrown_label.text = FeedbackClass.Global_CoinCondition + ChineseConfig.ChineseString_Game[1];
        startkill_label.text = FeedbackClass.Global_RoundCondition.ToString();

        PassStageStruct passinfo = StageClass.getPassStage(FeedbackClass.CurrentStageID.ToString());

        // Each star whose startNum entry is above 0 gets the lit sprite; the others keep whatever
        // sprite they already have.
        if (passinfo.startNum[0] > 0)
        {
            StartList[0].spriteName = "JL_TP_xing";
        }
        if (passinfo.startNum[1] > 0)
        {
            StartList[1].spriteName = "JL_TP_xing";
        }
        if (passinfo.startNum[2] > 0)
        {
            StartList[2].spriteName = "JL_TP_xing";
        }

    }

    void buttonBackClick()
    {
        curShowFlg = !curShowFlg;
        startMove = true;

        initInfo();
    }

    public void Show(bool flg)
    {
        curShowFlg = flg;
        startMove = true;

        initInfo();
    }

    void move()
    {
        if (startMove)
        {
            Debug.Log("----------startMove--------");
            if (curShowFlg)
            {
                // Each frame covers 10 × deltaTime of the remaining distance, about one sixth at
                // 60 fps, so the motion slows near the target. Under 0.5 units the panel snaps
                // into place and stops, and the arrow turns to 270° when shown or 90° when hidden.
                ToMoveTrans.localPosition = Vector3.Lerp(ToMoveTrans.localPosition, downV3, 10f * Time.deltaTime);
                if (Vector3.Distance(ToMoveTrans.localPosition, downV3) < 0.5)
                {
                    ToMoveTrans.localPosition = downV3;
                    ButtonBackTrans.localEulerAngles = new Vector3(0, 0, 270);

                    startMove = false;
                }
            }
            else
            {
                ToMoveTrans.localPosition = Vector3.Lerp(ToMoveTrans.localPosition, upV3, 10f * Time.deltaTime);
                if (Vector3.Distance(ToMoveTrans.localPosition, upV3) < 0.5)
                {
                    ButtonBackTrans.localEulerAngles = new Vector3(0, 0, 90);

                    ToMoveTrans.localPosition = upV3;
                    startMove = false;
                }
            }
        }
    }


}

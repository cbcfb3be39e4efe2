/*
 * Counts a label up to a new total in steps. setNewNum records the target, picks a step and plays
 * a grow tween on Mylabel. When that tween finishes, scaleFinish turns counting on, and addNum,
 * run from Update, adds one step every maxcurTime seconds. When the total is reached, counting
 * stops and a shrink tween plays; its finish leaves counting off because the shown value already
 * equals the target.
 */
using UnityEngine;

public class UIGameIconController : MonoBehaviour
{

    public UILabel Mylabel;

    private int exMyNum;
    private int newNum;
    private TweenScale myTween;
    private float cutTime;
    private float maxcurTime = 0.1f;
    private int toAddNum = 1;
    public bool isStart;
    private bool startAddNumflg;
    /// <summary>
    /// Returns the value shown so far, which lags behind the target while counting.
    /// </summary>
    public int curNum
    {
        get { return exMyNum; }
    }
    
    void Start()
    {
        exMyNum = 0;
        newNum = 0;
        cutTime = 0;
        startAddNumflg = false;
        myTween = GetComponent<TweenScale>();
        if (gameObject.name == "coin")
        {
            // An object named "coin" ticks twice as often, every 0.05 seconds instead of every
            // 0.1.
            maxcurTime = 0.05f;
        }
    }

    void Update()
    {
        addNum();
    }

    public void setNewNum(int num)
    {
        // Only increases are taken; a smaller or equal number is ignored. A call made during
        // counting moves the target and picks a new step from the value shown so far.
        if (exMyNum < num)
        {
            newNum = num;
            int toCount = num - exMyNum;
            // The step size grows with the gap, so large gains finish in a limited number of
            // ticks. For example, a gap of 250 uses a step of 10, which is 25 ticks. A gap of
            // 10000 or more uses a step of a twentieth of the gap.
            if (toCount < 10)
            {
                toAddNum = 1;
            }
            else if (toCount >= 10 && toCount < 100)
            {
                toAddNum = 5;
            }
            else if (toCount >= 100 && toCount < 500)
            {
                toAddNum = 10;
            }
            else if (toCount >= 500 && toCount < 1000)
            {
                toAddNum = 50;
            }
            else if (toCount >= 1000 && toCount < 5000)
            {
                toAddNum = 100;
            }
            else if (toCount >= 5000 && toCount < 10000)
            {
                toAddNum = 500;
            }
            else if (toCount >= 10000)
            {
                // Uses integer division: a gap of 10010 gives a step of 500, so 20 ticks reach
                // 10000 and a 21st tick is clamped.
                toAddNum = toCount / 20;
            }
            toBig();
        }
    }

    private void toBig()
    {
        if (myTween != null)
        {
            Destroy(myTween);
        }
        myTween = Mylabel.gameObject.AddComponent<TweenScale>();
        myTween.eventReceiver = gameObject;
        myTween.callWhenFinished = "scaleFinish";
        myTween.from = new Vector3(0.8f, 0.8f, 1f);
        myTween.to = new Vector3(1f, 1f, 1f);
        myTween.duration = 0.2f;
        myTween.enabled = true;
        myTween.Play(true);
    }

    private void scaleFinish()
    {
        Destroy(myTween);
        if (exMyNum < newNum)
        {
            startAddNumflg = true;
        }
    }
    private void toNomal()
    {
        if (myTween != null)
        {
            Destroy(myTween);
        }
        myTween = Mylabel.gameObject.AddComponent<TweenScale>();
        myTween.eventReceiver = gameObject;
        myTween.callWhenFinished = "scaleFinish";
        myTween.from = new Vector3(1f, 1f, 1f);
        myTween.to = new Vector3(0.8f, 0.8f, 1f);
        myTween.duration = 0.2f;
        myTween.enabled = true;
        myTween.Play(true);
    }

    private void addNum()
    {
        if (startAddNumflg)
        {
            cutTime += Time.deltaTime;
            if (cutTime >= maxcurTime)
            {
                cutTime = 0;
                if (exMyNum < newNum)
                {
                    exMyNum += toAddNum;
                    // The last step is clamped, so counting from 0 to 23 with a step of 5 shows 5,
                    // 10, 15, 20 and then 23.
                    if (exMyNum > newNum)
                    {
                        exMyNum = newNum;
                    }
                    Mylabel.text = exMyNum.ToString();
                }
                else
                {
                    startAddNumflg = false;
                    toNomal();
                }
            }
        }
    }
}

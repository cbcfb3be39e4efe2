/*
 * Animates a sprite by cycling its sprite name through numbered frames, rescheduling itself every
 * timeGap seconds.
 */
using UnityEngine;

public class UIGuangShuEffects : MonoBehaviour
{
    private UISprite currentGuangShu;
    public int GuangShuStartAt=1;
    public float timeGap = 0.1f;
    void Start()
    {
        currentGuangShu = transform.GetComponent<UISprite>();
        
        Invoke("_guangShuEffect", timeGap);
    }

    void _guangShuEffect()
    {

        // The counter wraps from 14 back to 1, so names run 30001 to 30014.
        if (GuangShuStartAt < 14)
            GuangShuStartAt += 1;
        else
            GuangShuStartAt = 1;


        string Icon = (30000 + GuangShuStartAt).ToString();
        currentGuangShu.spriteName = Icon;

        Invoke("_guangShuEffect", timeGap);
    }
}

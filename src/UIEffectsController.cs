/*
 * Plays a frame animation on this object's UISprite. Sprite names are the integer sum PreIndex +
 * counter, and chained Invoke calls step the counter from InitialStartAt to EffectsEndAt every
 * timeGap seconds. At the end the animation restarts if Recycle is set; otherwise the object
 * hides. Example: PreIndex 100, start 1 and end 3 show "101", "102" and "103".
 */
using UnityEngine;

public class UIEffectsController : MonoBehaviour {
    public int PreIndex;
    public int EffectsStartAt;
    public int EffectsEndAt;
    public float timeGap;

    public bool ShowStart;
    public bool Recycle;
    public int InitialStartAt;
    
    UISprite currentGuangShu;
    
	// Use this for initialization
	void Start () {
        currentGuangShu = transform.GetComponent<UISprite>();
        if (ShowStart)
        {
            DisplayCurrentEffect();
        }
	}

    public void DisplayCurrentEffect() {
        gameObject.SetActive(true);
        EffectsStartAt = InitialStartAt;
        Invoke("_effectShow", timeGap);
    }

    void _effectShow()
    {
        string currentSpriteName = (PreIndex + EffectsStartAt).ToString();
        currentGuangShu.spriteName = currentSpriteName;
        if (EffectsStartAt < EffectsEndAt)
        {
            EffectsStartAt += 1;
            Invoke("_effectShow", timeGap);
        }
        else
        {
            EffectsStartAt = InitialStartAt;
            if (Recycle)
            {
                Invoke("_effectShow", timeGap);
            }
            else { gameObject.SetActive(false); }

        }
    }
}

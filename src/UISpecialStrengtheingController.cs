/*
 * Shows a strengthening icon and, from the second showing on, plays explosions and a scale, rise
 * and fade animation that ends by hiding the object. The object is hidden and reset rather than
 * destroyed, so the same instance can be shown again.
 */
using UnityEngine;

public class UISpecialStrengtheingController : MonoBehaviour 
{
    public UISprite Icon = null;

    /// <summary>
    /// Stays true only until the first SetStrengtheningIcon or Exit call, and the first showing
    /// skips the particles and tweens.
    /// </summary>
    private bool firstShow = true;

    public void SetStrengtheningIcon(string name)
    {
        Icon.spriteName = name;

        Icon.MakePixelPerfect();

        if (!firstShow)
        {
            generateParticle();
            ResetEffection();
        }
        else
        {
            firstShow = false;
        }

        gameObject.SetActive(true);


    }

    public void Exit()
    {
        firstShow = false;
        gameObject.SetActive(false);
        Icon.transform.localScale = new Vector3(0.5f,0.5f,1f);
        Icon.alpha = 1;
        Icon.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Places two explosion prefabs as children at fixed offsets to the left and right of centre.
    /// </summary>
    private void generateParticle()
    {
        GameObject particle1 = Instantiate(Resources.Load("Prefabs/nornetro/Settlement/ExplosionProfab")) as GameObject;
        particle1.transform.parent = transform;
        particle1.transform.localPosition = new Vector3(-310f, 90f, -435f);
        particle1.transform.localScale = Vector3.one;

        GameObject particle2 = Instantiate(Resources.Load("Prefabs/nornetro/Settlement/ExplosionProfab")) as GameObject;
        particle2.transform.parent = transform;
        particle2.transform.localPosition = new Vector3(424f, -70f, -435f);
        particle2.transform.localScale = Vector3.one;
    }

    private void ResetEffection()
    {
        TweenScale _tweenScale = Icon.gameObject.AddComponent<TweenScale>();
        _tweenScale.from = new Vector3(0.5f, 0.5f, 1f);
        _tweenScale.to = new Vector3(1.2f, 1.2f, 1f);
        _tweenScale.duration = 0.2f;


        // The timeline grows the icon from 0.5 to 1.2 over 0.2 s and shrinks it to 1 over the next
        // 0.2 s. After a further 0.3 s wait, the icon rises 100 units and fades out over 1.3 s,
        // about 2 s in all.
        Invoke("nextScaleEffection", 0.2f);
    }

    private void nextScaleEffection()
    {
        TweenScale _tweenScale1 = Icon.gameObject.AddComponent<TweenScale>();
        _tweenScale1.from = new Vector3(1.2f, 1.2f, 1f);
        _tweenScale1.to = new Vector3(1f, 1f, 1f);
        _tweenScale1.duration = 0.2f;


        Invoke("nextPositionEffection", 0.5f);
    }

    private void nextPositionEffection()
    {
        TweenPosition _tweenPosition = Icon.gameObject.AddComponent<TweenPosition>();
        _tweenPosition.from = Vector3.zero;
        _tweenPosition.to = new Vector3(0f, 100f, 0f);
        _tweenPosition.duration = 1.3f;

        TweenAlpha _tweenAlpha = Icon.gameObject.AddComponent<TweenAlpha>();
        _tweenAlpha.from = 1f;
        _tweenAlpha.to = 0f;
        _tweenAlpha.duration = 1.3f;
        // When the fade ends, Exit hides the object and restores the scale, alpha and position
        // that the next showing starts from.
        _tweenAlpha.callWhenFinished = "Exit";
        _tweenAlpha.eventReceiver = gameObject;

    }

}

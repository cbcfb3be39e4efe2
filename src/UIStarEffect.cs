/*
 * Plays the reveal of one star. It shows the star and its particle, sets the sprite from StarIndex
 * and runs the scale tween. After 0.5 s it switches to a 0.4 s rotation, then restores
 * orientation. The particle is hidden 1.5 s after activation.
 */
using UnityEngine;

/// <summary>
/// UI star effect.
/// </summary>
public class UIStarEffect : MonoBehaviour {

    public GameObject StarParticle;

    public int StarIndex;

    public void ActiveEffects() {
        gameObject.SetActive(true);
        StarParticle.gameObject.SetActive(true);
        Invoke("stopStarParticle" , 1.5f);


        // StarIndex 1 gets "youxi028", and 2 or 3 get "youxi027". The object named "BG0Star2" is
        // switched back to "youxi028".
        if (StarIndex == 1) {
            GetComponent<UISprite>().spriteName = "youxi028";
        } else if (StarIndex == 3 || StarIndex == 2) {
            GetComponent<UISprite>().spriteName = "youxi027";
            if (gameObject.name == ("BG0Star2")) {
                GetComponent<UISprite>().spriteName = "youxi028";
            }
        }

        GetComponent<TweenScale>().enabled = true;
        Invoke("TweenRotationActive" , 0.5f);

    }

    void stopStarParticle() {
        StarParticle.gameObject.SetActive(false);
    }

    void TweenRotationActive() {
        GetComponent<TweenScale>().enabled = false;
        // The scale is fixed at 1.3 so that the stopped scale tween leaves a consistent size.
        transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        GetComponent<TweenRotation>().enabled = true;

        Invoke("disactiveRotation" , 0.4f);
    }

    void disactiveRotation() {
        GetComponent<TweenRotation>().enabled = false;
        transform.localEulerAngles = Vector3.zero;
        if(gameObject.name == ("BG0Star0")) {
            transform.localEulerAngles = Vector3.zero;
        } else if(gameObject.name == ("BG0Star2")) {
            // "BG0Star2" is turned 180 degrees on Y, matching the flipped star 2 set for passed
            // stages; every other star stays at zero rotation.
            transform.localEulerAngles = new Vector3(0 , 180f , 0f);
        }
    }
}

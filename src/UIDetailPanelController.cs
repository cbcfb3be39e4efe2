/*
 * Shows and hides a detail popup. EntroyStage plays a sound, activates the object, fades the
 * background from 0.4 to full alpha and grows the panel from half size. A click on EventHandle
 * runs ExitStage, which resets both to those starting values and deactivates the object.
 */
using UnityEngine;

public class UIDetailPanelController : MonoBehaviour {
    public GameObject BG;
    public GameObject DetailPanel;
    public UIEventListener EventHandle;

	// Use this for initialization
	void Start () {
        EventHandle.onClick = ExitStage;
	}
	
	public void EntroyStage() {
        MusicCtrl.PlayEffect("pop");

        if (Screen.width == 960 || Screen.width == 1136)
        {
            transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        }

        gameObject.SetActive(true);

        // Any earlier tween component is removed first, so each opening runs one fresh tween
        // instead of stacking several.
        if (BG.GetComponent<TweenAlpha>())
        {
            Destroy(BG.GetComponent<TweenAlpha>());
        }
        TweenAlpha BGTween = BG.AddComponent<TweenAlpha>();
        BGTween.from = 0.4f;
        BGTween.to = 1f;
        BGTween.duration = 0.5f;

        if (DetailPanel.GetComponent<TweenScale>())
        {
            Destroy(DetailPanel.GetComponent<TweenScale>());
        }
        TweenScale DetailPanelTween = DetailPanel.AddComponent<TweenScale>();
        DetailPanelTween.from = new Vector3(0.5f, 0.5f, 1f);
        DetailPanelTween.to = new Vector3(1f, 1f, 1f);
        DetailPanelTween.duration = 0.3f;
    }

    public void ExitStage(GameObject pt) {
        BG.transform.GetComponent<UISprite>().alpha = 0.4f;
        DetailPanel.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        gameObject.SetActive(false);
    }
}

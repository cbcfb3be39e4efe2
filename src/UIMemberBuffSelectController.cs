/*
 * Drives a teammate selection screen that shows or hides a team list together with a dark
 * backdrop. On start it rescales and re-clips the list for screen widths other than 1024 and 2048.
 * AddBlackBGEffection opens the list and fades the backdrop in. The return handler hides both,
 * resets the backdrop and moves the screen out of view, but does nothing while the tutorial
 * pointer shows.
 */
using UnityEngine;

public class UIMemberBuffSelectController : MonoBehaviour
{
    public GameObject BlackBG;

    public UIMemberBuffSelect MemeberBuffSelectedController;

    public GameObject ParentTrans;

    public GameObject TeamListTrans;

    public UIPanel TeamListPanel;

    public Animation DDAnimation;

    public GameObject MapPanel;

    void Start()
    {
        // Other widths get a 1.2 scale and a page gap of 984 to match the wider 980 clip range.
        if (Screen.width != 1024 && Screen.width != 2048)
        {
            ParentTrans.transform.localScale = new Vector3(1.2f, 1.2f, 1);
            TeamListTrans.transform.localScale = new Vector3(1.2f, 1.2f, 1);

            TeamListPanel.transform.localPosition = new Vector3(-10f, -95f, -20); 
            TeamListPanel.clipRange = new Vector4(0f, 0f, 980, 300);

            MemeberBuffSelectedController.PageGap = 984;
        }
    }

    public void DisActiveMapPanel()
    {
        if (MapPanel.gameObject.activeSelf)
        {
            MapPanel.gameObject.SetActive(false);
        }
    }

	void ButtonReturnClick()
	{
        if (!MemeberBuffSelectedController.TutorialAncleShow)
        {
            MusicCtrl.PlayEffect("close");
            GameObject ui;
            ui = GameObject.Find("PageLiest");
            if (ui)
            {
                LeveLMouse level = ui.GetComponent<LeveLMouse>();
                level.InitMouseState();
                level.canMove = true;
            }

            TeamListPanel.gameObject.SetActive(false);
            BlackBG.gameObject.SetActive(false);
            // Alpha goes back to 0.4 so the next fade starts from the same value as the tween's
            // from.
            BlackBG.GetComponent<UISprite>().alpha = 0.4f;

            // The screen is moved 1500 units up rather than deactivated, so this object stays
            // active.
            transform.localPosition = new Vector3(0, 1500, 0);
        }
	}

    public void AddBlackBGEffection()
    {
        BlackBG.gameObject.SetActive(true);

        TeamListPanel.gameObject.SetActive(true);

        // Any earlier tween is removed first so only one fade drives the alpha.
        if (BlackBG.GetComponent<TweenAlpha>())
        {
            Destroy(BlackBG.GetComponent<TweenAlpha>());
        }

        TweenAlpha currAlpha = BlackBG.AddComponent<TweenAlpha>();
        currAlpha.from = 0.4f;
        currAlpha.to = 1f;
        currAlpha.duration = 0.5f;
    }
    
}

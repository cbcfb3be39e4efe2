/*
 * Pages through a numbered series of tip sprites and, after the last one, triggers an exit tween;
 * ExitCurrentTutorial then runs a follow-up step chosen by the object's name and destroys the
 * object. ShowTutorialTips does nothing for the first second after Start. Each call advances
 * StartTutorialIndex by one and swaps three sprites; once the index equals TutorialTotalTips, the
 * next call starts the exit.
 */
using UnityEngine;

public class UITutorialShow : MonoBehaviour {

    bool activeEvent = false;


    public UISprite Tips;
    string currentTutorialTips = "01";
    public UISprite TipsTitle;
    public UISprite TipsDetail;
    
    public int TutorialTotalTips = 0;
    public TweenPosition ExitTweenPosition;
    public int StartTutorialIndex = 0;

    public GameObject PanelChild;

	// Use this for initialization
	void Start () {
      
        Invoke("_activeEventAction", 1f);
	}

    void _activeEventAction()
    {
        activeEvent = true;

    }


    /// <summary>
    /// the tips tweenposition callwhenfinish receive function,shows next tutorial tips
    /// </summary>
    public void ExitCurrentTutorial()
    {              
        // The object's name is the prefab name given by UITutorialController, so each case must
        // match a prefab name exactly; an unmatched name only destroys the tutorial.
        switch (gameObject.name)
        {
            case "Settlement":
                SettlementController.SettlementControllerInstant.SetCoinsShowSpeed();
                break;
            // TeamCenter1 only sets TutorialShow; TeamCenter3 also marks the upgrade step done
            // before setting it.
            case "TeamCenter1":
                SysFunctionClass.NORNETRO("TeamCenter3 %%%%%%%%%%%%%%");
                UIMemberCenterController.MemberCenterControllerInstant.TutorialShow = true;
                break;
            case "TeamCenter3":
                SysFunctionClass.NORNETRO("TeamCenter3 >>>>>>>>>>>>>>");
                UIMemberCenterController.MemberCenterControllerInstant.TutorialUpgradeShowDone = true;
                SysFunctionClass.NORNETRO("TeamCenter3 %%%%%%%%%%%%%%");
                UIMemberCenterController.MemberCenterControllerInstant.TutorialShow = true;
                break;
            case "TeamCenter4":
                UIMemberCenterController.MemberCenterControllerInstant.ExitTutorialShow();
                break;

            case "Smithy3":
                UISmithyEngulfController.UISmithyEngulfControllerInstant.ShowDragEquipToEngulfDoorTutorial();
                break;
            case "Smithy2":
                UISmithyEvolutionController.UISmithyEvolutionControllerInstant.ShowDragEquipToEngulfDoorTutorial();
                break;
            case "Smithy1":
                UISmithyRechargeController.UISmityRechargeControllerInstant.ShowDragEquipToEngulfDoorTutorial();
                break;
            case "BagHelp2":
                UIBagController.instant.newGuide.SetActive(true);
                UIBagController.instant.newGuide.SendMessage("GuideOpenBonusBag");
                break;
            case "BagHelp6":
                UIBagController.instant.newGuide.GetComponent<NewGuide_Bag>().ShowChangePlayer();
                break;

            case "GameCenter2":
                GameUItoMoveSoldier.instant.addHandObj();
                break;
            default:
                break;
        }

        Destroy(gameObject);
    }


    void ShowTutorialTips()
    {
        if (activeEvent)
        {
            // Example: with StartTutorialIndex 0 and TutorialTotalTips 3, three calls show tips
            // 01, 02 and 03, and the fourth call starts the exit.
            if (StartTutorialIndex < TutorialTotalTips)
            {
                StartTutorialIndex++;
                // Pads single digits to two, so index 7 gives sprites "07", "07-1" and "07-2",
                // while 12 gives "12".
                if (StartTutorialIndex < 10)
                {
                    currentTutorialTips = "0" + StartTutorialIndex.ToString();
                }
                else
                {
                    currentTutorialTips = StartTutorialIndex.ToString();
                }
                Tips.spriteName = currentTutorialTips;
                Tips.MakePixelPerfect();                
                TipsTitle.spriteName = currentTutorialTips + "-1";
                TipsTitle.MakePixelPerfect();                
                TipsDetail.spriteName = currentTutorialTips + "-2";
                TipsDetail.MakePixelPerfect();

            }
            else if (StartTutorialIndex == TutorialTotalTips)
            {
                // Reached only when the index equals the total; if the index starts above the
                // total, calls do nothing. With PanelChild set, a 0.2-second tween moves it up
                // 1536 units and then calls ExitCurrentTutorial; without it, the preassigned
                // ExitTweenPosition is enabled instead.
                if (PanelChild != null)
                {
                    TweenPosition p_tween = PanelChild.AddComponent<TweenPosition>();
                    p_tween.duration = 0.2f;
                    p_tween.from = Vector3.zero;
                    p_tween.to = new Vector3(0f, 1536f, 0f);
                    p_tween.eventReceiver = gameObject;
                    p_tween.callWhenFinished = "ExitCurrentTutorial";
                    p_tween.Play();
                }
                else
                    ExitTweenPosition.enabled = true;
            }
        }

    }
	
}

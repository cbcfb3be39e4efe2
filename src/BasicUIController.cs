/*
 * Keeps the currency bar labels in step with the PlayerClass globals and handles leaving the
 * screen. Start publishes the instance through the static field and fills the three labels;
 * updateAll and UpdateCoinsValue refresh them after balances change, and gold always goes through
 * UIClass.SpliteString before display.
 */
using UnityEngine;

public class BasicUIController : MonoBehaviour {
    public static BasicUIController instat;
    public UILabel redCardLabel;
    public UILabel blueStonLabel;
    public UILabel CoinLabel;

	// Use this for initialization
	void Start () {
        instat = this;
        redCardLabel.text = PlayerClass.Global_RedCoins.ToString();
        blueStonLabel.text = PlayerClass.Global_WhiteCoins.ToString();
        CoinLabel.text = UIClass.SpliteString(PlayerClass.Global_Gold.ToString());
	}

    // Update is called once per frame
	void Update () {
	
	}

    public void updateAll(){
        redCardLabel.text = PlayerClass.Global_RedCoins.ToString();
        blueStonLabel.text = PlayerClass.Global_WhiteCoins.ToString();
        CoinLabel.text = UIClass.SpliteString(PlayerClass.Global_Gold.ToString());
    }

    public void UpdateCoinsValue(){
        CoinLabel.text = UIClass.SpliteString(PlayerClass.Global_Gold.ToString());
    }

    /// <summary>
    /// Both branches clear UIBagController.instant and set NextSceneName to BackToMeNum; only when
    /// the lottery tutorial's first step is done are the lottery singletons also cleared and the
    /// scene loaded by that name instead of the fixed map scene.
    /// </summary>
    void ClosButtonOnClick(){
        if (LotteryController.instant != null && LotteryController.instant.TutorialShowFirstStepDone) {

            MusicCtrl.PlayEffect("close");

            UIBagController.instant = null;

            LotteryController.instant = null;
            Lottery.Instance = null;
            UIClass.NextSceneName = UIClass.BackToMeNum;
            Application.LoadLevelAsync(UIClass.NextSceneName);
        }else{

            MusicCtrl.PlayEffect("close");

            UIBagController.instant = null;
            UIClass.NextSceneName = UIClass.BackToMeNum;
            Application.LoadLevelAsync("Mainmap2D-iphone");
        }
        
    }
}

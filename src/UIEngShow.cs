/*
 * Runs an out-of-energy popup. OnEnable records the player's red coin count, shows the first
 * prompt and restarts a pop-in tween. On confirm, a player with at least 30 coins triggers a
 * server purchase. Otherwise the second prompt is shown, and the next confirm hides the popup and
 * opens the recharge popup. The purchase path and cancel both re-enable level page dragging and
 * hide the popup.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 能量用尽
/// </summary>
public class UIEngShow : MonoBehaviour 
{

	public UILabel font;
	public bool haveEng;

    private int needJewel = 30;    // 使用的花费
    private int myJewelNum;

    public GameObject theLabel ;
        
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	void ConfirmAction()
	{
		MusicCtrl.PlayEffect("close");
		if (haveEng)
		{
            // myJewelNum is read only in OnEnable, so coins gained while the popup is open aren't
            // counted.
            if (myJewelNum < needJewel)
            {
				font.text =ChineseConfig.ShowEngText[1];
                // With haveEng cleared, the next confirm takes the recharge branch.
                haveEng = false;
            }
            else
            {
              StartCoroutine("UpdateChangeToService");
            }
		}
		else
		{
			this.gameObject.SetActive(false);            
            UIMainButtons.instance._showRechargePopUp();

		}
	}
		
	    IEnumerator UpdateChangeToService() // 能量换服务
    {
        string texts = "test";
        string urlString = "http://game-server.example/shop/buff";
        string postString = "userid=" + PlayerClass.Global_UserId + "&bagid=20";
		texts = HttpClient.GetHtml(urlString, postString, null);
		
        // Yielding a plain string makes the coroutine resume one frame later, then parse the
        // response.
        yield return texts;

        Boomlagoon.JSON.JSONObject getBackJson = Boomlagoon.JSON.JSONObject.Parse(texts);
        // Basic data reloads only on error 0, otherwise the server's msg is shown; the refresh and
        // close below run regardless.
        if (getBackJson["error"].Number == 0)
        {
            LoadData.LoadBasic(getBackJson["basic"].Array);
           
        }
        else
            Http.ShowMsgPop(getBackJson["msg"].Str, transform.parent.transform);
		
		GameObject.Find("UIPanelUser").SendMessage("RefreshPlayerMsg");

		GameObject obj = GameObject.Find("PageLiest");
		if(obj)
			obj.GetComponent<LeveLMouse>().canMove = true;

        this.gameObject.SetActive(false);

    }


	void CancleAction()
	{
		MusicCtrl.PlayEffect("close");
		
		GameObject obj = GameObject.Find("PageLiest");
		if(obj)
			obj.GetComponent<LeveLMouse>().canMove = true;
		
		this.gameObject.SetActive(false);
	}
	
	void OnEnable()
	{
		MusicCtrl.PlayEffect("pop");
		
		myJewelNum = PlayerClass.Global_RedCoins;
		
		haveEng = true;
		string texts= ChineseConfig.ShowEngText[0];
		
		string[] strs = texts.Split(new char[]{','});
		
		font.text = ChineseConfig.ShowEngText[0];
		
		// Any earlier TweenScale is replaced, so the 0.7-to-1 scale pop restarts on every enable.
		TweenScale scale = theLabel.GetComponent<TweenScale>();
		
		if(scale)
			Destroy(scale);
		
		scale = theLabel.AddComponent<TweenScale>();
		scale.from = Vector3.one * .7f;
		scale.to = Vector3.one ;
		scale.duration = .2f;
	}


}

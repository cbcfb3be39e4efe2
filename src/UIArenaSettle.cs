/*
 * Shows how much soldier soul an arena battle earned. Start records the current soul total and
 * starts a coroutine that posts the battle result. When the server reply arrives, its basic data
 * is loaded and the label shows the new total minus the recorded one. A network error opens a
 * popup whose button restarts the same coroutine. The confirm action leaves for the arena scene
 * only once a server reply has hidden the loading indicator.
 */
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

public class UIArenaSettle : MonoBehaviour
{
	public UILabel SoulValue;

	public GameObject Loading;

	public bool isLoseFlg;

	private int currentSoulValue;

	private void Start()
	{
		// Any screen width other than 1024 or 2048 gets the panel scaled up by 1.2 on x and y.
		if (Screen.width != 1024 && Screen.width != 2048)
		{
			base.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
		}
		// The total is recorded before the request so that the later difference covers only this
		// battle; for example, 500 before and 620 after shows 120.
		currentSoulValue = PlayerClass.Global_SoldierSoul;
		base.StartCoroutine("UpdateArenaResultData");
		this.SoulValue.text = string.Empty;
	}

	private void ConfirmAction()
	{
		// While Loading is still active, confirm is ignored. Loading is hidden only when a server
		// reply arrives, so after a network error the player must retry before leaving.
		if (!this.Loading.gameObject.activeSelf)
		{
			UIClass.LoadArenaData = true;
			UIClass.NextSceneName = "Arena-iphone";
			Application.LoadLevelAsync(UIClass.NextSceneName);
		}
	}

	private IEnumerator UpdateArenaResultData()
	{
		string addtype = "2";
		// A win sends "2" and a loss sends "1".
		if (isLoseFlg)
		{
			addtype = "1";
		}
		string postString = "userid=" + PlayerPrefs.GetString("userid") + "&opponent=" + UIClass.ArenaOpponentID + "&arenaid=" + UIClass.CurrentAreanID + "&rlt=" + addtype;
		WWW http = Http.FilterPostData("http://game-server.example/arena/count", postString);
		yield return http;
		SysFunctionClass.NORNETRO(http.text);
		if (http.error != null)
		{
			UIClass.CurrentNetworkConnection = "UpdateArenaResultData";
			UIEventListener.Get(Http.ErrorPop(base.transform.parent.transform)).onClick = ErrorBtn;
		}
		else
		{
			JSONObject json = JSONObject.Parse(http.text);
			if (json.GetNumber("error") == 0.0)
			{
				LoadData.LoadBasic(json.GetArray("basic"));
				int soulV = PlayerClass.Global_SoldierSoul;
				// LoadBasic has just refreshed Global_SoldierSoul, so this is the gain from the
				// server.
				this.SoulValue.text = (soulV - currentSoulValue).ToString();
				this.Loading.gameObject.SetActive(false);
			}
			else
			{
				Http.ShowMsgPop(json.GetString("msg"), base.transform.parent.parent.transform);
				this.Loading.gameObject.SetActive(false);
			}
		}
	}

	private void ErrorBtn(GameObject go)
	{
		Http.CloseErrorPop();
		switch (UIClass.CurrentNetworkConnection)
		{
		case "UpdateArenaResultData":
			base.StartCoroutine("UpdateArenaResultData");
			break;
		}
	}
}

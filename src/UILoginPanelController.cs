/*
 * Handles the login form. Start restores a saved account name when SaveInfo is 1. The login button
 * copies the entered name and password and posts them to the server. On success, it stores the
 * returned user id, saves the remember-account and auto-login choices, and loads the transition
 * scene toward the main map. A server error message appears in a popup, and a network failure
 * opens a retry popup that runs the login again with the copied credentials.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;


public class UILoginPanelController : MonoBehaviour
{
	public UIToggle SaveAccount;

	public UIToggle AutoLogin;

	public UILabel AccountName;

	public UILabel AccountPsw;

	private string userName;

	private string userPsw;

	private void Start()
	{
		if (PlayerPrefs.HasKey("SaveInfo") && PlayerPrefs.GetInt("SaveInfo") == 1)
		{
			AccountName.text = PlayerPrefs.GetString("SaveAccount");
			// startsActive sets the toggle's initial state to match the saved choice.
			SaveAccount.startsActive = true;
		}
		else
		{
			SaveAccount.startsActive = false;
		}
	}

	private void OnSaveInfoActivate()
	{
		if (SaveAccount.value)
		{
			PlayerPrefs.SetInt("SaveInfo", 1);
			// The account name is saved from the label at login time, so it matches the name that
			// just logged in.
			PlayerPrefs.SetString("SaveAccount", AccountName.text);
		}
		else
		{
			// Turning saving off leaves the SaveAccount string in place, but Start ignores it
			// while SaveInfo is 0.
			PlayerPrefs.SetInt("SaveInfo", 0);
		}
	}

	private void OnLoginAutoActivate()
	{
		if (AutoLogin.value)
		{
			PlayerPrefs.SetInt("AutoLogin", 1);
		}
		else
		{
			PlayerPrefs.SetInt("AutoLogin", 0);
		}
	}

	public void ButtonCloseClick()
	{
		Object.Destroy(base.gameObject);
	}

	public void ButtonLoginClick()
	{
		getUserLoginInfo();
		base.StartCoroutine("UserLoginHandle");
	}

	private void getUserLoginInfo()
	{
		// The credentials are copied before the request, so a retry after a network error reuses
		// them even if the fields change.
		this.userName = this.AccountName.text;
		this.userPsw = this.AccountPsw.text;
	}

	private IEnumerator UserLoginHandle()
	{
		string postString = "username=" + userName + "&pwd=" + userPsw;
		WWW http = Http.FilterPostData("http://game-server.example/user/checkuser", postString);
		yield return http;
		SysFunctionClass.TORVEFEN(http.text);
		if (http.error != null)
		{
			UIClass.CurrentNetworkConnection = "UserLoginHandle";
			UIEventListener.Get(Http.ErrorPop(base.transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject getBackJson = JSONObject.Parse(http.text);
		if (getBackJson["error"].Number == 0.0)
		{
			FeedbackClass.Global_GameMode = FeedbackClass.ADVENTURES;
			PlayerPrefs.SetString("userid", getBackJson["userid"].Str);
			// Preferences are written only after a successful login, so failed attempts leave them
			// unchanged.
			OnSaveInfoActivate();
			OnLoginAutoActivate();
			UIClass.BackToMeNum = "InitData-iphone";
			UIClass.NextSceneName = "Mainmap2D-iphone";
			UIClass.EntroyByLogin = true;
			Application.LoadLevelAsync("Transition");
		}
		else
		{
			_showPop(getBackJson["msg"].Str);
		}
	}

	private void ErrorBtn(GameObject go)
	{
		Http.CloseErrorPop();
		switch (UIClass.CurrentNetworkConnection)
		{
		case "UserLoginHandle":
			base.StartCoroutine("UserLoginHandle");
			break;
		}
	}

	private void _showPop(string content)
	{
		GameObject gameObject = Object.Instantiate(Resources.Load("Prefabs/nornetro/Common/SystemPopUp")) as GameObject;
		gameObject.transform.parent = base.transform.parent.transform;
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		UISystemPopUp component = gameObject.GetComponent<UISystemPopUp>();
		component.Content.text = content;
		component.ResetSingleType();
	}
}

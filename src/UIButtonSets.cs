/*
 * Wires up the title screen's Start, Login and Register buttons. While a button is held, its index
 * in EventLabel1 is shown in place of the same index in EventLabel0. A click counts only with
 * fewer than two touches and while activeEvent is set; the click clears the flag and _activeEvent
 * restores it one second later. Start goes to the main map when a user id is stored. Otherwise it
 * registers a new user, saves the returned id and opens the comic scene. Login and Register open
 * panels or a bind popup.
 */
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

public class UIButtonSets : MonoBehaviour
{
	public UIEventListener StartEvent;

	public UIEventListener LoginEvent;

	public UIEventListener RegisterEvent;

	public List<UILabel> EventLabel0;

	public List<UILabel> EventLabel1;

	private bool activeEvent = true;

	private void Start()
	{
		UIClass.ComicPalyName = "Comic_step1";
		StartEvent.onClick = StartEventAction;
		StartEvent.onPress = EventPressAction0;
		LoginEvent.onClick = LoginEventAction;
		LoginEvent.onPress = EventPressAction1;
		RegisterEvent.onClick = RegisterEventAction;
		RegisterEvent.onPress = EventPressAction2;
	}

	private void EventPressAction0(GameObject pt, bool press)
	{
		if (press)
		{
			this.EventLabel0[0].gameObject.SetActive(false);
			this.EventLabel1[0].gameObject.SetActive(true);
		}
		else
		{
			this.EventLabel0[0].gameObject.SetActive(true);
			this.EventLabel1[0].gameObject.SetActive(false);
		}
	}

	private void EventPressAction1(GameObject pt, bool press)
	{
		if (press)
		{
			this.EventLabel0[1].gameObject.SetActive(false);
			this.EventLabel1[1].gameObject.SetActive(true);
		}
		else
		{
			this.EventLabel0[1].gameObject.SetActive(true);
			this.EventLabel1[1].gameObject.SetActive(false);
		}
	}

	private void EventPressAction2(GameObject pt, bool press)
	{
		if (press)
		{
			this.EventLabel0[2].gameObject.SetActive(false);
			this.EventLabel1[2].gameObject.SetActive(true);
		}
		else
		{
			this.EventLabel0[2].gameObject.SetActive(true);
			this.EventLabel1[2].gameObject.SetActive(false);
		}
	}

	private void StartEventAction(GameObject PT)
	{
		// The guard rejects multi-touch input and any repeat click inside the one-second lockout.
		if (Input.touchCount < 2 && activeEvent)
		{
			activeEvent = false;
			// With no stored userid, this is a first launch and a new user must be registered
			// before play.
			if (!PlayerPrefs.HasKey("userid"))
			{
				base.StartCoroutine("UserRegisterHandle");
			}
			else
			{
				UIClass.BackToMeNum = "InitData-iphone";
				UIClass.NextSceneName = "Mainmap2D-iphone";
				Application.LoadLevelAsync("Transition");
			}
			// Restoring the flag after one second keeps a quick double tap from starting two
			// requests or two scene loads.
			Invoke("_activeEvent", 1f);
		}
	}

	private void LoginEventAction(GameObject PT)
	{
		if (Input.touchCount < 2 && activeEvent)
		{
			activeEvent = false;
			GameObject obj = Object.Instantiate(Resources.Load("Prefabs/nornetro/DengLuCenter/LoginPanel")) as GameObject;
			obj.transform.parent = base.transform.parent.parent.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
			obj.gameObject.name = "LoginPanel";
			Invoke("_activeEvent", 1f);
		}
	}

	private void RegisterEventAction(GameObject PT)
	{
		if (Input.touchCount < 2 && activeEvent)
		{
			activeEvent = false;
			// Three cases: not yet bound but holding a userid shows the bind popup; no userid
			// shows the register panel; already bound also shows the register panel.
			if (!PlayerPrefs.HasKey("bind_Station"))
			{
				if (PlayerPrefs.HasKey("userid"))
				{
					_showBindPop();
				}
				else
				{
					_showRegisterPanel();
				}
			}
			else
			{
				_showRegisterPanel();
			}
			Invoke("_activeEvent", 1f);
		}
	}

	private void _activeEvent()
	{
		activeEvent = true;
	}

	private void _showRegisterPanel()
	{
		GameObject obj = Object.Instantiate(Resources.Load("Prefabs/nornetro/DengLuCenter/RegisterPanel")) as GameObject;
		obj.transform.parent = base.transform.parent.parent.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;
		obj.gameObject.name = "RegisterPanel";
	}

	private void _showBindPop()
	{
		GameObject gameObject = Object.Instantiate(Resources.Load("Prefabs/nornetro/Common/SystemPopUp")) as GameObject;
		// The bind popup is attached three levels up, one level higher than the panels.
		gameObject.transform.parent = base.transform.parent.parent.parent.transform;
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		UISystemPopUp component = gameObject.GetComponent<UISystemPopUp>();
		component.Content.text = ChineseConfig.LoginVariable[15];
		component.ShowBindPopInfo();
	}

	private IEnumerator UserRegisterHandle()
	{
		// Registration sends only the platform; the server answers with the new userid.
		string postString = "plateform=" + PlayerClass.Global_Platform;
		WWW http = Http.FilterPostData("http://game-server.example/user/register", postString);
		yield return http;
		SysFunctionClass.TORVEFEN(http.text);
		if (http.error != null)
		{
			UIClass.CurrentNetworkConnection = "UserRegisterHandle";
			UIEventListener.Get(Http.ErrorPop(base.transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject getBackJson = JSONObject.Parse(http.text);
		if (getBackJson["error"].Number == 0.0)
		{
			FeedbackClass.Global_GameMode = FeedbackClass.ADVENTURES;
			PlayerPrefs.SetString("userid", getBackJson["userid"].Str);
			UIClass.BackToMeNum = "InitData-iphone";
			UIClass.NextSceneName = "Comic-iphone";
			// The stage id 1001 is set as the current stage before moving to the comic scene.
			FeedbackClass.CurrentStageID = 1001;
			// Cancelling the pending _activeEvent keeps clicks locked while the transition scene
			// loads.
			base.CancelInvoke();
			Application.LoadLevelAsync("Transition");
		}
		else
		{
			Http.ShowMsgPop(getBackJson["msg"].Str, base.transform.parent.transform);
		}
	}

	public void ErrorBtn(GameObject go)
	{
		Http.CloseErrorPop();
		switch (UIClass.CurrentNetworkConnection)
		{
		case "UserRegisterHandle":
			base.StartCoroutine("UserRegisterHandle");
			break;
		// Any other failed request only sets NextSceneName and starts nothing.
		default:
			UIClass.NextSceneName = "Mainmap2D-iphone";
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

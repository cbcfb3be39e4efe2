/*
 * Runs a form that binds the stored device user id to an account. In normal mode, Bind checks the
 * agreement toggle, the account and password rules and the repeated password, then posts account,
 * password, user id and nickname. In AndroidBind mode, only the account warning's visibility gates
 * a shorter request. The Warnning methods show or hide per-field sprites in WarningSets (0
 * account, 1 nickname, 2 password, 3 repeat). A successful reply loads basic data, sets the
 * bind_Station preference, shows a popup and destroys the panel; a network error opens a retry
 * popup.
 */
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

public class UIBindPanelController : MonoBehaviour
{
	public UIToggle CheckAgreement;

	public UIInput AccountInput;

	public UIInput PswInput;

	public UIInput PswRepeatInput;

	public UIInput NickName;

	public UISprite[] WarningSets;

	public GameObject AgreePromption;

	/// <summary>
	/// Chooses the short binding flow, which uses only the account field.
	/// </summary>
	public bool AndroidBind;

	private string userAccount;

	private string userPsw;

	private string userNickName;

	/// <summary>
	/// Along with the next two flags, this holds the results of the latest ButtonBindClick checks;
	/// all three must be true before the request starts.
	/// </summary>
	private bool checkAgreementTrue;

	private bool pswSame;

	private bool accountInputCorrect;

	private void Start()
	{
	}

	public void BindingAction()
	{
		base.StartCoroutine("UserBindHandle");
	}

	private void AndroidBindAction()
	{
		base.StartCoroutine("AndroidUserBindHandle");
	}

	public void AccountInputWarnning()
	{
		// Each warning method first makes its sprite visible and hides it again only when the
		// input passes, so a failing field keeps its warning on screen.
		if (!this.WarningSets[0].gameObject.activeSelf)
		{
			this.WarningSets[0].gameObject.SetActive(true);
		}
		if (AndroidBind)
		{
			// Android accounts need 2 to 12 characters of any kind. Normal accounts need 4 to 12
			// characters, limited to letters, digits, underscore and dot.
			if (!lengthCheck(this.AccountInput.value, 2, 12, 0))
			{
				this.WarningSets[0].spriteName = "denglu037";
				this.AccountInput.transform.parent.FindChild("LabelIndex").gameObject.SetActive(true);
				this.AccountInput.transform.parent.FindChild("LabelIndex").GetComponent<UILabel>().text = ChineseConfig.BindVar[0];
			}
			else
			{
				this.WarningSets[0].gameObject.SetActive(false);
				this.AccountInput.transform.parent.FindChild("LabelIndex").gameObject.SetActive(false);
			}
		}
		else if (!lengthCheck(this.AccountInput.value, 4, 12, 0) || !this._accountCheck(this.AccountInput.value))
		{
			this.WarningSets[0].spriteName = "denglu037";
		}
		else
		{
			this.WarningSets[0].gameObject.SetActive(false);
		}
	}

	public void PswInputWarnning()
	{
		if (!this.WarningSets[2].gameObject.activeSelf)
		{
			this.WarningSets[2].gameObject.SetActive(true);
		}
		lengthCheck(this.PswInput.value, 6, 16, 2);
		if (!this._accountCheck(this.PswInput.value))
		{
			this.WarningSets[2].spriteName = "denglu037";
		}
		// The repeat field is checked again once it has content, so editing the password updates a
		// mismatch warning.
		if (this.PswRepeatInput.value.Length > 0)
		{
			this.PswRepeatWarnning();
		}
	}

	public void PswRepeatWarnning()
	{
		if (!this.WarningSets[3].gameObject.activeSelf)
		{
			this.WarningSets[3].gameObject.SetActive(true);
		}
		// An empty repeat field always counts as a mismatch.
		if (this.PswRepeatInput.value != this.PswInput.value || this.PswRepeatInput.value.Length == 0)
		{
			this.WarningSets[3].spriteName = "denglu037";
		}
		else
		{
			this.WarningSets[3].gameObject.SetActive(false);
		}
	}

	public void NickNameWarnning()
	{
		if (!lengthCheck(this.NickName.value, 2, 12, 1))
		{
			this.WarningSets[1].gameObject.SetActive(true);
			this.WarningSets[1].spriteName = "denglu037";
		}
		else
		{
			this.WarningSets[1].gameObject.SetActive(false);
		}
	}

	public void ButtonCloseClick()
	{
		Object.Destroy(base.gameObject);
	}

	public void ButtonBindClick()
	{
		if (AndroidBind)
		{
			// In Android mode, a hidden account warning is taken to mean the account is valid.
			if (!this.WarningSets[0].gameObject.activeSelf)
			{
				userAccount = this.AccountInput.value;
				AndroidBindAction();
			}
			return;
		}
		// All three flags are recomputed here, so values from an earlier click are never reused.
		this._checkAgreementClick();
		this._makeSureInfoCorrect();
		if (checkAgreementTrue && pswSame && accountInputCorrect)
		{
			userAccount = this.AccountInput.value;
			userPsw = this.PswInput.value;
			userNickName = this.NickName.value;
			BindingAction();
		}
	}

	private bool _checkTelephoneNum(string str)
	{
		return UnicodeChange.CheckMobile(str);
	}

	private bool _numCheck(string str)
	{
		for (int i = 0; i < str.Length; i++)
		{
			if (str[i] < '0' || str[i] > '9')
			{
				return false;
			}
		}
		string text = str;
		foreach (char c in text)
		{
			if (c >= 'a' && c <= 'z')
			{
				return false;
			}
			if (c >= 'A' && c <= 'Z')
			{
				return false;
			}
			if (c == '_' || c == '.')
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns true only if every character is an ASCII letter, digit, underscore or dot. For
	/// example, "ab_1.c" passes and "ab-1" fails at '-'. An empty string returns true, so callers
	/// test for emptiness separately.
	/// </summary>
	private bool _accountCheck(string input)
	{
		string text = input;
		foreach (char c in text)
		{
			if (c < 'a' || c > 'z')
			{
				if (c < 'A' || c > 'Z')
				{
					if (c < '0' || c > '9')
					{
						if (c != '_' && c != '.')
						{
							return false;
						}
						continue;
					}
					continue;
				}
				continue;
			}
		}
		return true;
	}

	/// <summary>
	/// The bounds are inclusive: with 6 and 16, lengths 6 and 16 pass and 5 fails. On a pass it
	/// hides the warning at index. On a fail it only sets the failure sprite without activating it,
	/// so callers activate the sprite themselves where needed.
	/// </summary>
	private bool lengthCheck(string str, int min, int max, int index)
	{
		bool result = false;
		int length = str.Length;
		if (length >= min && length <= max)
		{
			result = true;
		}
		if (result)
		{
			this.WarningSets[index].gameObject.SetActive(false);
		}
		else
		{
			this.WarningSets[index].spriteName = "denglu037";
		}
		return result;
	}

	private void _checkAgreementClick()
	{
		if (this.CheckAgreement.value)
		{
			checkAgreementTrue = true;
			this.AgreePromption.gameObject.SetActive(false);
		}
		else
		{
			checkAgreementTrue = false;
			this.AgreePromption.gameObject.SetActive(true);
		}
	}

	private void _makeSureInfoCorrect()
	{
		this.PswRepeatWarnning();
		// The || chain stops at the first failing test. Once an earlier condition fails, the later
		// lengthCheck calls do not run and do not update warnings 0 and 2.
		if (this.PswInput.value == string.Empty || this.AccountInput.value == string.Empty || !this._accountCheck(this.PswInput.value) || !this._accountCheck(this.AccountInput.value) || !lengthCheck(this.AccountInput.value, 4, 12, 0) || !lengthCheck(this.PswInput.value, 6, 16, 2))
		{
			accountInputCorrect = false;
		}
		else
		{
			accountInputCorrect = true;
		}
		// Two empty fields count as matching here, but an empty password already makes
		// accountInputCorrect false.
		if (this.PswRepeatInput.value != this.PswInput.value)
		{
			pswSame = false;
		}
		else
		{
			pswSame = true;
		}
	}

	private IEnumerator UserBindHandle()
	{
		string postString = "username=" + userAccount + "&pwd=" + userPsw + "&userid=" + PlayerPrefs.GetString("userid") + "&nickname=" + userNickName;
		WWW http = Http.FilterPostData("http://game-server.example/user/binduser", postString);
		yield return http;
		if (http.error != null)
		{
			UIClass.CurrentNetworkConnection = "UserBindHandle";
			UIEventListener.Get(Http.ErrorPop(base.transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject getBackJson = JSONObject.Parse(http.text);
		if (getBackJson["error"].Str == "0")
		{
			LoadData.LoadBasic(getBackJson["basic"].Array);
			// UIButtonSets reads this key to decide whether the Register button offers the bind
			// popup.
			PlayerPrefs.SetInt("bind_Station", 1);
			// BindUserMiddle chooses between a plain message popup and the bind popup. In both
			// cases the panel is destroyed afterwards.
			if (UIClass.BindUserMiddle)
			{
				UIClass.BindUserMiddleDone = true;
				_showPop(ChineseConfig.LoginVariable[16]);
			}
			else
			{
				_showBindPop();
			}
			NGUITools.Destroy(base.gameObject);
		}
		else
		{
			_showPop(getBackJson["msg"].Str);
		}
	}

	private IEnumerator AndroidUserBindHandle()
	{
		// The Android request sends the account text as the nickname and an empty mobile value.
		string postString = "nickname=" + userAccount + "&mobile=&userid=" + PlayerPrefs.GetString("userid");
		WWW http = Http.FilterPostData("http://game-server.example/user/androidbind", postString);
		yield return http;
		SysFunctionClass.NORNETRO("androidBind : " + http.text);
		if (http.error != null)
		{
			UIClass.CurrentNetworkConnection = "AndroidUserBindHandle";
			UIEventListener.Get(Http.ErrorPop(base.transform.parent.transform)).onClick = ErrorBtn;
			yield break;
		}
		JSONObject getBackJson = JSONObject.Parse(http.text);
		if (getBackJson["error"].Str == "0")
		{
			LoadData.LoadBasic(getBackJson["basic"].Array);
			PlayerPrefs.SetInt("bind_Station", 1);
			if (UIClass.BindUserMiddle)
			{
				UIClass.BindUserMiddleDone = true;
				_showPop(ChineseConfig.LoginVariable[18]);
			}
			else
			{
				_showBindPop();
			}
			NGUITools.Destroy(base.gameObject);
		}
		else
		{
			_showPop(getBackJson["msg"].Str);
		}
	}

	/// <summary>
	/// CurrentNetworkConnection names the request that failed. Restarting it by name sends the
	/// stored account fields again.
	/// </summary>
	private void ErrorBtn(GameObject go)
	{
		Http.CloseErrorPop();
		switch (UIClass.CurrentNetworkConnection)
		{
		case "UserBindHandle":
			base.StartCoroutine("UserBindHandle");
			break;
		case "AndroidUserBindHandle":
			base.StartCoroutine("AndroidUserBindHandle");
			break;
		}
	}

	private void _showBindPop()
	{
		GameObject gameObject = Object.Instantiate(Resources.Load("Prefabs/nornetro/Common/SystemPopUp")) as GameObject;
		gameObject.transform.parent = base.transform.parent.transform;
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		UISystemPopUp component = gameObject.GetComponent<UISystemPopUp>();
		component.Content.text = ChineseConfig.LoginVariable[16];
		component.ResetSingleType();
		component.EntryGameCenter();
		Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// The popup is parented to the panel's parent, so it survives when the panel itself is
	/// destroyed.
	/// </summary>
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

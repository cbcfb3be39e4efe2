using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The main map's button bar, on the "UIPanel" object: its buttons are the children named
/// btnTeam, btnSmith, btnBag, btnQianghua (scenes, through the Transition scene), btnMail,
/// btnChoujiang, btnTask, btnHuodong (popups), and btn_back, the back button of the world, field
/// and tower views. HideUI slides the bar down out of the way and shows the back button; ShowUI
/// brings the bar back. Each button has a true place (SaveLunState records them, LunState puts
/// them back, as the guide moves and highlights them). A button can be locked until its feature
/// opens (the guide's ChouJiangClose, MailClose, QiangHuaClose, CloseThree).
/// </summary>
public class UIMainButtons : MonoBehaviour
{
	public static UIMainButtons instance;

	private const float HIDEDISTANCE = 300f;
	private const float MOVETIME = 0.3f;

	public GameObject btn_back;

	/// <summary>
	/// Keep the back button shown when the bar comes back (ShowUI uses it once).
	/// </summary>
	public bool showBack = false;

	/// <summary>
	/// false: buttons jump to their places instead of sliding.
	/// </summary>
	public bool animation_ctrl = true;

	/// <summary>
	/// The glow on btnHuodong while activity gifts wait.
	/// </summary>
	public GameObject activityTips;

	/// <summary>
	/// Where popups open; this object when unset.
	/// </summary>
	public Transform popupParent;

	private List<GameObject> buttons = new List<GameObject>();
	private Dictionary<string, Vector3> truePlaces = new Dictionary<string, Vector3>();
	private List<string> locked = new List<string>();
	private bool hidden = false;

	void Awake()
	{
		instance = this;
		_findButtons();
	}

	void Start()
	{
		if (popupParent == null)
		{
			popupParent = transform;
		}
		SaveLunState();
		BtnAddFunction();
		if (PlayerClass.Global_UserActivityGiftCount <= 0)
		{
			removeActivityTipsEffect();
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	private void _findButtons()
	{
		buttons.Clear();
		foreach (Transform t in GetComponentsInChildren<Transform>())
		{
			if (t.name.StartsWith("btn") && t.name != "btn_back" && (btn_back == null || t.gameObject != btn_back))
			{
				buttons.Add(t.gameObject);
			}
		}
	}

	public void HideUI()
	{
		hidden = true;
		foreach (GameObject b in buttons)
		{
			_setCollider(b, false);
			_moveTo(b, _truePlace(b) + Vector3.down * HIDEDISTANCE);
		}
		if (btn_back != null)
		{
			NGUITools.SetActive(btn_back, true);
		}
	}

	public void ShowUI()
	{
		hidden = false;
		foreach (GameObject b in buttons)
		{
			_moveTo(b, _truePlace(b));
		}
		if (btn_back != null)
		{
			NGUITools.SetActive(btn_back, showBack);
		}
		showBack = false;
	}

	/// <summary>
	/// Wires each button's click.
	/// </summary>
	public void BtnAddFunction()
	{
		foreach (GameObject b in buttons)
		{
			UIEventListener.Get(b).onClick = _onButton;
		}
		if (btn_back != null)
		{
			UIEventListener.Get(btn_back).onClick = _onBack;
		}
		BtnFuncition();
	}

	/// <summary>
	/// Makes the buttons clickable again: all but the locked ones while the bar is shown.
	/// </summary>
	public void BtnFuncition()
	{
		foreach (GameObject b in buttons)
		{
			_setCollider(b, !hidden && !locked.Contains(b.name));
		}
	}

	/// <summary>
	/// Puts every button back in its true place.
	/// </summary>
	public void LunState()
	{
		foreach (GameObject b in buttons)
		{
			_moveTo(b, _truePlace(b));
		}
		BtnFuncition();
	}

	/// <summary>
	/// Takes where the buttons are now as their true places.
	/// </summary>
	public void SaveLunState()
	{
		foreach (GameObject b in buttons)
		{
			truePlaces[b.name] = b.transform.localPosition;
		}
	}

	/// <summary>
	/// Before the map is left: no button answers while the next scene loads.
	/// </summary>
	public void OutMainScene()
	{
		UIClass.outMainTime = Time.time;
		foreach (GameObject b in buttons)
		{
			_setCollider(b, false);
		}
		if (btn_back != null)
		{
			_setCollider(btn_back, false);
		}
	}

	/// <summary>
	/// Goes to sceneName, back to the main map afterwards: through the Transition scene, or
	/// loading it at once when direct.
	/// </summary>
	public void changeSceneByLoad(string sceneName, bool direct)
	{
		UIClass.BackToMeNum = "Mainmap2D-iphone";
		UIClass.NextSceneName = sceneName;
		if (direct)
		{
			Application.LoadLevelAsync(sceneName);
		}
		else
		{
			Application.LoadLevel("Transition");
		}
	}

	/// <summary>
	/// The form sent by name (InitMian2D's guide).
	/// </summary>
	public void changeSceneByLoad(string sceneName)
	{
		OutMainScene();
		changeSceneByLoad(sceneName, false);
	}

	public void _showRechargePopUp()
	{
		_popup("Prefabs/nornetro/MainMap/Recharge");
	}

	public void _showMailPop()
	{
		_popup("Prefabs/nornetro/MailCenter/MailCenter");
	}

	public void _ShowLottery()
	{
		_popup("Prefabs/renbenex/NewPrefab/LotteryUI");
	}

	public void ChouJiangClose()
	{
		_lock("btnChoujiang");
	}

	public void MailClose()
	{
		_lock("btnMail");
	}

	public void QiangHuaClose()
	{
		_lock("btnQianghua");
	}

	/// <summary>
	/// The three buttons a new player does not have yet.
	/// </summary>
	public void CloseThree()
	{
		ChouJiangClose();
		MailClose();
		QiangHuaClose();
	}

	public void removeActivityTipsEffect()
	{
		if (activityTips != null)
		{
			Destroy(activityTips);
			activityTips = null;
		}
	}

	private void _onButton(GameObject b)
	{
		if (locked.Contains(b.name))
		{
			return;
		}
		MusicCtrl.PlayEffect("open");
		switch (b.name)
		{
		case "btnTeam":
			_leaveFor("MemberInfo-iphone");
			break;
		case "btnSmith":
			_leaveFor("Smithy-iphone");
			break;
		case "btnBag":
			_leaveFor("Bag-iphone");
			break;
		case "btnQianghua":
			_leaveFor("Strengthening-iphone");
			break;
		case "btnMail":
			_showMailPop();
			break;
		case "btnChoujiang":
			_ShowLottery();
			break;
		case "btnTask":
			_popup("Prefabs/nornetro/MissionCenter/MissionCenter").transform.localPosition = new Vector3(0, 0, -2);
			break;
		case "btnHuodong":
			UIActivityController.GenerateCurrentActivity(3, popupParent);
			break;
		}
	}

	/// <summary>
	/// btn_back in the world list: the lands go back and the cover fades, and UIMain's setCover
	/// brings the map back.
	/// </summary>
	private void _onBack(GameObject b)
	{
		if (UIMain.currentMode != 1)
		{
			return;
		}
		MusicCtrl.PlayEffect("close");
		b.GetComponent<Collider>().enabled = false;
		UIMain.instance.uiField.reset();
		UIMain.instance.hideCover();
	}

	private void _leaveFor(string sceneName)
	{
		OutMainScene();
		UIClass.willShowMission = new int[] { -1, -1 };
		changeSceneByLoad(sceneName, false);
	}

	private GameObject _popup(string path)
	{
		GameObject pop = Instantiate(Resources.Load(path)) as GameObject;
		pop.transform.parent = popupParent != null ? popupParent : transform;
		pop.transform.localScale = Vector3.one;
		pop.transform.localPosition = Vector3.zero;
		return pop;
	}

	private void _lock(string name)
	{
		if (!locked.Contains(name))
		{
			locked.Add(name);
		}
		foreach (GameObject b in buttons)
		{
			if (b.name == name)
			{
				_setCollider(b, false);
				foreach (UIWidget w in b.GetComponentsInChildren<UIWidget>())
				{
					w.color = Color.gray;
				}
			}
		}
	}

	private Vector3 _truePlace(GameObject b)
	{
		Vector3 place;
		if (!truePlaces.TryGetValue(b.name, out place))
		{
			place = b.transform.localPosition;
			truePlaces[b.name] = place;
		}
		return place;
	}

	private void _moveTo(GameObject b, Vector3 place)
	{
		if (animation_ctrl)
		{
			TweenPosition.Begin(b, MOVETIME, place);
		}
		else
		{
			TweenPosition tween = b.GetComponent<TweenPosition>();
			if (tween != null)
			{
				tween.enabled = false;
			}
			b.transform.localPosition = place;
		}
	}

	private void _setCollider(GameObject b, bool enable)
	{
		Collider c = b.GetComponent<Collider>();
		if (c != null)
		{
			c.enabled = enable;
		}
	}
}

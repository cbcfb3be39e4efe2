using System;
using System.Linq;
using UnityEngine;

// The scene and prefab builders that every screen test uses (`using static UiPrefabs;`): children and widgets, prefabs
// as the editor saves them, buttons, the message pop-up and the small prefabs that many screens load.
public static class UiPrefabs
{
	// A child of parent with the given components.
	public static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = InitDataScene.Child(parent, name);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	// A child of parent that is a widget (or other component) of type T.
	public static T Widget<T>(GameObject parent, string name) where T : Component
	{
		return InitDataScene.Child(parent, name).AddComponent<T>();
	}

	// Each named field of c gets a child of parent: the child itself, its transform or a new widget of the field's type.
	public static void Widgets(Component c, GameObject parent, params string[] names)
	{
		foreach (string n in names)
		{
			System.Reflection.FieldInfo f = c.GetType().GetField(n);
			GameObject w = InitDataScene.Child(parent, n);
			f.SetValue(c, f.FieldType == typeof(GameObject) ? w : f.FieldType == typeof(Transform) ? w.transform : (object)w.AddComponent(f.FieldType));
		}
	}

	// A prefab as the editor saves it, for Resources.Load: an object named after the path's last part, built inactive
	// (no Awake out of the scene), then handed to Resources (out of the scene; only its copies run).
	public static GameObject Prefab(string path, Action<GameObject> make = null)
	{
		GameObject go = new GameObject(System.IO.Path.GetFileName(path));
		go.SetActive(false);
		if (make != null) make(go);
		EngineHost.AddResource(path, go);
		go.SetActive(true);
		return go;
	}

	// The icon prefabs Prefabs/IconPrefabs/<kind> (a sprite each).
	public static void IconPrefabs(params string[] kinds)
	{
		foreach (string kind in kinds) Prefab("Prefabs/IconPrefabs/" + kind, go => go.AddComponent<UISprite>());
	}

	// The award effect that claims show, with its amount label.
	public static void AwardEffectsPrefab()
	{
		Prefab("Prefabs/nornetro/MissionCenter/AwardItemEffects", go => go.AddComponent<UIAwardItemEffects>().ItemNum = Widget<UILabel>(go, "Num"));
	}

	// A button as the prefabs have it: a collider, its sprite (named "Background", in some prefabs "Sprite") and
	// "Label", and (given a function) NGUI's UIButtonMessage sending function to target on a click.
	public static GameObject Button(GameObject parent, string name, GameObject target = null, string function = null, string sprite = "Background")
	{
		GameObject b = Child(parent, name, typeof(BoxCollider));
		Widget<UISprite>(b, sprite);
		Widget<UILabel>(b, "Label");
		if (function == null) return b;
		UIButtonMessage m = b.AddComponent<UIButtonMessage>();
		m.target = target;
		m.functionName = function;
		return b;
	}

	// The message pop-up that Http.ShowMsgPop, ShowDoublePop and the panels load: its text and the buttons Confirm and
	// Cancle sending ConfirmAction and CancleAction to it; under both folders the code loads it from.
	public static void SystemPopUp()
	{
		GameObject pop = Prefab("Prefabs/nornetro/Common/SystemPopUp", go => {
			UISystemPopUp p = go.AddComponent<UISystemPopUp>();
			p.Content = Widget<UILabel>(go, "Content");
			p.ActionButton = new[] { Button(go, "Confirm", go, "ConfirmAction"), Button(go, "Cancle", go, "CancleAction") };
		});
		EngineHost.AddResource("Prefabs/yululu/Common/SystemPopUp", pop);
	}

	// The last T opened under parent (the newest pop-up or panel).
	public static T Opened<T>(GameObject parent) where T : Component
	{
		return parent.GetComponentsInChildren<T>().Last();
	}

	public static UISystemPopUp LastPopUp(GameObject parent)
	{
		return Opened<UISystemPopUp>(parent);
	}

	// The main map's header "UIPanelUser" (UIUserinfo): the player's numbers, the exp and energy labels with their bars.
	public static UIUserinfo UserInfo(GameObject parent)
	{
		GameObject user = Child(parent, "UIPanelUser");
		user.SetActive(false);
		UIUserinfo info = user.AddComponent<UIUserinfo>();
		info.user_exp = Widget<UILabel>(user, "exp");
		info.user_eng = Widget<UILabel>(user, "eng");
		Widget<UISprite>(info.user_exp.gameObject, "bar");
		Widget<UISprite>(info.user_eng.gameObject, "bar");
		info.user_red = Widget<UILabel>(user, "red");
		info.user_blue = Widget<UILabel>(user, "blue");
		info.user_coin = Widget<UILabel>(user, "coin");
		info.user_level = Widget<UILabel>(user, "level");
		info.user_name = Widget<UILabel>(user, "name");
		info.engCheckTime = Widget<UILabel>(user, "engTime");
		info.user_avatar = Widget<UISprite>(user, "avatar");
		info.vipBG = Widget<UISprite>(user, "vipBG");
		info.vipLabel = Widget<UILabel>(user, "vip");
		user.SetActive(true);
		return info;
	}

	// The coin bar of the bag, lottery and other screens (BasicUIController): red cards, blue stones, coins.
	public static BasicUIController CoinBar(GameObject parent, string name = "Basic")
	{
		GameObject bar = Child(parent, name);
		bar.SetActive(false);
		BasicUIController basic = bar.AddComponent<BasicUIController>();
		basic.redCardLabel = Widget<UILabel>(bar, "Red");
		basic.blueStonLabel = Widget<UILabel>(bar, "Blue");
		basic.CoinLabel = Widget<UILabel>(bar, "Coin");
		bar.SetActive(true);
		return basic;
	}
}

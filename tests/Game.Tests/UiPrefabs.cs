using System;
using UnityEngine;

// Prefabs and widgets made as the game's prefabs have them, for the screen tests (jobs 21-24).
public static class UiPrefabs
{
	// A prefab as the editor saves it: built inactive, then handed to Resources (out of the scene).
	public static GameObject Build(string path, Action<GameObject> make)
	{
		GameObject go = new GameObject(System.IO.Path.GetFileName(path));
		go.SetActive(false);
		make(go);
		EngineHost.AddResource(path, go);
		go.SetActive(true);
		return go;
	}

	// A button whose click sends function to target (NGUI's UIButtonMessage).
	public static GameObject Button(GameObject parent, string name, GameObject target, string function)
	{
		GameObject b = InitDataScene.Child(parent, name);
		UIButtonMessage m = b.AddComponent<UIButtonMessage>();
		m.target = target;
		m.functionName = function;
		return b;
	}

	// The message box that Http.ShowMsgPop and ShowDoublePop load.
	public static void SystemPopUp()
	{
		Build("Prefabs/nornetro/Common/SystemPopUp", p => {
			UISystemPopUp s = p.AddComponent<UISystemPopUp>();
			s.Content = InitDataScene.Child(p, "Content").AddComponent<UILabel>();
			s.ActionButton = new[] { Button(p, "Confirm", p, "ConfirmAction"), Button(p, "Cancle", p, "CancleAction") };
		});
	}
}

// Stand-in for the Unity player's scene loading: makes what the scene `InitData-iphone` holds (UI root, camera,
// the loading panel with UIGameLoadingController and its widgets, the hidden button set) as the scene file would.
// Only the project's own classes are created; they run on the engine stand-in's frame loop.
using System.Collections.Generic;
using UnityEngine;

public static class InitDataScene
{
	public static UIGameLoadingController Build()
	{
		GameObject root = new GameObject("UI Root");
		GameObject cam = Child(root, "Camera");
		cam.tag = "MainCamera";
		UICamera.mainCamera = UICamera.currentCamera = cam.AddComponent<Camera>();
		GameObject panel = Child(cam, "Panel");
		GameObject loading = Child(panel, "GameLoading");
		loading.SetActive(false);
		UIGameLoadingController c = loading.AddComponent<UIGameLoadingController>();
		c.CurrentVersionNum = Child(loading, "Version").AddComponent<UILabel>();
		c.ProgressSets = Child(loading, "ProgressSets");
		c.Progress = Child(c.ProgressSets, "Progress").AddComponent<UISlider>();
		c.ProgressValue = Child(c.ProgressSets, "ProgressValue").AddComponent<UILabel>();
		c.ProgressTips = Child(c.ProgressSets, "ProgressTips").AddComponent<UILabel>();
		c.ProgressFront = Child(c.ProgressSets, "ProgressFront").AddComponent<UISprite>();
		c.LoadingEffects = Child(c.ProgressSets, "LoadingEffects");
		c.LoadingEffects.AddComponent<UISprite>();
		c.ButtonSets = Child(loading, "ButtonSets");
		c.ButtonSets.SetActive(false);
		UIButtonSets sets = c.ButtonSets.AddComponent<UIButtonSets>();
		sets.EventLabel0 = new List<UILabel>();
		sets.EventLabel1 = new List<UILabel>();
		sets.StartEvent = Button(c.ButtonSets, "Start", sets);
		sets.LoginEvent = Button(c.ButtonSets, "Login", sets);
		sets.RegisterEvent = Button(c.ButtonSets, "Register", sets);
		loading.SetActive(true);
		return c;
	}

	// The pop-ups the scene loads from Resources: the network error box and the two-button download prompt.
	public static void Prefabs()
	{
		Prefab("Prefabs/zhanghao/NewPrefab/error9");
		GameObject two = Prefab("Prefabs/zhanghao/NewPrefab/HttpErrorTwoBtn");
		two.SetActive(false);
		HttpErrorTwoBtn pop = two.AddComponent<HttpErrorTwoBtn>();
		pop.btn_confirm = Child(two, "Confirm");
		pop.btn_cancel = Child(two, "Cancel");
		pop.label_content = Child(two, "Content").AddComponent<UILabel>();
		two.SetActive(true);
	}

	public static GameObject Prefab(string path)
	{
		GameObject go = new GameObject(System.IO.Path.GetFileName(path));
		EngineHost.AddResource(path, go);
		return go;
	}

	static UIEventListener Button(GameObject parent, string name, UIButtonSets sets)
	{
		GameObject b = Child(parent, name);
		sets.EventLabel0.Add(Child(b, "Label0").AddComponent<UILabel>());
		sets.EventLabel1.Add(Child(b, "Label1").AddComponent<UILabel>());
		return UIEventListener.Get(b);
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}
}

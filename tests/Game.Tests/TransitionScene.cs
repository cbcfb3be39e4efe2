using UnityEngine;

// The scene `Transition` as its scene file would have it: the music object, a UI root with its camera and panel, the
// loading object with UILoadingController, its dots label and its bar sprite; and the prefabs it loads from Resources
// (the 16 running models, the message pop-up, the network error pop-ups). Run() loads it and plays it until it asks
// for the next scene. Set UIClass.BackToMeNum/NextSceneName (and what the path reads) first, as the scene before it does.
public static class TransitionScene
{
	public static UILoadingController Build()
	{
		Prefabs();
		if (MusicManage.Instance == null) new GameObject("Music").AddComponent<MusicManage>();
		GameObject root = new GameObject("UI Root");
		GameObject cam = InitDataScene.Child(root, "Camera");
		cam.tag = "MainCamera";
		UICamera.mainCamera = UICamera.currentCamera = cam.AddComponent<Camera>();
		GameObject loading = InitDataScene.Child(InitDataScene.Child(cam, "Panel"), "Loading");
		loading.SetActive(false);
		UILoadingController c = loading.AddComponent<UILoadingController>();
		c.Points = InitDataScene.Child(loading, "Points").AddComponent<UILabel>();
		c.LoadPrecent = InitDataScene.Child(loading, "LoadPrecent").AddComponent<UISprite>();
		loading.SetActive(true);
		return c;
	}

	// As Application.LoadLevel("Transition") goes on: the scene before ends, this one runs until it asks for another
	// scene, shows a network error or prompt, or a script throws.
	public static UILoadingController Run()
	{
		if (Application.isLoadingLevel) EngineHost.Step();
		EngineHost.RequestedLevel = null;
		UILoadingController c = Build();
		EngineHost.RunUntil(() => EngineHost.RequestedLevel != null || UIClass.ErrorPanle != null || EngineHost.Errors.Count > 0);
		return c;
	}

	public static void Prefabs()
	{
		for (int i = 1001; i <= 1008; i++)
		{
			Model("Prefabs/UIModel/" + i);
			Model("Prefabs/UIModel/" + i + "_l");
		}
		PopUp();
		InitDataScene.Prefabs();
	}

	// A running model: its animator, the skill controller that drives it, the weapon holder that the loading screen hides.
	static void Model(string path)
	{
		GameObject m = new GameObject(System.IO.Path.GetFileName(path));
		m.SetActive(false);
		InitDataScene.Child(m, "weaponParent");
		m.AddComponent<modelSkillController>().myAm = m.AddComponent<Animator>();
		EngineHost.AddResource(path, m);
		m.SetActive(true);
	}

	// The message pop-up (Http.ShowMsgPop and the panels' own pop-ups): its text and two buttons with their labels,
	// sending ConfirmAction and CancleAction to the pop-up.
	public static void PopUp()
	{
		GameObject pop = new GameObject("SystemPopUp");
		pop.SetActive(false);
		UISystemPopUp p = pop.AddComponent<UISystemPopUp>();
		p.Content = InitDataScene.Child(pop, "Content").AddComponent<UILabel>();
		p.ActionButton = new GameObject[] { Button(pop, "Confirm", "ConfirmAction"), Button(pop, "Cancel", "CancleAction") };
		EngineHost.AddResource("Prefabs/nornetro/Common/SystemPopUp", pop);
		pop.SetActive(true);
	}

	// A button that sends functionName to target when clicked, with its text label.
	public static GameObject Button(GameObject target, string name, string functionName)
	{
		GameObject b = InitDataScene.Child(target, name);
		InitDataScene.Child(b, "Label").AddComponent<UILabel>();
		UIButtonMessage m = b.AddComponent<UIButtonMessage>();
		m.target = target;
		m.functionName = functionName;
		return b;
	}
}

using UnityEngine;
using static UiPrefabs;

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
		GameObject cam = Child(root, "Camera");
		cam.tag = "MainCamera";
		UICamera.mainCamera = UICamera.currentCamera = cam.AddComponent<Camera>();
		GameObject loading = Child(Child(cam, "Panel"), "Loading");
		loading.SetActive(false);
		UILoadingController c = loading.AddComponent<UILoadingController>();
		c.Points = Widget<UILabel>(loading, "Points");
		c.LoadPrecent = Widget<UISprite>(loading, "LoadPrecent");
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
		SystemPopUp();
		InitDataScene.Prefabs();
	}

	// A running model: its animator, the skill controller that drives it, the weapon holder that the loading screen hides.
	static void Model(string path)
	{
		Prefab(path, m => {
			Child(m, "weaponParent");
			m.AddComponent<modelSkillController>().myAm = m.AddComponent<Animator>();
		});
	}
}

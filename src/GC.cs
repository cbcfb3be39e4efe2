/*
 * Provides static helpers that add NGUI overlay and pop-up prefabs under a given parent and set up
 * their TweenColor fades. The fades report to that parent through eventReceiver. The helpers also
 * keep music and sound-effect on/off flags in PlayerPrefs and mirror them in static fields. Shield
 * is overwritten by each call to ChangeSceneShowEyE, TransFormScene or ShowPopFrameBG, so it holds
 * only the latest overlay.
 */
using UnityEngine;

public static class GC 
{

	static public GameObject Shield;//遮罩
	/// <summary>
	/// Read once when the class initialises and defaults to 0 when no key is stored. After that,
	/// SetMusicVolume keeps the field and PlayerPrefs in step, as SetSFXVolume does for SfxOn.
	/// </summary>
	public static int MusicOn = PlayerPrefs.HasKey("PLAYER_MUSIC_ON")?PlayerPrefs.GetInt("PLAYER_MUSIC_ON"):0;
	public static int SfxOn = PlayerPrefs.HasKey("PLAYER_SFX_ON")?PlayerPrefs.GetInt("PLAYER_SFX_ON"):0;
	
	public static int MainMenuStart = 1;//0是昨夜的主菜单 1是测试添加的网游主菜单
	
	/// <summary>
	/// When state is true the overlay fades alpha from 0 to 1 in 0.05s, otherwise from 1 to 0 in
	/// 0.5s. The overlay object is renamed to call.
	/// </summary>
	public static GameObject ChangeSceneShowEyE(GameObject gameObject,bool state,string call,float zDeep)
	{
		Shield = NGUITools.AddChild(gameObject,Resources.Load("Prefabs/nornetro/Common/changebg") as GameObject);
		Shield.transform.localScale = new Vector3(1,1,1);
		Shield.transform.localPosition = new Vector3(0,0,0);
		Shield.GetComponent<UISprite>().depth = 0;
		TweenColor TC = Shield.AddComponent<TweenColor>();
		Shield.gameObject.name = call;
		TC.eventReceiver = gameObject;
		if(state == true)
		{
			TC.duration = 0.05f;
			TC.from.a = 0;
			TC.to.a = 1.0f;
		}
		else
		{
			TC.duration = 0.5f;
			TC.from.a = 1.0f;
			TC.to.a = 0;
		}
		
		return Shield;
	}
	
	public static void ScreneTranslation(GameObject gameObject,string call)
	{
		GameObject obj = NGUITools.AddChild(gameObject,Resources.Load("Prefabs/nornetro/Common/changebg") as GameObject);
		// Takes the TweenColor already on the changebg prefab, so the prefab must carry one for
		// this line to work.
		TweenColor TC2 = obj.GetComponent<TweenColor>();
		TC2.callWhenFinished = call;
		TC2.eventReceiver = gameObject;
	}
	
	public static void TransFormScene(GameObject gameObject,bool state,string call)
	{
		Shield = NGUITools.AddChild(gameObject,Resources.Load("Prefabs/nornetro/Common/pureBG") as GameObject);
		Shield.transform.localScale = new Vector3(1,1,1);
		Shield.transform.localPosition = new Vector3(0,0,0);
	
		TweenColor TC = Shield.AddComponent<TweenColor>();
		// When the fade ends, the method named by call is sent to gameObject. Fading in takes 0.2s
		// and fading out takes 0.5s.
		TC.callWhenFinished = call;
		TC.eventReceiver = gameObject;
		if(state == true)
		{
			TC.duration = 0.2f;
			TC.from.a = 0;
			TC.to.a = 1.0f;
		}
		else
		{
			TC.duration = 0.5f;
			TC.from.a = 1.0f;
			TC.to.a = 0;
		}
	}
	
	public static void SetMusicVolume(int v)
	{
		PlayerPrefs.SetInt("PLAYER_MUSIC_ON",v);
		MusicOn = v;
	}
	
	public static void SetSFXVolume(int v)
	{
		PlayerPrefs.SetInt("PLAYER_SFX_ON",v);
		SfxOn = v;
	}
	
	public static GameObject ShowPopFrameBG(GameObject gameObject,bool state,string call,float zDeep)
	{
		Shield = NGUITools.AddChild(gameObject,Resources.Load("Prefabs/nornetro/Common/changebg") as GameObject);
		// Scaled to 3x so it covers more than the scene-change overlays, and it gets no tween.
		Shield.transform.localScale = new Vector3(3,3,1);
		Shield.transform.localPosition = new Vector3(0,0,0);
		Shield.GetComponent<UISprite>().depth = 0;
		return Shield;
	}
	
	public static void ShowInternetInfo(GameObject parentOBJ)
	{
		UnityEngine.GameObject NetTemp = NGUITools.AddChild(parentOBJ,Resources.Load("Prefabs/renbenex/NewPrefab/simplePop") as GameObject);
		NetTemp.transform.localPosition = Vector3.zero;
		NetTemp.transform.localScale = Vector3.one;
		// Named SysPop so it can be found by name.
		NetTemp.gameObject.name = "SysPop";
		
		SimplePopController popScript = NetTemp.GetComponent<SimplePopController>();
		popScript.label.text = ChineseConfig.PopText[7];
	}
}

/*
 * Loads a unit's injured and death clips from a type and ID and exposes them read-only.
 */
using UnityEngine;

public class UnitSoundsClass {

	public AudioClip Injured{
		get{return injured;}
	}
	public AudioClip Death
	{
		get{return death;}
	}
	private AudioClip injured;
	private AudioClip death;

	public UnitSoundsClass(string type,int ID)
	{
		// The Windows player reads wav files from a fixed local file URL through WWW, with no
		// fallback; other platforms load from Resources.
		if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			WWW wwwInjured = _localSounds("Injured/" + type + "/" + ID + ".wav");
			WWW wwwDeath = _localSounds("Death/" + type + "/" + ID + ".wav");
			injured = wwwInjured.GetAudioClip(false);
			death = wwwDeath.GetAudioClip(false);
		}
		else
		{
			injured = Resources.Load("Sounds/Injured/" + type + "/" + ID) as AudioClip;
			death = Resources.Load("Sounds/Death/" + type + "/" + ID) as AudioClip;
			// A missing per-ID clip falls back to a shared clip in the same type folder.
			if(injured == null)
				injured = Resources.Load("Sounds/Injured/" + type + "/Public3") as AudioClip;
			if(death == null)
				death = Resources.Load("Sounds/Death/" + type + "/Public1") as AudioClip;
		}
	}

	private WWW _localSounds(string fileName)
	{
		string path = "file:///e:/syvalio/Sounds/" + fileName;
		WWW www = new WWW(path);
		return www;
	}
}

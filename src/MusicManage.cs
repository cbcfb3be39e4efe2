using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

/// <summary>
/// Background music. One instance lives across scenes; clips by name come from Resources
/// "Music/" + name. Nothing plays while the music setting (UIClass.MusicActive, PlayerPrefs
/// "Music") is off.
/// </summary>
public class MusicManage : MonoBehaviour
{
	public static MusicManage Instance;

	private AudioSource musicSource;

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		musicSource = GetComponent<AudioSource>();
		if (musicSource == null)
		{
			musicSource = gameObject.AddComponent<AudioSource>();
		}
		musicSource.loop = true;
	}

	public void Play(string clipName)
	{
		Play(Resources.Load("Music/" + clipName) as AudioClip);
	}

	/// <summary>
	/// The clip already playing is left running, so a scene that asks for the same music again
	/// does not restart it.
	/// </summary>
	public void Play(AudioClip clip)
	{
		if (UIClass.MusicActive != 1 || clip == null)
		{
			return;
		}
		if (musicSource.clip == clip && musicSource.isPlaying)
		{
			return;
		}
		musicSource.clip = clip;
		musicSource.Play();
	}

	public void Stop()
	{
		musicSource.Stop();
	}

	/// <summary>
	/// Downloads the player's basic data again (after a purchase) and hands it to LoadData.
	/// </summary>
	public IEnumerator updateBasic()
	{
		WWW http = Http.FilterPostData(SysConfigClass.UpdateBasicURL, "userid=" + PlayerClass.Global_UserId);
		yield return http;
		if (http.error != null)
		{
			yield break;
		}
		JSONObject json = JSONObject.Parse(http.text);
		if (json.GetNumber("error") == 0)
		{
			LoadData.LoadBasic(json.GetArray("basic"));
		}
	}
}

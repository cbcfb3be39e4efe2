using UnityEngine;

/// <summary>
/// Sound effects, played from Resources "Sounds/" + name on one AudioSource that outlives scene
/// changes. A new effect cuts the one playing. Nothing plays while the sound setting
/// (UIClass.AudionActive, PlayerPrefs "Audio") is off.
/// </summary>
public class MusicCtrl
{
	private static AudioSource effectSource;

	public static void PlayEffect(string name)
	{
		if (UIClass.AudionActive != 1)
		{
			return;
		}
		AudioClip clip = Resources.Load("Sounds/" + name) as AudioClip;
		if (clip == null)
		{
			return;
		}
		if (effectSource == null)
		{
			GameObject go = new GameObject("MusicCtrl");
			Object.DontDestroyOnLoad(go);
			effectSource = go.AddComponent<AudioSource>();
		}
		effectSource.clip = clip;
		effectSource.Play();
	}

	public static void StopEffect()
	{
		if (effectSource != null)
		{
			effectSource.Stop();
		}
	}
}

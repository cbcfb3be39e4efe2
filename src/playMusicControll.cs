/*
 * Chooses a background track from the music type and plays it on the assigned AudioSource, or on
 * the main camera's when none is assigned. changeType switches the type and restarts playback at
 * once.
 */
using UnityEngine;

public class playMusicControll : MonoBehaviour {
	
	
	public MusicType myMusicType;
	
	
	public AudioSource myAudioSource;

	
	// Use this for initialization
	void Start () {
		play();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	public string CurPlayMusicName;
	
	void play()
	{
		
			string playString="Music/BGM_01111";
		
			if(myMusicType==MusicType.unload)
			{
				playString="Music/BGM_01111";
			}
			else if(myMusicType==MusicType.game_nomal)
			{
				playString="Music/BGM_00007";
				// The chapter index is the stage id minus 1000. For example, stage 1015 gives 15
				// and picks the second chapter track. An index above 30 keeps the same track as
				// game_bos.
				int chapterIndex=FeedbackClass.CurrentStageID-1000;
				if(chapterIndex<=10)
				{
					playString="Music/GBM_00020";
				}
				else if(chapterIndex<=20 &&chapterIndex>10)
				{
					playString="Music/GBM_00021";
				}
				else if(chapterIndex<=30 &&chapterIndex>20)
				{
					playString="Music/GBM_00022";
				}
			}
			else if(myMusicType==MusicType.game_bos)
			{
				playString="Music/BGM_00007";
			}
			if(myAudioSource==null)
			{
				myAudioSource=Camera.mainCamera.GetComponent<AudioSource>();	
			}
			CurPlayMusicName=playString;
			
			myAudioSource.clip=Resources.Load(playString) as AudioClip;
			myAudioSource.Play();
			
					
	}
	
	
	
	public void changeType(MusicType tp)
	{
		myMusicType=tp;
		play();
	}
	
	
}

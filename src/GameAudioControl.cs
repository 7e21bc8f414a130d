/*
 * Keeps one persistent music player across scenes and switches sound on and off. The first
 * instance records its ID in a static field and survives scene loads; any later copy destroys
 * itself in Awake. Music changes and the sound toggle arrive as GameEventsManager events, and the
 * static SoundON flag is what GetSoundState reports.
 */
using UnityEngine;
using System.Collections;

public enum BGMType
{
    inGame,
    menu,
    screens
};

public class GameAudioControl : MonoBehaviour
{
	
	public Transform FXObject;
	public AudioClip[] BGM;
	
	public BGMType startSoundIn;
	
	private static bool SoundON = true;
	private static int INSTANCEID = -1; //Singleton
	
	AudioListener thisListener;
	
	void Awake () 
	{
		// If Awake runs again on the surviving instance, it returns early instead of destroying
		// it.
		if(INSTANCEID != -1)
		{
			if (GetInstanceID() == INSTANCEID)
				return;
				
			DestroyImmediate(gameObject);
			return;
		}
		
		//Initialize Singleton
		INSTANCEID = GetInstanceID();
		DontDestroyOnLoad(gameObject);
		thisListener = GetComponent<AudioListener>();
		
		//Control FX mov object
		if(SoundON){
			FXObject.gameObject.active = true;
			PlayBGM(startSoundIn);
		}
		else
			FXObject.gameObject.active = false;
		
		//Control Mute
		thisListener.audio.mute = !SoundON;
	}
	
	void PlayBGM(BGMType bgm)
	{
	  	if (!SoundON) return;

	  	StartCoroutine(StartPlaying(bgm));
	}
	//WaitSounds
	IEnumerator StartPlaying(BGMType bgm)
	{

            switch (bgm)
			{
	  		   case BGMType.inGame:
			   //Wait for start sound
				   yield return new WaitForSeconds(1.75f);		
				   // The switch reads BGM entries 1 to 3, so BGM needs at least four clips;
				   // in-game music starts 1.75 seconds after the request.
				   audio.clip = BGM[1];audio.loop=true;audio.Play();
				   break;	
	  		   case BGMType.menu:
				   audio.clip = BGM[2];audio.loop=true;audio.Play();
				   break;	
	  		   case BGMType.screens:
				   audio.clip = BGM[3];audio.loop=true;audio.Play();
				   break;	
	  	  	   default:
				   break;
	 		}
		
	}

	
	void OnEnable()
	{
		GameEventsManager.addListener(GameEvents.SoundBPressed, ToogleSound);
		GameEventsManager<BGMType>.addListener(GameEvents.PlayBGM, PlayBGM);
	}
	
	void OnDisable()
	{
		GameEventsManager.removeListener(GameEvents.SoundBPressed, ToogleSound);
		GameEventsManager<BGMType>.removeListener(GameEvents.PlayBGM, PlayBGM);
	}
	
	void ToogleSound()
	{
		// Turning sound back on replays the current clip from its start.
		SoundON = !SoundON;
		
		if(SoundON){
			thisListener.audio.mute = false;
			
			audio.Play();
			GameEventsManager.InvokeCallback(GameEvents.SoundON);
			
			FXObject.gameObject.active = true;
		}
		else{
			audio.Stop();
			
			thisListener.audio.mute = true;
			GameEventsManager.InvokeCallback(GameEvents.SoundOFF);

			FXObject.gameObject.active = false;
		}
	}

	public static bool GetSoundState()
	{
		return SoundON;
	}
}

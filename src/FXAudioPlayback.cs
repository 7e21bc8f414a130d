using UnityEngine;

public class FXAudioPlayback : MonoBehaviour {
	public AudioClip[] Sounds;
	
	//No need for updates or anything, we are a service.
	void OnEnable()
	{
		// Listening only while enabled, so disabling the FX object silences one-shot sounds.
		GameEventsManager<int>.addListener(GameEvents.PlaySound, PlaySound);
	}
	
	void OnDisable()
	{
		GameEventsManager<int>.removeListener(GameEvents.PlaySound, PlaySound);
	}
	
	//FXService (one shots)
	public void PlaySound(int idx)
	{
		// idx must be a valid index into Sounds; SoundId and event senders rely on that ordering.
		audio.PlayOneShot(Sounds[idx]);
	}
}

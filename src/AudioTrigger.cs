/*
 * Fires a PlaySound event with SoundId whenever a Player-tagged object enters this trigger.
 */
using UnityEngine;

public class AudioTrigger : MonoBehaviour {
	public int SoundId;

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player")
			GameEventsManager<int>.InvokeCallback(GameEvents.PlaySound, SoundId);
	}
}

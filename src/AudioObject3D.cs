/*
 * Starts the AudioSource silent and sets its volume from the player's distance each frame. The
 * coroutine waits at zero volume until the player first comes within 100 units. Once the player
 * leaves that range again, it ends and hands the object to DestroyPooled.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class AudioObject3D : MonoBehaviour
{
    const float MaxDistanceToPlayer = 100f;
    const float MinDistanceToPlayer = 2.2360679775f;

    Transform player;

	// Use this for initialization
	void Start ()
    {
        audio.volume = 0;
        player = Camera.main.GetComponent<CameraControl>().GetPlayer();
        StartCoroutine(AudioPlaybackCycle());
	}

    IEnumerator AudioPlaybackCycle()
    {
        bool alreadysoundofplayer = false;
        audio.Play();
        while (true)
        {

            float dToPlayer = (transform.position - player.position).sqrMagnitude;
            if (dToPlayer < MaxDistanceToPlayer * MaxDistanceToPlayer)
            {
                // Volume falls linearly with the squared distance. With the limit 100 (squared
                // 10000), a player 50 units away gives (10000 - 2500 + 5) / 10000 = 0.7505.
                float VolumeVal = ((MaxDistanceToPlayer * MaxDistanceToPlayer) - dToPlayer + 5) / ((MaxDistanceToPlayer * MaxDistanceToPlayer));
                audio.volume = VolumeVal;
                alreadysoundofplayer = true;
            }
            else if(alreadysoundofplayer)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        ObjectPoolManager.DestroyPooled(gameObject);
    }
}

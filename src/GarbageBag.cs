/*
 * Waits until the player from CameraControl is active, then spawns pooled ChikenCrate copies here
 * every 0.5 to 2 seconds, pausing with the game and stopping once the car is dead.
 */
using UnityEngine;
using System.Collections;

public class GarbageBag : MonoBehaviour {

	public GameObject ChikenCrate;

	// Use this for initialization
	IEnumerator Start () {
		
		// Needs a main camera with CameraControl that returns a player.
		Transform player = Camera.main.GetComponent<CameraControl>().GetPlayer();
		
		while( !player.gameObject.active)
		{
			yield return new WaitForEndOfFrame();
		}
		
		StartCoroutine( "Crate");
		
	}
	
	IEnumerator Crate()
	{
		while (true) {
			
			while(PauseMenu.isGamePaused())
			{
				yield return new WaitForEndOfFrame();
			}
			
			yield return (new WaitForSeconds (Random.Range (0.5f, 2.0f)));
			
			if(FlatMorphCar.Instance.IsInState(CarStateType.dead)){
				break;
			}
			
			ObjectPoolManager.CreatePooled (ChikenCrate, transform.position, transform.rotation);
		}
	}
	
	void OnDisable()
	{
		StopAllCoroutines();
	}
}

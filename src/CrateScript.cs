/*
 * Spawns pooled ChickenCrate copies at this object's pose every 0.5 to 2 seconds, pausing with the
 * game and ending once the car is dead.
 */
using UnityEngine;
using System.Collections;

public class CrateScript : MonoBehaviour {

	public GameObject ChickenCrate;

	// Use this for initialization
	void Start () {
		StartCoroutine( "Crate");
	}

	IEnumerator Crate()
	{
		while (true)
		{
			while(PauseMenu.isGamePaused())
			{
				yield return new WaitForEndOfFrame();
			}
			
			yield return (new WaitForSeconds(Random.Range(0.5f, 2.0f)));
			
			if(FlatMorphCar.Instance.IsInState(CarStateType.dead)){
				break;
			}
			
			ObjectPoolManager.CreatePooled(ChickenCrate, transform.position, transform.rotation);
		}
	}
	
	/// <summary>
	/// Start runs only once, so re-enabling does not resume spawning.
	/// </summary>
	void OnDisable()
	{
		StopAllCoroutines();
	}

}

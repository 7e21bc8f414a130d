/*
 * Spawns a pooled tip whenever an object tagged Player enters this trigger.
 */
using UnityEngine;

public class TipTrigger : MonoBehaviour {

	public GameObject TipToInstantiate;
	
	void OnTriggerEnter( Collider other ) {
		if( other.tag == "Player" ) {
			ObjectPoolManager.CreatePooled(TipToInstantiate, new Vector3( 0.5f, 0.5f, 1f ), Quaternion.identity);
		}
	}

}

/*
 * Collects discarded objects by reparenting them here, then destroys them one at a time, one every
 * emptyRate seconds.
 */
using UnityEngine;
using System.Collections;

public class ObjectPoolTrash : MonoBehaviour {	
	private bool OnCycle;
	private float emptyRate = 1f;
	
	public IEnumerator EmptyTrashCycle() {
		// A second start while a cycle is running exits at once.
		if(OnCycle) yield break;
		OnCycle = true;
		
		while(transform.childCount > 0) {
			Destroy(transform.GetChild(0).gameObject);
			yield return new WaitForSeconds(emptyRate);
		}
		
		OnCycle = false;
	}
	
	public void AddGameObjectToTrash(Transform objT) {
		objT.parent = this.transform;
	}
}

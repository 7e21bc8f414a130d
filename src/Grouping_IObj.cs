/*
 * On player entry, turns its trigger off and, when an Animation is present, gathers its siblings
 * under itself and plays the animation.
 */
using UnityEngine;

public class Grouping_IObj : MonoBehaviour {

	void Start () {
		collider.enabled = true;
	}
	
	void Group(){
		int total = transform.parent.childCount;
		// Runs backward because each move shrinks the parent's child list.
		for(int i = total - 1; i >= 0; i--){	
			Transform child = transform.parent.GetChild(i);
			if(child.GetInstanceID() != transform.GetInstanceID())
				child.parent = transform;
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player"){
			collider.enabled = false;
			if(animation != null){
				Group();
				animation.Play();
			}
		}
	}
	
	void OnDisable(){
	}
	
}

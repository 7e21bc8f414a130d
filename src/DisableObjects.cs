/*
 * Hides every renderer in theObject's hierarchy while a collider is inside this trigger, and shows
 * them again when one leaves.
 */
using UnityEngine;

public class DisableObjects : MonoBehaviour {

	public GameObject theObject;	// último objeto
	Renderer[] renders;
	
	// Use this for initialization
	void Start () {
		// Collected once, so renderers added later are not affected.
		Component[] components = theObject.transform.GetComponentsInChildren(typeof(Renderer));
		renders = new Renderer[components.Length];
		for(int i = 0; i < components.Length; i++){
			renders[i] = components[i] as Renderer;
		}
		if(renders==null){
			renders = new Renderer[0];
		}
	}
	
	void OnTriggerEnter(){
		foreach(Renderer r in renders){
			r.enabled = false;
		}
	}
	
	void OnTriggerExit(){
		foreach(Renderer r in renders){
			r.enabled = true;
		}
	}
}

/*
 * Opens a Flurry analytics session on start and closes it when this object is destroyed.
 */
using UnityEngine;

public class testFlurry : MonoBehaviour {
	
	private string FLURRY_API = "YOUR_FLURRY_API_KEY";

	// Use this for initialization
	void Start () {
		FlurryAgent.Instance.onStartSession(FLURRY_API); 
	}

	void OnDestroy() {
		
		FlurryAgent.Instance.onEndSession();
		
	}

}

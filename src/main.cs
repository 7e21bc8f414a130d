using UnityEngine;

public class main : MonoBehaviour {

	private string FLURRY_API = "YOUR_FLURRY_API_KEY";

	// Use this for initialization
	void Start () {
		FlurryAgent.Instance.onStartSession (FLURRY_API);
	}
	
	// Update is called once per frame
	void Update () {
		// Fires a test event only on frames whose count divides by 300.
		if (Time.frameCount % 300 == 0) {
			FlurryAgent.Instance.logEvent ("test update");
		}

	}
	void OnDestroy() {
		FlurryAgent.Instance.onEndSession ();
	}

}

using UnityEngine;

public class goBack : MonoBehaviour {

	public Material backG;
	// Use this for initialization
	void Start () {
		// Swaps in backG as this object's material at start.
		renderer.material = backG;

	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
}

using UnityEngine;

public class CrateDestroy : MonoBehaviour {
	
	public float deathTime = 3f;
	
	// Use this for initialization
	void Start () {
		// Returns this crate to the pool deathTime seconds after it starts.
		ObjectPoolManager.DestroyPooled(this.gameObject, deathTime);
	}
}

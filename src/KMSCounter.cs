/*
 * Keeps a single instance that adds up the player's forward travel along z in fixed steps after
 * the GameStart event, and shows the total floored on a TextMesh. The count starts at zero, or at
 * the saved distance when a run is restored.
 */
using UnityEngine;
using System.Collections;

public class KMSCounter : MonoBehaviour {
	
	public static KMSCounter Instance;

	public Transform player;
	public TextMesh counter;
	
	private float kms;
	private float timeRun;
	private Vector3 prevPos;

    void Awake() {

        // A second copy destroys itself, so Instance and the static GetKMS keep pointing to the
        // first one.
        if( Instance != null && Instance.GetInstanceID() != GetInstanceID() ) {
			Destroy(gameObject);
			return;
		}

        Instance = this;
    }
	
	void Start () {
		ResetKMS();
	}
	
	void OnEnable() {
			GameEventsManager.addListener(GameEvents.GameStart, new Callback(StartCounter));
	}
	
	void OnDisable() {
			// A new Callback over the same method compares equal to the one that was added, so the
			// removal works.
			GameEventsManager.removeListener(GameEvents.GameStart, new Callback(StartCounter));
	}
	
	void StartCounter() {
		StartCoroutine(CounterUpdate());
	}
	
	void UpdateKMS() {
		counter.text = Mathf.FloorToInt(kms).ToString();
	}
	
	IEnumerator CounterUpdate() {

		prevPos = player.position;

		while(true) {
			yield return new WaitForFixedUpdate();
			// Time adds up on every step, even when the player has moved backward.
			timeRun += Time.fixedDeltaTime;

			float dz = player.position.z - prevPos.z;
			prevPos = player.position;

			// Backward movement adds nothing, but prevPos has already moved, so the ground lost is
			// not counted again when the player comes forward.
			if( dz < 0) continue;
			kms += dz;
			UpdateKMS();
		}
	}
	
	///////PUBLIC METHODS/////
	
	public static int GetKMS() {
		return Mathf.FloorToInt( Instance.kms );
	}
	
	public float GetTimeRun() {
		return timeRun;
	}
	
	public void ResetKMS() {
		kms = GameController.Instance.NeedToRestoreDataToInGame()? GameController.Instance.mInGameData.mKms : 0;
		timeRun = 0;
		UpdateKMS ();
	}
}

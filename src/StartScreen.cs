/*
 * Title panel that slides in and waits for the first click or tap, then slides out and starts a
 * run. Clearing activated makes the click count only once. StartPlaying starts recording if
 * enabled, places and activates the player at SpawnPoint, logs the event and raises GameStart.
 */
using UnityEngine;
using System.Collections;

public class StartScreen : MonoBehaviour {

    public Transform player;
    public Transform SpawnPoint;

    bool activated = true;

    void Start() {
        gameObject.transform.position = new Vector3(0.5f, 0.5f, 0.5f);
        // MoveFrom starts the panel at x −0.4 and slides it to 0.5 after a 0.5 s delay.
        iTween.MoveFrom(gameObject, iTween.Hash("x",-0.4f,"time",0.2,"delay",0.5));
    }
	
	void Update () {
        if (!activated) return;

        if (Input.GetMouseButtonDown(0))
        {
            activated = false;
            StartCoroutine(SwitchToSpawn());
            StartPlaying();
        }
    }
	
    IEnumerator SwitchToSpawn() {
        iTween.MoveTo(gameObject, iTween.Hash("x", 1.5f, "time", 0.6f, "delay", 0.1f,"easetype","easeincubic"));
        yield return new WaitForSeconds(0.6f);
        // Removes the panel once the 0.6 s wait ends.
        Destroy(gameObject);
    }

    void StartPlaying() {
        if (GameController.Instance.GPlayData.GetEveryPlayActive())
            Everyplay.SharedInstance.StartRecording();
        player.position = SpawnPoint.position;
        player.rotation = SpawnPoint.rotation;
        player.gameObject.SetActiveRecursively(true);
        FlurryAgent.Instance.logEvent("Run start");
        GameEventsManager.InvokeCallback(GameEvents.GameStart);
    }
}

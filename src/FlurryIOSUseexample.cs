/*
 * Shows one centred button that logs a Flurry event on an iPhone player and only warns elsewhere.
 */
using UnityEngine;

public class FlurryIOSUseexample : MonoBehaviour {
    Rect btnRect;
	
    void Start() {
        // Centres the 100x50 button, e.g. a 1080-wide screen gives x = 490.
        btnRect.x = (Screen.width - 100f) / 2f;
        btnRect.y = (Screen.height - 50f) / 2f;
        btnRect.width = 100;
        btnRect.height = 50;
    }
	
    void OnGUI() {
        if(GUI.Button(btnRect, "Report Events")) {
            reportEvents();
        }
    }
	
    void reportEvents() {
        if(Application.platform != RuntimePlatform.IPhonePlayer) {
            Debug.LogWarning("Note: events will be reported only from device");
        }
        else {
            FlurryAgent.Instance.logEvent("Report Events");
        }
    }
}

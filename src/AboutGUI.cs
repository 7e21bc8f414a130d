/*
 * Reacts to the first finger only when it first touches the screen. It casts a ray from the main
 * camera and acts on the name of the object hit: the back button loads the settings scene through
 * GameController, and three named objects open the URLs set in the inspector.
 */
using UnityEngine;

public class AboutGUI : MonoBehaviour {

	public string EULA_URL;
	public string PP_URL;
	public string TOS_URL;

	// Update is called once per frame
	void Update () {
		//	Check for touches
		if( Input.touchCount > 0 )
        {
			Touch finger0 = Input.touches[0];
			if (finger0.phase == TouchPhase.Began)
				ProcessGUITouch(finger0.position);
		}
	}
	
	private void ProcessGUITouch(Vector2 userPos){
		RaycastHit hit;
		Ray ray = Camera.mainCamera.ScreenPointToRay( userPos);
		// A hit farther than the camera's far plane is ignored, and a name outside the switch does
		// nothing.
		if (Physics.Raycast(ray, out hit, Camera.main.far)){
			switch (hit.transform.name){
			case "BackButton": 
				GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.settings));
				break;
			case "EULA": 
				Application.OpenURL(EULA_URL);
				break;
			case "PP": 
				Application.OpenURL(PP_URL);
				break;
			case "TOS":
				Application.OpenURL(TOS_URL);
				break;
			}
		}
	}
	
	private void changeAlpha(Renderer r){
		r.material.color = new Color(0.4f, 0.4f, 0.4f, 0.75f);
	}
}

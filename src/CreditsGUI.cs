/*
 * Scrolls the credits text upward at a constant speed and lets the player drag it. While a finger
 * is down, auto-scroll stops and each movement nudges a target that LateUpdate eases the text
 * toward. After release the text keeps easing until it is within 0.1 of the target, then
 * auto-scroll resumes. Releasing over the back button returns to settings.
 */
using UnityEngine;

public class CreditsGUI : MonoBehaviour {
	
	public Transform TextObj;
	public float TextSpeed = 40f;
	
	private float currSpeed;
	/// <summary>
	/// True while no finger is down; the first swipe frame then captures the start point and stops
	/// auto-scroll.
	/// </summary>
	private bool firstTouch = true;
	private Vector2 prevPos;
	private Vector3 textPos;
	
	private void Awake(){
		currSpeed = TextSpeed;
	}

	// Update is called once per frame
	void Update () {
		//	Check for touches
		if( Input.touchCount > 0 ){
			Touch finger0 = Input.touches[0];
			if(finger0.phase == TouchPhase.Began || finger0.phase == TouchPhase.Moved || finger0.phase == TouchPhase.Stationary){
				ProcessTouchSwipe(finger0.position);
			}
			if(finger0.phase == TouchPhase.Ended || finger0.phase == TouchPhase.Canceled){
				ProcessTouchUp(finger0.position);
			}
		}
	}
	
	private void LateUpdate(){
		if(currSpeed != 0){
			TextObj.position += Vector3.up * currSpeed * Time.deltaTime;
		}
		else{			
			// Moves 10 percent of the remaining distance each frame, regardless of frame time.
			TextObj.position = Vector3.Lerp(TextObj.position, textPos, 0.1f);
			
			if(firstTouch){
				if((TextObj.position - textPos).magnitude < 0.1f){
					currSpeed = TextSpeed;
				}
			}
		}
		//	End of text
		if(TextObj.position.y > 9200f){
			TextObj.position = -1470f * Vector3.up;
		}
	}
	
	private void ProcessGUITouch(Vector2 userPos){
		RaycastHit hit;
		Ray ray = Camera.mainCamera.ScreenPointToRay( userPos);
		if (Physics.Raycast(ray, out hit, Camera.main.far)){
			switch (hit.transform.name){
			case "BackButton":
				changeAlpha(hit.transform.renderer);
				GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.settings));
				break;
			}
		}
	}
	
	private void ProcessTouchSwipe(Vector2 userPos){
		if(firstTouch){
			textPos = TextObj.position;
			firstTouch = false;
			currSpeed = 0;
			prevPos = userPos;
		}
		else{
			Vector2 currNormPos = userPos - prevPos;
			float dist = currNormPos.magnitude;
			// Only the direction is kept, and the raw pixel distance is bucketed into steps of 1,
			// 2, 3 or 5. For a 7-pixel upward move, dist becomes 3 and the target rises by 15
			// units.
			currNormPos /= ((dist != 0) ? dist : 1);
			if(dist < 3){
				dist = 1;
			}
			else if(dist < 6){
				dist = 2;
			}
			else if(dist < 10){
				dist = 3;
			}
			else dist = 5;
			
			textPos += new Vector3(0, currNormPos.y * dist * 5, 0);
			textPos.y = Mathf.Clamp(textPos.y, -1350, 9000f);
			prevPos = userPos;
			
		}
	}
	
	private void ProcessTouchUp(Vector2 userPos){
		// The back button is tested on release, not on first contact.
		ProcessGUITouch(userPos);
		firstTouch = true;
	}
	
	private void changeAlpha(Renderer r){
		r.material.color = new Color(0.4f, 0.4f, 0.4f, 0.75f);
	}
}

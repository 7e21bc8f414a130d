/*
 * Shows an achievements board that the player scrolls by swiping, with a back button that returns
 * to the menu. Awake builds a NavigationHelper on the camera target. Touches feed that helper, and
 * LateUpdate eases this object toward the target. On Start, each child square whose achievement is
 * completed gets its completed texture.
 */
using UnityEngine;

public class AchievementsGUI : MonoBehaviour {
	
	public Transform CameraTarget;
	public Transform TextureSquares;
	private NavigationHelper NavControl;
	
	private void Awake(){
		NavControl = new NavigationHelper(CameraTarget.gameObject, -384f, 1152f);
	}
	
	private void Start(){
		LoadTextures();
	}
	
	private void Update(){
		//	Check for touches
		if( Input.touchCount > 0 ){
			Touch finger0 = Input.touches[0];
			if(finger0.phase == TouchPhase.Began){
				// A touch that hits the back button ends processing for this frame, so it is never
				// also passed to the swipe navigation.
				if(ProcessGUITouch(finger0.position))
					return;
			}
			if(finger0.phase == TouchPhase.Began || finger0.phase == TouchPhase.Moved)
				NavControl.processNavigationSwipe(finger0.position);
			
			else if (finger0.phase == TouchPhase.Ended)
				NavControl.processNavigationTouchUp(finger0.position);
		}
		
	}
	
	private bool ProcessGUITouch(Vector2 userPos){
		RaycastHit hit;
		Ray ray = Camera.mainCamera.ScreenPointToRay( userPos);
		if (Physics.Raycast(ray, out hit, Camera.main.far)){
			if(hit.transform.name == "BackButton"){
				Renderer r = hit.transform.renderer;
				Color tColor = r.material.color;
				tColor.a = 0.5f;
				r.material.color = tColor;
				GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.menu));
				GameEventsManager<BGMType>.InvokeCallback(GameEvents.PlayBGM, BGMType.menu);
				return true;
			}
		}
		return false;
	}
	
	private void LateUpdate(){
		//	Interpolation of the position according to the inertia
		transform.position = Vector3.Lerp( transform.position, CameraTarget.position, Time.deltaTime * 4f );
	}

	private void LoadTextures(){
		string tBasePath = "achievements/gui_Paper";
		// Children are looked up by the names "1" through childCount, so the squares must be named
		// with those numbers, and achievement ids start at 1. For i = 3 the resource loaded is
		// achievements/gui_Paper3Completo.
		for(int i = 1; i <= TextureSquares.childCount; i++){
			if(GameController.Instance.TaskAdmin.IsCompleted(taskType.achievement, i)){
				string tTarget = tBasePath + i.ToString();
				tTarget += "Completo";
				Texture2D tLoadedTexture = Resources.Load(tTarget) as Texture2D;
				TextureSquares.FindChild(i.ToString()).renderer.material.mainTexture = tLoadedTexture;	
			}
		}
	}
}

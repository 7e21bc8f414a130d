/*
 * Base for end-of-run offer screens. It caches the main camera's GUILayer, pauses the Timer on
 * Start, and sends each new first-finger touch to the subclass's ProcessGUITouch. LoadResults
 * stops the Everyplay recording, loads the results scene and plays the screens music.
 */
using UnityEngine;

public abstract class ContinueObjControl : MonoBehaviour {

	protected GUILayer cameraLayer;
	
	private void Awake(){		
		cameraLayer = Camera.main.GetComponent(typeof(GUILayer)) as GUILayer;
		// Subclasses hook in through OnAwake and OnStart because Awake and Start are private here.
		OnAwake();
	}

	public virtual void OnAwake(){}
	
	private void Start(){
		Timer.Pause();
		
		OnStart();
	}
	
	public virtual void OnStart(){}

	// Update is called once per frame
	private void Update () {
		//	Check for touches
		if( Input.touchCount > 0 ){
			Touch finger0 = Input.touches[0];
			if(finger0.phase == TouchPhase.Began){
				ProcessGUITouch(finger0.position);
			}
		}
	}
	
	public virtual void ProcessGUITouch(Vector2 userPos){}
	
	public void LoadResults (){
			Everyplay.SharedInstance.StopRecording();
		GameController.Instance.LoadLevelNoLoading(sceneType.results);
		GameEventsManager<BGMType>.InvokeCallback(GameEvents.PlayBGM, BGMType.screens);
	}
	
	private void LoadStore(){
	}
}

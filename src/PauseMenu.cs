/*
 * Drives the in-game pause screen. The GamePaused event calls Pause, which stops time, pauses the
 * Everyplay recording and shows the pause panel. Taps are then raycast against the GUI layer, and
 * each button resumes play, shows the last recording or leaves for another scene. Static fields
 * carry state across scene loads: fromPause and bananas hand the run's bananas to the main menu,
 * and replay records that the recording was stopped or played back, so resuming starts a new
 * recording rather than continuing the old one.
 */
using UnityEngine;
using GlobalSettings;

public class PauseMenu : MonoBehaviour {
	public Transform pauseButton;
	public Transform pauseScreen;
    public Camera GUICamera;
    public TextMesh coinsMesh;

    public static int bananas;

    public static bool fromPause;

    /// <summary>
    /// Set when a recording is stopped or played back; UnPause reads and clears it.
    /// </summary>
    static bool replay;
	
	/// <summary>
	/// Static so isGamePaused can be read without a reference. OnEnable resets it because a static
	/// keeps its value across scene loads.
	/// </summary>
	static bool isPaused =false;

    void Awake()
    {
        // Places the pause button by converting the viewport point from ResolutionManager into
        // GUICamera world space, keeping the button's own z.
        Vector3 screenPos = GUICamera.ViewportToWorldPoint(ResolutionManager.GetViewportPosition(pauseButton.position));
        pauseButton.position = new Vector3(screenPos.x, screenPos.y, pauseButton.position.z);
    }

	// Use this for initialization
	void OnEnable () {
        isPaused = false;
		// These listeners are removed again in OnDisable, so a disabled menu gets no pause events.
		GameEventsManager.addListener(GameEvents.GamePaused, Pause);
        GameEventsManager.addListener(GameEvents.GameStart, ShowPauseButton);
	}
	
	
	void OnDisable () {
		GameEventsManager.removeListener(GameEvents.GamePaused, Pause);
        GameEventsManager.removeListener(GameEvents.GameStart, ShowPauseButton);
	}
	
	void Pause(){
		// Update still runs every frame with timeScale at 0, which is why the pause panel can
		// still read touches.
		Time.timeScale = 0f;
		isPaused = true;
        Everyplay.SharedInstance.PauseRecording();
        coinsMesh.text = GameController.Instance.GPlayData.GetNumberOfCoins().ToString();
        pauseScreen.gameObject.SetActiveRecursively(true);
		pauseButton.gameObject.active = false;
	}
	
	void UnPause(){
        Time.timeScale = 1f;
		isPaused = false;
        pauseScreen.gameObject.SetActiveRecursively(false);
		pauseButton.gameObject.active = true;
        GameEventsManager.InvokeCallback(GameEvents.GameUnPaused);
        // Three cases: with Everyplay off, replay is just cleared; with it on and replay false,
        // the paused recording resumes; with it on and replay true, a new recording starts and the
        // flag is cleared.
        if (!GameController.Instance.GPlayData.GetEveryPlayActive())
            replay = false;
        else if (!replay)
            Everyplay.SharedInstance.ResumeRecording();
        else
        {
            replay = false;
            Everyplay.SharedInstance.StartRecording();
        }

	}

    void ShowPauseButton()
    {
        pauseButton.gameObject.active = true;
    }
	
	// Update is called once per frame
	void Update () {
         
        // Touches are ignored while playing.
        if (!isPaused)return;
        
        if (Input.touchCount > 0)
		{
           
			Touch inputTouch = Input.touches[0];
			if (inputTouch.phase == TouchPhase.Began)
			{
				processGUITouch(inputTouch.position);
			}
			
		}
		
	}
	
	void processGUITouch(Vector2 userPos){
		
		RaycastHit hit;
		// Only the GUI layer is hit, so gameplay objects cannot take pause taps.
		if  (Physics.Raycast(GUICamera.ScreenPointToRay(userPos.ToV3()), out hit, GUICamera.far, 1 << Layers.lGuiLayer))
		{
			if (hit.transform.name == "More"){
                // During a challenge, every button that leaves the game is blocked, and so is
                // Replay.
                if (Challenges.inChallenge) return;

                Everyplay.SharedInstance.StopRecording();
                replay = true;
				FlurryAgent.Instance.logEvent("Pause to missions");
				changeAlpha(hit.transform);
                GameController.Instance.TurnOffRestoriationOfData();
				GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.missions));
                GameEventsManager<BGMType>.InvokeCallback(GameEvents.PlayBGM, BGMType.screens);
                // timeScale is global and was set to 0 on pause, so it is restored before leaving;
                // otherwise the next scene would start frozen.
                Time.timeScale = 1f;
			} 
			
			if (hit.transform.name == "Restart"){
                // NO PERMITIR IR A JUGAR MUNDO ERROR EN CHALLENGE
                if (Challenges.inChallenge) return;

                Everyplay.SharedInstance.StopRecording();
                replay = true;
                FlurryAgent.Instance.logEvent("Pause to restart");
                changeAlpha(hit.transform);
                GameController.Instance.TurnOffRestoriationOfData();
                GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.game));
                Time.timeScale = 1f;
			} 
			
			else if (hit.transform.name == "Resume"){
				UnPause();
			} 
			
			else if (hit.transform.name == "Menu"){
                // NO PERMITIR IR A JUGAR MUNDO ERROR EN CHALLENGE

                if (Challenges.inChallenge) return;
                
                Everyplay.SharedInstance.StopRecording();
                replay = true;
                FlurryAgent.Instance.logEvent("Pause to Menu");
			    fromPause = true;
                // Stores this run's bananas statically; MenuGUI.Start credits them as coins and
                // clears both fields.
                bananas = BananaCount.GetBananas();
                changeAlpha(hit.transform);
                Time.timeScale = 1f;
                GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.menu));
                GameEventsManager<BGMType>.InvokeCallback(GameEvents.PlayBGM, BGMType.menu);
			} 
			

			
			else if (hit.transform.name == "Store"){

                // NO PERMITIR IR A JUGAR MUNDO ERROR EN CHALLENGE
                if (Challenges.inChallenge) return;

                Everyplay.SharedInstance.StopRecording();
                replay = true;
				FlurryAgent.Instance.logEvent("Pause to Store");

                Time.timeScale = 1f;
                GameController.Instance.TurnOffRestoriationOfData();
				GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.store));
				GameEventsManager<BGMType>.InvokeCallback(GameEvents.PlayBGM, BGMType.screens);
			}
            else if (hit.transform.name == "Replay")
            {
                // NO PERMITIR IR A VER REPLAY EN CHALLENGE
                if (Challenges.inChallenge) return;

                // replay is set so that resuming afterwards starts a new recording instead of
                // continuing this one.
                Everyplay.SharedInstance.PlayLastRecording();
                replay = true;
            }
		}
	}
	
	
	void changeAlpha(GUITexture g){
		g.color = new Color(0.25f, 0.25f, 0.25f, 0.3f);
	}
	
	
	/// <summary>
	/// Dims a pressed button to a translucent grey.
	/// </summary>
	void changeAlpha(Transform g){
		g.renderer.material.color = new Color(0.25f, 0.25f, 0.25f, 0.3f);
	}

	public static bool isGamePaused()
	{
		return isPaused;
	}
}

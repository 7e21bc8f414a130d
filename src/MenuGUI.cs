/*
 * Runs the main menu scene: it brings up the intro object, initializes the game and challenge
 * singletons, decides whether the daily hook reward pop-up blocks the menu, and credits coins
 * carried over from the pause screen. Each frame Update reads the first touch and routes it to the
 * Facebook panel, to the menu buttons by raycast, or to the drag-up swipe that plays the player's
 * animation. The gettingInput flag gates all of this, and FacebookNav sends input to the Facebook
 * panel until FBExit is tapped. A successful Facebook login pays a one-time coin bonus and fills
 * the friends list from friend scores.
 */
using UnityEngine;
using System.Collections;
using Facebook;



public class MenuGUI : MonoBehaviour {

	/// <summary>
	/// Screen-space distance in pixels that the finger must rise above its first touch point before
	/// the drag-up counts; see ProcessSwipe.
	/// </summary>
	const float FingerDragUpTOL = 10f;
	public MenuRollOver MenuButtonsRollOver;
	public SpriteAnimations_Textures playerSpriteAnim;
	public GameObject FBGUI;
	public GameObject FBFriendsGUI;
	public GameObject FBConnectGUI;
	public GameObject CARintro;
    public TextMesh BananasFBConnect ;
    public TextMesh counter;
    /// <summary>
    /// Latches to true the first frame IntroToMainMenu.ShowChallenge is seen, so the challenge
    /// counter keeps updating even if that flag later clears.
    /// </summary>
    bool showCha = false;
    public int nBananasForFacebookConnect = 200;
    public int DayToDebug = 1;
	
	/// <summary>
	/// True until a touch has been recorded as the swipe's starting point; ProcessTouchUp sets it
	/// back.
	/// </summary>
	bool	firstTouch		= true;
	/// <summary>
	/// All touch handling in Update is skipped while false; Start and the public
	/// Activate/Deactivate methods set it.
	/// </summary>
	bool	gettingInput;
	/// <summary>
	/// While true, every touch goes to the Facebook panel instead of the menu buttons.
	/// </summary>
	bool 	FacebookNav;
	bool 	FacebookListGenerated;
	
	public bool debugHookRewards;
	
	Vector2 FirstTouch;

	// Use this for initialization

    void Awake()
    {
        // Set before Start runs, so the label shows the same Inspector value that
        // OnFacebookConnectionSuccess pays.
        BananasFBConnect.text = nBananasForFacebookConnect.ToString();
    }
	
	IEnumerator Start () {
		CARintro.SetActiveRecursively(true);
		
        GameController.Instance.Initialize();

        // If the pop-up checked by HasShownEdadPopUp has not been answered yet, the rest of Start
        // is put off by one frame.
        if (!GameController.Instance.GPlayData.HasShownEdadPopUp())
        {
            yield return 0;
        }
        Challenges.Instance.Initialize();
        StartCoroutine(checkChallenges());
        // debugHookRewards forces the hook pop-up with the day count set to DayToDebug. Otherwise
        // the pop-up appears only while rewards are unfinished and UpdateNDaysPlayedInRow returns
        // true; that call is skipped once rewards are complete. In both pop-up cases menu input
        // stays off until ActivateMainMenuControls is called.
        if (debugHookRewards)
        {
            GameController.Instance.GPlayData.SetNDaysPlayedInRow(DayToDebug);
            DeactivateMainMenuControls();
            Instantiate(Resources.Load("Hook/HookPopUp") as GameObject);
        }
        else if (!GameController.Instance.GPlayData.AreRewardsCompleted() && GameController.Instance.GPlayData.UpdateNDaysPlayedInRow())
        {
            DeactivateMainMenuControls();
            Instantiate(Resources.Load("Hook/HookPopUp") as GameObject);
        }
        else
        {
            ActivateMainMenuControls();
        }

        // PauseMenu sets these statics when its Menu button is pressed. The bananas from that run
        // are credited here, and both fields are cleared so a later menu load does not pay them
        // again.
        if (PauseMenu.fromPause)
        {
            GameController.Instance.GPlayData.GiveNumberOfCoins(PauseMenu.bananas);
            PauseMenu.fromPause = false;
            PauseMenu.bananas = 0;
        }
	}
    /// <summary>
    /// Runs for the life of this component, asking Challenges to check every 20 seconds of scaled
    /// time.
    /// </summary>
    IEnumerator checkChallenges()
    {
        while (true)
        {
            Challenges.Instance.checkCha();
            yield return new WaitForSeconds(20f);
        }
    }
	
	void Update(){


        if (IntroToMainMenu.ShowChallenge || showCha)
        {
            showCha = true;
            counter.text = Challenges.counterText;
        }

		// One-shot flag: clearing it here makes RollOverIn(2) play once per request.
		if (Challenges.rollover)
		{
			Challenges.rollover = false;
            MenuButtonsRollOver.RollOverIn(2);
		}
		
		
		if (!gettingInput){
			return;
		}
		
		// Only the first touch is read.
		if (Input.touchCount > 0)
		{
			Touch	touch	= Input.touches[0];
			
			// While the Facebook panel is open, every phase of the touch goes to it, and the swipe
			// and menu buttons see nothing.
			if (FacebookNav)
			{
				FBGUIProcessTouch(touch.position);
				return;
			}
			
			if (touch.phase == TouchPhase.Began)
			{
				// A button that returns true ends handling; otherwise the same Began touch also
				// starts the swipe below.
				if (ProcessGUITouch((touch.position))) return;
			}
			
			if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved)
			{
				ProcessSwipe((touch.position));
			}
			else if (touch.phase == TouchPhase.Ended){
				ProcessTouchUp((touch.position));
			}
		}
	}
	
	/// <summary>
	/// Raycasts from the main camera and matches the hit object's name. Each button rolls its menu
	/// item out by index (Facebook 0, Achiev 1, VS 2, Missions 3, Garage 4, Settings 5) and logs a
	/// Flurry event. Only Facebook, Settings and Garage return true; Achiev, Missions and VS reach
	/// the final false.
	/// </summary>
	bool ProcessGUITouch(Vector2 userPos)
	{
		RaycastHit hit;
		if (Physics.Raycast(Camera.mainCamera.ScreenPointToRay(userPos.ToV3()), out hit, Camera.main.far))
		{
			if (hit.transform.name == "Facebook")
			{
				EnableFBNavigation();
				FlurryAgent.Instance.logEvent("Menu to FB");
				return true;
			}
			if (hit.transform.name == "Settings"){
                MenuButtonsRollOver.RollOverOut(5);
				FlurryAgent.Instance.logEvent("Menu to Settings");
				GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.settings));
                GameEventsManager<BGMType>.InvokeCallback(GameEvents.PlayBGM, BGMType.screens);
				return true;
			}
			if (hit.transform.name == "Garage"){
                MenuButtonsRollOver.RollOverOut(4);
				FlurryAgent.Instance.logEvent("Menu to Store");
                GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.store));
                GameEventsManager<BGMType>.InvokeCallback(GameEvents.PlayBGM, BGMType.screens);
				return true;
			}
			if (hit.transform.name == "Achiev"){
                MenuButtonsRollOver.RollOverOut(1);
				FlurryAgent.Instance.logEvent("Menu to Achievements");
                GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.achievements));
				GameEventsManager<BGMType>.InvokeCallback(GameEvents.PlayBGM, BGMType.screens);
			}
			else if (hit.transform.name == "Missions"){
                MenuButtonsRollOver.RollOverOut(3);
				FlurryAgent.Instance.logEvent("Menu to Missions");
                GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.missions));
                GameEventsManager<BGMType>.InvokeCallback(GameEvents.PlayBGM, BGMType.screens);
			}
			else if (hit.transform.name == "VS")
			{
                MenuButtonsRollOver.RollOverOut(2);
				FlurryAgent.Instance.logEvent("Menu to VS");
                Debug.Log("GO GRANTOOOOOOOOOOO");
                Challenges.Instance.goLaunch();
			}
		}
		return false;
	}
	
	/// <summary>
	/// FBConnect starts the SDK login with OnFacebookLogin as the callback; FBExit closes the
	/// panel.
	/// </summary>
	bool FBGUIProcessTouch(Vector2 inputPosition)
	{
		RaycastHit hit;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(inputPosition.ToV3()), out hit, Camera.main.far))
		{
			if (hit.transform.name == "FBConnect")
			{
				FB.Login(OnFacebookLogin);
				return true;
			}
			if (hit.transform.name == "FBExit"){
				DisableFBNavigation();
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Opens the Facebook panel, rolls menu item 0 out and routes input to FBGUIProcessTouch;
	/// DisableFBNavigation undoes all three.
	/// </summary>
	void EnableFBNavigation()
	{
		FBGUI.SetActiveRecursively(true);
		
		FacebookNav = true;
		
		MenuButtonsRollOver.RollOverOut(0);
	}
	
	void DisableFBNavigation()
	{
		FBGUI.SetActiveRecursively(false);
		
		FacebookNav = false;
		
		MenuButtonsRollOver.RollOverIn(0);
	}
	
	void OnFacebookConnectionSuccess()
	{
		Debug.Log("MAKE SURE FB CONNECTION SUCCESS IS ONLY HAPPENING 1 TIME (you shouldnt see this more that 1 time)");
		
		// The panels swap on every success report, before the guard below.
		FBConnectGUI.SetActiveRecursively(false);
		FBFriendsGUI.SetActiveRecursively(true);
		
		// Guard so the coins are paid and the friends list made once even if success is reported
		// repeatedly.
		if (FacebookListGenerated) return;
		
		FacebookListGenerated = true;
		GameController.Instance.GPlayData.GiveNumberOfCoins(nBananasForFacebookConnect);
		FB.GetFriendScores(OnFriendScores);
	}

	void OnFacebookLogin(bool success)
	{
		if (success) OnFacebookConnectionSuccess();
	}

	/// <summary>
	/// Builds one FriendItemInfo per friend, with a 1-based rank in the order the scores arrived
	/// (the third entry gets rank 3), and hands the array to the list generator under FBFriendsGUI.
	/// </summary>
	void OnFriendScores(FBFriend[] friends)
	{
		FriendItemInfo[] items = new FriendItemInfo[friends.Length];
		for (int i = 0; i < friends.Length; i++)
			items[i] = new FriendItemInfo(i + 1, friends[i].name, friends[i].score, friends[i].id, friends[i].picture);
		FBFriendsGUI.GetComponentInChildren<FBFriendListGenerator>().GenerateFriendList(ref items);
	}


	/// <summary>
	/// The first call of a touch stores its position as the start and pauses the idle animation.
	/// Later calls compare height with that start, not with the last frame. For example, from y
	/// 100, a touch at y 112 has risen 12, which is more than 10, so it plays the drag-up animation
	/// and turns menu input off.
	/// </summary>
	void ProcessSwipe(Vector2 userPos)
	{
		if (firstTouch)
		{
			firstTouch = false;
			FirstTouch = userPos;
			
			playerSpriteAnim.pauseIdle = true;
		}
		else
		{
            if (userPos.y - FirstTouch.y > FingerDragUpTOL)
			{	
				playerSpriteAnim.PlayAnimationDragUp();
				DeactivateMainMenuControls();
			}
		}
	}

	/// <summary>
	/// Ends the touch, so the next touch starts a new swipe, and lets the idle animation resume.
	/// </summary>
	void ProcessTouchUp(Vector2 userPos)
	{
		firstTouch = true;
		playerSpriteAnim.pauseIdle = false;
	}

	public void DeactivateMainMenuControls()
	{
		gettingInput = false;
	}
	
	public void ActivateMainMenuControls()
	{
		gettingInput = true;
	}


    void FBpost()
	{
	}
	
}

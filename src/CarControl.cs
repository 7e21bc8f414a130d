/*
 * Turns the first touch into car actions each frame. Horizontal swipes change rail, or start a
 * corner turn at corners; vertical swipes start up or down morphs; a hold or tap in button mode
 * starts the thin morph; taps on GUI-layer objects trigger pause, power-ups or the store. Morphs
 * are coroutines started by name so StopCurrentMorphs can cancel them, and each changes collider,
 * camera, animation and cMorphState on the FlatMorphCar singleton. Hold durations are read once in
 * Awake from the player's morph upgrade levels. Once a touch fires an action, MoveDone blocks its
 * Began, Moved and Stationary phases until the touch ends and ResetControl clears the tracking.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GlobalSettings;

/// <summary>
/// Seconds each morph holds its shape before its end clip; MorphDefinitions keeps one per upgrade
/// level, and CarControl keeps a working copy.
/// </summary>
[System.Serializable]public class MorphTimes
{
	public 	float 	MorphUpHoldTime = 2.0f;
	public 	float 	MorphDownHoldTime = 2.0f;
	public 	float 	MorphThinHoldTime = 2.0f;
}

[System.Serializable]public class MorphDefinitions
{
	public 	MorphTimes[] MorphLevels;
	
	/// <summary>
	/// Copies each morph's hold time from the MorphLevels entry at that morph's own upgrade level,
	/// so the three values can come from different entries. Example: up level 1, down level 3 and
	/// thin level 0 read MorphLevels[1], MorphLevels[2] and MorphLevels[0]. A level outside the
	/// array throws.
	/// </summary>
	public 	void SetPropertiesBasedOnMorphLevels(ref MorphTimes morphTimes)
	{
		int morphUpLevel = GameController.Instance.GPlayData.GetLevelForMorph(MorphStateType.morphUp);
		int morphDownLevel = GameController.Instance.GPlayData.GetLevelForMorph(MorphStateType.morphDown);
		int morphSkinnyLevel = GameController.Instance.GPlayData.GetLevelForMorph(MorphStateType.morphSkinny);
		
		//Level 3 uses the hold times of level 2 for all morphs
		if(morphUpLevel == 3)
			morphUpLevel = 2;
		if(morphDownLevel == 3)
			morphDownLevel = 2;
		if(morphSkinnyLevel == 3)
			morphSkinnyLevel = 2;
		
		morphTimes.MorphUpHoldTime = MorphLevels[morphUpLevel].MorphUpHoldTime;
		morphTimes.MorphDownHoldTime =  MorphLevels[morphDownLevel].MorphDownHoldTime;
		morphTimes.MorphThinHoldTime =  MorphLevels[morphSkinnyLevel].MorphThinHoldTime;
	}
}

public class CarControl : MonoBehaviour
{
    /// <summary>
    /// Seconds the thin-morph button mode lasts after ChangeToThinControlTimer shows the button.
    /// </summary>
    public float ThinButtonSecondsActive = 3.0f;
	/// <summary>
	/// Camera whose screen rays test taps against GUI-layer objects in processGUITouch.
	/// </summary>
	public Camera GUICamera;
	
	//Morph Modifiers
	public MorphDefinitions morphDefs;
	
	/// <summary>
	/// Working hold times filled in Awake; the morph coroutines read only this copy.
	/// </summary>
	private MorphTimes mMorphTimes;

	/// <summary>
	/// (-1, -1) marks that no start position is recorded; ProcessTouch checks only x against -1.
	/// </summary>
	Vector2 FirstTouchPos = (-Vector2.one);
	bool Controllable = false;
	
    /// <summary>
    /// Set once a touch triggers an action; Began, Moved and Stationary phases are skipped until
    /// ResetControl.
    /// </summary>
    bool MoveDone = false;
    ControlType currentCType = ControlType.Normal;
    /// <summary>
    /// Written by the morph coroutines and cancel methods; read to decide whether a down swipe
    /// cancels an up morph.
    /// </summary>
    MorphStateType cMorphState = MorphStateType.morphNormal;
	
	
	/// <summary>
	/// Squared 12-pixel dead zone compared with sqrMagnitude, which avoids a square root; a move of
	/// (8, 9) gives 64 + 81 = 145 and passes.
	/// </summary>
	const float SQR_FINGER_TOL = 12*12;
  

	//=====================================================================================
	//= Unity Hooks
	//=====================================================================================
	void Awake()
    {
		//Copy original times (mods are not persistant)
		mMorphTimes = new MorphTimes();
		morphDefs.SetPropertiesBasedOnMorphLevels(ref mMorphTimes);
	}
	
	void Update ()
	{
		FingerControl();
	}
	
    public void SetControlTo(ControlType ctype)
    {
        currentCType = ctype;
    }
    public bool IsControlType(ControlType ctype)
    {
        return currentCType == ctype;
    }

	public void MakeControllable()
	{
		Controllable = true;	
	}
	
    public void MakeUnControllable()
    {
        Controllable = false;
    }
	public bool IsControllable()
	{
		return Controllable;
	}
		
	public void ResetControl()
	{
		FirstTouchPos = (-Vector2.one);
		MoveDone = false;
	}

    IEnumerator ChangeToThinControlTimer()
    {
        // In WithButton mode, stationary touches and taps that miss the GUI fire the thin morph.
        SetControlTo(ControlType.WithButton);
        FlatMorphCar.Instance.animations.ShowButtonAnimation();
        yield return new WaitForSeconds(ThinButtonSecondsActive);

        // If we died there is no need to change to thin morph
        if (FlatMorphCar.Instance.IsInState(CarStateType.dead)) yield break;


        FinishThinControl();
    }
    public void FinishThinControl()
    {
        // Show the fold up animation
        FlatMorphCar.Instance.animations.StartCoroutine("HideButtonAnimation");
        // Back in Normal mode, holds and taps no longer trigger thin morphs.
        SetControlTo(ControlType.Normal);
    }


	void FingerControl()
	{
		// While uncontrollable, including after a corner turn starts, touches are ignored entirely
		// and tracking is left as it is.
		if(!Controllable)
			return;
		
		if(Input.touchCount > 0)
		{
			//We ask only from the first finger.
			Touch touch = Input.touches[0];
			// Only the first touch is read; a second finger neither starts nor blocks an action.
			if (touch.phase == TouchPhase.Began &&!MoveDone) {
				ProcessTouchDown(touch.position);
			}
	
			//Process Touch moves....
			else if (touch.phase == TouchPhase.Moved && !MoveDone) {
			   ProcessTouch(touch.position);
			}
			
			else if (touch.phase == TouchPhase.Stationary && !MoveDone) {
				// A finger held still only matters in button mode, where it starts the thin morph.
				if(IsControlType(ControlType.WithButton))
					ProcessStationaryTouch(touch.position);
			}
			//Process Touch up, a single tap.
			else if (touch.phase == TouchPhase.Ended) {
			 	   // Ended runs even after MoveDone, so every finished touch resets tracking for
			 	   // the next one.
			 	   ProcessTouchUp(touch.position);
			}
			//We have a bug in unity with finger up and stationary!
			else if (touch.phase == TouchPhase.Canceled)
        {
				// A cancelled touch in button mode still fires the thin morph; otherwise it is
				// handled like a touch end.
				if(IsControlType(ControlType.WithButton))
                    ProcessStationaryTouch(touch.position);
                else
                    ProcessTouchUp(touch.position);
			}
		}
	}
	
    void ProcessStationaryTouch(Vector2 userPos)
    {
        // MoveDone stops later phases of this touch from firing again; any running morph is
        // stopped so only one morph coroutine runs.
        MoveDone = true;
		StopCurrentMorphs();//overriding
        StartCoroutine("ThinMorph");
    }


	void ProcessTouchDown(Vector2 userPos)
	{
		FirstTouchPos = userPos;
	}
	
    void ProcessTouch(Vector2 userPos)
    {
        // A move with no recorded start, as after ResetControl mid-touch, takes the current point
        // as the start and waits for the next move.
        if (FirstTouchPos.x == -1)
        {

            ProcessTouchDown(userPos);
            return;

        }
        Vector2 Moved = userPos - FirstTouchPos;

        if (Moved.sqrMagnitude < SQR_FINGER_TOL)
            return;

			//Sideways swipes
            bool horizontal = Mathf.Abs(Moved.x) > Mathf.Abs(Moved.y);
            // Horizontal means |x| beats |y|: (40, 10) is a right swipe and (10, 40) is vertical.
            // At a corner the swipe turns and removes control, so no further swipe is read until
            // MakeControllable; otherwise the car shifts one rail.
            if (Moved.x > 0 && horizontal) {
							
				if(IsControlType(ControlType.OnTurn)){ //Corner Turns
					MoveDone = true;
					MakeUnControllable();
					FlatMorphCar.Instance.StartCoroutine(FlatMorphCar.Instance.physics.CornerTurnTo(TurnType.right));	
				}else {
					MoveDone = true;
					FlatMorphCar.Instance.physics.ChangeRail(1);
				}
			}
			else if (Moved.x < 0 && horizontal) {
				
				if(IsControlType(ControlType.OnTurn)){ //Corner Turns
					MoveDone = true;
					FlatMorphCar.Instance.StartCoroutine(FlatMorphCar.Instance.physics.CornerTurnTo(TurnType.left));
					MakeUnControllable();	
				}else {
					MoveDone = true;
					FlatMorphCar.Instance.physics.ChangeRail(-1);
				}
			}
			//Vertical swipes
			if (FlatMorphCar.Instance.IsInState(CarStateType.flying) 
                || FlatMorphCar.Instance.IsInState(CarStateType.landing))
                return;
			
			// Horizontal swipes also reach this point, but both morph branches below require
			// !horizontal, so a swipe never changes rail and morphs together.
			if (FlatMorphCar.Instance.physics.IsOnPath() || currentCType == ControlType.OnTurn)
				return;
			
			
            // Vertical swipes need over 30 pixels of y travel. (5, 20) passes the dead zone but
            // does nothing and leaves MoveDone false, so the finger can keep moving from the same
            // start until it crosses 30.
            if (Moved.y > 30 && !horizontal)
            {
                MoveDone = true;
				StopCurrentMorphs();//overriding
                StartCoroutine("UpMorph");
            }
            else if (Moved.y < -30 && !horizontal)
            {
                MoveDone = true;
                // A down swipe while rising or up cancels the up morph instead of starting the
                // down one.
                if (cMorphState == MorphStateType.morphingToUp || cMorphState == MorphStateType.morphUp)
                {
                    UpMorphCancel();
                    //we are already up, cancel morph. Unfold point
                }
                else
                {
					StopCurrentMorphs();//overriding
                	StartCoroutine("DownMorph");   
                }
            }
    }
	
	void ProcessTouchUp(Vector2 userPos)
	{		
		// Only touches with no swipe or hold reach the GUI check. A GUI hit consumes the tap;
		// otherwise, in button mode, the tap fires the thin morph.
		if(!MoveDone)//Wasn't process in up method.. check gui
		{
			if(!processGUITouch(userPos) && IsControlType(ControlType.WithButton))
			{
				ProcessStationaryTouch(userPos);
            }
		}
		ResetControl();
	}

	public void StopCurrentMorphs()
	{
		// Stopping by name only affects coroutines started by name, which is why every morph is
		// started with StartCoroutine(string).
		StopCoroutine("UpMorph");
		StopCoroutine("DownMorph");
		StopCoroutine("ThinMorph");
	}

	//Call this before leaving the level. Returning all vars to default
	public void PutCarToNoMorphs()
	{

        if ((cMorphState == MorphStateType.morphingToNormal)
            ||   (cMorphState == MorphStateType.morphNormal)) return;
        

        // The cancel method for the current state then plays the end clip; a stopped morph never
        // raises PMorphedSuccess.
        StopCurrentMorphs();
		if(cMorphState == MorphStateType.morphingToUp || cMorphState == MorphStateType.morphUp)//Phase up
		{
			UpMorphCancel();
		}
		else if(cMorphState == MorphStateType.morphDown) //Phase 2
		{
			DownMorphCancel();
		}
		else if(cMorphState == MorphStateType.morphSkinny) // Phase skinny
		{
			SkinnyMorphCancel();
		}
	}
	
	//Phase reset methods
	void UpMorphCancel()
	{
		// Each cancel mirrors the end of its morph coroutine: end clip, normal collider, normal
		// state and Normal camera, but no success event.
		StopCoroutine("UpMorph");
		FlatMorphCar.Instance.animations.Play(animType.up_end);
		FlatMorphCar.Instance.physics.PutColliderToNormalState();
		cMorphState = MorphStateType.morphNormal;
		FlatMorphCar.Instance.cam.ChangeToFollow(CamFollowType.Normal,10.0f,false);
	}
	void DownMorphCancel()
	{
		StopCoroutine("DownMorph");
		FlatMorphCar.Instance.animations.Play(animType.s_down2);
		FlatMorphCar.Instance.physics.PutColliderToNormalState();
		cMorphState = MorphStateType.morphNormal;
		FlatMorphCar.Instance.cam.ChangeToFollow(CamFollowType.Normal,10.0f,false);
	}
	void SkinnyMorphCancel()
	{
		StopCoroutine("ThinMorph");
		FlatMorphCar.Instance.animations.Play(animType.s_thin2);
		FlatMorphCar.Instance.physics.PutColliderToNormalState();
		cMorphState = MorphStateType.morphNormal;
		FlatMorphCar.Instance.cam.ChangeToFollow(CamFollowType.Normal,10.0f,false);
	}
	
	//=================================================================
	//Morph animations
	//=================================================================
	//Upmorph 
	IEnumerator UpMorph()
	{
		
		// PMorphed fires when a morph starts; PMorphedSuccess fires only if the coroutine reaches
		// its end without being stopped.
		GameEventsManager<MorphStateType>.InvokeCallback(GameEvents.PMorphed, MorphStateType.morphUp);
		//Morph begin
        FlatMorphCar.Instance.cam.ChangeToFollow(CamFollowType.High, 10.0f, false);
		FlatMorphCar.Instance.animations.Play(animType.up_beg);
		FlatMorphCar.Instance.physics.PutColliderMorphUp();
		
		//SoundFX
		GameEventsManager<int>.InvokeCallback(GameEvents.PlaySound, 1);
		
		// Only the up morph has a transition state, held while up_beg plays; a down swipe during
		// it still cancels the up morph.
		cMorphState = MorphStateType.morphingToUp; //0.5
		// Waits up_beg's length, then loops up_loop for the hold time before the end clip.
		yield return new WaitForSeconds(FlatMorphCar.Instance.animations.GetLengthOf(animType.up_beg));
		FlatMorphCar.Instance.animations.Play(animType.up_loop);	
		cMorphState = MorphStateType.morphUp;
		
        yield return new WaitForSeconds(mMorphTimes.MorphUpHoldTime);
		//Morph end
		FlatMorphCar.Instance.cam.ChangeToFollow(CamFollowType.Normal, 10.0f, false);
		FlatMorphCar.Instance.animations.Play(animType.up_end);	
		//Put default collider
		FlatMorphCar.Instance.physics.PutColliderToNormalState();
		cMorphState = MorphStateType.morphNormal;
		
		
		GameEventsManager<MorphStateType>.InvokeCallback(GameEvents.PMorphedSuccess, MorphStateType.morphUp);
	}
	
	IEnumerator DownMorph()
	{
		GameEventsManager<MorphStateType>.InvokeCallback(GameEvents.PMorphed, MorphStateType.morphDown);
		
		//Morph begin
        FlatMorphCar.Instance.cam.ChangeToFollow(CamFollowType.Below, 10.0f, false);
		FlatMorphCar.Instance.animations.Play(animType.s_down1);
		FlatMorphCar.Instance.physics.PutColliderMorphDown();
		
		//SoundFX
		GameEventsManager<int>.InvokeCallback(GameEvents.PlaySound, 1);
		
		// Down and thin morphs enter their final state at once, with no transition state or wait
		// for a begin clip.
		cMorphState = MorphStateType.morphDown; //Morphing complete.
		
		yield return new WaitForSeconds(mMorphTimes.MorphDownHoldTime);
		//Morph end
		
		FlatMorphCar.Instance.cam.ChangeToFollow(CamFollowType.Normal, 10.0f, false);
		FlatMorphCar.Instance.animations.Play(animType.s_down2);	
		//Put default collider
		FlatMorphCar.Instance.physics.PutColliderToNormalState();
		cMorphState = MorphStateType.morphNormal;
		
		GameEventsManager<MorphStateType>.InvokeCallback(GameEvents.PMorphedSuccess, MorphStateType.morphDown);
	}
	
	IEnumerator ThinMorph()
	{
		GameEventsManager<MorphStateType>.InvokeCallback(GameEvents.PMorphed, MorphStateType.morphSkinny);
		
		// The thin morph keeps the Normal camera, unlike up (High) and down (Below).
		FlatMorphCar.Instance.cam.ChangeToFollow(CamFollowType.Normal, 10.0f, false);
		FlatMorphCar.Instance.animations.Play(animType.s_thin1);
		FlatMorphCar.Instance.physics.PutColliderMorphThin();
		
		//SoundFX
		GameEventsManager<int>.InvokeCallback(GameEvents.PlaySound, 1);
		
		cMorphState = MorphStateType.morphSkinny; //Morphing done
		
		yield return new WaitForSeconds(mMorphTimes.MorphThinHoldTime);
		//Morph end		
		FlatMorphCar.Instance.animations.Play(animType.s_thin2);	
		FlatMorphCar.Instance.physics.PutColliderToNormalState();
		cMorphState = MorphStateType.morphNormal;
		
		GameEventsManager<MorphStateType>.InvokeCallback(GameEvents.PMorphedSuccess, MorphStateType.morphSkinny);
	}
	
	//=================================================================
	
	public MorphStateType GetCurrentMorphState(){
		return cMorphState;
	}
	

	bool processGUITouch(Vector2 userPos)
	{
		RaycastHit hit;
		GameController gcont = GameController.Instance;
		// Only hits on the GUI layer within the main camera's far distance count as GUI touches.
		if(Physics.Raycast(GUICamera.ScreenPointToRay(userPos), out hit, Camera.main.far, 1 << Layers.lGuiLayer))
		{
			// Taps are told apart by the hit object's name; an unlisted name falls through and
			// returns false.
			string GUIName = hit.transform.name;
			switch(GUIName)
			{
			case "PauseButton":
		   	    GameEventsManager.InvokeCallback(GameEvents.GamePaused); 
				return true;
			case "Ghost":
				// Power-up buttons pass the matching PowerUpType to the car's powerUps component.
				FlatMorphCar.Instance.powerUps.UsePowerUpFromInventory(PowerUpType.Ghost);
				return true;
			case "Horn":
				FlatMorphCar.Instance.powerUps.UsePowerUpFromInventory(PowerUpType.Horn);
				return true;
			case "Life":
				FlatMorphCar.Instance.powerUps.UsePowerUpFromInventory(PowerUpType.GainHealth);
				return true;
			case "Magnet":
				FlatMorphCar.Instance.powerUps.UsePowerUpFromInventory(PowerUpType.Magnet);
				return true;
			case "SlowTime":
				FlatMorphCar.Instance.powerUps.UsePowerUpFromInventory(PowerUpType.SlowDown);
				return true;
			case "Turbo":
				FlatMorphCar.Instance.powerUps.UsePowerUpFromInventory(PowerUpType.TurboBumper);
				return true;
			case "OAvoid":
				FlatMorphCar.Instance.powerUps.UsePowerUpFromInventory(PowerUpType.AvoidObs);
				return true;
			case "boostHookItem":
			case "boostHookMsn"://Go to the store
				//Store game so far and endgame
				gcont.SaveInGameData();
				gcont.GPlayData.GiveNumberOfCoins(BananaCount.GetBananas());
                GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.store));
                GameEventsManager<BGMType>.InvokeCallback(GameEvents.PlayBGM, BGMType.screens);
				return true;
			}
		}
		return false;
	}
}

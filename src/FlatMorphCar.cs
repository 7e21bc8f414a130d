using UnityEngine;
using System.Collections;
using GlobalSettings;

public class FlatMorphCar : MonoBehaviour {
	public static FlatMorphCar Instance;
	//Game controllers
  	public CameraControl cam; 
	public CarControl controller;
	public CarPhysics physics; 
	public CarPowerUps powerUps; 
	public CarAnimations animations;
	//Health
	private int HealthPoints;
	//Global Running State
	private CarStateType carState;
  	//Global const values
	[System.NonSerialized]
	public float SecondsHitRecover = 2.0f;

	//True Singleton Design Pattern (dont use GameObject.Find EEEVER!!)
	void Awake() {
    // Keeps the first instance; any later copy destroys its own GameObject.
    if(Instance != null && Instance.GetInstanceID() != GetInstanceID()) { 
      Destroy(gameObject); 
      return;
    }

    Instance = this;
  	}
	
	// Initializations
	void Start () {
		powerUps.ConfigurePowerUpsLevels();
		InitializeHealthSystem();
	}

  void OnEnable () 
  { 
    // Both a new game and a continue reset the car through the same path.
    GameEventsManager.addListener(GameEvents.GameStart, InitialState);
	GameEventsManager.addListener(GameEvents.ContinuePlay,InitialState);
  }

  void OnDisable () 
  { 
    GameEventsManager.removeListener(GameEvents.GameStart, InitialState);	
	GameEventsManager.removeListener(GameEvents.ContinuePlay,InitialState);
  }

	// Return if the car is a certain state
	public bool IsInState(CarStateType ctype){
		return carState == ctype;
	}
	
	// Set runner car to a new state
	public void SetToState(CarStateType ctype){
		carState=ctype;
	}

  //Move the game to its normal state after pause
  void InitialState(){
	// Health Init
	HealthPoints=HealthBar.GetHealthPoints();
	// Car State Init
	physics.ResetMotion();
	controller.ResetControl();
	controller.SetControlTo(ControlType.Normal);
	// Animation Init
    if  (animations.animation.IsPlaying(animType.hit_wall.ToString())){
		StartCoroutine(RecoverFromDeath());
		return;
	}
	NormalInitialization();
  }
  
  // Normal Initialization for other cases than death
  private void NormalInitialization(){
	animations.ReStart();
	controller.Invoke("MakeControllable",0.22f);
	SetToState(CarStateType.normal);
  }
  
  // After a death the player has revive it's position so the car is in normal mode
  private IEnumerator RecoverFromDeath(){
	yield return StartCoroutine(animations.RewindCrash());
	yield return new WaitForSeconds(0.01f);
	
	// Move the car back 1 unit per physics step
	for (int k=0; k<25; k++){
		transform.position-=Vector3.forward;
		yield return new WaitForFixedUpdate();		
	}
	TurnType t=physics.GetRailType();
	// Off a rail a random side is picked, 50/50.
	if (t == TurnType.none){
		float r=Random.value;
		if (r<0.5f) t=TurnType.left; else t=TurnType.right;
	}
	physics.StartCoroutine(physics.CornerTurnTo(t));
  }

	//Whenever you quit, remove unused references 
    void OnApplicationQuit(){
	  cam=null;
	  controller=null;
	  physics=null;
	  powerUps=null;
	  animations=null;
	  Instance=null;
	  Resources.UnloadUnusedAssets();
    }
	
	
	
	//--------------------------------------
	//HEALTH SYSTEM
	//--------------------------------------
	
	// Initialize HP system
	private void InitializeHealthSystem(){
		HealthPoints=HealthBar.GetHealthPoints();		
	}
	
	// Add x number of heatlh points to the current ones
	public void AddHealthPoints(int amount){
		HealthPoints+=amount;
		if (HealthPoints>HealthBar.GetMaxHealthPoints()) HealthPoints=HealthBar.GetMaxHealthPoints();
	}	
	
	// Substracts x HP from current ones. 
	private void SubtractHealthPoints(int amount){
		HealthPoints-=amount;
		if (HealthPoints<0) HealthPoints=0;
	}	
	
	// Apply x hits to the car. This has been thought as n=1,2
	public void ApplyDamage(int nHits){
		// Once at 0 HP further hits are ignored, so game over starts only once.
		if(HealthPoints <= 0) return;

		HealthBar.ApplyDamage(nHits);
		GameEventsManager<int>.InvokeCallback(GameEvents.PlaySound,2);
		
		SubtractHealthPoints(nHits);

		if(HealthPoints <= 0){
			// A single fatal hit plays the death animation; a double one plays the crash.
			StartCoroutine(GameOverCall(((nHits==1) ? animType.death : animType.crash)));
		}else{
			//Wait until the car can be controlled again.
			StartCoroutine("HitRecoverTimer");
		}
	}
	
	// Get the current HP on this game.
	public int GetHealthPoints(){
		return HealthPoints;
	}
	
	// Makes the car to blink during SecondsHitRecover seconds. The car can be used normaly after recovering.
	private IEnumerator HitRecoverTimer(){
		if(controller.IsControlType(ControlType.WithButton)){
			animations.Play(animType.wreck);
			controller.StopCoroutine("ChangeToThinControlTimer");	
			controller.FinishThinControl();
		}else{
			controller.PutCarToNoMorphs();
			animations.animation.CrossFade(animType.wreck.ToString(),0.25f);
		}
		animations.carParts.TopStars.gameObject.SetActiveRecursively(true);		
		// The invisible layer for the recovery time, as during the ghost power-up.
		Instance.physics.cColliders.CarBoxCollider.gameObject.layer=Layers.Invisible;
		Instance.physics.PutColliderToNormalState();
		float hitTime=Time.time;
		// Each blink cycle takes 0.2 s, so the 2 s default gives about 10 blinks.
		while ( Time.time - hitTime < SecondsHitRecover) {
			foreach(SkinnedMeshRenderer carPart in animations.carParts.RenderingObjects){
				carPart.enabled=false;
			}
			yield return new WaitForSeconds(0.1f);
			foreach(SkinnedMeshRenderer carPart in animations.carParts.RenderingObjects){
				carPart.enabled=true;
			}
			yield return new WaitForSeconds(0.1f);
		}
		Instance.physics.cColliders.CarBoxCollider.gameObject.layer=Layers.Player;
		animations.carParts.TopStars.gameObject.SetActiveRecursively(false);
	}
	
	//--------------------------------------
	//END HEALTH SYSTEM
	//--------------------------------------
	
	
	// Performs the game over state managing the views accordingly
	private IEnumerator GameOverCall(animType deadAnim){
		controller.MakeUnControllable();
		SetToState(CarStateType.dead);
		if(deadAnim == animType.death){
			physics.PutCarToRest();	
		}else{
			physics.PutCarToRestCrash();
		}
		if(controller.IsControlType(ControlType.WithButton)){
			controller.StopCoroutine("ChangeToThinControlTimer");	
			animations.Play(deadAnim);
			controller.FinishThinControl();
		}else{
			animations.Play(deadAnim);
		}
		// Waits 0.25 s past the death animation before pausing the recording and showing a screen.
		yield return new WaitForSeconds(animations.GetLengthOf(deadAnim)+0.25f);
		
		// Stop recording video
		Everyplay.SharedInstance.PauseRecording();
		
		//Show panel depending on the task
		if(GameController.Instance.GPlayData.IsOnTournament()){
			GameController.Instance.LoadLevelNoLoading(sceneType.results);
			GameEventsManager<BGMType>.InvokeCallback(GameEvents.PlayBGM,BGMType.screens);
		}else if(!GameController.Instance.GPlayData.PlayerHasCables()){
			Instantiate(Resources.Load("Prefabs/Recharge_And_Cables"));
		}else if(GameController.Instance.GPlayData.GetNumberOfCharges()>0){
			Instantiate(Resources.Load("Prefabs/Recharge_Energy"));
		}else{
			Instantiate(Resources.Load("Prefabs/ChargesOver"));
		}
	}
}

/*
 * Drives a lane-based runner car. Each physics step applies a velocity from one of four modes
 * (following a path, flying, riding the surface under the wheels, or falling to a fixed floor
 * height), eases the x position toward the chosen rail, and eases the box collider toward its
 * target shape. Speed never jumps straight to a value: setters change TargetSpeed and
 * TargetAccelTime, and UpdateSpeed closes part of the gap on each call. A coroutine started by
 * ResetMotion raises the speed cap at fixed intervals. Trigger and collision handlers react to
 * tagged objects by starting turns, flights, paths, power-ups and damage. Two serializable classes
 * hold power-up settings and references.
 */
using UnityEngine;
using System.Collections;

public class CarPhysics : MonoBehaviour
{
	/// <summary>
	/// X distance between adjacent rails: rail x is targetRailSign times this, so -4.2, 0 or 4.2.
	/// </summary>
	const float railDisplacement           = 4.2f;
	public PhysicsProperties props;
	/// <summary>
	/// Used as a fixed vertical velocity, not an acceleration: up while flying, down while
	/// airborne.
	/// </summary>
	const float GravityFactor              = 16f;
	/// <summary>
	/// Reused as a per-step Lerp fraction for rotation and collider easing, and as the y scale of
	/// the flattened collider.
	/// </summary>
	const float ColliderMorphTime          = 0.1f;

	/// <summary>
	/// Starting at 0, ChangeRail keeps this within -1..1.
	/// </summary>
	private int   targetRailSign   = 0;
	
	/// <summary>
	/// Captured in Awake; the rest and crash drags are multiples of it, and ResetMotion restores
	/// it.
	/// </summary>
	private float DefaultDrag;
	private float currSpeed        = 0f;
	
	private bool isOnPath          = false;
	private bool isOnSubway        = false;
	private bool isOnGround        = false;
	
	private CustomPath FollowPath;
	
	
	/* Car Changing Data */
	private float TargetSpeed     = 0f;
	/// <summary>
	/// Not a duration: it is the Lerp fraction UpdateSpeed uses on each call, so a larger value
	/// reaches TargetSpeed sooner.
	/// </summary>
	private float TargetAccelTime;
	
	
	float currentMaxSpeed;
	/// <summary>
	/// Set by TargetMaxSpeedCycle so that repeated ResetMotion calls don't start a second copy.
	/// </summary>
	bool updatingMaxSpeed;
	
	public CarColliders cColliders;
	private Vector3 ColliderDefaultPos;
	private Vector3 ColliderUpPos;
	private Vector3 ColliderDefaultScale;
	private Vector3 ColliderDownScale;
	/// <summary>
	/// Shape presets computed once in SetUpColliderValues; the morph methods copy them into the two
	/// target fields below.
	/// </summary>
	private Vector3 ColliderThinScale;
	
	private Vector3 CarBoxCTargetPosition;
	private Vector3 CarBoxCTargetScale;
	
	void Awake()
	{
		DefaultDrag     = rigidbody.drag;		
		
		/* Car Collider */
		SetUpColliderValues();
	}
	
	void FixedUpdate() 
	{
		// While dead or turning, no velocity is applied here; during a turn CornerTurnTo drives
		// the rigidbody itself.
		if (FlatMorphCar.Instance.IsInState(CarStateType.dead) || FlatMorphCar.Instance.IsInState(CarStateType.turning))
			return;
		
		ApplyGravityAndAcceleration();
		SnapPositionToTargetRail(); 
		UpdateCollider();
	}
	
	/***********************
		MOTION
	***********************/
	public void ChangeRail(int sgn)
	{
		// Moving again in the direction the car already sits on is ignored: at -1, ChangeRail(-1)
		// does nothing, while at 1, ChangeRail(-1) gives 0.
		if (targetRailSign != sgn)
		{
			// Changing rail abandons any path being followed, so the next step uses normal motion.
			isOnPath         = false;
			
			targetRailSign  += sgn;
			FlatMorphCar.Instance.cam.ChangeToFollow(CamFollowType.Normal, 10f, false);
			
			PutColliderToNormalState();
			
			// If the morph-up animation is running, the rail animation cross-fades from it over
			// 0.25 s instead of starting abruptly.
			if (FlatMorphCar.Instance.animations.animation.IsPlaying(animType.up_beg.ToString()) || FlatMorphCar.Instance.animations.animation.IsPlaying(animType.up_loop.ToString()))
			{
				FlatMorphCar.Instance.controller.PutCarToNoMorphs();
				FlatMorphCar.Instance.animations.animation.CrossFade( (sgn == -1) ? animType.rail_left.ToString() : animType.rail_right.ToString() , 0.25f );
			}
			else
			{
				FlatMorphCar.Instance.controller.PutCarToNoMorphs();
				if(FlatMorphCar.Instance.IsInState(CarStateType.flying))
					FlatMorphCar.Instance.animations.Play( (sgn == -1) ? animType.rail_left_fly : animType.rail_right_fly );
				else
					FlatMorphCar.Instance.animations.Play( (sgn == -1) ? animType.rail_left : animType.rail_right );
			}
		}
	}
	
	private void SnapPositionToTargetRail()
	{
		// Time.deltaTime returns the fixed step inside FixedUpdate; at 0.02 s the factor is 0.44,
		// so each step covers 44% of the remaining x gap.
		transform.position = Vector3.Lerp(transform.position, new Vector3(targetRailSign * railDisplacement, transform.position.y, transform.position.z), Time.deltaTime * 22f);
	}
	
	public TurnType GetRailType()
	{
		if (targetRailSign == -1)
			return TurnType.left;
		else if	(targetRailSign == 1)
			return TurnType.right;
		else
			return TurnType.none;
	}
	
	/***********************
		GRAVITY
	***********************/
	private void ApplyGravityAndAcceleration()
	{
		if (isOnPath == false)
		{
			if (FlatMorphCar.Instance.IsInState(CarStateType.flying))
			{
				UpdateSpeed();
				// While flying, the height is set directly and forward speed is the eased
				// currSpeed. Any height above FlyingHeight is clamped after the velocity is set.
				rigidbody.velocity  = Vector3.forward * currSpeed;
				rigidbody.velocity += Vector3.up * GravityFactor;
				
				if (transform.position.y > props.FlyingHeight)
					transform.position = new Vector3(transform.position.x, props.FlyingHeight, transform.position.z);
			}
			else
			{
				WheelHit hit;
				// With ||, the rear wheel is queried only when the front wheel has no contact, and
				// hit holds whichever contact was found.
				if (cColliders.FrontWheel.GetGroundHit(out hit) || cColliders.RearWheel.GetGroundHit(out hit))
				{
					if (!isOnGround)
					{
						isOnGround = true;
						FlatMorphCar.Instance.animations.Play(animType.hit_ground);
					}
					
					// Gives the direction along the surface. On flat ground, right (1,0,0) crossed
					// with normal (0,1,0) gives (0,0,1), straight ahead, and slopes tilt this
					// vector.
					Vector3 normalVel = Vector3.Cross(transform.right, hit.normal);
					UpdateSpeed();
					rigidbody.velocity = normalVel * currSpeed;
					
					if (currSpeed != 0)
						transform.forward = Vector3.Lerp(transform.forward, normalVel, ColliderMorphTime);
				}
				else
				{
					// No wheel contact: the car moves forward and falls at a constant rate until
					// it reaches the floor height below.
					rigidbody.velocity  = Vector3.forward * currSpeed;
					rigidbody.velocity += Vector3.down    * GravityFactor;	
	
					if (currSpeed != 0)
						transform.forward = Vector3.Lerp(transform.forward, Vector3.forward, ColliderMorphTime);
					
					
					// The floor is y = -9.9 in the subway and 0.65 otherwise. Reaching it clamps y
					// and marks the car grounded; anything above counts as airborne.
					if (  transform.position.y < (isOnSubway ? -9.9f : 0.65f) )
					{
						transform.position = new Vector3(transform.position.x, isOnSubway ? -9.9f : 0.65f, transform.position.z);
						
						// The ground-hit animation plays only on the first touch and not during
						// landing, which has its own animation.
						if (!isOnGround && !FlatMorphCar.Instance.IsInState(CarStateType.landing))
							FlatMorphCar.Instance.animations.Play(animType.hit_ground);
						isOnGround = true;
					}
					else
						isOnGround = false;
				}
			}
		}
		else
		{
			UpdateSpeed();
			
			// When PathUpdate returns false, path mode ends; if a subway transition was underway,
			// it is completed here.
			bool pathState = FollowPath.PathUpdate(transform, currSpeed);
			
			if (pathState == false)
			{
				isOnPath = false;
				
				if (FlatMorphCar.Instance.IsInState(CarStateType.entering_subway) || FlatMorphCar.Instance.IsInState(CarStateType.exiting_subway))
				{
					Finished_Enter_Exit_Subway();
				}
			}
		}
	}
	
	/***********************
		FLYING
	***********************/
	IEnumerator FlyingTimer()
	{
		// Timeline for a takeoff animation length L: flying state at L/2, landing at L +
		// SecondsFlying. With L = 1 and SecondsFlying = 3, that is 0.5 s and 4 s.
		float TakeOffSeconds = FlatMorphCar.Instance.animations.GetLengthOf(animType.takeoff);
		
		
		FlatMorphCar.Instance.animations.FlyTakeOffAnimation();
		ActivateFlyingVelocity();
		GameEventsManager<int>.InvokeCallback(GameEvents.PlaySound, (int)CarPhysicsSounds.Fly_TakeOff);
		
		yield return new WaitForSeconds(TakeOffSeconds * 0.5f);
		
		FlatMorphCar.Instance.SetToState(CarStateType.flying);
		
		yield return new WaitForSeconds(TakeOffSeconds * 0.5f + props.SecondsFlying);
		
		DeactivateFlyingVelocity();
		FlatMorphCar.Instance.SetToState(CarStateType.landing);
		GameEventsManager<int>.InvokeCallback(GameEvents.PlaySound, (int)CarPhysicsSounds.Fly_Landing);
	}	
	
	public void ActivateFlyingVelocity()
	{
		TargetSpeed      = props.TurboMaxSpeed;
		// Half the Lerp fraction, so flight speeds up more gently than normal acceleration; turbo
		// below uses three times it, and Mathf.Lerp clamps any fraction above 1 to an instant
		// jump.
		TargetAccelTime  = props.AccelTime * .5f;
 	}
	
	public void DeactivateFlyingVelocity()
	{
		// Returns to the current cap, which TargetMaxSpeedCycle may have raised since takeoff.
		TargetSpeed      = currentMaxSpeed;
		TargetAccelTime  = props.AccelTime;
 	}
	
	/***********************
		OTHERS
	***********************/
	public void ActivateTurboVelocity()
	{		
		TargetSpeed      = props.TurboMaxSpeed;
		TargetAccelTime  = props.AccelTime * 3f;
 	}
	
	public void DeactivateTurboVelocity()
	{
		TargetSpeed      = currentMaxSpeed;
		TargetAccelTime  = props.AccelTime;
 	}
	
	public void ResetMotion()
	{
		// StartCoroutine runs the body up to its first yield at once, so on the first call
		// currentMaxSpeed is already set when it is copied into TargetSpeed below. Later calls
		// exit at the guard and keep the raised cap.
		StartCoroutine("TargetMaxSpeedCycle");
		
		currSpeed        = 0f;
		TargetSpeed      = currentMaxSpeed;
		TargetAccelTime  = props.AccelTime;
		
		// Undoes the higher drag set by PutCarToRest or PutCarToRestCrash.
		rigidbody.drag   = DefaultDrag;
	}
	
	IEnumerator TargetMaxSpeedCycle()
	{
		if (updatingMaxSpeed == true)
			yield break;
		updatingMaxSpeed = true;
		Debug.Log("TargetMaxSpeedCycle STARTED!");
		// The starting cap comes from restored in-game data when the game asks for it; otherwise
		// it is the configured start value.
		currentMaxSpeed = GameController.Instance.NeedToRestoreDataToInGame () ? GameController.Instance.mInGameData.mSpeed : props.SpeedStartValue;
		AnimTrigger.ResetAnimationSpeed();
		
		Debug.Log("SPEED IS NOW = "+currentMaxSpeed);
		while(true)
		{
			// The cycle holds while the car is dead or the game is paused.
			while (FlatMorphCar.Instance.IsInState(CarStateType.dead) || PauseMenu.isGamePaused())
				yield return new WaitForEndOfFrame();
			
			// Scaled-time wait; the pause and death check runs only before each wait begins.
			yield return new WaitForSeconds(60f * props.SpeedMinutesTimeToIncrease);
			
			// Compound growth: with 20 and 0.1, the cap becomes 22, then 24.2.
			currentMaxSpeed = currentMaxSpeed + props.SpeedPercentIncrease * currentMaxSpeed;


			AnimTrigger.IncreaseAnimationSpeed(props.IObjectsSpeedPercentIncrease);
			// The crash drag factor grows by the same percentage, so crashes stop the faster car
			// comparably.
			props.RestFactorWhenCrash += props.RestFactorWhenCrash * props.SpeedPercentIncrease;
			
			TargetSpeed = Mathf.Min(currentMaxSpeed, props.SpeedTopLimit);
			
			// The loop ends at the first step that reaches or passes SpeedTopLimit, and that step
			// clamps the cap to the limit; TargetSpeed above never passes it.
			if(currentMaxSpeed >= props.SpeedTopLimit)
			{
				currentMaxSpeed = props.SpeedTopLimit;
				break;
			}
			Debug.Log("SPEED IS NOW = "+currentMaxSpeed);
		}
		
		
		Debug.Log("TargetMaxSpeedCycle FINISHED!");
	}
	
	public float GetMaxTargetSpeed()
	{
		return currentMaxSpeed;
	}
	
	public void PutCarToRest()
	{
		TargetSpeed    = 0;
		// Dying slows the car through extra drag while the eased speed target drops to zero.
		rigidbody.drag = props.RestFactorWhenDying * DefaultDrag;
	}
	
	public void PutCarToRestCrash()
	{
		TargetSpeed    = 0f;
		rigidbody.drag = props.RestFactorWhenCrash * DefaultDrag;
	}
	
	public void EnterSubway()
	{
		// The flag also selects the -9.9 floor height in ApplyGravityAndAcceleration.
		isOnSubway = true;
		
		FlatMorphCar.Instance.controller.MakeUnControllable();
		FlatMorphCar.Instance.SetToState(CarStateType.entering_subway);
	}
	
	public void ExitFromSubway()
	{
		isOnSubway = false;
		
		FlatMorphCar.Instance.controller.MakeUnControllable();
		FlatMorphCar.Instance.SetToState(CarStateType.exiting_subway);
	}
	
	public void Finished_Enter_Exit_Subway()
	{
		// Only on exit (flag already cleared) is the ground restored.
		if (isOnSubway == false) LevelLoader.Instance.GroundToNormal();
		
		FlatMorphCar.Instance.controller.MakeControllable();
		FlatMorphCar.Instance.SetToState(CarStateType.normal);
		
	}
	
	public bool IsOnSubway()
	{
		return isOnSubway;
	}
	
	public bool IsOnPath()
	{
		return isOnPath;
	}
	
	public IEnumerator CornerTurnTo(TurnType t)
	{		
		/* Helping Vars */
		Transform triggersObject = LevelLoader.Instance.Get_TriggersObjectOfCurrentLevel();
		
		// Every trigger of the current level is disabled so none fires while the turn runs.
		for (int i = 0; i < triggersObject.childCount; i++)
			triggersObject.GetChild(i).collider.enabled = false;
		GameEventsManager<TurnType>.InvokeCallback(GameEvents.PCornerTurn, t);
		
		
		
		/* CAR'S TURN */
		FlatMorphCar.Instance.SetToState(CarStateType.turning);
		
		rigidbody.velocity   = Vector3.zero;
		// The car and camera are children of the triggers object through one physics step and the
		// level's CornerTurnTo call, so transform changes made to that object in that call carry
		// them along. They are unparented afterwards.
		transform.parent     = triggersObject;
		
		/* Put Cam in Turn Mode */
		FlatMorphCar.Instance.cam.SetStandardFollow(false);
		FlatMorphCar.Instance.cam.transform.parent = triggersObject;
		yield return new WaitForFixedUpdate();
		
		/* This turns the corner */
		
		LevelLoader.Instance.CornerTurnTo(t);
		
		transform.parent     = null;
		FlatMorphCar.Instance.cam.transform.parent = null;
		FlatMorphCar.Instance.cam.StartCoroutine( "TurnFollowAnimation", t );
		
		
		/* Car Moves to target */
		float targetX = targetRailSign * railDisplacement;
		// A left turn moves the car toward +x and a right turn toward -x, each physics step, until
		// x reaches or passes its rail x, which is then set exactly.
		if (t == TurnType.left)
		{
			Vector3 velDir = Vector3.right;
			while(true)
			{
				// Speed keeps easing during the slide only while it differs from the target.
				if (currSpeed != TargetSpeed)
					UpdateSpeed();
				
				rigidbody.velocity = velDir * currSpeed;
				
				yield return new WaitForFixedUpdate();
				
				Vector3 newPos = transform.position;
				if (newPos.x >= targetX) { newPos.x = targetX; transform.position = newPos; break; }
				
			}
		}
		else
		{
			Vector3 velDir = Vector3.left;
			while(true)
			{
				if (currSpeed != TargetSpeed)
					UpdateSpeed();
				
				rigidbody.velocity = velDir * currSpeed;
				
				yield return new WaitForFixedUpdate();
				
				Vector3 newPos = transform.position;
				if (newPos.x <= targetX) { newPos.x = targetX; transform.position = newPos; break; }
			}
		}
		
		rigidbody.velocity = Vector3.zero;
		
		GameEventsManager<int>.InvokeCallback(GameEvents.PlaySound, (int)CarPhysicsSounds.Steering_Turn);
		animType turn_a = (t == TurnType.left) ? animType.turn_left_a : animType.turn_right_a;
		FlatMorphCar.Instance.animations.Play( turn_a );
		
		// The 0.32 s wait outlasts the 0.3 s rotation, so the car is upright before control
		// returns.
		iTween.RotateTo(gameObject,iTween.Hash("rotation", new Vector3(0,0,0), "time", 0.3f, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.32f);
		
		
		
		FlatMorphCar.Instance.SetToState(CarStateType.normal);
		FlatMorphCar.Instance.controller.SetControlTo(ControlType.Normal);
		FlatMorphCar.Instance.controller.ResetControl();
		FlatMorphCar.Instance.controller.MakeControllable();
		yield return new WaitForSeconds(0.25f);
		
		FlatMorphCar.Instance.cam.StartCoroutine(FlatMorphCar.Instance.cam.FinishTurnAnimation());
	}
	
	private void UpdateSpeed ()
	{
		// Mathf.Lerp clamps the fraction to 0..1. From 0 toward 30 with 0.1, the speed goes 3,
		// then 5.7, then 8.13 per call.
		currSpeed = Mathf.Lerp(currSpeed, TargetSpeed, TargetAccelTime);
	}
	
	
	void OnTriggerEnter(Collider other)
	{
		/* Trigger Events */
		if (other.tag == "tSkinny")
		{
			FlatMorphCar.Instance.controller.StartCoroutine("ChangeToThinControlTimer");
		}
		else if (other.tag == "tTurn")
		{
			FlatMorphCar.Instance.controller.SetControlTo(ControlType.OnTurn);
			FlatMorphCar.Instance.controller.PutCarToNoMorphs();
		}
		else if (other.tag == "tFly" && !FlatMorphCar.Instance.IsInState(CarStateType.flying))
		{
			// The flying-state check stops a second takeoff while one is active.
			StartCoroutine(FlyingTimer());
		}
		else if (other.tag == "tPath")
		{
			if (FlatMorphCar.Instance.IsInState(CarStateType.flying))
			{
				// While flying, path triggers are switched off and skipped, so they can't fire
				// later.
				other.collider.enabled = false;
				return;
			}
			
			other.collider.enabled = false;
			// The trigger is moved to the car before the path is built from its parent, and is
			// disabled so the path starts only once.
			other.transform.position  = transform.position;
			isOnPath = true;
			FlatMorphCar.Instance.controller.PutCarToNoMorphs();
			
			FollowPath = new CustomPath(other.transform.parent);
			FollowPath.SetLookAtPath();
		}
		else if (other.tag == "tPowerUp")
		{
			other.SendMessage("AnimateInwards");
			string powerType = other.GetComponent<PowerUpTrigger>().myType.ToString();
			// For a trigger type value X, the coroutine started is "Start_X_PowerUp".
			FlatMorphCar.Instance.powerUps.StartCoroutine("Start_"+powerType+"_PowerUp");
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		// Leaving a turn trigger without entering the turning state costs full health. A
		// TurboBumper is first stopped, its speed target is applied at once, and the crash drag
		// factor is doubled.
		if (other.tag == "tTurn")
		{
			other.enabled = false;
			if (!FlatMorphCar.Instance.IsInState(CarStateType.turning))
			{
				if (FlatMorphCar.Instance.powerUps.GetPowerUpState() == PowerUpType.TurboBumper)
				{
					FlatMorphCar.Instance.powerUps.StopCurrentPowerUp();
					currSpeed = TargetSpeed;
					props.RestFactorWhenCrash *= 2f;
				}
				FlatMorphCar.Instance.ApplyDamage ( HealthBar.GetMaxHealthPoints());
			}
		}
	}
	
	private void UpdateCollider()
	{
		// Eases 10% of the gap per physics step toward the targets set by the morph methods.
		cColliders.CarBoxCollider.localPosition = Vector3.Lerp(cColliders.CarBoxCollider.localPosition, CarBoxCTargetPosition, ColliderMorphTime);
		cColliders.CarBoxCollider.localScale    = Vector3.Lerp(cColliders.CarBoxCollider.localScale   , CarBoxCTargetScale   , ColliderMorphTime);
	}
	
	/***********************
		MORPHING STUFF
	***********************/
	private void SetUpColliderValues()
	{
		ColliderDefaultPos   = cColliders.CarBoxCollider.localPosition;
		// Raised collider sits at y = 3. The flattened one has y scale 0.1, and the thin one has x
		// scale 0.17.
		ColliderUpPos        = new Vector3(ColliderDefaultPos.x, 3f, ColliderDefaultPos.z);
		ColliderDefaultScale = cColliders.CarBoxCollider.localScale;
		ColliderDownScale    = new Vector3(ColliderDefaultScale.x, ColliderMorphTime, ColliderDefaultScale.z);
		ColliderThinScale    = new Vector3(0.17f, ColliderDefaultScale.y, ColliderDefaultScale.z);
		
		// Sets the targets to the default shape; without it they stay zero vectors and
		// UpdateCollider would shrink the collider to nothing.
		PutColliderToNormalState();
	}
	
	public void PutColliderMorphUp()
	{
		CarBoxCTargetPosition = ColliderUpPos;
		CarBoxCTargetScale    = ColliderDefaultScale;
	}
	
	public void PutColliderMorphDown()
	{
		CarBoxCTargetPosition = ColliderDefaultPos;
		CarBoxCTargetScale    = ColliderDownScale;
	}
	
	public void PutColliderMorphThin()
	{
		CarBoxCTargetPosition = ColliderDefaultPos;
		CarBoxCTargetScale    = ColliderThinScale;
	}
	
	public void PutColliderToNormalState()
	{
		CarBoxCTargetPosition = ColliderDefaultPos;
		CarBoxCTargetScale    = ColliderDefaultScale;
	}
	
	
	/**
	*	Obstacle Functions
	**/
	void OnCollisionEnter(Collision collision)
	{
		// A dead car ignores all collisions.
		if (FlatMorphCar.Instance.IsInState(CarStateType.dead)) return;
		
		if (collision.collider.CompareTag("tGround"))
		{
			if (FlatMorphCar.Instance.IsInState(CarStateType.landing))
				FlatMorphCar.Instance.animations.StartCoroutine("LandingAnimation");
		}
		else if(collision.collider.CompareTag("tObstacle"))
		{
			/* Obstacle Behaviour */
			ObstacleThrow( collision,  true);
			
			/* Damage the player */
			if (FlatMorphCar.Instance.IsInState(CarStateType.landing) ||
				FlatMorphCar.Instance.IsInState(CarStateType.flying))
			{
				// Obstacles hit while flying or landing are still thrown but cause no damage.
				return;
			}
			else
			{
				// With the TurboBumper active, hits throw obstacles without damage.
				if (FlatMorphCar.Instance.powerUps.GetPowerUpState() != PowerUpType.TurboBumper)
				{
					FlatMorphCar.Instance.ApplyDamage(1);
					FlatMorphCar.Instance.cam.ChangeToFollow(CamFollowType.Normal, 10f, false); // back camera to normal position when a car crashes
				}
			}
		}
		else if(collision.collider.CompareTag("tBananaCar"))
		{
			collision.transform.SendMessage("Animate");
			ObstacleThrow( collision, false);
		}
	}
	
	
	/// <summary>
	/// Frees the other body and applies forces of mass times 500: along its own up, along the car's
	/// forward, and to a random side with even odds. Scaling by mass gives the same velocity change
	/// at any mass. Only obstacles are recycled, after 0.25 s.
	/// </summary>
	private void ObstacleThrow( Collision collision, bool singleRecycle)
	{
		/* Change to moving physics */
		collision.rigidbody.constraints  = RigidbodyConstraints.None;
		
		/* Force */
		collision.rigidbody.AddForce(collision.transform.up    * collision.rigidbody.mass * 500f);
		collision.rigidbody.AddForce(transform.forward         * collision.rigidbody.mass * 500f);
		if (Random.value < 0.5f)
			collision.rigidbody.AddForce(transform.right           * collision.rigidbody.mass * 500f);
		else
			collision.rigidbody.AddForce(-transform.right           * collision.rigidbody.mass * 500f);
		
		
		
		/* Torque */
		collision.rigidbody.AddTorque(collision.transform.forward * collision.rigidbody.mass * 500f);
		collision.rigidbody.AddTorque(collision.transform.up      * collision.rigidbody.mass * 500f);
		collision.rigidbody.AddTorque(collision.transform.right   * collision.rigidbody.mass * 500f);
		
		if (singleRecycle)
			LevelLoader.Instance.StartCoroutine( LevelLoader.Instance.OManager.SingleRecycleDelayed(0.25f, collision.gameObject) );
	}
}

/// <summary>
/// Serializable, so Unity stores and edits these power-up defaults as part of the component that
/// holds them.
/// </summary>
[System.Serializable]
public class PUpsProperties
{
	public float MultiplierSegs      = 4;
	public float GhostSegs           = 5;
	public float HornDistance        = 20f;
	public float HornSegs            = 1;
	public float MagnetSegs          = 5;
	public float SlowDownSegs        = 0.75f;
	public float SlowDownTimeScale   = 0.3f;
	public float TurboSegs           = 1;
	public int HitsResistance        = 3; 
}

/// <summary>
/// Serializable group of power-up scene objects and the materials array, assigned in the Unity
/// inspector.
/// </summary>
[System.Serializable]
public class PUpObjects
{
	public GameObject GainHealthPUPObj;
	public GameObject BumperObj;
	public GameObject MultiplierPUPObj;
	public Material[] NormalAndGhostMats;
}

/*
 * Runs the car's power-ups as named coroutines, with at most one timed effect active at a time.
 * ConfigurePowerUpsLevels must run first: it fills Properties from the per-level table, and every
 * timed coroutine reads Properties. UsePowerUpFromInventory takes one item from stock and starts
 * the coroutine whose name is built from the type. Each timed coroutine calls StopCurrentPowerUp
 * and then sets CurrPUpState, so RestoreState can undo whichever effect is cut short. GainHealth
 * is the exception: it neither stops nor records a state, so it can run alongside an active
 * effect.
 */
using UnityEngine;
using System.Collections;
using GlobalSettings;

public class CarPowerUps : MonoBehaviour {
	
	public PUpObjects PUpsGUIPrefabs;
	/// <summary>
	/// Indexed by a power-up's level, so it needs an entry for every level GetLevelForPowerUp can
	/// return.
	/// </summary>
	public PUpsProperties[] PowerUpLevelDefs;
	
	private PUpsProperties Properties;
	/// <summary>
	/// None when idle. It picks both the coroutine name to stop and the branch of RestoreState to
	/// run.
	/// </summary>
	private PowerUpType CurrPUpState;
	
	private int mMultiplierFactor=2;
	/// <summary>
	/// The pooled bumper instance. It is released either at the end of turbo or by RestoreState.
	/// </summary>
	private GameObject BumperPower;
	
	// Configure the level of the powerups that are in use
	public void ConfigurePowerUpsLevels(){
		Properties=new PUpsProperties();
		// Each value comes from the table entry at that power-up's own level. For example, Horn at
		// level 2 takes HornSegs and HornDistance from PowerUpLevelDefs[2].
		Properties.MultiplierSegs=PowerUpLevelDefs[GameController.Instance.GPlayData.GetLevelForPowerUp(PowerUpType.AvoidObs)].MultiplierSegs;
		Properties.GhostSegs=PowerUpLevelDefs[GameController.Instance.GPlayData.GetLevelForPowerUp(PowerUpType.Ghost)].GhostSegs;
		Properties.HornSegs=PowerUpLevelDefs[GameController.Instance.GPlayData.GetLevelForPowerUp(PowerUpType.Horn)].HornSegs;
		Properties.HornDistance=PowerUpLevelDefs[GameController.Instance.GPlayData.GetLevelForPowerUp(PowerUpType.Horn)].HornDistance;
		Properties.MagnetSegs=PowerUpLevelDefs[GameController.Instance.GPlayData.GetLevelForPowerUp(PowerUpType.Magnet)].MagnetSegs;
		Properties.SlowDownSegs=PowerUpLevelDefs[GameController.Instance.GPlayData.GetLevelForPowerUp(PowerUpType.SlowDown)].SlowDownSegs;
		Properties.SlowDownTimeScale=PowerUpLevelDefs[GameController.Instance.GPlayData.GetLevelForPowerUp(PowerUpType.SlowDown)].SlowDownTimeScale;
		Properties.TurboSegs=PowerUpLevelDefs[GameController.Instance.GPlayData.GetLevelForPowerUp(PowerUpType.TurboBumper)].TurboSegs;
		// This is the raw AvoidObs level, not the applied multiplier. Start_AvoidObs_PowerUp turns
		// level 0 into 2, level 1 into 3 and level 2 into 4.
		mMultiplierFactor=GameController.Instance.GPlayData.GetLevelForPowerUp(PowerUpType.AvoidObs);
	}
	
	//Method to get the current multilplier factor in game
	public int GetMultiplierFactor(){
		return mMultiplierFactor;
	}
	
	// Returns the current power up state in use
	public PowerUpType GetPowerUpState(){
		return CurrPUpState;
	}	
	
	// Reset values of previous power up state
	private void RestoreState(){
		// Restore the previous state values
		switch (CurrPUpState){
		case PowerUpType.SlowDown:
			Time.timeScale=1.0f;
			break;
		case PowerUpType.TurboBumper:
			// Eases back over 10 instead of the 3 used at the normal end of turbo.
			FlatMorphCar.Instance.cam.ChangeToFollow(CamFollowType.Normal,10f,false);
			FlatMorphCar.Instance.physics.DeactivateTurboVelocity();
			ObjectPoolManager.DestroyPooled(BumperPower);
			BananaCount.Instance.ResetFactorAndHideMultiplier();
			break;
		case PowerUpType.Magnet:
			FlatMorphCar.Instance.animations.carParts.HornMagnet.gameObject.SetActiveRecursively(false);
			break;
		case PowerUpType.Ghost:
			// The player layer is the car's normal collision layer; the ghost and hit-recovery code
			// move it to the invisible layer and back.
			FlatMorphCar.Instance.physics.cColliders.CarBoxCollider.gameObject.layer=Layers.Player;
			foreach(SkinnedMeshRenderer s in FlatMorphCar.Instance.animations.carParts.RenderingObjects)
				s.material=PUpsGUIPrefabs.NormalAndGhostMats[0];
			break;
		case PowerUpType.Horn:
			FlatMorphCar.Instance.animations.carParts.HornMagnet.gameObject.SetActiveRecursively(false);
			break;
		case PowerUpType.AvoidObs:
			BananaCount.Instance.ResetFactorAndHideMultiplier();
			break;
		default:
			break;
		}
		CurrPUpState=PowerUpType.None;
	}	
	
	// Stop the current power up if any is being used
	public void StopCurrentPowerUp(){
		if (CurrPUpState!=PowerUpType.None){
			// Stopping by string works because UsePowerUpFromInventory starts the coroutines by
			// string with the same name pattern.
			StopCoroutine("Start_"+CurrPUpState.ToString()+"_PowerUp");
			RestoreState();
		}
	}	
	
	// Start using the powerup and take it from the inventory
	public void UsePowerUpFromInventory(PowerUpType type){
		// Stock 1 starts the effect and leaves 0. Stock 0 returns before anything is invoked.
		int LeftInStock=GameController.Instance.GPlayData.GetStockForPowerUp(type);
		if (LeftInStock <= 0) return;
		
		GameEventsManager<PowerUpType>.InvokeCallback(GameEvents.PUsedPowerUp,type);		
		
		// Every PowerUpType passed here needs a coroutine named Start_<TypeName>_PowerUp.
		StartCoroutine("Start_"+type.ToString()+"_PowerUp");
		GameController.Instance.GPlayData.SetStockForPowerUp(type,LeftInStock-1);	
	}
	
	//----------------------------------------------------------------
	// POWER UPS RELATED COROUTINES
	//----------------------------------------------------------------
	
	private IEnumerator Start_SlowDown_PowerUp(){
		// Must come before CurrPUpState is overwritten, because RestoreState switches on the old
		// value.
		StopCurrentPowerUp();
		CurrPUpState=PowerUpType.SlowDown;
		
		Time.timeScale=Properties.SlowDownTimeScale;
		// WaitForSeconds uses scaled time. With SlowDownTimeScale 0.5 and SlowDownSegs 5, the
		// effect lasts 10 real seconds.
		yield return new WaitForSeconds(Properties.SlowDownSegs);	
		
		Time.timeScale=1.0f;
		
		CurrPUpState=PowerUpType.None;
	}	
	
	private IEnumerator Start_GainHealth_PowerUp(){
		// Does not call StopCurrentPowerUp or touch CurrPUpState. AddHealthPoints clamps the
		// result to the health bar's maximum.
		if (FlatMorphCar.Instance.IsInState(CarStateType.dead)) yield break;
		ObjectPoolManager.CreatePooled(PUpsGUIPrefabs.GainHealthPUPObj,new Vector3(0.5f,0.6f,1f),Quaternion.identity);
		yield return new WaitForSeconds(0.1f);
		FlatMorphCar.Instance.AddHealthPoints(1);
	}
	
	private IEnumerator Start_TurboBumper_PowerUp(){
		StopCurrentPowerUp();
		CurrPUpState=PowerUpType.TurboBumper;
		FlatMorphCar.Instance.cam.ChangeToFollow(CamFollowType.Far,3.0f,false);
		
		BumperPower=ObjectPoolManager.CreatePooled(PUpsGUIPrefabs.BumperObj,Vector3.zero,Quaternion.identity);
		// Parented with local position and rotation reset, so the bumper sits exactly on
		// BumperHolder.
		BumperPower.transform.parent=FlatMorphCar.Instance.animations.carParts.BumperHolder;
		BumperPower.transform.localPosition=Vector3.zero;
		BumperPower.transform.localRotation=Quaternion.identity;
		
		FlatMorphCar.Instance.controller.PutCarToNoMorphs();
		FlatMorphCar.Instance.animations.Play(animType.turbo);
		GameEventsManager<int>.InvokeCallback(GameEvents.PlaySound,3);
		FlatMorphCar.Instance.physics.ActivateTurboVelocity();
		
		// Turbo doubles the banana count while it lasts.
		BananaCount.Instance.SetFactorAndShowMultiplier(2);		
		
		yield return new WaitForSeconds(Properties.TurboSegs);
		
		FlatMorphCar.Instance.physics.DeactivateTurboVelocity();
		// For these extra 2.5 seconds the state is still TurboBumper. An interruption now still
		// runs the turbo branch of RestoreState.
		yield return new WaitForSeconds(2.5f);
		ObjectPoolManager.DestroyPooled(BumperPower);
		CurrPUpState=PowerUpType.None;
		BananaCount.Instance.ResetFactorAndHideMultiplier();
		FlatMorphCar.Instance.cam.ChangeToFollow(CamFollowType.Normal,3.0f,false);		
	}
	
	private IEnumerator Start_Magnet_PowerUp(){
		StopCurrentPowerUp();
		CurrPUpState=PowerUpType.Magnet;
		
		Transform HMContainer=FlatMorphCar.Instance.animations.carParts.HornMagnet;
		
		// Hides the two meshes that the horn coroutine shows, since both effects share the
		// HornMagnet container.
		HMContainer.GetChild(0).GetChild(0).GetChild(0).renderer.enabled=false;
		HMContainer.GetChild(0).GetChild(0).GetChild(1).renderer.enabled=false;
		HMContainer.transform.localRotation=Quaternion.Euler(0,180,0);
		
		FlatMorphCar.Instance.animations.carParts.HornMagnet.gameObject.SetActive(true);
		
		Transform magnet=HMContainer.GetChild(0);
		
		magnet.gameObject.SetActiveRecursively(true);
		magnet.animation.Play("magnetStart");
		
		yield return new WaitForSeconds(magnet.animation["magnetStart"].length);
		
		magnet.animation.Play("magnetLoop");
		
		float t=Time.time;
		Vector3 dirMToBanana;
		// Time.time is scaled, so slow-down also stretches the magnet.
		while (Time.time-t < Properties.MagnetSegs){
			// Bananas only; the last hit is the one the magnet turns towards.
			Collider[] bananas=Physics.OverlapSphere(transform.position,20.0f,1 << Layers.Banana);
			if (bananas != null && bananas.Length > 0){
				// Only the last collider returned sets the aim.
				dirMToBanana=bananas[bananas.Length-1].transform.position-HMContainer.position;
				
				// Aims the container away from the banana, matching the 180-degree turn above. The
				// lerp factor 2*deltaTime turns it gradually.
				HMContainer.transform.forward=Vector3.Lerp(HMContainer.transform.forward,-dirMToBanana.normalized, 2.0f*Time.deltaTime);				
				foreach(Collider b in bananas){
					// Each frame closes 15*deltaTime of the remaining gap. At deltaTime 0.02 that
					// is 30 percent.
					b.transform.position=Vector3.Lerp(b.transform.position,magnet.position,Time.deltaTime*15.0f);

					// Signed difference, so a banana already behind the magnet also counts as
					// reached.
					if (b.transform.position.z-magnet.position.z < 1.0f){
						// Moving it to the GUI layer takes it out of the banana mask, so it is not
						// pulled again.
						b.gameObject.layer=Layers.lGuiLayer;
						b.SendMessage("PickedAnimate");
					}
				}
			} else{
				// With no bananas in range, eases the container back to world forward.
				HMContainer.transform.forward=Vector3.Lerp(HMContainer.transform.forward,Vector3.forward, 2.0f*Time.deltaTime);
			}
			yield return new WaitForEndOfFrame();
		}
		
		magnet.animation.CrossFade("magnetEnd",0.25f);
		yield return new WaitForSeconds(magnet.animation["magnetEnd"].length);
		magnet.gameObject.SetActiveRecursively(false);
		CurrPUpState=PowerUpType.None;
	}
	
	private IEnumerator Start_Ghost_PowerUp(){
		StopCurrentPowerUp();
		CurrPUpState=PowerUpType.Ghost;
		// Puts the car's box collider on the invisible layer for the duration, the same layer hit
		// recovery uses.
		FlatMorphCar.Instance.physics.cColliders.CarBoxCollider.gameObject.layer=Layers.Invisible;
	
		foreach(SkinnedMeshRenderer s in FlatMorphCar.Instance.animations.carParts.RenderingObjects)
			s.material=PUpsGUIPrefabs.NormalAndGhostMats[1];
		
		yield return new WaitForSeconds(Properties.GhostSegs);

		foreach(SkinnedMeshRenderer s in FlatMorphCar.Instance.animations.carParts.RenderingObjects)
			s.material=PUpsGUIPrefabs.NormalAndGhostMats[0];

		FlatMorphCar.Instance.physics.cColliders.CarBoxCollider.gameObject.layer=Layers.Player;
		CurrPUpState=PowerUpType.None;
	}
	
	private IEnumerator Start_Horn_PowerUp(){
		StopCurrentPowerUp();
		CurrPUpState=PowerUpType.Horn;
		
		Transform HMContainer=FlatMorphCar.Instance.animations.carParts.HornMagnet;
		
		// Zero rotation faces the container forward, the opposite of the magnet's 180.
		HMContainer.transform.localRotation=Quaternion.Euler(0,0,0);
		
		Transform Horn=HMContainer.GetChild(0);
		
		FlatMorphCar.Instance.animations.carParts.HornMagnet.gameObject.SetActive(true);
		Horn.gameObject.SetActiveRecursively(true);
		Horn.animation.Play("hornStart");
		HMContainer.GetChild(0).GetChild(0).GetChild(0).renderer.enabled=true;
		HMContainer.GetChild(0).GetChild(0).GetChild(1).renderer.enabled=true;
		
		GameEventsManager<int>.InvokeCallback(GameEvents.PlaySound,4);		

		yield return new WaitForSeconds(Horn.animation["hornStart"].length);
		
		Horn.animation.Play("hornLoop");

		// Obstacles are pushed once, when the loop animation starts, not over the whole HornSegs.
		Collider[] Obstacles=Physics.OverlapSphere(transform.position,Properties.HornDistance,1 << Layers.Obstacle);
			
		// Every obstacle found must carry a Rigidbody, since it is used without a check.
		foreach (Collider hit in Obstacles) {
			// Forces are scaled by mass. This gives every obstacle the same acceleration whatever
			// its weight.
			float force=500.0f;

			hit.rigidbody.constraints=RigidbodyConstraints.None;
			// As a trigger, the thrown obstacle no longer blocks the car.
			hit.gameObject.collider.isTrigger=true;
			hit.rigidbody.AddForce(hit.transform.up* hit.rigidbody.mass * force);
			hit.rigidbody.AddForce(transform.forward* hit.rigidbody.mass * force);
			
			// The integer Random.Range excludes 2, giving 0 or 1 with even odds of a push left or
			// right.
			if (Random.Range(0,2)==0) {
				hit.rigidbody.AddForce(transform.right* hit.rigidbody.mass * force);
			} else {
				hit.rigidbody.AddForce(-transform.right* hit.rigidbody.mass * force);	
			}
			
			hit.rigidbody.AddTorque(hit.transform.forward * hit.rigidbody.mass * force);
			hit.rigidbody.AddTorque(hit.transform.up * hit.rigidbody.mass * force);
			hit.rigidbody.AddTorque(hit.transform.right * hit.rigidbody.mass * force);
		}			
		
		yield return new WaitForSeconds(Properties.HornSegs);
		
		Horn.animation.CrossFade("hornEnd",0.25f);
		yield return new WaitForSeconds(Horn.animation["hornEnd"].length);
		Horn.gameObject.SetActiveRecursively(false);

		CurrPUpState=PowerUpType.None;
	}
	
	private IEnumerator Start_AvoidObs_PowerUp(){
		StopCurrentPowerUp();
		CurrPUpState=PowerUpType.AvoidObs;
		
		ObjectPoolManager.CreatePooled(PUpsGUIPrefabs.MultiplierPUPObj,new Vector3(0.5f,0.6f,1f),Quaternion.identity);

		// Adding 2 to the level gives levels 1 and 2 the factors 3 and 4. Level 0 would also give
		// 2, so the special case below changes nothing.
		int factor=GetMultiplierFactor();
		
		if (factor == 0) {
			factor=2;
		}else {
			factor+=2;	
		}

		BananaCount.Instance.SetFactorAndShowMultiplier(factor);	
		
		yield return new WaitForSeconds(Properties.MultiplierSegs);
		
		BananaCount.Instance.ResetFactorAndHideMultiplier();

		CurrPUpState=PowerUpType.None;
	}
}

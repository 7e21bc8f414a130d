/*
 * Drives the car's legacy Animation component and two scaling spinner effects. Awake gives every
 * named clip its layer and speed multiplier once, hides the engine, button and power-up parts, and
 * starts the endless coin-effect coroutine. Other code then calls Play, the fly, button and rewind
 * helpers, which look clips up by animType name, so each animType used must match a clip on the
 * component. The coin and button effects are not animated directly: the public methods move a
 * target scale, and coroutines ease the transforms toward it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Multipliers applied to clip speeds, so despite the TimeFactor names a larger value makes a morph
/// clip shorter. The up factor touches up_beg and up_end only; up_loop keeps its own speed.
/// </summary>
[System.Serializable]public class AnimationSpeedFactors
{
    public float ChangeRailAnimationSpeedFactor = 2;
    public float TurboAnimationSpeedFactor = 1.5f;
    public float MorphUpAnimationTimeFactor = 1.0f;
    public float MorphDownAnimationTimeFactor = 1.0f;
    public float MorphThinAnimationTimeFactor = 1.0f;
	public float CornerTurnAnimationFactor = 2.0f;
}

public class CarAnimations : MonoBehaviour
{
	public CarParts carParts;
	public AnimationSpeedFactors AnimSpeedFactors;
	
	//Target values for auxiliary FX's
	Vector3 mTargetCoinsFxScale = Vector3.zero;
	/// <summary>
	/// Scale the button location marker grows to in the tutorial; HideButtonAnimation shrinks it
	/// back to zero.
	/// </summary>
	Vector3 mTargetButtonFxScale = new Vector3(0.0317087F, 0.0366441F, 0.0366441f);

	//=====================================================================================
	//= Unity Hooks
	//=====================================================================================
	
	void Awake()
	{
		//Configure animations in component.
		ConfigureAnimations();
		
		//Disable objects
		carParts.Engine.gameObject.active = false;
		carParts.Button.gameObject.active = false;
		carParts.TopStars.gameObject.SetActiveRecursively(false);
		carParts.HornMagnet.gameObject.SetActiveRecursively(false);
		
	

		// Runs for this component's lifetime; the coin effect only shows once ShowCoinsFX raises
		// the target scale.
		StartCoroutine(CoinsFXUpdate());
	}
	
	//====================================================================
	//= Animations
	//====================================================================
	void ConfigureAnimations()
	{
		//Rail switches
		animation["rail_right"].layer = 2;
		// Speeds are multiplied rather than assigned, so this must run once per component or the
		// factors compound; with the default 2 the rail clips play twice as fast.
		animation["rail_right"].speed *= AnimSpeedFactors.ChangeRailAnimationSpeedFactor;
		animation["rail_left"].layer = 2;
		animation["rail_left"].speed *= AnimSpeedFactors.ChangeRailAnimationSpeedFactor;
		
		//Boosts
		animation["turbo"].layer = 2;
		animation["turbo"].speed *= AnimSpeedFactors.TurboAnimationSpeedFactor;
		
		
		//Crashes
		animation["hit_wall"].layer = 6;
		animation["hit_ground"].layer = 5;
		animation["wreck"].layer = 5;
		animation["death"].layer = 6;
		
		//Morphs
		animation["s_thin1"].layer = 2;
		animation["s_thin1"].speed *= AnimSpeedFactors.MorphThinAnimationTimeFactor; 
		animation["s_thin2"].layer = 2;
		animation["s_thin2"].speed *= AnimSpeedFactors.MorphThinAnimationTimeFactor; 
		
		animation["up_beg"].layer = 2;
		animation["up_beg"].speed *= AnimSpeedFactors.MorphUpAnimationTimeFactor;
			
		animation["up_loop"].layer = 2;
		animation["up_end"].layer = 2;
		animation["up_end"].speed *= AnimSpeedFactors.MorphUpAnimationTimeFactor; 
		
		animation["s_down1"].layer = 2;
		animation["s_down1"].speed *= AnimSpeedFactors.MorphDownAnimationTimeFactor; 
		animation["s_down2"].layer = 2;
		animation["s_down2"].speed *= AnimSpeedFactors.MorphDownAnimationTimeFactor; 
		
		//Fly
		animation["takeoff"].layer = 4;
		animation["fly"].layer = 3;
		animation["landing"].layer = 4;
		
		animation["fly_left"].layer = 4;
		animation["fly_right"].layer = 4;
		
		animation["b_foldup"].layer = 1;
		animation["b_unfold"].layer = 1;
		animation["b_push"].layer = 1;
		
		animation["right_turn"].layer = 2;
		animation["right_turn"].speed *= AnimSpeedFactors.CornerTurnAnimationFactor;
		animation["left_turn"].layer = 2;
		animation["left_turn"].speed *= AnimSpeedFactors.CornerTurnAnimationFactor;
	}
	
	public void Play(animType a)
	{
		string animName = a.ToString();
		// Stopping first rewinds the clip, so replaying one that is already running restarts it
		// from its first frame.
		animation.Stop(animName);
		animation.Play(animName);
	}
	
	public float GetLengthOf(animType a)
	{
		return animation[a.ToString()].length;
	}
	
	
	//Fly Methods
	public void FlyTakeOffAnimation()
	{
		// Stopping by name only halts a LandingAnimation started by name; it keeps a pending
		// landing from switching back to drive during takeoff.
		StopCoroutine("LandingAnimation");
		animation.Play(animType.takeoff.ToString());
		carParts.Engine.gameObject.active = true;
		// Takeoff plays on layer 4 while fly, on layer 3, fades in over 0.25 seconds and takes
		// over once takeoff ends.
		animation.CrossFade(animType.fly.ToString(), 0.25f);
	}
	//Should be called by Morphcar
	IEnumerator LandingAnimation()
	{
		//On landing animation
		animation.Stop(animType.fly.ToString());
		animation.Play(animType.landing.ToString(), PlayMode.StopSameLayer);
		// The engine, drive loop and normal car state are restored only after the landing clip's
		// length has elapsed.
		yield return new WaitForSeconds(GetLengthOf(animType.landing));
		//End fly
		carParts.Engine.gameObject.active = false;
		animation.Play(animType.drive.ToString());
		FlatMorphCar.Instance.SetToState(CarStateType.normal);
	}
	//Show/Hide Button
	public void ShowButtonAnimation()
	{
		animation.Play(animType.b_unfold.ToString());
		// The location marker is animated only in the tutorial; elsewhere ButtonFX keeps whatever
		// scale it had.
		carParts.Button.gameObject.active = true;
		
		//Button Location marker
		if(LevelLoader.Instance.EnvironmentAdmin.IsOnTutorial())
			StartCoroutine(ButtonFXUpdate(mTargetButtonFxScale, 10));
	}
	/// <summary>
	/// Started by name from CarControl.FinishThinControl. The marker shrinks at rate 35 while the
	/// fold-up plays, and both button objects are hidden only after the clip's length.
	/// </summary>
	IEnumerator HideButtonAnimation()
	{
		animation.Play(animType.b_foldup.ToString(), PlayMode.StopSameLayer);
		
		//Button Location marker
		if(LevelLoader.Instance.EnvironmentAdmin.IsOnTutorial())
			StartCoroutine(ButtonFXUpdate(Vector3.zero, 35));
		
		yield return new WaitForSeconds(GetLengthOf(animType.b_foldup));
		carParts.Button.gameObject.active = false;
		carParts.ButtonFX.gameObject.active = false;
	}
	//ReStart looped animation
	public void ReStart()
	{
		// StopAll clears every layer, including crash and flight clips, before the drive loop
		// resumes.
		animation.Play(animType.drive.ToString(), PlayMode.StopAll);
		// A zero target lets the endless coin coroutine shrink any visible coin effect away after
		// a restart.
		mTargetCoinsFxScale = Vector3.zero; //Important
	}
	//Rewind anim
	public IEnumerator RewindCrash()
	{
		string hitwall = animType.hit_wall.ToString();
		float speed = animation[hitwall].speed;
		// The saved speed is restored at the end; in between, the negative value plays hit_wall
		// backwards at twice its configured rate.
		animation[hitwall].speed *= -2;
		animation.Play(hitwall);
		yield return new WaitForSeconds(GetLengthOf(animType.hit_wall)*0.75f); // Approx 160 / 151
		animation.Play(animType.drive.ToString(), PlayMode.StopAll);
		animation[hitwall].speed = speed;
	}

	//===============================================================
	//= Coins FX
	//===============================================================
	IEnumerator CoinsFXUpdate()
	{
		while(true)
		{
			// Closes a fraction of the remaining gap each frame: at 60 fps the factor is 30/60 =
			// 0.5, so half the distance is covered per frame.
			carParts.CoinsFX.localScale = Vector3.Lerp(carParts.CoinsFX.localScale, 
													   mTargetCoinsFxScale, 
													   30* Time.deltaTime);
			//Rotate
			carParts.CoinsFX.localRotation *= Quaternion.Euler(0, 0, 50 * Time.deltaTime);
			yield return new WaitForEndOfFrame();
			
			// Once the x scale passes 0.01, half the 0.02 set by ShowCoinsFX, the target drops
			// back to zero, so each ShowCoinsFX call gives a pulse that grows and then shrinks.
			if(0.02F-carParts.CoinsFX.localScale.x < 0.01f)
				mTargetCoinsFxScale = Vector3.zero;
		}
	}
	
	public void ShowCoinsFX()
	{
		mTargetCoinsFxScale = Vector3.one*0.02f;
	}
  
	/// <summary>
	/// Eases ButtonFX toward TargetScale and ends once the x scale is within 0.0001 of it; when
	/// speed times delta time reaches 1, Lerp clamps and lands on the target that frame.
	/// </summary>
	public IEnumerator ButtonFXUpdate(Vector3 TargetScale, float speed)
	{
		while(true)
		{
			carParts.ButtonFX.localScale = Vector3.Lerp(carParts.ButtonFX.localScale, 
													   TargetScale, 
													   speed * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		
			if(Mathf.Abs(TargetScale.x-carParts.ButtonFX.localScale.x) < 0.0001f)
				break;
		}
	}
}

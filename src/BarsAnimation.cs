/*
 * Lays out the in-game charge and banana bars and slides this HUD group away and back when the
 * game pauses and resumes. Awake turns the object's position into a world Y through the 2D camera.
 * It places the charges bar at an X built from ResolutionHelper plus half its width and a margin
 * of 60 on IPHONE_5 or 30 otherwise, and gives the bananas bar the mirrored X. In tournaments it
 * hides the lateral power-up bars. The pause events, subscribed only while enabled, drive
 * AnimateOut and AnimateIn.
 */
using UnityEngine;

public class BarsAnimation : MonoBehaviour {
	
	public Transform ChargesBar;
	public Transform BananasBar;
	/// <summary>
	/// Resting world Y of the group, computed once in Awake; both animations move relative to it.
	/// </summary>
	private float InY;
	
	public Camera cam2D;
	
	public Transform PowerUpsLateralBars;
	
	private void Awake(){
		Vector3 viewPos = cam2D.ViewportToWorldPoint(ResolutionManager.GetViewportPosition
			(transform.position));
		InY = viewPos.y;
		float newX = (ResolutionHelper.Instance.GetWorldX(
			ResolutionHelper.Instance.GetDefaultViewportX(-768))) + 
			ChargesBar.localScale.x * 0.5f + (
			ResolutionHelper.Instance.GetDeviceAR() == DeviceARType.IPHONE_5 ? 60 : 30);
		ChargesBar.position = new Vector3(newX, ChargesBar.position.y, ChargesBar.position.z);
		BananasBar.position = new Vector3(-newX, BananasBar.position.y, BananasBar.position.z);
		transform.position = new Vector3(transform.position.x, InY, transform.position.z);
		if(GameController.Instance.GPlayData.IsOnTournament())
			PowerUpsLateralBars.gameObject.SetActiveRecursively(false);
	}
	
	private void OnEnable(){
		GameEventsManager.addListener(GameEvents.GamePaused, AnimateOut);
		GameEventsManager.addListener(GameEvents.GameUnPaused, AnimateIn);
	}
	
	private void OnDisable(){
		GameEventsManager.removeListener(GameEvents.GamePaused, AnimateOut);
		GameEventsManager.removeListener(GameEvents.GameUnPaused, AnimateIn);
	}
	
	private void AnimateOut(){
		// Moves 400 units above the resting Y while ignoring time scale, so the tween still runs
		// while paused, and calls DeactivateChildren when it finishes.
		iTween.MoveTo(gameObject, iTween.Hash("position", 
			new Vector3(transform.position.x, InY + 400, transform.position.z), 
			"oncomplete", "DeactivateChildren",
			"ignoretimescale", true,
			"time", 1f, "easeType", iTween.EaseType.easeOutExpo ));
	}
	
	private void DeactivateChildren(){
		// Reactivating the root right after keeps it enabled, so the listeners added in OnEnable
		// stay in place for the unpause event and only the children stay hidden.
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
	}
	
	private void AnimateIn(){
		// Children are switched back on before sliding in, and the KMSCounter instance restarts
		// its CounterUpdate coroutine.
		gameObject.SetActiveRecursively(true);
		iTween.MoveTo(gameObject, iTween.Hash("position", 
			new Vector3(transform.position.x, InY, transform.position.z), 
			"ignoretimescale", true, "time", 1f, "easeType", iTween.EaseType.easeOutExpo ));
		KMSCounter.Instance.StartCoroutine("CounterUpdate");
	}
}

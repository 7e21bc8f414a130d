/*
 * Periodically slides a boost icon in from off-screen with a message that scales up, holds both
 * for timeInsideGame, then hides them again, picking a random icon material each cycle.
 * BoostHookCycle, started once in Start, runs AnimateIn and AnimateOut in turn, and both skip
 * their animation while Challenges.inChallenge is set. Update reacts to the static noSubway and
 * yesSubway flags set elsewhere by hiding or showing the renderers and colliders, then restores
 * the flag so each request applies once.
 */
using UnityEngine;
using System.Collections;

public class BoostHook : MonoBehaviour {
	
	public Transform		boostItemIcon;
	public Transform		boostMsn;
	public 					float			minTimeToAppear = 5f;
	public  				float			maxTimeToAppear = 60f;
	public  				float			timeInsideGame = 2f;
	
	
	public					Material[]		ItemsMat;
	
	private 				float			inGameX;
	private 				float			outGameX;
	
	private 				Vector3			msnNormalScale;
    public static bool noSubway = true;
    public static bool yesSubway = false;
	
	void Awake () {
		// On-screen x is the world x at default viewport x 768, shifted left by half the icon's
		// local x scale; the off-screen x is a fixed 1000.
		inGameX = ResolutionHelper.Instance.GetWorldX(
				ResolutionHelper.Instance.GetDefaultViewportX(768))
				-boostItemIcon.localScale.x*0.5f;
		outGameX = 1000;
		
		// Stores the message's designed scale and collapses it to zero so AnimateIn can grow it
		// back.
		msnNormalScale = boostMsn.localScale;
		boostMsn.localScale = Vector3.zero;
	}

    void Start () {
		StartCoroutine(BoostHookCycle());
	}

    void Update()
    {
        if(noSubway == false)
            {
                boostItemIcon.renderer.enabled = false;
                boostMsn.renderer.enabled = false;
                boostItemIcon.collider.enabled = false;
                boostMsn.collider.enabled = false;
                noSubway = true;
            }
        if(yesSubway == true)
        {
            boostItemIcon.renderer.enabled = true;
            boostMsn.renderer.enabled = true;
            boostItemIcon.collider.enabled = true;
            boostMsn.collider.enabled = true;
            yesSubway = false;
        }
    }
	
	public IEnumerator BoostHookCycle() {
		
		while(true) {
			// Random.Range with ints excludes the upper bound, so the index stays inside ItemsMat.
			int mat_idx =Random.Range(0, ItemsMat.Length);
			boostItemIcon.renderer.material=ItemsMat[mat_idx];
			// Waits to appears
			yield return new WaitForSeconds(  Random.Range(minTimeToAppear, maxTimeToAppear));
			// Each step is awaited, so one cycle lasts the random delay plus the in, hold and out
			// times.
			yield return StartCoroutine(AnimateIn());
			
			yield return new WaitForSeconds(timeInsideGame);
			
			yield return StartCoroutine(AnimateOut());
		}
	}
	
	private IEnumerator AnimateIn() {
		if(!Challenges.inChallenge){
			
			boostItemIcon.gameObject.active = true;
			// On the IPHONE_5 aspect ratio the icon stops 80 units left of inGameX instead of 20;
			// ignoretimescale keeps the tween moving regardless of Time.timeScale.
			iTween.MoveTo(boostItemIcon.gameObject, iTween.Hash(
				"position",new Vector3(inGameX - ((ResolutionHelper.Instance.GetDeviceAR() == DeviceARType.IPHONE_5) ? 80 : 20), boostItemIcon.position.y,  boostItemIcon.position.z), 
				"ignoretimescale", true,
				"time",1f, 
				"easeType",iTween.EaseType.easeOutExpo));
			
			// msn Anim
			yield return new WaitForSeconds(0.9f);
			boostMsn.gameObject.active = true;
			iTween.ScaleTo(boostMsn.gameObject, iTween.Hash(
				"scale",msnNormalScale, 
				"ignoretimescale", true,
				"time",1f, 
				"easeType",iTween.EaseType.easeOutExpo));
		
			yield return new WaitForSeconds(1f);
		}else
			yield return 0;
		
	}
	
	private IEnumerator AnimateOut() {
		if(!Challenges.inChallenge){
			
			// The message shrinks first; 0.9 s later it is deactivated and the icon slides out,
			// then the icon is deactivated after another 0.9 s.
			iTween.ScaleTo(boostMsn.gameObject, iTween.Hash(
				"scale",Vector3.zero, 
				"ignoretimescale", true,
				"time",1f, 
				"easeType",iTween.EaseType.easeOutExpo));
			
			// msn Anim
			yield return new WaitForSeconds(0.9f);
			boostMsn.gameObject.active = false;
			iTween.MoveTo(boostItemIcon.gameObject, iTween.Hash(
				"position",new Vector3(outGameX, boostItemIcon.position.y,  boostItemIcon.position.z), 
				"ignoretimescale", true,
				"time",1f, 
				"easeType",iTween.EaseType.easeOutExpo));
			
			yield return new WaitForSeconds(0.9f);
			boostItemIcon.gameObject.active = false;
		}else
			yield return 0;
		
	}
}

/*
 * Plays a sibling's Animation when the player enters this trigger. The speed is shared by all
 * instances and changed through the two static methods.
 */
using UnityEngine;

public class AnimTrigger : MonoBehaviour {
	
	private Animation CompToAnimate;
	private static float mSpeed = 1f;
	
	void Search()
	{
		foreach(Transform tr in transform.parent)
		{
			if (tr.name != name)
			{
				CompToAnimate = tr.GetComponent<Animation>();
			}
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player")
		{
			Search();
			if (CompToAnimate == null)
			{
				Debug.LogWarning("EXCEPTION: AnimTrigger:: Animation Component is EMPTY!");
				return;
			}
			
			CompToAnimate[CompToAnimate.clip.name].speed = mSpeed;
			CompToAnimate.Play();
		}
	}
	public static void ResetAnimationSpeed(){
		mSpeed = 1f;
	}
	
	/// <summary>
	/// Compounds on the current speed: from 1, a percent of 0.1 gives 1.1, and a second call gives
	/// 1.21.
	/// </summary>
	public static void IncreaseAnimationSpeed(float percent){
		mSpeed += mSpeed*percent;
	}
}

/*
 * Animates this GUITexture's pixel inset from its authored rectangle to TargetInset with a linear
 * iTween, snapping back and repeating nLoops times before returning the object to the pool.
 */
using UnityEngine;
using System.Collections;

public class FingerTip : MonoBehaviour {

	public Rect TargetInset;
	public int nLoops = 3;
	public float AnimationTime = 1f;

	private Rect DefaultInset;

	void Awake () {
		DefaultInset = guiTexture.pixelInset;
	}
	
	void Start(){
		setInset( DefaultInset );
		StartCoroutine(Animate());
	}

	IEnumerator Animate() {

		int n=0;

		while(n < nLoops) { 

			// iTween calls setInset by name on each update, so renaming that method would stop the
			// animation.
			iTween.ValueTo (gameObject, iTween.Hash ("from", DefaultInset, "to", TargetInset, "onupdate", "setInset","time",AnimationTime, "easeType", iTween.EaseType.linear));
			yield return new WaitForSeconds(AnimationTime); 

			// Snaps back to the start rectangle so that each loop begins from the same place.
			setInset( DefaultInset );
			n++;

		}

		ObjectPoolManager.DestroyPooled(gameObject); 

	}

	void setInset( Rect r ) {
		guiTexture.pixelInset = r;
	}

}

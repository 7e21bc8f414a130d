/*
 * Plays the frames array as a flipbook on this object's GUITexture, repeating it nLoops times,
 * then returns the object to the object pool.
 */
using UnityEngine;
using System.Collections;

public class AnimTip : MonoBehaviour {
	
	public float FPS = 4f;
	public int nLoops = 3;
	public Texture2D[] frames;
	
	private int nFrames;
	private float fLength;

	void Awake () {
		nFrames = frames.Length;
		// Seconds per frame: at FPS 4 each frame shows for 0.25 s, so 3 loops of 5 frames last
		// 3.75 s.
		fLength = 1f/FPS;
	}

	void Start(){
		StartCoroutine(Animate());
	}

	IEnumerator Animate() {

		// With no frames the object still stays up for four frame lengths (1 s at FPS 4) before
		// going back to the pool.
		if( nFrames==0 ) {
			yield return new WaitForSeconds(4f*fLength);
			ObjectPoolManager.DestroyPooled(gameObject); 
			yield break;
		}

		int nLoop=0;

		while(nLoop<nLoops) { 
			int currFrame = 0;
			while( currFrame < nFrames ) {
				guiTexture.texture = frames[ currFrame ];
				yield return new WaitForSeconds(fLength); 
				currFrame++;
			}
			nLoop++;
		}
	
		ObjectPoolManager.DestroyPooled(gameObject); 

	}

}

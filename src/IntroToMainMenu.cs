/*
 * Shows a simulated loading bar while scene 1 loads additively, then sets ShowChallenge and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class IntroToMainMenu : MonoBehaviour {
	public 		Transform bar;
	
	public 		static	 	bool	ShowChallenge = false;
	
	private		float		progress = 0f;
	private		bool		updating = true;
	


	void Awake () {
		UpdateBar();
	}

	IEnumerator Start () {
		yield return new WaitForSeconds(0.5f);
		
		Application.LoadLevelAdditiveAsync(1);
		
		StartCoroutine(BarUpdateCycle());
	}
	
	private IEnumerator BarUpdateCycle() {
		float rate = 0.009f;
		while(updating) {
			UpdateBar();
			yield return new WaitForEndOfFrame();
			// Progress grows by rate each frame; while it is between 0.3 and 0.325, each step
			// pauses up to 0.4 s and adds 0.01 to rate.
			progress += rate;
			
			// extra loading pause
			if(progress >0.3f && progress<0.325f) {
				yield return new WaitForSeconds(Random.Range(0f, 0.4f));
				rate+=0.01f;
			} else if(progress>=1f) {
				updating = false;
			}
		}
		
		progress = 1;
		UpdateBar() ;
	
		yield return new WaitForSeconds(1f);
		ShowChallenge = true;
		Destroy(gameObject);
	}
	
	private void UpdateBar() {
		// Linear blend: progress 0 gives x -323.94 and width scale 1, progress 1 gives x 7.56 and
		// width 663.
		bar.localPosition =new Vector3((progress)*7.562927f + (1f-progress)*(-323.9370737f),-847.2131348f, 7);
		bar.localScale = new Vector3(progress*663+(1f-progress),37, 1);
	}
}

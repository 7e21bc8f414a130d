/*
 * After a 0.1 s delay, drops this object with a bouncing tween, then sends ActivateControls to the
 * root object once the tween time has passed.
 */
using UnityEngine;
using System.Collections;

public class TableroGUIAnim : MonoBehaviour {

	public float AnimationTime = 1f;
	public float DefaultYScale = 1000.1f;

	IEnumerator Start () {

		yield return new WaitForSeconds(0.1f);
		float val = DefaultYScale - transform.localScale.y;

		// The target y is lowered by the current y scale plus half its gap to DefaultYScale: y 0,
		// scale 1000 and default 1000.1 give -1000.05.
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3( 0, transform.position.y-transform.localScale.y-val*0.5f, -1f ), "time", AnimationTime, "easeType", iTween.EaseType.bounce));

		yield return new WaitForSeconds(AnimationTime);
		transform.root.SendMessage("ActivateControls");
	}
}

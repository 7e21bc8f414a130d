using UnityEngine;
using System.Collections;

public class LoadingCone : MonoBehaviour {
	
	/// <summary>
	/// The white lines that are in the cone
	/// </summary>
	public 		Transform[] 	whiteLines;
	/// <summary>
	/// The cone limits to white line may travel (Limits should be (cone.height/2, cone.height)
	/// </summary>
	public		Vector2			HeightLimits;
	/// <summary>
	/// scales for the [cone.height/2, cone.height] lengths of cyclinder
	/// </summary>
	public		Vector3[]		ScaleLimits;
	/// <summary>
	/// black alpha transparent material used in the line
	/// </summary>
	public		Material		blackAlphaMat;
	
	// Use this for initialization
	IEnumerator Start () {
		// Lines climb 5 units every 0.025 s and wrap to the bottom limit after passing the top.
		float dY = 5f;
		while(true) {
			foreach(Transform t in whiteLines) {
				t.position+=Vector3.up*dY;
				t.position = ClampHeightToLimits(t.position);
				
				t.localScale = GetScaleForThisHeight(t.position.y);
			}
			yield return new WaitForSeconds(0.025f);
		}
	}
	
	Vector3 ClampHeightToLimits(Vector3 p) {
		if(p.y > HeightLimits.y)
			p.y = HeightLimits.x;
	
		return new Vector3(p.x, p.y, p.z);
	}
	
	Vector3 GetScaleForThisHeight(float y) {
		// 0 at the bottom limit, 1 at the top; the scale blends ScaleLimits[0] to ScaleLimits[1].
		// Equal limits divide by zero.
		float percent = (y-HeightLimits.x)/(HeightLimits.y-HeightLimits.x);
		return (1-percent)*ScaleLimits[0] + (percent)*ScaleLimits[1];
	}
}

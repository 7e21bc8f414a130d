/*
 * Shows the third Skies texture on backGround; Skies needs at least three entries.
 */
using UnityEngine;

public class Background : MonoBehaviour {
	public Texture2D[] Skies;
	public GameObject backGround;
	
	// Use this for initialization
	void Start () {
		backGround.renderer.material.mainTexture = Skies[2];
		
	}
}

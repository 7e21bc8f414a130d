/*
 * MonoBehaviour with a private clicked flag that Update checks every frame.
 */
using UnityEngine;
using Welderex;

public class WelderexBuy : MonoBehaviour {
	
	private bool clicked;
	
	void Start () {
	
	}
	
	void Update () {
		
		if (clicked) {
		}
	}
}

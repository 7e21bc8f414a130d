/*
 * Serializable curve settings of a group, passed to LevelLoader.CurveWorldAnimation.
 */
using UnityEngine;
using System;

[Serializable]
public class CurveAttributes{
	
	public Vector2 cDestinyLimit;
	
	public float cTime;
}

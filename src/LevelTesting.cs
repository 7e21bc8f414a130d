/*
 * Serializable testing switches: curve controls, tutorial start, curve offsets and a run-count
 * reset.
 */
using UnityEngine;

[System.Serializable]
public class LevelTesting{
	public bool UseCurveControls = true;
	public bool StartOnTutorial;
	
	public float CurveXOffset;
	public float CurveYOffset;
	
	public bool resetNRuns;
	
}

/*
 * Serializable set of tunable speed, turbo, acceleration, flight and dying/crash factor defaults;
 * it contains no logic that applies them.
 */
using UnityEngine;


[System.Serializable]public class PhysicsProperties
{
	//Speeds
	public float SpeedTopLimit = 120f;
	public float SpeedStartValue = 40f;
	public float SpeedPercentIncrease = 0.2f;
    public float IObjectsSpeedPercentIncrease = 0.2f;
	public float SpeedMinutesTimeToIncrease = 3.0f;
	public float TurboMaxSpeed = 120f;
	public float AccelTime = 0.01f;	
	
	//Fly height Parameters
	public float SecondsFlying = 3.0f;
	public float FlyingHeight = 7.0f;
	
	public float RestFactorWhenDying = 2.0f;
	public float RestFactorWhenCrash = 4.0f;
}

/*
 * Groups the car's box collider transform and front and rear wheel colliders.
 */
using UnityEngine;

[System.Serializable]public class CarColliders
{
	public Transform 		CarBoxCollider;
	public WheelCollider 	FrontWheel; 
	public WheelCollider 	RearWheel;
}

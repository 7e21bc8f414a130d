/*
 * Declares crash kinds and three callback signatures, one passing a FlatMorphCar's velocity.
 */
using UnityEngine;

public enum ObsCrashType {
	blueTrucks,
	greenCar,
	deliveryTruck,
	cow,
	trollie,
	anyother
};

public delegate void VoidCallback();  

public delegate void SpeedCallback(FlatMorphCar me,float velocity);  

public delegate void SetObsCrashTypeCB(ObsCrashType value);

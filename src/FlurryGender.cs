/*
 * Declares two gender values; MALE is zero, the enum's default value.
 */
using UnityEngine;



public enum FlurryGender
{
	MALE,
	FEMALE
}

/*
 * Declares seven camera-follow modes, valued zero to six in order.
 */
using UnityEngine;

public enum CamFollowType 
{
	Normal,
	Below,
	Near,
	Far,
	High,
	left,
	right
}

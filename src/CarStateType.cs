/*
 * Declares seven car states, valued zero to six in declared order.
 */
using UnityEngine;




public enum CarStateType 
{
	normal,
	dead,
	turning,
	flying,
	entering_subway,
	exiting_subway,
	landing
}

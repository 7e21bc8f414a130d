/*
 * Declares four finger-move kinds; NONE is zero, so it's the default.
 */
using UnityEngine;

public enum FingerMoveType
{
	NONE,
	TAB_CHANGE,
	ROLL_OVER,
	SCROLL_ITEMS
}

/*
 * Declares rotation sides and control modes; center and Normal are defaults.
 */
using UnityEngine;


public enum ERotType {
	center,    
	right,
	left
}

public enum ControlType {
	Normal,
	WithButton, 
	OnTurn
}

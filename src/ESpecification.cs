/*
 * Set on each environment prefab: the sector ids it can host and its camera far distance.
 */
using UnityEngine;

public class ESpecification : MonoBehaviour {
	
	public int[] sectorsAssociated;
	public float cameraFar = 160f;
}

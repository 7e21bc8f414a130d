/*
 * Resets the point to its Awake-time local position on Start, and draws a black wire-sphere gizmo.
 */
using UnityEngine;

public class PathPoint : MonoBehaviour {
	private Vector3 DefaultPos;
	private float radius=1f;
	
	void Awake(){
		DefaultPos=transform.localPosition;
	}

	void Start () {
		transform.localPosition=DefaultPos;
	}
		
	void OnDrawGizmos(){
		Gizmos.color=Color.black;
		Gizmos.DrawWireSphere(transform.position,radius);
	}

}

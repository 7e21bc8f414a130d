/*
 * Stores the listed children's local positions in Awake, then on Start puts them back and turns
 * their colliders on.
 */
using UnityEngine;

public class IObjectReset : MonoBehaviour {
	
	public Transform[] ChildsToReset;
	
	private Vector3[] localPositions;
	
	void Awake()
	{
		if(ChildsToReset != null)
		{
			localPositions = new Vector3[ChildsToReset.Length];
			int i = 0;
			foreach(Transform c in ChildsToReset)
			{
				localPositions[i] = c.localPosition;
				i++;
			}
		}
	}
	
	void Start () {
		
		int i = 0;
		foreach(Transform child in ChildsToReset)
		{
			Re_Set(child, i);
			i++;
		}
	}
	
	void Re_Set(Transform T, int index){
		Collider c = T.GetComponent<Collider>();
		
		if(c != null)
			c.enabled = true;
		
		// The index follows ChildsToReset order, which matches the array filled in Awake.
		T.localPosition = localPositions[index];
	}
}

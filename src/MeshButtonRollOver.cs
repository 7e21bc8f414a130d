/*
 * Highlights parts of a shared mesh by vertex alpha: index i owns vertices 4i to 4i+3, set to
 * alpha 0.2 on roll-over and back to 1 on roll-out.
 */
using UnityEngine;

public class MeshButtonRollOver : MonoBehaviour {

	public Mesh M;
	
	

	void Awake() 
	{
		// Clears indices 0 to 2, then places the object at the world point for its viewport
		// position, keeping its own z.
		for(int i =0; i< 3; ++i)
			RollOverOut(i);
		
		Vector3 v = Camera.main.ViewportToWorldPoint(ResolutionManager.GetViewportPosition(transform.position));
		v.z = transform.position.z;
		transform.position = v;
	}

	public void RollOverIn(int i) {
		Color[] c = M.colors;
		c[4*i] = new Color(1,1,1, 0.2f);
		c[4*i+1] = new Color(1,1,1, 0.2f);
		c[4*i+2] = new Color(1,1,1, 0.2f);
		c[4*i+3] = new Color(1,1,1, 0.2f);
		M.colors = c;
		
	}
	
	public void RollOverOut(int i) {
		Color[] c = M.colors;
		c[4*i] = new Color(1,1,1, 1);
		c[4*i+1] = new Color(1,1,1, 1);
		c[4*i+2] = new Color(1,1,1, 1);
		c[4*i+3] = new Color(1,1,1, 1);
		M.colors = c;
	}
}

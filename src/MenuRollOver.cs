/*
 * Highlights one of six quad items in a shared mesh by vertex colour, using full alpha for in and
 * 0.2 alpha for out. Awake lights all six, then moves the object from its authored default-layout
 * position to the same viewport point on this screen.
 */
using UnityEngine;

public class MenuRollOver : MonoBehaviour {

	
	public Mesh M;

	void Awake(){
		for (int i=0; i<6; i++) {
			RollOverIn( i );
		}

        Vector3 pos = Camera.main.ViewportToWorldPoint( ResolutionManager.GetViewportPosition( transform.position ) );
        pos.z = transform.position.z;
        transform.position = pos;

	}

	public void RollOverOut(int i){
		Color[] colors = M.colors;
		// Item i owns vertices 4i to 4i+3, so item 2 uses vertices 8 to 11.
		colors[4*i+0] = new Color( 1f,1f,1f,0.2f );
		colors[4*i+1] = new Color( 1f,1f,1f,0.2f );
		colors[4*i+2] = new Color( 1f,1f,1f,0.2f );
		colors[4*i+3] = new Color( 1f,1f,1f,0.2f );
		
		// Mesh.colors returns a copy, so the edited array has to be assigned back.
		M.colors = colors;
	}
	
	public void RollOverIn(int i){
		Color[] colors = M.colors;
		colors[4*i+0] = new Color( 1f,1f,1f,1f );
		colors[4*i+1] = new Color( 1f,1f,1f,1f );
		colors[4*i+2] = new Color( 1f,1f,1f,1f );
		colors[4*i+3] = new Color( 1f,1f,1f,1f );
		M.colors = colors;
	}
}

/*
 * Fits a world-space object to the screen. Unless OnlyRescale is set, its position is read as a
 * point in a reference layout, turned into a viewport point and placed there through the main
 * camera; Rescale then scales x and y by the device's size ratio.
 */
using UnityEngine;

public class PlaneElement : MonoBehaviour {

	public bool Rescale;
	public bool useHeightClue;
	public bool OnlyRescale;
	public bool UseAnchorViewPort;
	public Vector3 AnchorViewPort;
	public bool UseCustomWidthAndHeight;

	public float MinScaleRatio = 0.5f;
	public Vector2 CustomDims = new Vector2( 3072, 2048 );

	
	void Awake () {
		SetResolution ();
	}
	
	void SetResolution() {

		if( OnlyRescale == false ) {

			// A set AnchorViewPort is used as it is; otherwise the position is converted against
			// 1536 by 2048 or against CustomDims, so x 0 maps to 0.5.
			Vector3 vp = AnchorViewPort;
			if( !UseAnchorViewPort ) {
				if( UseCustomWidthAndHeight )
					vp = ResolutionManager.GetViewportPosition( transform.position, CustomDims.x, CustomDims.y );
				else 
					vp = ResolutionManager.GetViewportPosition( transform.position );
			}

			Vector3 pos = Camera.main.ViewportToWorldPoint( vp );
			pos.z = transform.position.z;
			transform.position = pos;

		}

		// The z scale becomes 1.
		if( Rescale )
			transform.localScale = ResolutionManager.GetDeviceLocalScale( transform.localScale, MinScaleRatio, !useHeightClue );
	}

}

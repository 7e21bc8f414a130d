/*
 * Resizes this GUITexture for the screen when it wakes, then passes the new inset down to its
 * dependent elements, which place themselves from it and pass their own insets on in turn.
 */
using UnityEngine;

public class GuiTextureElement : MonoBehaviour {

	public Vector3 LocalUniversalAnchorPos;
	public bool verticalMirror;
	public bool HorizontalMirror;
    public bool CenteredInset;
	public bool UseHeightClue;
	public GuiTextureElementDependent[] DependentGUIElements;
    public float MinScaleRatio = 0.35f;
	
	///////////METHODS//////////////
	
	void Awake () {
		SetResolution ();
	}
	
	void SetResolution() {

		transform.localPosition = LocalUniversalAnchorPos;

        // Scales by the width ratio unless UseHeightClue is set; a 200-wide inset on a 768-wide
        // screen becomes 100 wide.
        Rect newGuiTextureInset = ResolutionManager.GetInsetForThisDevice(guiTexture.pixelInset, MinScaleRatio, !UseHeightClue);

        if( CenteredInset ) {
			// Centring puts the middle of the texture on the anchor, so width 100 gives x -50;
			// mirroring instead puts the right or top edge on it.
			newGuiTextureInset.x = -newGuiTextureInset.width *0.5f ;
			newGuiTextureInset.y = -newGuiTextureInset.height *0.5f ;
		} else {
			if( verticalMirror )
				newGuiTextureInset.x = - newGuiTextureInset.width;
			if( HorizontalMirror )
				newGuiTextureInset.y = - newGuiTextureInset.height;
		}

		guiTexture.pixelInset = newGuiTextureInset;

		foreach( GuiTextureElementDependent D in DependentGUIElements )
			D.SetResolutionFrom( newGuiTextureInset );

	}
}

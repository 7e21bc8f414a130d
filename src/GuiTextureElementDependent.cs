/*
 * A child element that does not size itself when it wakes. Its parent's call to SetResolutionFrom
 * scales it by the width ratio, starts it at the parent's inset corner, shifts it by a fraction of
 * the parent's size, and passes its own inset on to its dependents.
 */
using UnityEngine;

public class GuiTextureElementDependent : GuiTextureElement {

	public Vector2 OffsetPercent = Vector2.zero;
	
	/// <summary>
	/// This empty Awake replaces the base class's Awake, so a dependent is sized only through its
	/// parent.
	/// </summary>
	void Awake () {
	}

	public virtual void SetResolutionFrom( Rect refInset ) {

		transform.localPosition = LocalUniversalAnchorPos;

		Rect newGuiTextureInset = ResolutionManager.GetInsetForThisDevice(guiTexture.pixelInset, MinScaleRatio );
		newGuiTextureInset.x = refInset.x;
		newGuiTextureInset.y = refInset.y;
		
		if( CenteredInset ) {
			newGuiTextureInset.x += -newGuiTextureInset.width *0.5f ;
			newGuiTextureInset.y += -newGuiTextureInset.height *0.5f ;
		}
		
		if( verticalMirror )
			newGuiTextureInset.x += - newGuiTextureInset.width;
		if( HorizontalMirror )
			newGuiTextureInset.y += - newGuiTextureInset.height;
	

		//KEY
		newGuiTextureInset.x += refInset.width * OffsetPercent.x;
		// OffsetPercent is a fraction of the parent's size: with a parent at x -50 and width 100,
		// an OffsetPercent.x of 0.5 moves x by 50.
		newGuiTextureInset.y += refInset.height * OffsetPercent.y;

		guiTexture.pixelInset = newGuiTextureInset;

		foreach( GuiTextureElementDependent D in DependentGUIElements )
			D.SetResolutionFrom( newGuiTextureInset );

	}

}

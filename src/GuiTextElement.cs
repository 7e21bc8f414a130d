/*
 * Places a GUIText relative to its parent's new inset and scales its font by the parent's width
 * against DefaultRefWidth, never going below MinFontSize.
 */
using UnityEngine;

public class GuiTextElement : GuiTextureElementDependent {

    public int MinFontSize = 26;
    public float DefaultRefWidth = 542f;

    public override void SetResolutionFrom( Rect refInset ) {

		transform.localPosition = LocalUniversalAnchorPos;

		Vector2 newPixelOffset = new Vector2( refInset.x + refInset.width * OffsetPercent.x, refInset.y + refInset.height * OffsetPercent.y );
		guiText.pixelOffset = newPixelOffset;

		// Scales from the current font size, so each call scales again: a width of 271 against 542
		// halves 40 to 20, which is then raised to 26.
		int newFontSize = Mathf.FloorToInt( refInset.width / DefaultRefWidth * guiText.fontSize );
        guiText.fontSize = newFontSize < MinFontSize ? MinFontSize : newFontSize;
	}

}

/*
 * Scales UI sizes from a 1536 by 2048 design resolution to the screen. Screen width and height are
 * read once, on the first call that needs them, and kept together with their ratios to the design
 * size; later changes to the screen size are not picked up. Each scaling call multiplies by the
 * width or height ratio, raised to a floor of minRatio. The viewport helpers map design-space
 * positions centred on 0 to viewport coordinates from 0 to 1.
 */
using UnityEngine;

public class ResolutionManager {

	private const int m_defaultWidth = 1536;
	private const int m_defaultHeight = 2048;

	private static int m_dWidth;
	private static int m_dHeight;
	private static float m_dWidthRatioToDefault;
	private static float m_dHeightRatioToDefault;

	private static bool m_hasBeenSet = false;

	public static bool HasBeenSet() {
		return m_hasBeenSet;
	}

	public static void SetResolution() {
		// A second call only logs a warning, so the cached values stay those of the first call.
		if( m_hasBeenSet ) {
			Debug.LogWarning("ResoulutionManager: Resolution has been set already!");
			return;
		}

		m_dWidth = Screen.width;
		m_dHeight = Screen.height;
		// Float division, so a 768-wide screen gives 0.5.
		m_dWidthRatioToDefault = m_dWidth / (float)m_defaultWidth;
		m_dHeightRatioToDefault = m_dHeight / (float)m_defaultHeight;
		m_hasBeenSet = true;
	}

	public static Rect GetInsetForThisDevice( Rect InGuiTextureInset, float minRatio = 0.5f, bool RespectToWidth = true ) {
		if( !m_hasBeenSet ) SetResolution();

		float ratio;
		if( RespectToWidth ) {
			// The floor keeps small screens from shrinking elements too much: a 640-wide screen
			// gives 0.417, which the default minRatio lifts to 0.5.
			ratio = m_dWidthRatioToDefault < minRatio ? minRatio : m_dWidthRatioToDefault;
			// Only the size is scaled; x and y stay as authored, and the callers reposition the
			// element.
			return new Rect( InGuiTextureInset.x, InGuiTextureInset.y, InGuiTextureInset.width * ratio, InGuiTextureInset.height * ratio );
		}

		ratio = m_dHeightRatioToDefault < minRatio ? minRatio : m_dHeightRatioToDefault;
		return new Rect( InGuiTextureInset.x, InGuiTextureInset.y, InGuiTextureInset.width * ratio, InGuiTextureInset.height * ratio );
	}

	public static float GetDeviceScaledValue( float valueIn, float minRatio = 0.5f, bool RespectToWidth = true ) {
		if( !m_hasBeenSet ) SetResolution();

		if( RespectToWidth )
			return valueIn * ( m_dWidthRatioToDefault < minRatio ? minRatio : m_dWidthRatioToDefault );

		return valueIn * ( m_dHeightRatioToDefault < minRatio ? minRatio : m_dHeightRatioToDefault );
	}

	public static Vector3 GetDeviceLocalScale( Vector3 inputScale, float minRatio = 0.5f, bool RespectToWidth = true ) {
		if( !m_hasBeenSet ) SetResolution();

		float ratio;
		if( RespectToWidth ) {
			ratio = m_dWidthRatioToDefault < minRatio ? minRatio : m_dWidthRatioToDefault;
			// The z scale is set to 1 rather than scaled.
			return new Vector3( inputScale.x * ratio, inputScale.y * ratio, 1f );
		}

		ratio = m_dHeightRatioToDefault < minRatio ? minRatio : m_dHeightRatioToDefault;
		return new Vector3( inputScale.x * ratio, inputScale.y * ratio, 1f );
	}

	public static Vector3 GetViewportPosition( Vector3 worldPos ) {
		// The point x 0, y 0 maps to 0.5, 0.5, the screen centre, and z passes through unchanged.
		// These overloads read no screen data, so they need no prior setup.
		Vector3 vp = new Vector3( (worldPos.x + m_defaultWidth * 0.5f)/m_defaultWidth, (worldPos.y + m_defaultHeight * 0.5f)/m_defaultHeight, worldPos.z );
		return vp;
	}

    public static Vector3 GetViewportPosition(Vector3 worldPos, float CustomWidth, float CustomHeight) {
        Vector3 vp = new Vector3((worldPos.x + CustomWidth * 0.5f) / CustomWidth, (worldPos.y + CustomHeight * 0.5f) / CustomHeight, worldPos.z);
        return vp;
    }

	public static int GetDefaultWidth() {
		if( !m_hasBeenSet ) SetResolution();
		return m_defaultWidth;
	}

	public static int GetDefaultHeight() {
		if( !m_hasBeenSet ) SetResolution();
		return m_defaultHeight;
	}

	public static int GetDeviceWidth() {
		if( !m_hasBeenSet ) SetResolution();
		return m_dWidth;
	}

	public static int GetDeviceHeight() {
		if( !m_hasBeenSet ) SetResolution();
		return m_dHeight;
	}

}

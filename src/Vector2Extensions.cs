using UnityEngine;

/// <summary>
/// A screen point as the Vector3 that Camera.ScreenPointToRay takes.
/// </summary>
public static class Vector2Extensions {
	public static Vector3 ToV3(this Vector2 v) {
		return new Vector3(v.x, v.y, 0f);
	}
}

// Stand-in for the Unity engine's Input and Screen: touches the host feeds for a frame, with the mouse
// simulated from the first touch as on a phone; a screen of the size the host sets.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Touches exist only between the host's BeginFrame, which takes the next fed array or none,
	/// and EndFrame. The mouse keeps the last first-touch position.
	/// </summary>
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] current = new Touch[0];
		internal static readonly Queue<Touch[]> fed = new Queue<Touch[]>();
		static Vector3 mouse;

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && current.Length > 0 && current[0].phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && current.Length > 0 && (current[0].phase == TouchPhase.Ended || current[0].phase == TouchPhase.Canceled); }
		public static bool GetMouseButton(int button) { return button == 0 && current.Length > 0; }

		internal static void BeginFrame()
		{
			current = fed.Count > 0 ? fed.Dequeue() : new Touch[0];
			if (current.Length > 0) mouse = current[0].position;
		}
		internal static void EndFrame() { current = new Touch[0]; }
		internal static void Reset() { fed.Clear(); current = new Touch[0]; mouse = Vector3.zero; }
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class Screen
	{
		public static int width { get; internal set; } = 640;
		public static int height { get; internal set; } = 960;
		/// <summary>
		/// Always 326 here, while Unity reports the device's value.
		/// </summary>
		public static float dpi { get { return 326f; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; }
	}
}

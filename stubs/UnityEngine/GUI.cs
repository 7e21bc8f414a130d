// Stand-in for the Unity engine's GUI elements and immediate GUI: GUITexture and GUIText keep their state and
// take the screen rectangle Unity gives them, GUILayer.HitTest finds the element under a screen point, and
// GUI.Button answers true when the host's tap ends inside its rectangle. Nothing is drawn.
using System.Linq;

namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
		public virtual Rect GetScreenRect() { return GetScreenRect(null); }
		public virtual Rect GetScreenRect(Camera camera)
		{
			Vector3 p = transform.position, s = transform.localScale;
			return new Rect(p.x * Screen.width - s.x * Screen.width / 2f, p.y * Screen.height - s.y * Screen.height / 2f, s.x * Screen.width, s.y * Screen.height);
		}
		public bool HitTest(Vector3 screenPosition) { return HitTest(screenPosition, null); }
		public bool HitTest(Vector3 screenPosition, Camera camera) { return GetScreenRect(camera).Contains(screenPosition); }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }
		public override Rect GetScreenRect(Camera camera)
		{
			Rect r = base.GetScreenRect(camera), inset = pixelInset;
			return new Rect(r.x + inset.x + r.width / 2f, r.y + inset.y + r.height / 2f, r.width + inset.width, r.height + inset.height);
		}
	}

	public class GUIText : GUIElement
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public Material material { get; set; }
		public Vector2 pixelOffset { get; set; }
		public int fontSize { get; set; } = 16;
		public TextAnchor anchor { get; set; }
		public override Rect GetScreenRect(Camera camera)
		{
			Vector3 p = transform.position;
			float size = fontSize > 0 ? fontSize : 16;
			return new Rect(p.x * Screen.width + pixelOffset.x, p.y * Screen.height + pixelOffset.y - size, text.Length * size * 0.6f, size);
		}
	}

	public class GUILayer : Behaviour
	{
		/// <summary>The element under the screen point, the nearest (highest z) where several overlap.</summary>
		public GUIElement HitTest(Vector3 screenPosition)
		{
			return World.behaviours.OfType<GUIElement>().Where(e => e.isActiveAndEnabled && e.HitTest(screenPosition))
				.OrderByDescending(e => e.transform.position.z).FirstOrDefault();
		}
	}

	public static class GUI
	{
		static bool clicked;
		static Vector2 click;

		// Before each OnGUI: a tap that ended this frame is a click at that point (GUI space, y down).
		internal static void BeginPass()
		{
			clicked = Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended;
			if (clicked) click = new Vector2(Input.GetTouch(0).position.x, Screen.height - Input.GetTouch(0).position.y);
		}

		public static bool Button(Rect position, string text) { return clicked && position.Contains(click); }
		public static bool Button(Rect position, Texture image) { return clicked && position.Contains(click); }
		public static void Label(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }
	}
}

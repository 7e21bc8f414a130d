// Stand-in for the Unity engine: plain placeholders of the physics, GUI, rendering, audio and keyboard classes until their behaviour comes.
namespace UnityEngine
{
	public static class Physics { internal static System.Collections.Generic.List<Collider> colliders = new System.Collections.Generic.List<Collider>(); internal static void Step(float dt) { } internal static void Reset() { } }
	public class Collider : Component { }
	public static class GUI { internal static void BeginPass() { } }
	public class Renderer : Component { } public class Rigidbody : Component { } public class Animation : Behaviour { } public class AudioSource : Behaviour { } public class Camera : Behaviour { } public class GUIText : Behaviour { } public class GUITexture : Behaviour { }
	public class TouchScreenKeyboard { internal static void Feed(string s) { } internal static void Reset() { } }
	public class WWW { public bool isDone; }
}

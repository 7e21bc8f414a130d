using UnityEngine;

/// <summary>The host's parts that the tests build: prefabs registered with Resources.</summary>
static class Prefabs
{
	/// <summary>The trophy pop-up: TrophieAnimation with its two text meshes.</summary>
	public static GameObject Trophy()
	{
		using (UnityHost.Assets())
		{
			var trophy = new GameObject("GenericTrophie");
			trophy.transform.localScale = new Vector3(1f, 50f, 1f);
			var anim = trophy.AddComponent<TrophieAnimation>();
			anim.TextInfo = Child<TextMesh>(trophy, "Text");
			anim.Reward = Child<TextMesh>(trophy, "Reward");
			UnityHost.Register("Prefabs/GenericTrophie", trophy);
			return trophy;
		}
	}

	public static T Child<T>(GameObject parent, string name) where T : Component
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child.AddComponent<T>();
	}
}

static class App
{
	public static readonly string PrefsFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-prefs.json");

	/// <summary>The player quits (prefs saved) and the game starts again reading them; the backend keeps its state.</summary>
	public static void Restart()
	{
		UnityHost.Quit();
		UnityHost.Reset();
		UnityHost.SetPrefsFile(PrefsFile);
		Prefabs.Trophy();
	}
}

/// <summary>The screens' scene parts: a main camera and buttons under screen points.</summary>
static class Scene
{
	/// <summary>An orthographic main camera at the origin looking down +z: the screen's centre is world (0, 0).</summary>
	public static Camera MainCamera()
	{
		var cam = new GameObject("Main Camera").AddComponent<Camera>();
		cam.tag = "MainCamera";
		cam.orthographic = true;
		cam.orthographicSize = 5f;
		return cam;
	}

	/// <summary>A named button collider 10 units in front of the main camera at world (x, y).</summary>
	public static Transform Button(string name, float x, float y, int layer = 0)
	{
		var button = new GameObject(name);
		button.layer = layer;
		button.transform.position = new Vector3(x, y, 10f);
		button.AddComponent<BoxCollider>();
		return button.transform;
	}

	/// <summary>Taps the centre of a button seen by the camera.</summary>
	public static void Tap(Camera cam, Transform button)
	{
		Vector3 p = cam.WorldToScreenPoint(button.position);
		UnityHost.Tap(p.x, p.y);
	}
}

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
	}
}

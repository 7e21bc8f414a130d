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

/// <summary>The game's screens as their scenes place them.</summary>
static class Screens
{
	static Material Blank() { return new Material(Shader.Find("Unlit/Texture")); }

	/// <summary>The main menu: MenuGUI with its roll-over mesh, car animation, Facebook panels and the six buttons in a row.</summary>
	public static MenuGUI Menu(out Camera cam)
	{
		using (UnityHost.Scene())
		{
			cam = Scene.MainCamera();
			var menu = new GameObject("MenuGUI").AddComponent<MenuGUI>();
			menu.MenuButtonsRollOver = new GameObject("MenuButtons").AddComponent<MenuRollOver>();
			menu.MenuButtonsRollOver.M = new Mesh { colors = new Color[24] };
			var car = new GameObject("Car");
			car.AddComponent<MeshRenderer>();
			menu.playerSpriteAnim = car.AddComponent<SpriteAnimations_Textures>();
			var title = Prefabs.Child<MeshRenderer>(car, "Title");
			title.sharedMaterial = Blank();
			menu.playerSpriteAnim.title = title.transform;
			menu.CARintro = new GameObject("CARintro");
			menu.BananasFBConnect = Prefabs.Child<TextMesh>(menu.gameObject, "BananasFBConnect");
			menu.counter = Prefabs.Child<TextMesh>(menu.gameObject, "Counter");
			string[] buttons = { "Facebook", "Achiev", "VS", "Missions", "Garage", "Settings" };
			for (int i = 0; i < buttons.Length; i++) Scene.Button(buttons[i], -2.5f + i, -4f);

			menu.FBGUI = new GameObject("FBGUI");
			menu.FBConnectGUI = Scene.Button("FBConnect", 0f, 2f).gameObject;
			menu.FBConnectGUI.transform.parent = menu.FBGUI.transform;
			Scene.Button("FBExit", 2.5f, 4f).parent = menu.FBGUI.transform;
			menu.FBFriendsGUI = new GameObject("FBFriends");
			menu.FBFriendsGUI.transform.parent = menu.FBGUI.transform;
			menu.FBFriendsGUI.AddComponent<FBFriendListGenerator>().FriendItemPrefab = FriendItem();
			menu.FBGUI.SetActiveRecursively(false);
			return menu;
		}
	}

	static GameObject FriendItem()
	{
		using (UnityHost.Assets())
		{
			var row = new GameObject("FriendItem");
			var item = row.AddComponent<FBFriendItem>();
			item.Number = Prefabs.Child<TextMesh>(row, "Number");
			item.Name = Prefabs.Child<TextMesh>(row, "Name");
			item.Score = Prefabs.Child<TextMesh>(row, "Score");
			item.Image = Prefabs.Child<MeshRenderer>(row, "Image");
			item.Image.sharedMaterial = Blank();
			return row;
		}
	}

	/// <summary>The results screen after a run of the given distance: ResultsGUI with its counts, seal and buttons.</summary>
	public static ResultsGUI Results(out Camera cam)
	{
		using (UnityHost.Scene())
		{
			cam = Scene.MainCamera();
			var kms = new GameObject("KMSCounter").AddComponent<KMSCounter>();
			kms.counter = Prefabs.Child<TextMesh>(kms.gameObject, "Counter");
			kms.player = new GameObject("Car").transform;
			var results = new GameObject("ResultsGUI").AddComponent<ResultsGUI>();
			results.BananaScore = Prefabs.Child<TextMesh>(results.gameObject, "Bananas");
			results.KMSScore = Prefabs.Child<TextMesh>(results.gameObject, "KMS");
			results.TotalScore = Prefabs.Child<TextMesh>(results.gameObject, "Total");
			results.Sello = new GameObject("Sello").transform;
			results.ScoreDefs = new TotalScoreDefs();
			results.BperShareVideo = 10;
			results.BperShareTwitter = 20;
			results.BperShareFBpost = 30;
			string[] buttons = { "Restart", "Menu", "Store", "Facebook", "Twitter", "watchrun", "Multiplayer" };
			for (int i = 0; i < buttons.Length; i++) Scene.Button(buttons[i], 0f, 3.5f - i);
			return results;
		}
	}
}

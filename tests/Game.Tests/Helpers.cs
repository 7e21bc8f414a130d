/*
 * Builds the scene objects and registered prefabs that the game's screens and pop-ups look up, so
 * tests can load a screen, find its buttons and tap them. Prefabs are made inside
 * UnityHost.Assets() blocks and registered under Resources paths. Screens are made inside
 * UnityHost.Scene() blocks and return the component a test drives, with the main camera through an
 * out parameter. Buttons are box colliders placed in world space in front of an orthographic
 * camera, and Scene.Tap turns a button's world position into the screen point passed to
 * UnityHost.Tap. App.Restart chains a quit, a host reset and a prefs reload so saved state carries
 * into the next start.
 */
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
			// The path Prefabs/GenericTrophie is registered again each time App.Restart calls
			// Trophy after a reset.
			UnityHost.Register("Prefabs/GenericTrophie", trophy);
			return trophy;
		}
	}

	/// <summary>
	/// Creates a new GameObject with the given name under parent and returns the single T component
	/// added to it, which callers then wire into the field that expects it.
	/// </summary>
	public static T Child<T>(GameObject parent, string name) where T : Component
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child.AddComponent<T>();
	}
}

static class App
{
	/// <summary>
	/// A fixed file in the system temp folder; every Restart points the host at this same file, so
	/// the prefs written on quit are the ones read on the next start.
	/// </summary>
	public static readonly string PrefsFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-prefs.json");

	/// <summary>The player quits (prefs saved) and the game starts again reading them; the backend keeps its state.</summary>
	public static void Restart()
	{
		// Quit runs before Reset so the quitting game's prefs are saved, and SetPrefsFile after
		// the reset hands the new game that same file to read.
		UnityHost.Quit();
		UnityHost.Reset();
		UnityHost.SetPrefsFile(PrefsFile);
		// The trophy prefab is built and registered again for the new start.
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
		// With orthographicSize 5 the view spans y from -5 to 5 around the origin, so buttons
		// placed at y between -4.5 and 4.6 land on screen; with no rotation the camera looks down
		// +z.
		cam.orthographic = true;
		cam.orthographicSize = 5f;
		return cam;
	}

	/// <summary>A named button collider 10 units in front of the main camera at world (x, y).</summary>
	public static Transform Button(string name, float x, float y, int layer = 0)
	{
		var button = new GameObject(name);
		button.layer = layer;
		// z = 10 puts the collider in front of a camera at the origin; in an orthographic view
		// depth doesn't change where it appears on screen, only x and y do.
		button.transform.position = new Vector3(x, y, 10f);
		button.AddComponent<BoxCollider>();
		return button.transform;
	}

	/// <summary>Taps the centre of a button seen by the camera.</summary>
	public static void Tap(Camera cam, Transform button)
	{
		// WorldToScreenPoint gives the pixel position of the button's centre, and only its x and y
		// go to the host's tap.
		Vector3 p = cam.WorldToScreenPoint(button.position);
		UnityHost.Tap(p.x, p.y);
	}
}

/// <summary>The game's screens as their scenes place them.</summary>
static class Screens
{
	/// <summary>
	/// Each call makes a fresh material on the Unlit/Texture shader, for renderers that need one
	/// set.
	/// </summary>
	static Material Blank() { return new Material(Shader.Find("Unlit/Texture")); }

	/// <summary>The main menu: MenuGUI with its roll-over mesh, car animation, Facebook panels and the six buttons in a row.</summary>
	public static MenuGUI Menu(out Camera cam)
	{
		using (UnityHost.Scene())
		{
			cam = Scene.MainCamera();
			// MenuGUI sits on the camera's own object.
			var menu = cam.gameObject.AddComponent<MenuGUI>();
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
			// Six buttons in a row at y = -4, x from -2.5 to 2.5 in steps of 1: Facebook at -2.5,
			// Settings at 2.5.
			for (int i = 0; i < buttons.Length; i++) Scene.Button(buttons[i], -2.5f + i, -4f);

			menu.FBGUI = new GameObject("FBGUI");
			// FBConnect is a button at (0, 2) moved under FBGUI; reparenting keeps its world
			// position, so it still taps at the same screen point.
			menu.FBConnectGUI = Scene.Button("FBConnect", 0f, 2f).gameObject;
			menu.FBConnectGUI.transform.parent = menu.FBGUI.transform;
			Scene.Button("FBExit", 2.5f, 4f).parent = menu.FBGUI.transform;
			menu.FBFriendsGUI = new GameObject("FBFriends");
			menu.FBFriendsGUI.transform.parent = menu.FBGUI.transform;
			// The friends list gets its row prefab from FriendItem, which is built as an asset but
			// not registered under any path.
			menu.FBFriendsGUI.AddComponent<FBFriendListGenerator>().FriendItemPrefab = FriendItem();
			// Switched off only after all its children are attached, so FBConnect, FBExit and
			// FBFriends all start inactive with it.
			menu.FBGUI.SetActiveRecursively(false);
			return menu;
		}
	}

	static RewardUnit Reward(RewardType type, int amount, PowerUpType powerUp = PowerUpType.Magnet)
	{
		// The power-up type defaults to Magnet, so a POWERUP reward built without one is a magnet
		// reward.
		return new RewardUnit { type = type, quantity_or_level = amount, puptype = powerUp };
	}

	/// <summary>The daily reward pop-up over three days (bananas; bananas and magnets; a ghost upgrade) and its reward units.</summary>
	public static void DailyRewardPrefabs()
	{
		using (UnityHost.Assets())
		{
			var popUp = new GameObject("HookPopUp");
			var hook = popUp.AddComponent<HookReward>();
			hook.defs = Prefabs.Child<RewardsDefinition>(popUp, "Rewards");
			// Day 1 gives 100 bananas, day 2 gives 200 bananas plus a POWERUP of quantity 2 taking
			// the Magnet default, and day 3 is an UPGRADE to level 3 of Ghost.
			hook.defs.Days = new[]
			{
				new DayReward { items = new[] { Reward(RewardType.BANANAS, 100) } },
				new DayReward { items = new[] { Reward(RewardType.BANANAS, 200), Reward(RewardType.POWERUP, 2) } },
				new DayReward { items = new[] { Reward(RewardType.UPGRADE, 3, PowerUpType.Ghost) } }
			};
			hook.DayCenter = new GameObject("DayCenter").transform;
			hook.DayCenter.parent = popUp.transform;
			// The ok button is a child at (0, -2.5), 10 units in front of the camera.
			Scene.Button("ok", 0f, -2.5f).parent = popUp.transform;
			// The pop-up and the two reward-unit prefabs below are all registered under Hook/.
			UnityHost.Register("Hook/HookPopUp", popUp);

			var banana = new GameObject("BananaRewardUnit");
			// One object holds both the BananaRewardUnit and the TextMesh it is given as myMesh.
			banana.AddComponent<BananaRewardUnit>().myMesh = banana.AddComponent<TextMesh>();
			UnityHost.Register("Hook/BananaRewardUnit", banana);
			var powerUp = new GameObject("PowerUpRewardUnit").AddComponent<PowerUpRewardUnit>();
			powerUp.iconPlane = Prefabs.Child<MeshRenderer>(powerUp.gameObject, "Icon").transform;
			powerUp.reward3DText = powerUp.gameObject.AddComponent<TextMesh>();
			UnityHost.Register("Hook/PowerUpRewardUnit", powerUp.gameObject);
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

	static AudioClip[] Clips(string name, int count)
	{
		var clips = new AudioClip[count];
		// Clip names are the given name plus the index: Clips("bgm", 4) gives bgm0 to bgm3.
		for (int i = 0; i < count; i++) clips[i] = new AudioClip { name = name + i };
		return clips;
	}

	/// <summary>The music object that lives across scenes (GameAudioControl with its listener and source) and its sound-effects child.</summary>
	public static GameAudioControl Audio(BGMType startIn)
	{
		// Built outside any Scene() or Assets() block, unlike the screens.
		var music = new GameObject("Music");
		music.AddComponent<AudioListener>();
		music.AddComponent<AudioSource>();
		var control = music.AddComponent<GameAudioControl>();
		// Four background clips here and eight effect clips on the FX child.
		control.BGM = Clips("bgm", 4);
		control.startSoundIn = startIn;
		var fx = Prefabs.Child<FXAudioPlayback>(music, "FX");
		fx.gameObject.AddComponent<AudioSource>();
		fx.Sounds = Clips("fx", 8);
		// The control reaches the effects player through FXObject, the FX child's transform.
		control.FXObject = fx.transform;
		return control;
	}

	/// <summary>The results screen: ResultsGUI with its counts, seal and buttons, and a run's distance counter unless the run's own is still there.</summary>
	public static ResultsGUI Results(out Camera cam, bool counter = true)
	{
		using (UnityHost.Scene())
		{
			cam = Scene.MainCamera();
			// Pass counter: false when the run's own KMSCounter is still alive, so that only one
			// exists.
			if (counter)
			{
				var kms = new GameObject("KMSCounter").AddComponent<KMSCounter>();
				kms.counter = Prefabs.Child<TextMesh>(kms.gameObject, "Counter");
				// The counter's player is a fresh, empty Car object.
				kms.player = new GameObject("Car").transform;
			}
			var results = new GameObject("ResultsGUI").AddComponent<ResultsGUI>();
			results.BananaScore = Prefabs.Child<TextMesh>(results.gameObject, "Bananas");
			results.KMSScore = Prefabs.Child<TextMesh>(results.gameObject, "KMS");
			results.TotalScore = Prefabs.Child<TextMesh>(results.gameObject, "Total");
			results.Sello = new GameObject("Sello").transform;
			results.ScoreDefs = new TotalScoreDefs();
			// Each share kind pays a different banana amount, 10, 20 and 30, so a test can tell
			// which share was paid.
			results.BperShareVideo = 10;
			results.BperShareTwitter = 20;
			results.BperShareFBpost = 30;
			string[] buttons = { "Restart", "Menu", "Store", "Facebook", "Twitter", "watchrun", "Multiplayer" };
			// Seven buttons in a column at x = 0, from y = 3.5 for Restart down to y = -2.5 for
			// Multiplayer, in steps of 1.
			for (int i = 0; i < buttons.Length; i++) Scene.Button(buttons[i], 0f, 3.5f - i);
			return results;
		}
	}

	/// <summary>A row part: a named child at a local position with a renderer, and a button collider when it is one.</summary>
	static Transform Part(Transform parent, string name, float x, float y, bool button = false)
	{
		var part = new GameObject(name);
		part.transform.parent = parent;
		// localPosition, so x and y are relative to the parent: a pack's Buy part at (0, 0) sits
		// on the pack itself.
		part.transform.localPosition = new Vector3(x, y, 0f);
		part.AddComponent<MeshRenderer>().sharedMaterial = Blank();
		if (button)
		{
			part.AddComponent<BoxCollider>();
			// Button parts get a collider for taps and a ButtonRollOver; every part, button or
			// not, gets the renderer above.
			part.AddComponent<ButtonRollOver>();
		}
		return part.transform;
	}

	static GameObject PowerUpItem()
	{
		using (UnityHost.Assets())
		{
			var row = new GameObject("PowerUpItem");
			var item = row.AddComponent<PowerUpGoodUI>();
			// The parts are filled in one object initializer: three text children and three plain
			// parts, all at the row's local origin.
			item.pUpParts = new PowerUpUIItemParts
			{
				TitleMesh = Prefabs.Child<TextMesh>(row, "Title"),
				StockMesh = Prefabs.Child<TextMesh>(row, "Stock"),
				PriceMesh = Prefabs.Child<TextMesh>(row, "Price"),
				IconPlane = Part(row.transform, "Icon", 0f, 0f),
				Expansion = Part(row.transform, "Expansion", 0f, 0f),
				UpgradeBarParent = Part(row.transform, "UpgradeBar", 0f, 0f)
			};
			// GreenBar goes under the upgrade bar; the upgrade texts and the ItemUpgrade button at
			// local x = 2 go under Expansion, while ItemBuy at x = -2 sits directly on the row.
			Part(item.pUpParts.UpgradeBarParent, "GreenBar", 0f, 0f);
			Prefabs.Child<TextMesh>(item.pUpParts.Expansion.gameObject, "ItemUpgradeDesc2");
			Prefabs.Child<TextMesh>(item.pUpParts.Expansion.gameObject, "ItemUpgradePrice");
			Part(item.pUpParts.Expansion, "ItemUpgrade", 2f, 0f, true);
			Part(row.transform, "ItemBuy", -2f, 0f, true);
			return row;
		}
	}

	static GameObject MorphItem()
	{
		using (UnityHost.Assets())
		{
			var row = new GameObject("MorphItem");
			var item = row.AddComponent<MorphGoodUI>();
			item.mUpParts = new MorphUIItemParts
			{
				TitleMesh = Prefabs.Child<TextMesh>(row, "Title"),
				PriceMesh = Prefabs.Child<TextMesh>(row, "Price"),
				IconPlane = Part(row.transform, "Icon", 0f, 0f),
				UpgradeBarParent = Part(row.transform, "UpgradeBar", 0f, 0f)
			};
			Part(item.mUpParts.UpgradeBarParent, "GreenBar", 0f, 0f);
			// Morph rows buy through a part named mItemBuy, not ItemBuy.
			Part(row.transform, "mItemBuy", -2f, 0f, true);
			return row;
		}
	}

	static GameObject FreeCoinItem()
	{
		using (UnityHost.Assets())
		{
			var row = new GameObject("FreeCoinItem");
			var item = row.AddComponent<FreeCoinGoodUI>();
			item.fCoinParts = new FreeCoinsUIItemParts
			{
				TitleMesh = Prefabs.Child<TextMesh>(row, "Title"),
				RewardMesh = Prefabs.Child<TextMesh>(row, "Reward"),
				IconPlane = Part(row.transform, "Icon", 0f, 0f)
			};
			// Free-coin rows have only the one buy button, at local x = -2.
			Part(row.transform, "ItemBuy", -2f, 0f, true);
			return row;
		}
	}

	static T View<T>(string name, int sections) where T : StoreViewBase
	{
		// The view sits under its own holder object, named after it with Holder appended.
		var holder = new GameObject(name + "Holder");
		var view = new GameObject(name).AddComponent<T>();
		view.transform.parent = holder.transform;
		// First item at y = 3.5 and items 1.1 apart, the same spacing Store uses for its pack
		// rows.
		view.viewProps = new StoreViewProperties { FirstItemPosition = new Vector3(0f, 3.5f, 0f), DistanceBetweenItems = 1.1f };
		view.ObjectsToActivate = new Transform[0];
		view.SectionRoots = new Transform[sections];
		// Each section root is a child of the view placed at world z = 10, in front of the store
		// camera.
		for (int i = 0; i < sections; i++)
		{
			view.SectionRoots[i] = new GameObject(name + "Section" + i).transform;
			view.SectionRoots[i].parent = view.transform;
			view.SectionRoots[i].position = new Vector3(0f, 0f, 10f);
		}
		return view;
	}

	/// <summary>The store: its three views with their item prefabs and pack buttons; the view buttons, tab and back move with the camera.</summary>
	public static StoreViewsManager Store(out Camera cam)
	{
		using (UnityHost.Scene())
		{
			cam = Scene.MainCamera();
			// The store camera stands back at z = -10, and the scroll target below starts at this
			// same position.
			cam.transform.position = new Vector3(0f, 0f, -10f);
			var store = new GameObject("StoreViews").AddComponent<StoreViewsManager>();
			store.GUIControl = cam.gameObject.AddComponent<StoreGUIControl>();
			store.GUIControl.ScrollTargetObj = new GameObject("ScrollTarget").transform;
			store.GUIControl.ScrollTargetObj.position = cam.transform.position;
			store.CoinsCounter = Prefabs.Child<TextMesh>(store.gameObject, "CoinsCounter");
			store.ChargesCounter = Prefabs.Child<TextMesh>(store.gameObject, "ChargesCounter");
			store.LoadingGoodsObj = new GameObject("Loading").transform;
			// tab is placed at (2.5, 4.6, 10) and then parented to the camera, so it keeps that
			// world spot now and moves with the camera afterwards.
			store.tabObject = Scene.Button("tab", 2.5f, 4.6f);
			store.tabObject.parent = cam.transform;

			var shop = View<ShopView>("ShopView", 2);
			// ShutDown is called on the shop view before its item prefabs are set.
			shop.ShutDown();
			shop.ItemPrefab = PowerUpItem();
			shop.MorphItemPrefab = MorphItem();
			var coins = View<CoinsView>("CoinsView", 2);
			coins.ItemPrefab = FreeCoinItem();
			string[] packs = { "BuySomeBananasGood", "BuyBundleBananasGood", "BuyBasketBananasGood", "BuyBoxBananasGood", "BuyContainerBananasGood" };
			// Each pack is a part at y = 3.5 - 1.1 i in section 0, that is 3.5, 2.4, 1.3, 0.2 and
			// -0.9, with a Buy button part at its centre.
			for (int i = 0; i < packs.Length; i++) Part(Part(coins.SectionRoots[0], packs[i], 0f, 3.5f - 1.1f * i), "Buy", 0f, 0f, true);
			var charges = View<ChargesView>("ChargesView", 1);
			string[] chargePacks = { "BuyChargesGood30", "BuyChargesGood130", "BuyChargesGood350", "BuyChargesGood900" };
			for (int i = 0; i < chargePacks.Length; i++) Part(Part(charges.SectionRoots[0], chargePacks[i], 0f, 3.5f - 1.1f * i), "Buy", 0f, 0f, true);
			// OneCharge sits below the four charge packs at y = -1, carries BuyChargesGoodUI with
			// nCharges 1, and has its own ItemBuy button.
			var one = Part(charges.SectionRoots[0], "OneCharge", 0f, -1f).gameObject.AddComponent<BuyChargesGoodUI>();
			one.nCharges = 1;
			Part(one.transform, "ItemBuy", 0f, 0f, true);
			store.m_StoreViews = new StoreViewBase[] { shop, coins, charges };
			// Every view starts inactive, its children included.
			foreach (StoreViewBase view in store.m_StoreViews) view.gameObject.SetActiveRecursively(false);

			var viewButtons = new GameObject("ViewButtons").AddComponent<MeshButtonRollOver>();
			viewButtons.M = new Mesh { colors = new Color[12] };
			viewButtons.transform.position = new Vector3(0f, 0f, 10f);
			viewButtons.transform.parent = cam.transform;
			string[] names = { "Shop", "Coins", "Charges" };
			// The view buttons Shop, Coins and Charges sit at x = -2.5, -1.5 and -0.5, y = -4.5,
			// under the camera-parented ViewButtons object.
			for (int i = 0; i < names.Length; i++) Scene.Button(names[i], -2.5f + i, -4.5f).parent = viewButtons.transform;
			GameObject back = Scene.Button("BackButton", 2.5f, -4.5f).gameObject;
			back.transform.parent = cam.transform;
			// Scene.Button adds only a collider, so the back button gets its renderer and
			// roll-over here.
			back.AddComponent<MeshRenderer>().sharedMaterial = Blank();
			back.AddComponent<ButtonRollOver>();
			return store;
		}
	}
}

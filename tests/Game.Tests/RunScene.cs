/*
 * Builds the game scene for tests in code, without scene or prefab files. Piece, Sector,
 * Descriptor and Objects create prefabs in an Assets scope and register them under resource paths
 * with UnityHost.Register. Place creates the live objects in a Scene scope and sets their fields
 * by hand. Place names groups only by type and piece count, so their pieces, sectors and objects
 * must be registered under matching paths, as Streets does. A placed Run then adds the pause
 * overlay with Pause, and drives input with Start, TapGui, TapHud and Swipe, which tap screen
 * points and step frames.
 */
using System.Linq;
using UnityEngine;

/// <summary>The game scene as the host places it: the level with its pieces, sectors and objects, the car with its
/// parts, the cameras, the counters and the start screen. Pieces are 100 long on z; the car spawns at z 5.</summary>
class Run
{
	/// <summary>
	/// Handles to the placed scene, set by Place, so tests can reach the car, cameras, level, start
	/// screen, HUD and boost hook.
	/// </summary>
	public FlatMorphCar car;
	public Camera cam, gui;
	public LevelLoader level;
	public StartScreen start;
	public Transform hud;
	public BoostHook boost;

	/// <summary>
	/// One clip per animType name, so every animType value has a clip of the same name on the car.
	/// </summary>
	static readonly string[] CarClips = System.Enum.GetNames(typeof(animType));
	static readonly string[] HornMagnetClips = { "magnetStart", "magnetLoop", "magnetEnd", "hornStart", "hornLoop", "hornEnd" };

	/// <summary>
	/// Creates a named child at a local position. With a null parent it sits at the scene root,
	/// where the local position is the world position.
	/// </summary>
	static GameObject Node(string name, Transform parent, Vector3 localPosition)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>
	/// Adds a collider of type T with the given size and trigger flag.
	/// </summary>
	static T Box<T>(GameObject go, Vector3 size, bool trigger) where T : Collider
	{
		T box = go.AddComponent<T>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Adds an empty clip for each name, under that same name, so the clips can be looked up by
	/// name.
	/// </summary>
	static Animation Clips(GameObject go, params string[] names)
	{
		var animation = go.AddComponent<Animation>();
		foreach (string name in names) animation.AddClip(new AnimationClip { name = name }, name);
		return animation;
	}

	/// <summary>A straight piece (or a corner piece) of a group, with its anchors, entry trigger and sector holder.</summary>
	public static GameObject Piece(EnvGroupType group, int index, bool corner, params int[] sectors)
	{
		using (UnityHost.Assets())
		{
			// The name group_index matches the last part of the path it is registered under below.
			var piece = new GameObject(group + "_" + index);
			piece.AddComponent<ESpecification>().sectorsAssociated = sectors;
			Transform anchors = Node("AnchorPoints", piece.transform, Vector3.zero).transform;
			// The anchors mark the piece's end, at z 100. Left and right sit 50 units to each
			// side, turned -90° and +90°.
			Node("center", anchors, new Vector3(0f, 0f, 100f));
			Node("left", anchors, new Vector3(-50f, 0f, 100f)).transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
			Node("right", anchors, new Vector3(50f, 0f, 100f)).transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
			Transform triggers = Node("Triggers", piece.transform, Vector3.zero).transform;
			piece.AddComponent<SceneReset>().Triggers = triggers;
			// The entry trigger is 30 wide, 40 high and 1 deep, at z 10. Corner pieces flag it as
			// a T environment.
			GameObject enter = Node("LevelEnter", triggers, new Vector3(0f, 1f, 10f));
			Box<BoxCollider>(enter, new Vector3(30f, 40f, 1f), true);
			enter.AddComponent<EnteringLevel>().Is_T_Environment = corner;
			// Only corner pieces get a tTurn trigger, near their end at z 90.
			if (corner)
			{
				GameObject turn = Node("Turn", triggers, new Vector3(0f, 1f, 90f));
				turn.tag = "tTurn";
				Box<BoxCollider>(turn, new Vector3(30f, 10f, 20f), true);
			}
			// An empty holder named Sector.
			Node("Sector", piece.transform, Vector3.zero);
			UnityHost.Register("Environments/" + group + "/" + group + "_" + index, piece);
			return piece;
		}
	}

	/// <summary>A baked sector: one descriptor of the given type at the given z.</summary>
	public static void Sector(int id, ObsDescType descriptor, float z)
	{
		using (UnityHost.Assets())
		{
			var sector = new GameObject("sector" + id);
			// A single child at the given z carries the descriptor type that the sector places.
			Node("Desc", sector.transform, new Vector3(0f, 0f, z)).AddComponent<ObstacleDescriptor>().m_ObsPrefabType = descriptor;
			UnityHost.Register("zObstacles/SectorsBaked/sector" + id, sector);
		}
	}

	/// <summary>An obstacle descriptor: interactive objects at local positions.</summary>
	public static void Descriptor(ObsDescType type, params (InteractiveObjType obj, Vector3 at)[] objects)
	{
		using (UnityHost.Assets())
		{
			var descriptor = new GameObject(type.ToString());
			// Each object becomes a placeholder child named after its type, at its local position.
			foreach (var (obj, at) in objects)
				Node(obj.ToString(), descriptor.transform, at).AddComponent<InteractiveObjPlaceholder>().m_IOPrefabType = obj;
			UnityHost.Register("zObstacles/ObsDescriptors/" + type, descriptor);
		}
	}

	/// <summary>The interactive objects: a banana (trigger, layer 11) and a red car (obstacle, layer 9: a solid box and a hit zone).</summary>
	public static void Objects()
	{
		using (UnityHost.Assets())
		{
			// The banana is a 1-unit trigger with its own clip and a Bonus component.
			var banana = new GameObject("Banana");
			Box<BoxCollider>(banana, Vector3.one, true);
			Clips(banana, "Banana");
			banana.AddComponent<Bonus>();
			UnityHost.Register("zObstacles/IObjects/Banana", banana);

			var redCar = new GameObject("CarRed");
			// The red car has a Rigidbody and two boxes of the same 2-unit size, one solid and one
			// a trigger. It is tagged tObstacle.
			redCar.tag = "tObstacle";
			redCar.layer = 9;
			redCar.AddComponent<Rigidbody>();
			Box<BoxCollider>(redCar, new Vector3(2f, 2f, 2f), false);
			Box<BoxCollider>(redCar, new Vector3(2f, 2f, 2f), true);
			redCar.AddComponent<Obstacle>().myTypeOfCrash = ObsCrashType.greenCar;
			UnityHost.Register("zObstacles/IObjects/CarRed", redCar);
		}
	}

	/// <summary>A street group of straight pieces whose sectors hold a banana line and a red car on the middle rail.</summary>
	public static void Streets(int pieces = 2)
	{
		// Every piece uses sector 1. The sector puts the descriptor at z 40, so, measured from the
		// sector's origin, the bananas are at z 40 and 45 and the red car at z 80, all at x 0.
		for (int i = 1; i <= pieces; i++) Piece(EnvGroupType.streets, i, false, 1);
		Sector(1, ObsDescType.BnLine1D, 40f);
		Descriptor(ObsDescType.BnLine1D, (InteractiveObjType.Banana, new Vector3(0f, 1f, 0f)), (InteractiveObjType.Banana, new Vector3(0f, 1f, 5f)), (InteractiveObjType.CarRed, new Vector3(0f, 1f, 40f)));
		Objects();
	}

	/// <summary>
	/// An empty, named prefab, used for the power-up effects.
	/// </summary>
	static GameObject Prefab(string name)
	{
		using (UnityHost.Assets()) return new GameObject(name);
	}

	/// <summary>Places the scene. The groups are given by type and piece count; the first is where a run starts.</summary>
	public static Run Place(params (EnvGroupType type, int pieces)[] groups)
	{
		var run = new Run();
		// Prefabs handed to the car's power-ups. Health also carries a GUITexture and GainHealth.
		GameObject bumper = Prefab("Bumper"), health = Prefab("GainHealthFX"), multiplier = Prefab("MultiplierFX");
		using (UnityHost.Assets()) health.AddComponent<GUITexture>().gameObject.AddComponent<GainHealth>();
		// Physics.IgnoreLayerCollision changes a global setting: layers 8 and 9 stay non-colliding
		// for the rest of the process.
		Physics.IgnoreLayerCollision(8, 9);
		using (UnityHost.Scene())
		{
			// The car, inactive until the start screen is tapped.
			var carObj = new GameObject("Car");
			// The car starts at the same point as the SpawnPoint made below, (0, 0.65, 5), and
			// gravity is off for it.
			carObj.transform.position = new Vector3(0f, 0.65f, 5f);
			carObj.AddComponent<Rigidbody>().useGravity = false;
			Clips(carObj, CarClips);
			GameObject box = Node("CarBoxCollider", carObj.transform, Vector3.zero);
			// The car's box is tagged Player on layer 10, and the two wheels are 2 units apart.
			box.tag = "Player";
			box.layer = 10;
			Box<BoxCollider>(box, new Vector3(2f, 1.2f, 3f), false);
			var front = Node("FrontWheel", carObj.transform, new Vector3(0f, 0f, 1f)).AddComponent<WheelCollider>();
			var rear = Node("RearWheel", carObj.transform, new Vector3(0f, 0f, -1f)).AddComponent<WheelCollider>();
			front.radius = rear.radius = 0.4f;
			front.suspensionDistance = rear.suspensionDistance = 0.2f;

			run.car = carObj.AddComponent<FlatMorphCar>();
			run.car.controller = carObj.AddComponent<CarControl>();
			// Three morph levels. Level 0 uses the MorphTimes defaults, while levels 1 and 2 hold
			// each morph for 3 and 4 seconds.
			run.car.controller.morphDefs = new MorphDefinitions { MorphLevels = new[] { new MorphTimes(), new MorphTimes { MorphUpHoldTime = 3f, MorphDownHoldTime = 3f, MorphThinHoldTime = 3f }, new MorphTimes { MorphUpHoldTime = 4f, MorphDownHoldTime = 4f, MorphThinHoldTime = 4f } } };
			run.car.physics = carObj.AddComponent<CarPhysics>();
			run.car.physics.props = new PhysicsProperties();
			run.car.physics.cColliders = new CarColliders { CarBoxCollider = box.transform, FrontWheel = front, RearWheel = rear };
			run.car.powerUps = carObj.AddComponent<CarPowerUps>();
			// Seven power-up levels, 0 to 6, with GhostSegs 5 + l and HitsResistance 3 + l. Level
			// 3, for example, has 8 and 6.
			run.car.powerUps.PowerUpLevelDefs = Enumerable.Range(0, 7).Select(l => new PUpsProperties { GhostSegs = 5 + l, HitsResistance = 3 + l }).ToArray();
			// Material index 0 is normal and index 1 is ghost, and the body starts with normal.
			run.car.powerUps.PUpsGUIPrefabs = new PUpObjects { BumperObj = bumper, GainHealthPUPObj = health, MultiplierPUPObj = multiplier, NormalAndGhostMats = new[] { new Material(Shader.Find("Diffuse")) { name = "normal" }, new Material(Shader.Find("Diffuse")) { name = "ghost" } } };
			run.car.animations = carObj.AddComponent<CarAnimations>();
			run.car.animations.AnimSpeedFactors = new AnimationSpeedFactors();
			Transform hornMagnet = Node("HornMagnet", carObj.transform, new Vector3(0f, 1f, -1f)).transform;
			GameObject hornOrMagnet = Node("HornOrMagnet", hornMagnet, Vector3.zero);
			Clips(hornOrMagnet, HornMagnetClips);
			Transform horns = Node("Horns", hornOrMagnet.transform, Vector3.zero).transform;
			Node("HornA", horns, Vector3.zero).AddComponent<MeshRenderer>();
			Node("HornB", horns, Vector3.zero).AddComponent<MeshRenderer>();
			GameObject body = Node("Body", carObj.transform, Vector3.zero);
			run.car.animations.carParts = new CarParts
			{
				Engine = Node("Engine", carObj.transform, Vector3.zero).transform,
				Button = Node("Button", carObj.transform, Vector3.zero).transform,
				TopStars = Node("TopStars", carObj.transform, Vector3.zero).transform,
				BumperHolder = Node("BumperHolder", carObj.transform, Vector3.forward).transform,
				HornMagnet = hornMagnet,
				RenderingObjects = new[] { body.AddComponent<SkinnedMeshRenderer>() },
				CoinsFX = Node("CoinsFX", carObj.transform, Vector3.zero).transform,
				ButtonFX = Node("ButtonFX", carObj.transform, Vector3.zero).transform
			};
			body.renderer.sharedMaterial = run.car.powerUps.PUpsGUIPrefabs.NormalAndGhostMats[0];

			// The main camera follows lock points that ride on the car.
			run.cam = new GameObject("Main Camera").AddComponent<Camera>();
			run.cam.tag = "MainCamera";
			// The chained assignment makes one CameraControl both the car's cam and the follow
			// used below. All its lock points ride on the car.
			var follow = run.car.cam = run.cam.gameObject.AddComponent<CameraControl>();
			follow.LockObject = Node("LockNormal", carObj.transform, new Vector3(0f, 5f, -10f)).transform;
			follow.LockObjectDown = Node("LockDown", carObj.transform, new Vector3(0f, 2f, -8f)).transform;
			follow.LockObjectNear = Node("LockNear", carObj.transform, new Vector3(0f, 4f, -6f)).transform;
			follow.LockObjectFar = Node("LockFar", carObj.transform, new Vector3(0f, 6f, -14f)).transform;
			follow.LockObjectHigh = Node("LockHigh", carObj.transform, new Vector3(0f, 9f, -10f)).transform;
			follow.LockObjectRight = Node("LockRight", carObj.transform, new Vector3(8f, 5f, -6f)).transform;
			follow.LockObjectLeft = Node("LockLeft", carObj.transform, new Vector3(-8f, 5f, -6f)).transform;
			follow.currentLockObject = Node("LockCurrent", carObj.transform, Vector3.zero).transform;
			// The banana GUI point rides on the main camera, not on the car.
			follow.BananaGUIWorldPos = Node("BananaGUI", run.cam.transform, new Vector3(-200f, 300f, 10f)).transform;

			// The 2D camera of the HUD and its buttons on layer 15.
			run.gui = new GameObject("GUICamera").AddComponent<Camera>();
			// An orthographic size of 1024 spans 2048 world units vertically. HUD children at
			// local z 10 lie at world z -9990, the plane used by the offers and the top bars.
			run.gui.orthographic = true;
			run.gui.orthographicSize = 1024f;
			run.gui.transform.position = new Vector3(0f, 0f, -10000f);
			// GUILayer on the main camera draws the GUITexture and GUIText elements, such as the
			// health effect, the timer and the offer textures.
			run.cam.gameObject.AddComponent<GUILayer>();
			run.car.controller.GUICamera = run.gui;
			run.hud = run.gui.transform;
			string[] buttons = { "PauseButton", "Ghost", "Horn", "Life", "Magnet", "SlowTime", "Turbo", "OAvoid" };
			// Eight HUD buttons in a row at y 900, from x -600 to x 450 in steps of 150.
			for (int i = 0; i < buttons.Length; i++) HudButton(run, buttons[i], -600f + i * 150f, 900f);
			run.boost = Node("BoostHook", run.hud, Vector3.zero).AddComponent<BoostHook>();
			run.boost.boostItemIcon = HudButton(run, "boostHookItem", 1000f, -300f).transform;
			run.boost.boostMsn = HudButton(run, "boostHookMsn", 300f, -300f).transform;
			run.boost.ItemsMat = new[] { new Material(Shader.Find("Unlit/Texture")) };
			// Equal minimum and maximum times leave no range for when the boost hook appears.
			run.boost.minTimeToAppear = run.boost.maxTimeToAppear = 1f;

			// The counters.
			var kms = Node("KMSCounter", run.hud, Vector3.zero).AddComponent<KMSCounter>();
			kms.player = carObj.transform;
			kms.counter = Node("Kms", run.hud, Vector3.zero).AddComponent<TextMesh>();
			var bananas = Node("BananaCount", run.hud, Vector3.zero).AddComponent<BananaCount>();
			bananas.counter = Node("Bananas", run.hud, Vector3.zero).AddComponent<TextMesh>();
			bananas.multiplier = Node("Multiplier", run.hud, Vector3.zero).transform;
			bananas.multiplierCounter = Node("Factor", bananas.multiplier, Vector3.zero).AddComponent<TextMesh>();
			bananas.pupsRef = run.car.powerUps;
			GameObject bar = Node("HealthBar", run.hud, Vector3.zero);
			// The health bar is stretched 6 times on x and reads the car's power-ups.
			bar.transform.localScale = new Vector3(6f, 1f, 1f);
			bar.AddComponent<HealthBar>().pups = run.car.powerUps;
			Node("Timer", run.hud, Vector3.zero).AddComponent<GUIText>().gameObject.AddComponent<Timer>();

			// The level: loader, environments, obstacles, ground and start screen.
			run.level = new GameObject("Level").AddComponent<LevelLoader>();
			run.level.player = carObj.transform;
			run.level.testing = new LevelTesting { UseCurveControls = false };
			run.level.CurvedMaterials = new[] { new Material(Shader.Find("Curved")) };
			// The ground's top is at y 0.2, from a centre of -9.8 and a half height of 10. It is
			// 400 wide and 100000 long on z.
			GameObject ground = Node("Ground", null, new Vector3(0f, -9.8f, 0f));
			ground.tag = "tGround";
			Box<BoxCollider>(ground, new Vector3(400f, 20f, 100000f), false);
			run.level.Ground = ground.transform;
			run.level.OManager = Node("Obstacles", run.level.transform, Vector3.zero).AddComponent<ObstacleManager>();
			var env = run.level.EnvironmentAdmin = Node("Environments", run.level.transform, Vector3.zero).AddComponent<EnvManager>();
			// Each group gets its type and piece count. Its destiny limit's x is the group type's
			// enum value, and its curve time is 0.5.
			env.GroupsOfEnv = groups.Select(g => new GroupOfEnvironments { GroupType = g.type, nEnv = g.pieces, cProps = new CurveAttributes { cDestinyLimit = new Vector2((int)g.type, 1f), cTime = 0.5f } }).ToArray();
			// The index of the first subways group, or the group count when there is none. For
			// example, (streets, subways) gives 1 and (streets, streets) gives 2.
			env.m_SubwayCut = System.Array.FindIndex(groups, g => g.type == EnvGroupType.subways) is int cut && cut >= 0 ? cut : groups.Length;
			env.TutorialGroup = new GroupOfEnvironments { GroupType = EnvGroupType.tutorial, nEnv = 3, cProps = new CurveAttributes { cDestinyLimit = new Vector2(7f, 1f), cTime = 0.5f } };
			run.start = new GameObject("StartScreen").AddComponent<StartScreen>();
			run.start.player = carObj.transform;
			// The spawn point and the car's start position are the same point.
			run.start.SpawnPoint = Node("SpawnPoint", null, new Vector3(0f, 0.65f, 5f)).transform;
			run.level.StartScreen = run.start.transform;
			// The car and all its children, including the lock points and wheels, start inactive.
			carObj.SetActiveRecursively(false);
		}
		return run;
	}

	/// <summary>
	/// A 120 × 120 box at local z 10 on layer 15. The unit collider, scaled, gives a 120-unit hit
	/// square for taps through the 2D camera.
	/// </summary>
	static GameObject HudButton(Run run, string name, float x, float y, Transform parent = null)
	{
		GameObject button = Node(name, parent ?? run.hud, new Vector3(x, y, 10f));
		button.transform.localScale = new Vector3(120f, 120f, 1f);
		button.layer = 15;
		Box<BoxCollider>(button, Vector3.one, false);
		button.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
		return button;
	}

	/// <summary>The pause overlay over the HUD: its buttons on layer 15, the coins and the day's challenge and missions.</summary>
	public PauseMenu Pause()
	{
		using (UnityHost.Scene())
		{
			var pause = Node("PauseMenu", null, Vector3.zero).AddComponent<PauseMenu>();
			pause.GUICamera = gui;
			// The overlay reuses the HUD's PauseButton, so the tests can check that pausing hides
			// it.
			pause.pauseButton = hud.Find("PauseButton");
			pause.pauseScreen = Node("PauseScreen", hud, Vector3.zero).transform;
			pause.coinsMesh = Node("Coins", pause.pauseScreen, Vector3.zero).AddComponent<TextMesh>();
			string[] buttons = { "Resume", "Restart", "Menu", "Store", "More", "Replay" };
			// Six buttons on the pause screen at y 0, from x -500 to x 500 in steps of 200.
			for (int i = 0; i < buttons.Length; i++) HudButton(this, buttons[i], -500f + i * 200f, 0f, pause.pauseScreen);
			var tasks = Node("Tasks", pause.pauseScreen, Vector3.zero).AddComponent<UITaskManager>();
			tasks.ChallengeTextMesh = Node("Challenge", tasks.transform, Vector3.zero).AddComponent<TextMesh>();
			TextMesh[] missions = new TextMesh[3];
			// Each mission text has a Tick child, which the task manager may look up by that name.
			for (int i = 0; i < 3; i++)
			{
				missions[i] = Node("Mission" + i, tasks.transform, Vector3.zero).AddComponent<TextMesh>();
				Node("Tick", missions[i].transform, Vector3.zero);
			}
			tasks.missionMessage_A = missions[0];
			tasks.missionMessage_B = missions[1];
			tasks.missionMessage_C = missions[2];
			// The overlay starts hidden with all its children, and tapping PauseButton shows it.
			pause.pauseScreen.gameObject.SetActiveRecursively(false);
			return pause;
		}
	}

	static ChargesCountdown Countdown(GameObject offer)
	{
		// The tests read this material's _MainTex offset to see the digit the countdown shows.
		var countdown = Node("Countdown", offer.transform, Vector3.zero).AddComponent<ChargesCountdown>();
		countdown.counterMat = new Material(Shader.Find("Unlit/Texture"));
		return countdown;
	}

	static GameObject OfferButton(GameObject offer, string name, float x)
	{
		// Offer buttons sit at y -300 under the offer. The offer itself is at z -9990, so they
		// share the HUD plane the 2D camera taps.
		GameObject button = Node(name, offer.transform, new Vector3(x, -300f, 0f));
		button.transform.localScale = new Vector3(120f, 120f, 1f);
		button.layer = 15;
		Box<BoxCollider>(button, Vector3.one, false);
		return button;
	}

	static GUITexture OfferTexture(GameObject offer, string name, float x)
	{
		GameObject texture = Node(name, offer.transform, Vector3.zero);
		// A GUITexture's position is in viewport units, so x 0.3 and 0.7 are fractions of the
		// screen width. Zero scale with this pixel inset gives a 100-pixel square centred there.
		texture.transform.position = new Vector3(x, 0.3f, 0f);
		texture.transform.localScale = Vector3.zero;
		var gui = texture.AddComponent<GUITexture>();
		gui.pixelInset = new Rect(-50f, -50f, 100f, 100f);
		return gui;
	}

	/// <summary>The continue offers a lost run instantiates: pay a charge, buy cables for bananas, or no charges left.</summary>
	public static void Offers()
	{
		// Registered as assets, not placed, so a lost run instantiates them by their Prefabs
		// paths.
		using (UnityHost.Assets())
		{
			var energy = new GameObject("Recharge_Energy");
			energy.transform.position = new Vector3(0f, 0f, -9990f);
			var recharge = energy.AddComponent<RechargeEnergy>();
			recharge.nCharges = Node("Charges", energy.transform, Vector3.zero).AddComponent<TextMesh>();
			recharge.timeCounter = Countdown(energy);
			OfferButton(energy, "Pay", 0f);
			UnityHost.Register("Prefabs/Recharge_Energy", energy);

			var cables = new GameObject("Recharge_And_Cables");
			var buy = cables.AddComponent<CablesAndRecharge>();
			buy.Price = Node("Price", cables.transform, Vector3.zero).AddComponent<GUIText>();
			// The price text is 3, and the cables test expects a purchase to take 3 bananas.
			buy.Price.text = "3";
			OfferTexture(cables, "Pay", 0.3f);
			OfferTexture(cables, "NotNow", 0.7f);
			UnityHost.Register("Prefabs/Recharge_And_Cables", cables);

			var over = new GameObject("ChargesOver");
			over.transform.position = new Vector3(0f, 0f, -9990f);
			over.AddComponent<ChargesOver>().timeCounter = Countdown(over);
			OfferButton(over, "Pay", 0f);
			UnityHost.Register("Prefabs/ChargesOver", over);
		}
	}

	/// <summary>Taps a button of the 2D camera's layer by its world position.</summary>
	public void TapGui(Transform button)
	{
		// Converts the button's world position to screen pixels through the 2D camera. Two frames
		// let the tap be handled.
		Vector3 p = gui.WorldToScreenPoint(button.position);
		UnityHost.Tap(p.x, p.y);
		UnityHost.Step(2);
	}

	/// <summary>Taps a HUD button through the 2D camera.</summary>
	public void TapHud(string name)
	{
		// Transform.Find with a bare name looks only at direct children, which is where Place puts
		// the HUD buttons.
		TapGui(hud.Find(name));
	}

	/// <summary>Taps the start screen and lets the car get going.</summary>
	public void Start()
	{
		// Two frames before the tap and twenty after it let the start screen take the tap and the
		// car get going.
		UnityHost.Step(2);
		UnityHost.Tap(320f, 480f);
		UnityHost.Step(20);
	}

	/// <summary>A swipe on the road by the given screen offset.</summary>
	public static void Swipe(float dx, float dy)
	{
		// The swipe starts at the same point as the start tap, and 15 frames let the car respond.
		UnityHost.Swipe(new Vector2(320f, 480f), new Vector2(320f + dx, 480f + dy), 3);
		UnityHost.Step(15);
	}
}

/*
 * Builds the menu screens by hand inside UnityHost.Scene scopes and drives them with taps, touches
 * and swipes. It covers settings, credits, about, missions and achievements, plus a sound trigger,
 * a road sound that grows louder as the car nears, and UI rescaling for three screen shapes. Taps
 * go through Scene.Tap with the scene's main camera, and each test steps a few frames after a tap
 * before asserting. Scene loads are observed through Application.loadedLevelName; opened links,
 * sound one-shots and registered assets are observed through the test host.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
	/// <summary>
	/// Adds a MeshRenderer with an unlit texture material to the Scene.Button, so code that reads
	/// or swaps renderer.material has one to work on.
	/// </summary>
	static Transform Button(string name, float x, float y)
	{
		Transform button = Scene.Button(name, x, y);
		button.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
		return button;
	}

	/// <summary>
	/// Rebuilds the settings screen with the screen music, a camera and five buttons stacked 1.5
	/// apart. It also adds a Yes/No reset group that starts hidden. The outs give callers the
	/// camera, the audio control and the sound icon.
	/// </summary>
	static SettingsGUIControl Settings(out Camera cam, out GameAudioControl audio, out SoundTextSwap soundIcon)
	{
		using (UnityHost.Scene())
		{
			audio = Screens.Audio(BGMType.screens);
			cam = Scene.MainCamera();
			var settings = new GameObject("Settings").AddComponent<SettingsGUIControl>();
			soundIcon = Button("Sound", 0f, 3f).gameObject.AddComponent<SoundTextSwap>();
			// The icon swaps between these two textures, named so tests can read the state as "on"
			// or "off".
			soundIcon.textures = new[] { new Texture2D(1, 1) { name = "on" }, new Texture2D(1, 1) { name = "off" } };
			Button("ResetGame", 0f, 1.5f);
			Button("Credits", 0f, 0f);
			Button("About", 0f, -1.5f);
			Button("BackButton", 0f, -3f);
			settings.ResetGroup = new GameObject("ResetGroup").transform;
			Button("Yes", -2f, 1.5f).parent = settings.ResetGroup;
			Button("No", 2f, 1.5f).parent = settings.ResetGroup;
			settings.ResetGroup.gameObject.SetActiveRecursively(false);
			return settings;
		}
	}

	[Fact]
	public void SoundTurnsOffAndOnAgainAndTheIconShowsItOnReturn()
	{
		SettingsGUIControl settings = Settings(out Camera cam, out GameAudioControl audio, out SoundTextSwap icon);
		UnityHost.Step(2);
		// The screen music is playing within the first two frames.
		Assert.True(audio.audio.isPlaying);

		// After the mute tap, a PlaySound for effect 2 must produce no one-shot, and the effects
		// object is off.
		Scene.Tap(cam, GameObject.Find("Sound").transform);
		UnityHost.Step(2);
		GameEventsManager<int>.InvokeCallback(GameEvents.PlaySound, 2);
		Assert.True(audio.audio.mute);
		Assert.False(audio.audio.isPlaying);
		Assert.False(audio.FXObject.gameObject.activeSelf);
		Assert.Empty(audio.FXObject.audio.oneShots);
		Assert.Equal("off", icon.renderer.material.mainTexture.name);

		// Leaving for credits and rebuilding the screen still shows the icon "off". The second
		// build's audio is discarded with _, so the later asserts read the first audio control.
		Scene.Tap(cam, GameObject.Find("Credits").transform);
		Assert.True(UnityHost.StepUntil(() => Application.loadedLevelName == "credits"));
		Settings(out cam, out _, out icon);
		UnityHost.Step(2);
		Assert.Equal("off", icon.renderer.material.mainTexture.name);
		Scene.Tap(cam, GameObject.Find("Sound").transform);
		UnityHost.Step(2);
		// Unmuted, the same PlaySound now plays exactly one one-shot, named "fx2".
		GameEventsManager<int>.InvokeCallback(GameEvents.PlaySound, 2);
		Assert.False(audio.audio.mute);
		Assert.True(audio.audio.isPlaying);
		Assert.Equal("fx2", audio.FXObject.audio.oneShots.Single().name);
		Assert.Equal("on", icon.renderer.material.mainTexture.name);
	}

	[Fact]
	public void ResetAsksFirstThenYesErasesAllData()
	{
		// Gives the player 500 coins through the backend balance and marks mission 3 complete in
		// PlayerPrefs, so both effects of a reset can be seen.
		Welderex.Backend.mainBalance = 500;
		PlayerPrefs.SetInt("tm_msCompleted_3", 1);
		SettingsGUIControl settings = Settings(out Camera cam, out GameAudioControl audio, out SoundTextSwap icon);
		UnityHost.Step(2);
		Scene.Tap(cam, GameObject.Find("ResetGame").transform);
		UnityHost.Step(2);
		// No closes the confirm group and leaves the coins at 500. Yes below zeroes them and
		// clears mission 3.
		Scene.Tap(cam, GameObject.Find("No").transform);
		UnityHost.Step(2);
		Assert.Equal(500, GameController.Instance.GPlayData.GetNumberOfCoins());
		Assert.False(settings.ResetGroup.gameObject.activeSelf);

		Scene.Tap(cam, GameObject.Find("ResetGame").transform);
		UnityHost.Step(2);
		Scene.Tap(cam, GameObject.Find("Yes").transform);
		UnityHost.Step(2);
		Assert.Equal(0, GameController.Instance.GPlayData.GetNumberOfCoins());
		Assert.False(GameController.Instance.TaskAdmin.IsCompleted(taskType.mission, 3));
		Assert.False(settings.ResetGroup.gameObject.activeSelf);
	}

	/// <summary>
	/// Each button maps to the scene it must load: Credits to credits, About to about2 and
	/// BackButton to menu.
	/// </summary>
	[Theory]
	[InlineData("Credits", "credits")]
	[InlineData("About", "about2")]
	[InlineData("BackButton", "menu")]
	public void AButtonLoadsItsScreen(string button, string scene)
	{
		Settings(out Camera cam, out GameAudioControl audio, out SoundTextSwap icon);
		UnityHost.Step(2);
		Scene.Tap(cam, GameObject.Find(button).transform);
		Assert.True(UnityHost.StepUntil(() => Application.loadedLevelName == scene));
	}

	[Fact]
	public void CreditsScrollUpStopWhileHeldFollowADragLoopAtTheEndAndGoBack()
	{
		Camera cam;
		CreditsGUI credits;
		using (UnityHost.Scene())
		{
			cam = Scene.MainCamera();
			credits = new GameObject("Credits").AddComponent<CreditsGUI>();
			credits.TextObj = new GameObject("Text").transform;
			SettingsTests.Button("BackButton", 0f, -4f);
		}
		// In its first second the credits text scrolls up to around y 40.
		UnityHost.StepSeconds(1f);
		Assert.InRange(credits.TextObj.position.y, 38f, 42f);

		// A touch that begins and stays still pauses the scroll; over 11 frames the text moves
		// less than 0.1.
		UnityHost.Touch(new Touch { position = new Vector2(320f, 480f), phase = TouchPhase.Began });
		for (int i = 0; i < 10; i++) UnityHost.Touch(new Touch { position = new Vector2(320f, 480f), phase = TouchPhase.Stationary });
		float held = credits.TextObj.position.y;
		UnityHost.Step(11);
		Assert.InRange(credits.TextObj.position.y, held - 0.1f, held + 0.1f);
		// Dragging 80 pixels up in ten steps of 8 and then holding makes the text follow, ending
		// about 150 above where it was held.
		for (int i = 1; i <= 10; i++) UnityHost.Touch(new Touch { position = new Vector2(320f, 480f + 8f * i), phase = TouchPhase.Moved });
		for (int i = 0; i < 60; i++) UnityHost.Touch(new Touch { position = new Vector2(320f, 560f), phase = TouchPhase.Stationary });
		UnityHost.Step(70);
		Assert.InRange(credits.TextObj.position.y, held + 145f, held + 155f);
		UnityHost.Touch(new Touch { position = new Vector2(320f, 560f), phase = TouchPhase.Ended });
		UnityHost.Step(30);

		// Placing the text just below 9200 and stepping three frames wraps it back below -1400,
		// the loop at the end of the credits.
		credits.TextObj.position = new Vector3(0f, 9199.9f, 0f);
		UnityHost.Step(3);
		Assert.True(credits.TextObj.position.y < -1400f);

		// Back returns to the settings scene.
		Scene.Tap(cam, GameObject.Find("BackButton").transform);
		Assert.True(UnityHost.StepUntil(() => Application.loadedLevelName == "settings"));
	}

	[Fact]
	public void AboutOpensItsThreeLinks()
	{
		Camera cam;
		using (UnityHost.Scene())
		{
			cam = Scene.MainCamera();
			var about = new GameObject("About").AddComponent<AboutGUI>();
			about.EULA_URL = "https://example.com/eula";
			about.PP_URL = "https://example.com/privacy";
			about.TOS_URL = "https://example.com/terms";
			Scene.Button("EULA", 0f, 2f);
			Scene.Button("PP", 0f, 0f);
			Scene.Button("TOS", 0f, -2f);
		}
		UnityHost.Step();
		// Each link button opens its own URL field, and OpenedUrls must list them in tap order.
		foreach (string link in new[] { "EULA", "PP", "TOS" })
		{
			Scene.Tap(cam, GameObject.Find(link).transform);
			UnityHost.Step(2);
		}
		Assert.Equal(new[] { "https://example.com/eula", "https://example.com/privacy", "https://example.com/terms" }, UnityHost.OpenedUrls);
	}
}

public class TaskScreenTests : GameTest
{
	[Fact]
	public void TheMissionsScreenCountsTheCompletedOnesAndPagesThroughTheSetsBothWays()
	{
		// Missions 1 and 7 are completed: one in the first set of five and one in the second.
		PlayerPrefs.SetInt("tm_msCompleted_1", 1);
		PlayerPrefs.SetInt("tm_msCompleted_7", 1);
		Camera cam;
		MissionsGUI missions;
		using (UnityHost.Scene())
		{
			cam = Scene.MainCamera();
			missions = new GameObject("Missions").AddComponent<MissionsGUI>();
			missions.MissionsCount = Prefabs.Child<TextMesh>(missions.gameObject, "Count");
			missions.LinesMat = new Material(Shader.Find("Unlit/Color"));
			missions.MissionSets = new GameObject("Sets").transform;
			missions.Chulos = new GameObject("Chulos").transform;
			// Builds four sets of five missions, numbered set*5+i from 1 to 20, with only the
			// first set active. The five Chulo objects act as page dots.
			for (int set = 0; set < 4; set++)
			{
				var setObj = new GameObject("Set" + (set + 1));
				setObj.transform.parent = missions.MissionSets;
				for (int i = 1; i <= 5; i++) Prefabs.Child<TextMesh>(setObj, "Mission").gameObject.AddComponent<MissionItem>().missionToLoad = set * 5 + i;
				if (set > 0) setObj.SetActiveRecursively(false);
			}
			for (int i = 0; i < 5; i++) new GameObject("Chulo" + i).transform.parent = missions.Chulos;
			Scene.Button("FlechaLeft", -2.5f, -4f);
			Scene.Button("FlechaRight", 2.5f, -4f);
		}
		UnityHost.Step();
		// Two of twenty completed reads "02/20", and only the first dot is on.
		Assert.Equal("02/20", missions.MissionsCount.text);
		Assert.Equal(new[] { true, false, false, false, false }, missions.Chulos.Cast<Transform>().Select(c => c.gameObject.activeSelf));
		// The second item of the first set must show the second '-'-separated part of MDATA entry
		// 1, with each '/' turned into a line break.
		Assert.Equal(TASKSDATA.MissionsData.MDATA[1].Split('-')[1].Replace("/", System.Environment.NewLine), missions.MissionSets.GetChild(0).GetChild(1).GetComponent<TextMesh>().text);

		// Right moves from set 1 to set 2 within 1.5 s and lights the second dot.
		Scene.Tap(cam, GameObject.Find("FlechaRight").transform);
		UnityHost.StepSeconds(1.5f);
		Assert.True(missions.MissionSets.GetChild(1).gameObject.activeSelf);
		Assert.False(missions.MissionSets.GetChild(0).gameObject.activeSelf);
		Assert.Equal(new[] { false, true, false, false, false }, missions.Chulos.Cast<Transform>().Select(c => c.gameObject.activeSelf));

		// Left twice from set 2 goes to set 1 and then wraps to set 4 (child 3), and the lines
		// material ends fully opaque.
		Scene.Tap(cam, GameObject.Find("FlechaLeft").transform);
		UnityHost.StepSeconds(1.5f);
		Scene.Tap(cam, GameObject.Find("FlechaLeft").transform);
		UnityHost.StepSeconds(1.5f);
		Assert.True(missions.MissionSets.GetChild(3).gameObject.activeSelf);
		Assert.Equal(1f, missions.LinesMat.color.a, 3);
	}

	[Fact]
	public void TheAchievementsScreenShowsTheCompletedTilesScrollsAndGoesBack()
	{
		// Achievement 3 is completed and its completed texture is registered, so tile "3" must
		// show that texture while tile "2" shows none.
		PlayerPrefs.SetInt("tm_achiCompleted_3", 1);
		var done = new Texture2D(1, 1);
		UnityHost.Register("achievements/gui_Paper3Completo", done);
		Camera cam;
		AchievementsGUI achievements;
		using (UnityHost.Scene())
		{
			cam = Scene.MainCamera();
			achievements = cam.gameObject.AddComponent<AchievementsGUI>();
			achievements.CameraTarget = new GameObject("CameraTarget").transform;
			achievements.TextureSquares = new GameObject("Tiles").transform;
			for (int i = 1; i <= 6; i++)
				Prefabs.Child<MeshRenderer>(achievements.TextureSquares.gameObject, i.ToString()).sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
			Scene.Button("BackButton", 0f, -4f).gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
		}
		UnityHost.Step();
		Assert.Same(done, achievements.TextureSquares.Find("3").renderer.material.mainTexture);
		Assert.Null(achievements.TextureSquares.Find("2").renderer.material.mainTexture);

		// A 200-pixel leftward swipe moves the camera target to positive x within seven frames.
		UnityHost.Swipe(new Vector2(500f, 480f), new Vector2(300f, 480f));
		UnityHost.Step(7);
		Assert.True(achievements.CameraTarget.position.x > 0f);

		Scene.Tap(cam, GameObject.Find("BackButton").transform);
		Assert.True(UnityHost.StepUntil(() => Application.loadedLevelName == "menu"));
	}
}

public class AudioAndResolutionTests : GameTest
{
	[Fact]
	public void ASoundTriggerPlaysItsEffectWhenThePlayerDrivesIn()
	{
		GameAudioControl audio;
		Rigidbody car;
		using (UnityHost.Scene())
		{
			audio = Screens.Audio(BGMType.inGame);
			var trigger = new GameObject("Horn").AddComponent<BoxCollider>();
			trigger.isTrigger = true;
			trigger.gameObject.AddComponent<AudioTrigger>().SoundId = 5;
			trigger.transform.position = new Vector3(0f, 0f, 5f);
			// The truck crosses the trigger at z 5 within 0.3 s, but it is not tagged Player, so
			// no effect plays. The car at x 3 spans x 2.5 to 3.5, clear of the trigger's -0.5 to
			// 0.5, so it misses as well.
			var other = new GameObject("Truck").AddComponent<BoxCollider>();
			other.transform.position = new Vector3(0f, 0f, 0f);
			other.gameObject.AddComponent<Rigidbody>().useGravity = false;
			other.rigidbody.velocity = new Vector3(0f, 0f, 20f);
			car = new GameObject("Car").AddComponent<Rigidbody>();
			car.gameObject.tag = "Player";
			car.gameObject.AddComponent<BoxCollider>();
			car.useGravity = false;
			car.transform.position = new Vector3(3f, 0f, 0f);
			car.velocity = new Vector3(0f, 0f, 20f);
		}
		UnityHost.StepSeconds(0.3f);
		Assert.Empty(audio.FXObject.audio.oneShots);
		// Moved onto x 0 at z 0, the car reaches the trigger within 0.3 s and plays effect 5 once,
		// as "fx5". After 1.5 s more, the music clip must be "bgm1".
		car.position = new Vector3(0f, 0f, 0f);
		UnityHost.StepSeconds(0.3f);
		Assert.Equal("fx5", audio.FXObject.audio.oneShots.Single().name);
		UnityHost.StepSeconds(1.5f);
		Assert.Equal("bgm1", audio.audio.clip.name);
	}

	[Fact]
	public void ASoundOnTheRoadGrowsLouderAsTheCarComesAndGoesBackToThePoolOnceItIsPast()
	{
		// Reuses the streets run so the car drives toward a siren placed on the right rail at z
		// 150.
		Run run = RunTests.Streets();
		run.Start();
		AudioObject3D siren;
		using (UnityHost.Scene())
		{
			siren = new GameObject("Siren").AddComponent<AudioObject3D>();
			siren.gameObject.AddComponent<AudioSource>();
			siren.transform.position = new Vector3(4.2f, 1f, 150f);
		}
		UnityHost.Step(2);
		// The siren plays from the start at volume 0 and is between 0.5 and 1 by z 100. It is
		// louder still by z 140, and goes inactive within 600 steps.
		Assert.Equal(0f, siren.audio.volume);
		Assert.True(siren.audio.isPlaying);
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 100f));
		float nearer = siren.audio.volume;
		Assert.InRange(nearer, 0.5f, 1f);
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 140f));
		Assert.True(siren.audio.volume > nearer);
		Assert.True(UnityHost.StepUntil(() => !siren.gameObject.activeSelf, 600));
	}

	/// <summary>
	/// Each case pairs a screen size with the matching ReScaleMode factor and a UI ratio of width
	/// over 1536: 768 gives 0.5 and 640 gives about 0.4167.
	/// </summary>
	[Theory]
	[InlineData(768, 1024, 1f, 0.5f)]
	[InlineData(640, 1136, 2f, 640f / 1536f)]
	[InlineData(640, 960, 3f, 640f / 1536f)]
	public void TheUIIsPlacedAndScaledForTheNearestScreenShape(int width, int height, float factor, float ratio)
	{
		// The screen size is set before the scene scope, so the elements are built for it; the
		// asserts follow the scope with no further frames.
		UnityHost.SetScreen(width, height);
		Camera cam;
		RescaleElement logo;
		PlaneElement corner;
		GUITexture panel, badge;
		GUIText label;
		using (UnityHost.Scene())
		{
			cam = Scene.MainCamera();
			logo = new GameObject("Logo").AddComponent<RescaleElement>();
			logo.rescales = new[]
			{
				new ReScaleMode { deviceAR = DeviceARType.IPAD, scaleFactor = 1f },
				new ReScaleMode { deviceAR = DeviceARType.IPHONE_5, scaleFactor = 2f },
				new ReScaleMode { deviceAR = DeviceARType.IPHONE_4, scaleFactor = 3f }
			};
			corner = new GameObject("Corner").AddComponent<PlaneElement>();
			corner.transform.position = new Vector3(768f, 1024f, 5f);
			corner.transform.localScale = new Vector3(100f, 100f, 1f);
			corner.Rescale = true;
			corner.MinScaleRatio = 0.1f;
			panel = new GameObject("Panel").AddComponent<GUITexture>();
			panel.pixelInset = new Rect(0f, 0f, 200f, 100f);
			var panelElement = panel.gameObject.AddComponent<GuiTextureElement>();
			panelElement.CenteredInset = true;
			panelElement.MinScaleRatio = 0.1f;
			label = Prefabs.Child<GUIText>(panel.gameObject, "Label");
			label.fontSize = 300;
			var labelElement = label.gameObject.AddComponent<GuiTextElement>();
			labelElement.DependentGUIElements = new GuiTextureElementDependent[0];
			badge = Prefabs.Child<GUITexture>(panel.gameObject, "Badge");
			badge.pixelInset = new Rect(0f, 0f, 40f, 20f);
			var badgeElement = badge.gameObject.AddComponent<GuiTextureElementDependent>();
			badgeElement.verticalMirror = true;
			badgeElement.OffsetPercent = new Vector2(1f, 0f);
			badgeElement.DependentGUIElements = new GuiTextureElementDependent[0];
			panelElement.DependentGUIElements = new GuiTextureElementDependent[] { labelElement, badgeElement };
		}
		Assert.Equal(factor, logo.transform.localScale.x, 3);
		// The corner placed at (768, 1024, 5) must end up at (5·width/height, 5, 5); for 768×1024
		// that is (3.75, 5, 5).
		Assert.True((new Vector3(5f * width / height, 5f, 5f) - corner.transform.position).magnitude < 0.001f);
		// A scale of 100 becomes 100·ratio: 50 on the 768-wide screen and about 41.7 on the
		// 640-wide ones.
		Assert.Equal(100f * ratio, corner.transform.localScale.x, 3);
		// With a centred inset the 200×100 rect is scaled and then shifted by half its size,
		// giving (-50, -25, 100, 50) at ratio 0.5.
		Assert.Equal(new Rect(-100f * ratio, -50f * ratio, 200f * ratio, 100f * ratio), panel.pixelInset);
		// Font size follows the panel width against 542 and never drops below 26. At ratio 0.5,
		// floor(100/542·300) gives 55; at 640/1536, floor(83.33/542·300) gives 46.
		Assert.Equal(Mathf.Max(26, Mathf.FloorToInt(200f * ratio / 542f * 300)), label.fontSize);
		// Mirrored, the badge ends at the panel's right edge.
		Assert.Equal(60f * ratio, badge.pixelInset.x, 3);
		// The panel spans x -100r to 100r, so the 40r-wide badge starts at 60r. Its y is the
		// panel's bottom, -50r, which is -25 at ratio 0.5.
		Assert.Equal(-50f * ratio, badge.pixelInset.y, 3);
	}
}

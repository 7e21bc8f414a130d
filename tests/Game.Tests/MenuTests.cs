/*
 * Tests the menu, the daily-reward pop-up, bananas carried over from a paused run, and the age
 * pop-up. Each test builds its screen with Screens helpers or local factories, then steps a few
 * frames so the components can start. It taps objects through a camera and checks the loaded
 * level, the music clip and the saved player data. StepUntil steps frames until its condition
 * holds, and the test asserts on its result. Some tests call App.Restart and rebuild the screen,
 * to check what the saved data keeps across the restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Theory]
	[InlineData("Settings", "settings")]
	[InlineData("Garage", "store")]
	[InlineData("Achiev", "achievements")]
	[InlineData("Missions", "missions")]
	public void AMenuButtonLoadsItsScreenWithItsMusic(string button, string scene)
	{
		GameAudioControl audio;
		// The audio controller is built in a scene scope before the menu, and the test keeps its
		// reference so it can read the clip both before and after the level change.
		using (UnityHost.Scene()) audio = Screens.Audio(BGMType.menu);
		Screens.Menu(out Camera cam);
		UnityHost.Step(3);
		// Three frames let the menu start its track, bgm2. Each button must then switch the track
		// to bgm3 and keep it playing once its scene has loaded.
		Assert.Equal("bgm2", audio.audio.clip.name);

		Scene.Tap(cam, GameObject.Find(button).transform);
		// The test fails, rather than waiting for ever, if StepUntil stops before the loaded level
		// name matches.
		Assert.True(UnityHost.StepUntil(() => Application.loadedLevelName == scene));
		Assert.Equal("bgm3", audio.audio.clip.name);
		Assert.True(audio.audio.isPlaying);
	}

	[Fact]
	public void ADragUpPlaysTheCarsDragUpLocksTheMenuAndStartsTheGame()
	{
		GameAudioControl audio;
		using (UnityHost.Scene()) audio = Screens.Audio(BGMType.menu);
		MenuGUI menu = Screens.Menu(out Camera cam);
		UnityHost.Step(3);
		// The swipe runs from screen y 300 to y 600, so it moves upward. Six frames later the FX
		// source must have played exactly one one-shot, fx1.
		UnityHost.Swipe(new Vector2(320f, 300f), new Vector2(320f, 600f));
		UnityHost.Step(6);
		Assert.Equal("fx1", audio.FXObject.audio.oneShots.Single().name);

		// After the drag-up the menu is locked: tapping Settings leaves the menu music at bgm2,
		// and the level that loads is game, not settings.
		Scene.Tap(cam, GameObject.Find("Settings").transform);
		UnityHost.Step(2);
		Assert.Equal("bgm2", audio.audio.clip.name);
		Assert.True(UnityHost.StepUntil(() => Application.loadedLevelName == "game"));
	}

	/// <summary>
	/// Registers the reward prefabs, sets the last day played to yesterday's day of year, and sets
	/// the streak to daysBefore. Opening the menu then treats today as the next day of the streak.
	/// Three frames let the menu show its reward.
	/// </summary>
	static MenuGUI MenuOnStreakDay(int daysBefore, out Camera cam)
	{
		Screens.DailyRewardPrefabs();
		GameController.Instance.GPlayData.SetLastDayPlayed(System.DateTime.Now.AddDays(-1).DayOfYear);
		GameController.Instance.GPlayData.SetNDaysPlayedInRow(daysBefore);
		MenuGUI menu = Screens.Menu(out cam);
		UnityHost.Step(3);
		return menu;
	}

	[Fact]
	public void ASecondDayInARowShowsTodaysAndTomorrowsRewardsAndOkGrantsThem()
	{
		// One day before today makes today the second day. The hook shows 200 coins, x 2 and the
		// next upgrade as its three text meshes, in child order.
		MenuOnStreakDay(1, out Camera cam);
		HookReward hook = (HookReward)Object.FindObjectOfType(typeof(HookReward));
		Assert.Equal(new[] { "200", "x 2", "Upgrade" + System.Environment.NewLine + "to level 3" }, hook.GetComponentsInChildren<TextMesh>().Select(t => t.text));
		Scene.Tap(cam, GameObject.Find("Settings").transform);
		UnityHost.Step(3);
		// While the reward is open, the menu ignores button taps, so no level loads and the loaded
		// level name stays empty.
		Assert.Equal("", Application.loadedLevelName);

		// Ok grants 200 coins and sets the Magnet stock to 2. It also removes any
		// BananaRewardUnit, and after that the menu buttons work again.
		Scene.Tap(cam, GameObject.Find("ok").transform);
		UnityHost.Step(3);
		Assert.Equal(200, GameController.Instance.GPlayData.GetNumberOfCoins());
		Assert.Equal(2, GameController.Instance.GPlayData.GetStockForPowerUp(PowerUpType.Magnet));
		Assert.Null(Object.FindObjectOfType(typeof(BananaRewardUnit)));
		Scene.Tap(cam, GameObject.Find("Settings").transform);
		Assert.True(UnityHost.StepUntil(() => Application.loadedLevelName == "settings"));
	}

	[Fact]
	public void TheStreaksLastDayGrantsItsUpgradeAndMarksTheRewardsCompleted()
	{
		// With 2 days before today the streak reaches its end. There is no DayCenter, and the
		// rewards are already flagged completed before ok is tapped. Ok then raises Ghost to level
		// 3.
		MenuOnStreakDay(2, out Camera cam);
		Assert.Null(GameObject.Find("DayCenter"));
		Assert.True(GameController.Instance.GPlayData.AreRewardsCompleted());
		Scene.Tap(cam, GameObject.Find("ok").transform);
		UnityHost.Step(3);
		Assert.Equal(3, GameController.Instance.GPlayData.GetLevelForPowerUp(PowerUpType.Ghost));

		// After a restart, a further streak day shows no reward hook, because the completed flag
		// persists.
		App.Restart();
		MenuOnStreakDay(3, out cam);
		Assert.Null(Object.FindObjectOfType(typeof(HookReward)));
	}

	[Fact]
	public void BananasCarriedFromAPausedRunAreCreditedOnce()
	{
		// Static fields of PauseMenu hand the paused run's bananas to the menu, which credits all
		// 40 as coins.
		PauseMenu.fromPause = true;
		PauseMenu.bananas = 40;
		Screens.Menu(out Camera cam);
		UnityHost.Step(3);
		Assert.Equal(40, GameController.Instance.GPlayData.GetNumberOfCoins());
		// After the restart, rebuilding the menu must leave the coins at 40, so the carried
		// bananas are credited only once.
		App.Restart();
		Screens.Menu(out cam);
		UnityHost.Step(3);
		Assert.Equal(40, GameController.Instance.GPlayData.GetNumberOfCoins());
	}

	/// <summary>
	/// Builds a bare age pop-up in a scene scope. Its Edad text mesh sits on a tappable button at y
	/// 1, and Continue sits at y -2.
	/// </summary>
	PupEdadControl AgePopUp(out Camera cam, out Transform age, out Transform ok)
	{
		using (UnityHost.Scene())
		{
			cam = Scene.MainCamera();
			var popUp = new GameObject("PupEdad").AddComponent<PupEdadControl>();
			age = Scene.Button("Edad", 0f, 1f);
			popUp.Edad = age.gameObject.AddComponent<TextMesh>();
			ok = Scene.Button("Continue", 0f, -2f);
			return popUp;
		}
	}

	[Theory]
	[InlineData("21", true)]
	[InlineData("9", false)]
	public void AgePopUpTurnsRecordingOnFromThirteenAndOffBelowAndIsNotShownAgain(string typed, bool recording)
	{
		GameController.Instance.GPlayData.SetEveryPlayToInactive();
		PupEdadControl popUp = AgePopUp(out Camera cam, out Transform age, out Transform ok);
		UnityHost.Step();

		// Continue with no age typed keeps the pop-up open.
		Scene.Tap(cam, ok);
		UnityHost.Step(3);
		// Unity overloads == for objects, so a destroyed pop-up compares equal to null. These
		// checks therefore test whether the pop-up still exists.
		Assert.True(popUp != null);

		Scene.Tap(cam, age);
		UnityHost.Step(2);
		// Tapping Edad focuses the field, so the typed text lands in the Edad mesh.
		UnityHost.Type(typed);
		UnityHost.Step();
		Assert.Equal(typed, popUp.Edad.text);

		Scene.Tap(cam, ok);
		UnityHost.Step(3);
		Assert.True(popUp == null);
		// An age of 21 leaves recording active and 9 leaves it inactive. Either way, the pop-up is
		// flagged as shown.
		Assert.Equal(recording, GameController.Instance.GPlayData.GetEveryPlayActive());
		Assert.True(GameController.Instance.GPlayData.HasShownEdadPopUp());

		App.Restart();
		// Because the flag is saved, a new pop-up built after the restart destroys itself within
		// one frame.
		popUp = AgePopUp(out cam, out age, out ok);
		UnityHost.Step();
		Assert.True(popUp == null);
		App.Restart();
		// In a run, the recording state follows the saved choice, both at start and after Replay
		// then Resume on the pause screen.
		Run run = RunTests.Streets();
		PauseMenu pause = run.Pause();
		run.Start();
		Assert.Equal(recording, Everyplay.SharedInstance.recording);
		run.TapHud("PauseButton");
		run.TapGui(pause.pauseScreen.Find("Replay"));
		run.TapGui(pause.pauseScreen.Find("Resume"));
		Assert.Equal(recording, Everyplay.SharedInstance.recording);
	}
}

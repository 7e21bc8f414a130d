/*
 * Checks the task manager through the game event hub. Missions advance on crash, power-up, morph,
 * distance and time events, and completing one pays coins, reports a score and shows a trophy.
 * Daily challenges change with the day of the year, achievements complete only once, and game data
 * lasts across restarts and resets. Most tests step one frame before raising typed events
 * directly, and App.Restart reloads everything from the saved preferences.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TaskTests : GameTest
{
	/// <summary>
	/// Raises the obstacle-hit event with the given crash type, without any collision taking place.
	/// </summary>
	static void Hit(ObsCrashType type) { GameEventsManager<ObsCrashType>.InvokeCallback(GameEvents.PlayerHitObs, type); }

	[Fact]
	public void MissionCompletesOnItsEventsPaysShowsATrophyReportsAndTheShownMissionsMoveOn()
	{
		GameController game = GameController.Instance;
		UnityHost.Step();
		// The first two shown missions are compared by their exact text.
		Assert.Equal(new[] { "Choca con 1 carro\n verde en la misma sesion", "Choca con 3 camiones \n de 'delivery'." }, new[] { game.TaskAdmin.GetMissionTextAt(0), game.TaskAdmin.GetMissionTextAt(1) });

		Hit(ObsCrashType.deliveryTruck);
		Hit(ObsCrashType.deliveryTruck);
		// Two delivery-truck hits are not enough, and the third one completes mission 2.
		Assert.False(game.TaskAdmin.IsCompleted(taskType.mission, 2));
		Hit(ObsCrashType.deliveryTruck);

		// Completion marks the second shown slot as done for the pause screen, pays 100 coins and
		// reports 100 under the TaskM2 key.
		Assert.True(game.TaskAdmin.IsCompleted(taskType.mission, 2));
		Assert.True(game.TaskAdmin.GetPauseMissionCompletedAt(1));
		Assert.Equal(100, game.GPlayData.GetNumberOfCoins());
		Assert.Contains(new System.Collections.Generic.KeyValuePair<string, double>("TaskM2", 100), Social.reports);
		UnityHost.Step();
		// The trophy appears a frame later with the mission's text. After half a second it sits
		// between y -55 and -45.
		TrophieAnimation trophy = Object.FindObjectOfType<TrophieAnimation>();
		Assert.Equal("Choca con 3 camiones \n de 'delivery'.", trophy.TextInfo.text);
		UnityHost.StepSeconds(0.5f);
		Assert.InRange(trophy.transform.position.y, -55f, -45f);

		// Three more hits on a completed mission pay nothing, so the coins stay at 100.
		Hit(ObsCrashType.deliveryTruck);
		Hit(ObsCrashType.deliveryTruck);
		Hit(ObsCrashType.deliveryTruck);
		Assert.Equal(100, game.GPlayData.GetNumberOfCoins());

		App.Restart();
		// After a restart, the second slot shows a new mission in place of the completed one.
		Assert.Equal("Recoge 3000 bananas", GameController.Instance.TaskAdmin.GetMissionTextAt(1));
	}

	[Fact]
	public void InARunAllPowerUpsThreeThousandMetresAndFourMinutesOfPlayCompleteTheirMissions()
	{
		GameController game = GameController.Instance;
		UnityHost.Step();
		game.StartCoroutine(game.LoadLevel(sceneType.game));
		Assert.True(UnityHost.StepUntil(() => KMSCounter.Instance != null));
		// The distance counter is handed a new bare transform as the player, so the test can set
		// the distance directly.
		Transform car = KMSCounter.Instance.player = new GameObject("Car").transform;
		GameEventsManager.InvokeCallback(GameEvents.GameStart);
		// Walks every PowerUpType value from SlowDown through AvoidObs, which relies on those
		// values being consecutive. Using all of them completes mission 15.
		for (var t = PowerUpType.SlowDown; t <= PowerUpType.AvoidObs; t++) GameEventsManager<PowerUpType>.InvokeCallback(GameEvents.PUsedPowerUp, t);
		Assert.True(game.TaskAdmin.IsCompleted(taskType.mission, 15));

		UnityHost.Step();
		// Moving the car to z 3000 completes mission 17 within two seconds, while mission 7 stays
		// open.
		car.position = new Vector3(0f, 0f, 3000f);
		UnityHost.StepSeconds(2f);
		Assert.True(game.TaskAdmin.IsCompleted(taskType.mission, 17));
		Assert.False(game.TaskAdmin.IsCompleted(taskType.mission, 7));
		// 2 plus 245 seconds gives 247 seconds of play, past the four minutes that mission 7
		// needs.
		UnityHost.StepSeconds(245f);
		Assert.True(game.TaskAdmin.IsCompleted(taskType.mission, 7));
	}
}

public class DailyChallengeTests : GameTest
{
	/// <summary>
	/// Only the first line of the challenge text is compared, after trimming.
	/// </summary>
	static string Challenge() { return GameController.Instance.TaskAdmin.GetDailyChallengeText().Split('\n')[0].Trim(); }
	/// <summary>
	/// Setting the last played day to yesterday's day of the year makes the next start count as a
	/// new day.
	/// </summary>
	static void NewDay() { PlayerPrefs.SetInt("tm_LDatePlayed", System.DateTime.Now.DayOfYear - 1); }

	[Fact]
	public void ANewDayGivesTheNextChallengeTheSameDayKeepsItsProgressAndAllDoneStartsAgain()
	{
		Assert.Equal("Recorre 3000", Challenge());
		NewDay();
		App.Restart();
		// A new day moves to the next challenge.
		Assert.Equal("Pierde 5 veces", Challenge());
		UnityHost.Step();
		for (int i = 0; i < 2; i++) GameEventsManager<ObsCrashType>.InvokeCallback(GameEvents.PlayerHitObs, ObsCrashType.blueTrucks);

		App.Restart();
		// A restart on the same day keeps the challenge and the two hits already counted. Three
		// more hits make five, which completes it and pays 200 coins.
		Assert.Equal("Pierde 5 veces", Challenge());
		UnityHost.Step();
		for (int i = 0; i < 3; i++) GameEventsManager<ObsCrashType>.InvokeCallback(GameEvents.PlayerHitObs, ObsCrashType.blueTrucks);
		Assert.True(GameController.Instance.TaskAdmin.GetDailyChallengeCompletedState());
		Assert.Equal(200, GameController.Instance.GPlayData.GetNumberOfCoins());

		// With every challenge completed, the next new day starts the cycle again from the first.
		// The completion flags are cleared, so challenge 2 reads as not completed.
		for (int id = 1; id <= 5; id++) PlayerPrefs.SetInt("tm_ccompleted_" + id, 1);
		// Last played late in the year before: its day of the year is past today's.
		PlayerPrefs.SetInt("tm_LDatePlayed", System.DateTime.Now.DayOfYear + 1);
		App.Restart();
		Assert.Equal("Recorre 3000", Challenge());
		Assert.False(GameController.Instance.TaskAdmin.IsCompleted(taskType.challenge, 2));
	}

	[Fact]
	public void AnAchievementCompletesOnceOnItsEvent()
	{
		GameController game = GameController.Instance;
		UnityHost.Step();
		// The second purchase event neither completes the achievement again nor pays a second 200.
		GameEventsManager.InvokeCallback(GameEvents.SomeBuyed);
		GameEventsManager.InvokeCallback(GameEvents.SomeBuyed);
		Assert.True(game.TaskAdmin.IsCompleted(taskType.achievement, 1));
		Assert.Equal(200, game.GPlayData.GetNumberOfCoins());
	}
}

public class SavedProgressTests : GameTest
{
	[Fact]
	public void ProgressIsKeptAcrossARestartAndEraseAllDataResetsIt()
	{
		GameplayData data = GameController.Instance.GPlayData;
		var raised = new System.Collections.Generic.List<string>();
		// The listeners record the stock and level events with their new values, 1 each. They are
		// removed before the restart so they don't hear later changes.
		Callback<PowerUpType, int> stock = (t, n) => raised.Add("stock " + t + " " + n);
		Callback<PowerUpType, int> level = (t, n) => raised.Add("level " + t + " " + n);
		GameEventsManager<PowerUpType, int>.addListener(GameEvents.OnPUPStockChange, stock);
		GameEventsManager<PowerUpType, int>.addListener(GameEvents.PupUpgraded, level);
		data.AddStockForPowerUp(PowerUpType.Magnet);
		data.AddLevelForPowerUp(PowerUpType.Magnet);
		GameEventsManager<PowerUpType, int>.removeListener(GameEvents.OnPUPStockChange, stock);
		GameEventsManager<PowerUpType, int>.removeListener(GameEvents.PupUpgraded, level);
		Assert.Equal(new[] { "stock Magnet 1", "level Magnet 1" }, raised);
		// Five morph levels are requested, but the saved level stops at 3.
		for (int i = 0; i < 5; i++) data.AddLevelForMorph(MorphStateType.morphUp);
		data.SetNumberOfCharges(4);
		data.PlayerBoughtCables();
		data.AddRun();
		data.UpdateBestScoreTo(1234);
		data.GiveNumberOfCoins(50);

		// A restart replaces the data object, so it must be fetched again from the controller.
		App.Restart();
		data = GameController.Instance.GPlayData;
		Assert.Equal(new[] { 1, 1, 3, 4, 1, 1234 }, new[] { data.GetStockForPowerUp(PowerUpType.Magnet), data.GetLevelForPowerUp(PowerUpType.Magnet),
			data.GetLevelForMorph(MorphStateType.morphUp), data.GetNumberOfCharges(), data.GetNRuns(), data.GetBestScore() });
		Assert.True(data.PlayerHasCables());

		UnityHost.Step();
		// Erasing resets every counter to 0, coins included, and removes the cables.
		GameController.Instance.EraseAllData();
		data = GameController.Instance.GPlayData;
		Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0 }, new[] { data.GetStockForPowerUp(PowerUpType.Magnet), data.GetLevelForPowerUp(PowerUpType.Magnet),
			data.GetLevelForMorph(MorphStateType.morphUp), data.GetNumberOfCharges(), data.GetNRuns(), data.GetBestScore(), data.GetNumberOfCoins() });
		Assert.False(data.PlayerHasCables());
		UnityHost.Step();
		// After the erase, a green-car hit completes mission 1 again, so task tracking starts over
		// too.
		GameEventsManager<ObsCrashType>.InvokeCallback(GameEvents.PlayerHitObs, ObsCrashType.greenCar);
		Assert.True(GameController.Instance.TaskAdmin.IsCompleted(taskType.mission, 1));
	}

	[Fact]
	public void DaysPlayedInARowCountYesterdayOnceAndABrokenStreakStartsAgain()
	{
		GameplayData data = GameController.Instance.GPlayData;
		int today = System.DateTime.Now.DayOfYear;
		// With the last day played set to yesterday and a streak of 2, the first update raises the
		// streak to 3 and returns true. A second update on the same day returns false and leaves
		// the streak alone.
		data.SetLastDayPlayed(System.DateTime.Now.AddDays(-1).DayOfYear);
		data.SetNDaysPlayedInRow(2);
		Assert.True(data.UpdateNDaysPlayedInRow());
		Assert.False(data.UpdateNDaysPlayedInRow());
		Assert.Equal(3, data.GetNDaysPlayedInRow());
		// A gap of three days breaks the streak, setting it to 0 and returning false.
		data.SetLastDayPlayed(today - 3);
		Assert.False(data.UpdateNDaysPlayedInRow());
		Assert.Equal(0, data.GetNDaysPlayedInRow());
	}
}

public class TaskRuleTests : GameTest
{
	[Fact]
	public void SaveSlotsOutsideOneToFiveAreRefused()
	{
		TaskManager tasks = GameController.Instance.TaskAdmin;
		// Slot 5 is the highest slot accepted, and slots 6 and 0 are ignored. Slot 0's preference
		// key is never written.
		tasks.SaveIntOnSlot(5, 7);
		tasks.SaveIntOnSlot(6, 9);
		tasks.SaveIntOnSlot(0, 9);
		Assert.Equal(new[] { 7, 0, 0 }, new[] { tasks.GetIntFromSlot(5), tasks.GetIntFromSlot(6), PlayerPrefs.GetInt("tm_intSaveSlot_0") });
	}

	[Fact]
	public void AHitResetsTheMorphCountOfMissionNine()
	{
		GameController game = GameController.Instance;
		UnityHost.Step();
		// Four morphs and then a hit reset the count, so one more morph isn't enough. Four further
		// morphs make five in a row and complete mission 9.
		for (int i = 0; i < 4; i++) GameEventsManager<MorphStateType>.InvokeCallback(GameEvents.PMorphedSuccess, MorphStateType.morphUp);
		GameEventsManager<ObsCrashType>.InvokeCallback(GameEvents.PlayerHitObs, ObsCrashType.cow);
		GameEventsManager<MorphStateType>.InvokeCallback(GameEvents.PMorphedSuccess, MorphStateType.morphUp);
		Assert.False(game.TaskAdmin.IsCompleted(taskType.mission, 9));
		for (int i = 0; i < 4; i++) GameEventsManager<MorphStateType>.InvokeCallback(GameEvents.PMorphedSuccess, MorphStateType.morphUp);
		Assert.True(game.TaskAdmin.IsCompleted(taskType.mission, 9));
	}
}

using System.Linq;
using UnityEngine;
using Xunit;

public class TaskTests : GameTest
{
	static void Hit(ObsCrashType type) { GameEventsManager<ObsCrashType>.InvokeCallback(GameEvents.PlayerHitObs, type); }

	[Fact]
	public void MissionCompletesOnItsEventsPaysShowsATrophyReportsAndTheShownMissionsMoveOn()
	{
		GameController game = GameController.Instance;
		UnityHost.Step();
		Assert.Equal(new[] { "Choca con 1 carro\n verde en la misma sesion", "Choca con 3 camiones \n de 'delivery'." }, new[] { game.TaskAdmin.GetMissionTextAt(0), game.TaskAdmin.GetMissionTextAt(1) });

		Hit(ObsCrashType.deliveryTruck);
		Hit(ObsCrashType.deliveryTruck);
		Assert.False(game.TaskAdmin.IsCompleted(taskType.mission, 2));
		Hit(ObsCrashType.deliveryTruck);

		Assert.True(game.TaskAdmin.IsCompleted(taskType.mission, 2));
		Assert.True(game.TaskAdmin.GetPauseMissionCompletedAt(1));
		Assert.Equal(100, game.GPlayData.GetNumberOfCoins());
		Assert.Contains(new System.Collections.Generic.KeyValuePair<string, double>("TaskM2", 100), Social.reports);
		UnityHost.Step();
		Assert.Equal("Choca con 3 camiones \n de 'delivery'.", Object.FindObjectOfType<TrophieAnimation>().TextInfo.text);

		Hit(ObsCrashType.deliveryTruck);
		Hit(ObsCrashType.deliveryTruck);
		Hit(ObsCrashType.deliveryTruck);
		Assert.Equal(100, game.GPlayData.GetNumberOfCoins());

		App.Restart();
		Assert.Equal("Recoge 3000 bananas", GameController.Instance.TaskAdmin.GetMissionTextAt(1));
	}
}

public class DailyChallengeTests : GameTest
{
	static string Challenge() { return GameController.Instance.TaskAdmin.GetDailyChallengeText().Split('\n')[0].Trim(); }
	static void NewDay() { PlayerPrefs.SetInt("tm_LDatePlayed", System.DateTime.Now.DayOfYear - 1); }

	[Fact]
	public void ANewDayGivesTheNextChallengeTheSameDayKeepsItsProgressAndAllDoneStartsAgain()
	{
		Assert.Equal("Recorre 3000", Challenge());
		NewDay();
		App.Restart();
		Assert.Equal("Pierde 5 veces", Challenge());
		UnityHost.Step();
		for (int i = 0; i < 2; i++) GameEventsManager<ObsCrashType>.InvokeCallback(GameEvents.PlayerHitObs, ObsCrashType.blueTrucks);

		App.Restart();
		Assert.Equal("Pierde 5 veces", Challenge());
		UnityHost.Step();
		for (int i = 0; i < 3; i++) GameEventsManager<ObsCrashType>.InvokeCallback(GameEvents.PlayerHitObs, ObsCrashType.blueTrucks);
		Assert.True(GameController.Instance.TaskAdmin.GetDailyChallengeCompletedState());
		Assert.Equal(200, GameController.Instance.GPlayData.GetNumberOfCoins());

		for (int id = 1; id <= 5; id++) PlayerPrefs.SetInt("tm_ccompleted_" + id, 1);
		NewDay();
		App.Restart();
		Assert.Equal("Recorre 3000", Challenge());
		Assert.False(GameController.Instance.TaskAdmin.IsCompleted(taskType.challenge, 2));
	}

	[Fact]
	public void AnAchievementCompletesOnceOnItsEvent()
	{
		GameController game = GameController.Instance;
		UnityHost.Step();
		GameEventsManager.InvokeCallback(GameEvents.SomeBuyed);
		GameEventsManager.InvokeCallback(GameEvents.SomeBuyed);
		Assert.True(game.TaskAdmin.IsCompleted(taskType.achievement, 1));
		Assert.Equal(200, game.GPlayData.GetNumberOfCoins());
	}
}

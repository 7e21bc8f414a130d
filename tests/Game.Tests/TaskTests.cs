using System.Linq;
using UnityEngine;
using Xunit;

public class TaskTests : GameTest
{
	static void Hit(ObsCrashType type) { GameEventsManager<ObsCrashType>.InvokeCallback(GameEvents.PlayerHitObs, type); }

	[Fact]
	public void MissionCompletesOnItsEventsPaysShowsATrophyReportsAndTheShownMissionsMoveOn()
	{
		Prefabs.Trophy();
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

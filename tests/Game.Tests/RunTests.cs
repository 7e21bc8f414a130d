using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
	internal static Run Streets()
	{
		GameController.Instance.GPlayData.SetToShownTutorial();
		Run.Streets();
		return Run.Place((EnvGroupType.streets, 2));
	}

	/// <summary>Events heard while a run goes on, by name and argument.</summary>
	internal sealed class Heard : System.IDisposable
	{
		public readonly List<string> events = new List<string>();
		readonly Callback<MorphStateType> morphed, morphedSuccess;
		readonly Callback<ObsCrashType> hit;
		readonly Callback<PowerUpType> used;

		public Heard()
		{
			morphed = m => events.Add("PMorphed " + m);
			morphedSuccess = m => events.Add("PMorphedSuccess " + m);
			hit = c => events.Add("PlayerHitObs " + c);
			used = p => events.Add("PUsedPowerUp " + p);
			GameEventsManager<MorphStateType>.addListener(GameEvents.PMorphed, morphed);
			GameEventsManager<MorphStateType>.addListener(GameEvents.PMorphedSuccess, morphedSuccess);
			GameEventsManager<ObsCrashType>.addListener(GameEvents.PlayerHitObs, hit);
			GameEventsManager<PowerUpType>.addListener(GameEvents.PUsedPowerUp, used);
		}

		public void Dispose()
		{
			GameEventsManager<MorphStateType>.removeListener(GameEvents.PMorphed, morphed);
			GameEventsManager<MorphStateType>.removeListener(GameEvents.PMorphedSuccess, morphedSuccess);
			GameEventsManager<ObsCrashType>.removeListener(GameEvents.PlayerHitObs, hit);
			GameEventsManager<PowerUpType>.removeListener(GameEvents.PUsedPowerUp, used);
		}
	}

	[Fact]
	public void ATapOnTheStartScreenStartsTheRunAndTheCarDrives()
	{
		Run run = Streets();
		UnityHost.Step(5);
		Assert.False(run.car.gameObject.activeSelf);
		run.Start();
		Assert.True(run.car.gameObject.activeSelf);
		Assert.True(Everyplay.SharedInstance.recording);
		Assert.Contains("Run start", FlurryAgent.Instance.LoggedEvents);
		UnityHost.StepSeconds(2f);
		Assert.InRange(KMSCounter.GetKMS(), 30, 60);
		Assert.Equal(3f, Timer.GetSeg());
		Assert.True(run.start == null);
	}

	[Fact]
	public void SwipesChangeRailsWithinTheRoadAndMorphForTheirLevelsHoldTime()
	{
		GameController.Instance.GPlayData.AddLevelForMorph(MorphStateType.morphUp);
		Run run = Streets();
		run.Start();
		Run.Swipe(200f, 0f);
		Assert.Equal(4.2f, run.car.transform.position.x, 1);
		Run.Swipe(200f, 0f);
		Assert.Equal(4.2f, run.car.transform.position.x, 1);
		Run.Swipe(-200f, 0f);
		Run.Swipe(-200f, 0f);
		Assert.Equal(-4.2f, run.car.transform.position.x, 1);

		using (var heard = new Heard())
		{
			Run.Swipe(0f, 200f);
			Assert.Equal(MorphStateType.morphUp, run.car.controller.GetCurrentMorphState());
			UnityHost.StepSeconds(2.5f);
			Assert.Equal(MorphStateType.morphUp, run.car.controller.GetCurrentMorphState());
			UnityHost.StepSeconds(0.7f);
			Assert.Equal(MorphStateType.morphNormal, run.car.controller.GetCurrentMorphState());
			Run.Swipe(0f, -200f);
			Assert.Equal(MorphStateType.morphDown, run.car.controller.GetCurrentMorphState());
			UnityHost.StepSeconds(2.1f);
			Assert.Equal(new[] { "PMorphed morphUp", "PMorphedSuccess morphUp", "PMorphed morphDown", "PMorphedSuccess morphDown" }, heard.events);
		}
	}

	[Fact]
	public void BananasAreCountedAndAnObstacleCostsAHealthPointOnceThenTheCarRecovers()
	{
		Run run = Streets();
		run.Start();
		using (var heard = new Heard())
		{
			Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 60f));
			Assert.Equal(2, BananaCount.GetBananas());
			Assert.Equal(3, run.car.GetHealthPoints());
			Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 90f));
			Assert.Equal(2, run.car.GetHealthPoints());
			Assert.Equal(new[] { "PlayerHitObs greenCar" }, heard.events);
			Assert.Equal(8, run.car.physics.cColliders.CarBoxCollider.gameObject.layer);
			UnityHost.StepSeconds(2.2f);
			Assert.Equal(10, run.car.physics.cColliders.CarBoxCollider.gameObject.layer);
		}
	}
}

/*
 * Drives whole runs of the streets level through the test host and checks what the player sees.
 * The tests cover the start, the clock and speed, rail changes and morphs, bananas and hits, each
 * power-up, the offer shown on death, and the road triggers for pickups, grouping, flying and the
 * subway. Every test begins from Streets, which fixes the level layout the distances rely on: two
 * bananas before z 60 and an obstacle between z 60 and z 90. Heard records game events for the
 * span of a using block. Trigger builds road triggers, which tests add inside a UnityHost.Scene
 * scope before Start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
	/// <summary>
	/// Also used by the audio tests. It marks the tutorial as shown, loads streets, then places the
	/// run at (streets, 2); the z distances asserted across these tests depend on that layout.
	/// </summary>
	internal static Run Streets()
	{
		GameController.Instance.GPlayData.SetToShownTutorial();
		Run.Streets();
		return Run.Place((EnvGroupType.streets, 2));
	}

	/// <summary>Events heard while a run goes on, by name and argument.</summary>
	internal sealed class Heard : System.IDisposable
	{
		/// <summary>
		/// Entries are "EventName argument" strings in the order the events fire, so a test can
		/// compare the whole sequence with one Assert.Equal.
		/// </summary>
		public readonly List<string> events = new List<string>();
		/// <summary>
		/// Each handler is kept in a field so that the very same delegate given to addListener is
		/// handed to removeListener in Dispose.
		/// </summary>
		readonly Callback<MorphStateType> morphed, morphedSuccess;
		readonly Callback<ObsCrashType> hit;
		readonly Callback<PowerUpType> used;
		readonly Callback<TurnType> turned;

		/// <summary>
		/// Listeners go on the static GameEventsManager and stay there until Dispose. Tests wrap
		/// Heard in using, so the listeners are removed even when an assertion inside the block
		/// fails.
		/// </summary>
		public Heard()
		{
			morphed = m => events.Add("PMorphed " + m);
			morphedSuccess = m => events.Add("PMorphedSuccess " + m);
			hit = c => events.Add("PlayerHitObs " + c);
			used = p => events.Add("PUsedPowerUp " + p);
			turned = t => events.Add("PCornerTurn " + t);
			GameEventsManager<TurnType>.addListener(GameEvents.PCornerTurn, turned);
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
			GameEventsManager<TurnType>.removeListener(GameEvents.PCornerTurn, turned);
		}
	}

	[Fact]
	public void ATapOnTheStartScreenStartsTheRunAndTheCarDrives()
	{
		Run run = Streets();
		// Five frames on the start screen must leave the car hidden: nothing starts the run before
		// the tap.
		UnityHost.Step(5);
		Assert.False(run.car.gameObject.activeSelf);
		// Start stands for the tap: it shows the car, begins recording and logs the "Run start"
		// analytics event.
		run.Start();
		Assert.True(run.car.gameObject.activeSelf);
		Assert.True(Everyplay.SharedInstance.recording);
		Assert.Contains("Run start", FlurryAgent.Instance.LoggedEvents);
		// Two seconds of driving must put the distance counter between 30 and 60 and the timer at
		// 3 seconds, and the start screen object must be gone by then.
		UnityHost.StepSeconds(2f);
		Assert.InRange(KMSCounter.GetKMS(), 30, 60);
		Assert.Equal(3f, Timer.GetSeg());
		Assert.True(run.start == null);
	}

	[Fact]
	public void OnAClearRailTheClockWrapsAtTheMinuteAndTheSpeedStopsAtTheTopLimit()
	{
		Run run = Streets();
		// A tiny increase interval makes the speed climb long before the clock reaches 59 s, so by
		// then only the 45 top limit can be holding it.
		run.car.physics.props.SpeedMinutesTimeToIncrease = 0.01f;
		run.car.physics.props.SpeedTopLimit = 45f;
		run.Start();
		// The right swipe puts the car on the outer rail, the rail the test name treats as clear
		// for the whole minute.
		Run.Swipe(200f, 0f);
		Assert.True(UnityHost.StepUntil(() => Timer.GetSeg() == 59f));
		var shown = new List<string>();
		// Records each distinct clock text until the seconds read 1, so the list holds the
		// readings across the minute boundary in order.
		while (Timer.GetSeg() != 1f) { UnityHost.Step(); if (!shown.Contains(Timer.GetFormattedTime())) shown.Add(Timer.GetFormattedTime()); }
		// The text is minutes and seconds separated by three spaces; 59 seconds rolls over to "1
		// 00".
		Assert.Equal(new[] { "0   58", "0   59", "1   00" }, shown);
		Assert.Equal(45f, run.car.physics.GetMaxTargetSpeed());
		// Velocity may sit just under the cap while it converges, hence 44 as the lower bound and
		// a hundredth above 45 for float error.
		Assert.InRange(run.car.rigidbody.velocity.z, 44f, 45.01f);
	}

	[Fact]
	public void TheSpeedCycleHoldsWhileTheCarIsDead()
	{
		Run.Offers();
		Run run = Streets();
		run.car.physics.props.SpeedMinutesTimeToIncrease = 0.01f;
		run.Start();
		// Three damage empties the three health points the car starts with, so it dies at once.
		run.car.ApplyDamage(3);
		float speed = run.car.physics.GetMaxTargetSpeed();
		UnityHost.StepSeconds(3f);
		Assert.True(run.car.IsInState(CarStateType.dead));
		// While the car is dead, the target speed may grow by at most 21 percent over three
		// seconds.
		Assert.InRange(run.car.physics.GetMaxTargetSpeed(), speed, speed * 1.21f);
	}

	[Fact]
	public void SwipesChangeRailsWithinTheRoadAndMorphForTheirLevelsHoldTime()
	{
		// The extra morphUp level lengthens only the upward morph, which is why up and down are
		// checked against different hold times below.
		GameController.Instance.GPlayData.AddLevelForMorph(MorphStateType.morphUp);
		Run run = Streets();
		run.Start();
		// Rails sit 4.2 apart. One right swipe from the middle reaches x 4.2, and a second one
		// stays there at the road's edge. Two left swipes then go to 0 and on to -4.2.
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
			// Worked timing: morphUp still holds at 2.5 s and is back to normal by 3.2 s.
			// morphDown, with no extra level, has sent its success event within 2.1 s.
			UnityHost.StepSeconds(2.5f);
			Assert.Equal(MorphStateType.morphUp, run.car.controller.GetCurrentMorphState());
			UnityHost.StepSeconds(0.7f);
			Assert.Equal(MorphStateType.morphNormal, run.car.controller.GetCurrentMorphState());
			Run.Swipe(0f, -200f);
			Assert.Equal(MorphStateType.morphDown, run.car.controller.GetCurrentMorphState());
			UnityHost.StepSeconds(2.1f);
			// Each morph fires PMorphed on the swipe and PMorphedSuccess when it ends, in that
			// order.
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
			// By z 60 the car has collected the level's two bananas and not yet met the obstacle.
			// By z 90 it has hit the obstacle once, losing one of its three points.
			Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 60f));
			Assert.Equal(2, BananaCount.GetBananas());
			Assert.Equal(3, run.car.GetHealthPoints());
			Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 90f));
			Assert.Equal(2, run.car.GetHealthPoints());
			// Exactly one PlayerHitObs event shows the obstacle is not counted again while the car
			// passes through it.
			Assert.Equal(new[] { "PlayerHitObs greenCar" }, heard.events);
			// After the hit the box collider is on layer 8, and it returns to layer 10 within 2.2
			// s.
			Assert.Equal(8, run.car.physics.cColliders.CarBoxCollider.gameObject.layer);
			UnityHost.StepSeconds(2.2f);
			Assert.Equal(10, run.car.physics.cColliders.CarBoxCollider.gameObject.layer);
		}
	}

	/// <summary>
	/// Gives one unit of stock at the given level before the run is loaded and started, so that
	/// power-up's HUD button can be tapped straight away.
	/// </summary>
	static Run WithStock(PowerUpType type, int level = 0)
	{
		GameController.Instance.GPlayData.SetStockForPowerUp(type, 1);
		GameController.Instance.GPlayData.SetLevelForPowerUp(type, level);
		Run run = Streets();
		run.Start();
		return run;
	}

	[Fact]
	public void AGhostFromStockIsUsedOncePassesThroughObstaclesForItsLevelsTime()
	{
		Run run = WithStock(PowerUpType.Ghost, 2);
		using (var heard = new Heard())
		{
			// The tap spends the stock unit at once and swaps the car's first renderer to the
			// ghost material. The car then passes the z 60–90 obstacle with all three points.
			run.TapHud("Ghost");
			float used = Time.time;
			Assert.Equal(0, GameController.Instance.GPlayData.GetStockForPowerUp(PowerUpType.Ghost));
			Assert.Equal("ghost", run.car.animations.carParts.RenderingObjects[0].material.name);
			Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 90f));
			Assert.Equal(3, run.car.GetHealthPoints());
			Assert.True(UnityHost.StepUntil(() => run.car.powerUps.GetPowerUpState() == PowerUpType.None));
			// At level 2 the ghost lasts 7 s, give or take a tenth. When it ends, the collider is
			// back on layer 10 and the material is normal again.
			Assert.InRange(Time.time - used, 6.9f, 7.1f);
			Assert.Equal(10, run.car.physics.cColliders.CarBoxCollider.gameObject.layer);
			Assert.Equal("normal", run.car.animations.carParts.RenderingObjects[0].material.name);
			// With stock at zero a second tap does nothing, so only one PUsedPowerUp event is
			// heard.
			run.TapHud("Ghost");
			Assert.Equal(new[] { "PUsedPowerUp Ghost" }, heard.events);
		}
	}

	[Fact]
	public void SlowTimeSlowsTheGameForItsTime()
	{
		Run run = WithStock(PowerUpType.SlowDown);
		run.TapHud("SlowTime");
		// The power-up drops the time scale to 0.3 and restores it to 1 within 2.6 seconds of
		// stepping.
		Assert.Equal(0.3f, Time.timeScale);
		UnityHost.StepSeconds(2.6f);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheTurboSpeedsUpDoublesTheBananasAndItsBumperTakesNoDamage()
	{
		Run run = WithStock(PowerUpType.TurboBumper);
		run.TapHud("Turbo");
		// The bumper appears as a clone under the car's BumperHolder; keeping the reference lets
		// the test follow it after the turbo ends.
		Transform bumper = run.car.animations.carParts.BumperHolder.Find("Bumper(Clone)");
		Assert.NotNull(bumper);
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 90f));
		// By z 90 the car is above the 45 limit, has collected 4 bananas and took the obstacle on
		// the bumper without losing a point.
		Assert.True(run.car.rigidbody.velocity.z > 45f);
		Assert.Equal(4, BananaCount.GetBananas());
		Assert.Equal(3, run.car.GetHealthPoints());
		UnityHost.StepSeconds(3.5f);
		Assert.Equal(PowerUpType.None, run.car.powerUps.GetPowerUpState());
		// Once the turbo ends, the bumper is deactivated and reparented under the
		// ObjectPoolManager.
		Assert.False(bumper.gameObject.activeSelf);
		Assert.Same(ObjectPoolManager.Instance.transform, bumper.parent);
	}

	[Fact]
	public void TheScoreMultiplierMultipliesBananasByItsLevel()
	{
		Run run = WithStock(PowerUpType.AvoidObs, 1);
		run.TapHud("OAvoid");
		// At level 1 the bananas count as 6 by z 60, against 2 with no power-up in the banana test
		// above.
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 60f));
		Assert.Equal(6, BananaCount.GetBananas());
	}

	[Fact]
	public void AnotherPowerUpEndsTheRunningOneAndUndoesItsEffects()
	{
		// Stock for the other three is set first, because WithStock loads and starts the run;
		// after that all four HUD buttons have a unit to spend.
		foreach (PowerUpType type in new[] { PowerUpType.AvoidObs, PowerUpType.Ghost, PowerUpType.SlowDown }) GameController.Instance.GPlayData.SetStockForPowerUp(type, 1);
		Run run = WithStock(PowerUpType.TurboBumper);
		run.TapHud("Turbo");
		Transform bumper = run.car.animations.carParts.BumperHolder.Find("Bumper(Clone)");
		// Each tap must end the power-up before it. After OAvoid, the turbo's bumper is back in
		// the pool. After Ghost, the multiplier display is hidden. After SlowTime, the ghost
		// material is gone.
		run.TapHud("OAvoid");
		Assert.False(bumper.gameObject.activeSelf);
		Assert.Same(ObjectPoolManager.Instance.transform, bumper.parent);
		run.TapHud("Ghost");
		Assert.False(BananaCount.Instance.multiplier.gameObject.activeSelf);
		run.TapHud("SlowTime");
		Assert.Equal("normal", run.car.animations.carParts.RenderingObjects[0].material.name);
	}

	[Fact]
	public void TheMagnetPullsBananasFromAnotherRailAndTheHornPushesObstaclesAway()
	{
		GameController.Instance.GPlayData.SetStockForPowerUp(PowerUpType.Horn, 1);
		Run run = WithStock(PowerUpType.Magnet);
		// The left swipe moves the car off the middle rail, so the two bananas it still has by z
		// 60 were pulled in by the magnet.
		Run.Swipe(-200f, 0f);
		run.TapHud("Magnet");
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 60f));
		Assert.Equal(2, BananaCount.GetBananas());

		// The horn is tapped only after the magnet has ended, so the two effects are checked one
		// at a time.
		Assert.True(UnityHost.StepUntil(() => run.car.powerUps.GetPowerUpState() == PowerUpType.None));
		run.TapHud("Horn");
		// Takes the obstacle nearest the car along z as the one the horn acts on.
		Obstacle redCar = Object.FindObjectsOfType(typeof(Obstacle)).Cast<Obstacle>().OrderBy(o => Mathf.Abs(o.transform.position.z - run.car.transform.position.z)).First();
		UnityHost.Step(5);
		// Five frames later that obstacle has no constraints, has a trigger collider and has been
		// lifted above y 1.5.
		Assert.Equal(RigidbodyConstraints.None, redCar.rigidbody.constraints);
		Assert.True(redCar.collider.isTrigger);
		Assert.True(redCar.transform.position.y > 1.5f);
	}

	[Fact]
	public void HealthFromStockGivesBackAPointAfterAHit()
	{
		Run run = WithStock(PowerUpType.GainHealth);
		// The health unit is held until after the z 60–90 hit. The car and the HUD health bar both
		// read 2 before the tap and 3 shortly after it.
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 90f));
		Assert.Equal(2, run.car.GetHealthPoints());
		Assert.Equal(2, HealthBar.GetHealthPoints());
		run.TapHud("Life");
		UnityHost.StepSeconds(0.2f);
		Assert.Equal(3, run.car.GetHealthPoints());
		Assert.Equal(3, HealthBar.GetHealthPoints());
		// Saving in-game data after the refill must store 0 in mHP.
		GameController.Instance.SaveInGameData();
		Assert.Equal(0, GameController.Instance.mInGameData.mHP);
	}

	/// <summary>
	/// Without cables the cables offer shows. With cables and 2 charges the energy recharge shows,
	/// and with cables and no charges the charges-over offer. In a tournament the results scene
	/// loads instead of any offer.
	/// </summary>
	[Theory]
	[InlineData(false, 0, false, "Recharge_And_Cables")]
	[InlineData(true, 2, false, "Recharge_Energy")]
	[InlineData(true, 0, false, "ChargesOver")]
	[InlineData(true, 2, true, "results")]
	public void LosingTheLastPointEndsTheRunWithTheOfferThatFollowsCablesAndCharges(bool cables, int charges, bool tournament, string shown)
	{
		// Each offer prefab is registered as an empty GameObject under its Prefabs path, so
		// whichever offer the game picks can be instantiated.
		foreach (string offer in new[] { "Recharge_And_Cables", "Recharge_Energy", "ChargesOver" })
			using (UnityHost.Assets()) UnityHost.Register("Prefabs/" + offer, new GameObject(offer));
		if (cables) GameController.Instance.GPlayData.PlayerBoughtCables();
		GameController.Instance.GPlayData.SetNumberOfCharges(charges);
		if (tournament) GameController.Instance.GPlayData.EnterTournament();
		Run run = Streets();
		run.Start();
		// With no power-up the car keeps hitting obstacles until it is dead with zero points.
		Assert.True(UnityHost.StepUntil(() => run.car.IsInState(CarStateType.dead)));
		Assert.Equal(0, run.car.GetHealthPoints());
		UnityHost.StepSeconds(0.5f);
		// Half a second after death the recording must be stopped or paused.
		Assert.False(Everyplay.SharedInstance.recording && !Everyplay.SharedInstance.paused);
		// Offers appear as "(Clone)" instances while results is a scene, so either form passes.
		Assert.True(GameObject.Find(shown + "(Clone)") != null || Application.loadedLevelName == shown);
	}

	/// <summary>
	/// Builds a trigger box 12 wide, 4 high and 1 deep, centred at y 1 on the given z. Its 12 units
	/// span x -6 to 6, covering all three rails at -4.2, 0 and 4.2, so the car passes through it on
	/// any rail.
	/// </summary>
	static GameObject Trigger(string name, string tag, float z, Transform parent = null)
	{
		var trigger = new GameObject(name);
		trigger.tag = tag;
		trigger.transform.parent = parent;
		trigger.transform.position = new Vector3(0f, 1f, z);
		var box = trigger.AddComponent<BoxCollider>();
		box.size = new Vector3(12f, 4f, 1f);
		box.isTrigger = true;
		return trigger;
	}

	[Fact]
	public void APowerUpOnTheRoadStartsWithoutStockAndShrinksAway()
	{
		Run run = Streets();
		PowerUpTrigger pickup;
		// Built inside a Scene scope so the pickup is part of the loaded level; myType is set
		// before Start.
		using (UnityHost.Scene()) pickup = Trigger("MagnetPickup", "tPowerUp", 30f).AddComponent<PowerUpTrigger>();
		pickup.myType = PowerUpType.Magnet;
		run.Start();
		Assert.True(UnityHost.StepUntil(() => run.car.powerUps.GetPowerUpState() == PowerUpType.Magnet));
		// Picked up on the road, the magnet runs without touching stock, which stays at 0.
		Assert.Equal(0, GameController.Instance.GPlayData.GetStockForPowerUp(PowerUpType.Magnet));
		// The pickup is reparented to the camera and deactivated within 1.8 s.
		Assert.Same(run.cam.transform, pickup.transform.parent);
		UnityHost.StepSeconds(1.8f);
		Assert.False(pickup.gameObject.activeSelf);
	}

	[Fact]
	public void AGroupingObjectGathersItsNeighboursAndPlaysWhenTheCarDrivesIn()
	{
		Run run = Streets();
		Transform holder, plank;
		GameObject fence;
		// Plank is a sibling of the fence under Holder, with no collider of its own.
		using (UnityHost.Scene())
		{
			holder = new GameObject("Holder").transform;
			fence = Trigger("Fence", "Untagged", 30f, holder);
			fence.AddComponent<Animation>().clip = new AnimationClip { name = "Fall", length = 1f };
			fence.AddComponent<Grouping_IObj>();
			plank = new GameObject("Plank").transform;
			plank.parent = holder;
		}
		run.Start();
		// When the car drives into the fence trigger, the plank is reparented onto the fence. The
		// fence stays under Holder and its clip starts playing.
		Assert.True(UnityHost.StepUntil(() => plank.parent == fence.transform));
		Assert.Same(holder, fence.transform.parent);
		Assert.True(fence.animation.isPlaying);
	}

	[Fact]
	public void AFlyTriggerLiftsTheCarOverTheObstaclesThenItLands()
	{
		Run run = Streets();
		// A tFly-tagged trigger at z 30 acts as the ramp.
		using (UnityHost.Scene()) Trigger("Ramp", "tFly", 30f);
		run.Start();
		Assert.True(UnityHost.StepUntil(() => run.car.IsInState(CarStateType.flying)));
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 90f));
		// At z 90, where the obstacle stands, the car is between 6.9 and 7.4 high and keeps its
		// three points. It then returns to the normal state at y 0.65, to one decimal.
		Assert.InRange(run.car.transform.position.y, 6.9f, 7.4f);
		Assert.Equal(3, run.car.GetHealthPoints());
		Assert.True(UnityHost.StepUntil(() => run.car.IsInState(CarStateType.normal)));
		Assert.Equal(0.65f, run.car.transform.position.y, 1);
	}

	[Fact]
	public void TheSubwayEntryTakesTheCarDownItsPathAndTheExitBringsItBackUp()
	{
		Run run = Streets();
		using (UnityHost.Scene())
		{
			// The entry trigger sits at z 20, followed by a tPath start at z 22 under Down, with
			// points descending to y -9.9 at z 80. An exit trigger sits at z 130, then a tPath
			// under Up climbs back to y 0.65 at z 170.
			Trigger("Enter", "Untagged", 20f).AddComponent<SuwbayToogleTrigger>().toogleType = SubwayToogleType.EnterTrigger;
			Transform down = new GameObject("Down").transform;
			Trigger("PathStart", "tPath", 22f, down);
			new GameObject("P1").transform.parent = down;
			down.Find("P1").position = new Vector3(0f, -5f, 50f);
			new GameObject("P2").transform.parent = down;
			down.Find("P2").position = new Vector3(0f, -9.9f, 80f);
			GameObject exit = Trigger("Exit", "Untagged", 130f);
			// Trigger places its box at y 1, covering y -1 to 3, so the exit and the up path start
			// are moved to y -9, where the car drives below ground.
			exit.transform.position = new Vector3(0f, -9f, 130f);
			exit.AddComponent<SuwbayToogleTrigger>().toogleType = SubwayToogleType.ExitTrigger;
			Transform up = new GameObject("Up").transform;
			Trigger("PathStart", "tPath", 131f, up).transform.position = new Vector3(0f, -9f, 131f);
			new GameObject("P3").transform.parent = up;
			up.Find("P3").position = new Vector3(0f, 0.65f, 170f);
		}
		run.Start();
		Assert.True(UnityHost.StepUntil(() => run.car.IsInState(CarStateType.entering_subway)));
		// Entering moves the level ground down to -20.4. After the descent the car is
		// controllable, on the subway and near P2's height of -9.9.
		Assert.Equal(-20.4f, run.level.Ground.position.y);
		Assert.True(UnityHost.StepUntil(() => run.car.IsInState(CarStateType.normal)));
		Assert.True(run.car.physics.IsOnSubway());
		Assert.InRange(run.car.transform.position.y, -10.3f, -9.8f);
		Assert.True(run.car.controller.IsControllable());
		Assert.True(UnityHost.StepUntil(() => run.car.IsInState(CarStateType.exiting_subway)));
		Assert.True(UnityHost.StepUntil(() => run.car.IsInState(CarStateType.normal)));
		Assert.False(run.car.physics.IsOnSubway());
		// After the exit climb the ground is at -9.8.
		Assert.Equal(-9.8f, run.level.Ground.position.y);
	}
}

/*
 * Tests for parts placed along a run: the boost offer, falling crates, tips and the debug panel.
 * Each test builds a streets run through Run or RunTests and adds its own prefab or trigger in
 * UnityHost.Assets() and Scene() blocks. It then steps the host by frames or seconds and checks
 * what the game has spawned, moved or saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelPartsTests : GameTest
{
	/// <summary>
	/// An offer counts as shown when its icon is active and its x is below 700.
	/// </summary>
	static bool OfferShown(Run run) { return run.boost.boostItemIcon.gameObject.activeSelf && run.boost.boostItemIcon.position.x < 700f; }

	[Fact]
	public void ABoostOfferLeadsToTheStoreAndBackIntoTheSavedRunWhichSpawnsNothingUntil50mPastIt()
	{
		GameController.Instance.GPlayData.SetToShownTutorial();
		Run.Streets();
		Run run = null;
		Camera storeCam = null;
		// The scenes are built by callbacks, which reassign run and storeCam each time the scene
		// loads.
		UnityHost.SetScene("game", () => run = Run.Place((EnvGroupType.streets, 2)));
		UnityHost.SetScene("store", () => Screens.Store(out storeCam));
		Application.LoadLevel("game");
		UnityHost.Step();
		run.Start();
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 112f && OfferShown(run)));
		// The environment and sector ids are read while the offer is up, so they can be compared
		// with what the tap saves.
		int env = run.level.EnvironmentAdmin.GetCurrentEnvId(), sector = run.level.EnvironmentAdmin.GetCurrentSectorId();
		run.TapHud("boostHookItem");
		InGameRestoreData saved = GameController.Instance.mInGameData;
		Assert.True(saved.mKms > 100f);
		// The save holds group 0, the current environment and sector, and an HP of 1.
		Assert.Equal(new[] { 0, env, sector, 1 }, new[] { saved.mEnvGroupIdx, saved.mEnvId, saved.mSectorId, saved.mHP });
		Assert.True(UnityHost.StepUntil(() => Application.loadedLevelName == "store"));
		UnityHost.Step(3);

		Scene.Tap(storeCam, GameObject.Find("BackButton").transform);
		Assert.True(UnityHost.StepUntil(() => Application.loadedLevelName == "game"));
		UnityHost.Step(2);
		// Back in the game, the piece at z = 0 must be a clone of streets_ plus the saved
		// environment id, and the distance counter resumes at the saved kms cut to an int.
		GameObject first = run.level.GetComponentsInChildren<ESpecification>().Single(e => e.transform.position.z == 0f).gameObject;
		Assert.Equal("streets_" + env + "(Clone)", first.name);
		Assert.Equal((int)saved.mKms, KMSCounter.GetKMS());
		run.Start();
		// After the restart the car has 2 health points and the bar shows one hit.
		Assert.Equal(2, run.car.GetHealthPoints());
		Assert.Equal(1, HealthBar.GetNHits());
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 15f));
		UnityHost.Step(5);
		Assert.True(first.activeSelf);
		// Past z = 15 the pieces still sit at 0 and 100 and the first is still active, so nothing
		// was added behind or ahead yet.
		Assert.Equal(new[] { 0f, 100f }, run.level.GetComponentsInChildren<ESpecification>().Select(e => e.transform.position.z).OrderBy(z => z));
	}

	[Fact]
	public void ABoostOfferSlidesInAndOutButNotInATournament()
	{
		Run run = RunTests.Streets();
		// The icon must appear within 200 steps and leave within 300 more.
		Assert.True(UnityHost.StepUntil(() => OfferShown(run), 200));
		Assert.True(UnityHost.StepUntil(() => !run.boost.boostItemIcon.gameObject.activeSelf, 300));

		// With inChallenge set, eight seconds pass without the icon coming back.
		Challenges.inChallenge = true;
		UnityHost.StepSeconds(8f);
		Assert.False(run.boost.boostItemIcon.gameObject.activeSelf);
	}

	[Fact]
	public void CratesFallFromTheirSpotUntilTheCarDies()
	{
		// A Recharge_And_Cables prefab is registered before the run is built.
		using (UnityHost.Assets()) UnityHost.Register("Prefabs/Recharge_And_Cables", new GameObject("Recharge_And_Cables"));
		Run run = RunTests.Streets();
		run.Start();
		GameObject crate;
		using (UnityHost.Assets())
		{
			crate = new GameObject("Crate");
			crate.AddComponent<Rigidbody>();
			crate.AddComponent<CrateDestroy>();
		}
		using (UnityHost.Scene())
		{
			var truck = new GameObject("ChickenTruck").AddComponent<CrateScript>();
			// The truck stands at x 4.2, y 5, z 300, so every dropped crate must end below its y
			// of 5.
			truck.transform.position = new Vector3(4.2f, 5f, 300f);
			truck.ChickenCrate = crate;
		}
		UnityHost.StepSeconds(5f);
		CrateDestroy[] falling = Object.FindObjectsOfType(typeof(CrateDestroy)).Cast<CrateDestroy>().ToArray();
		Assert.NotEmpty(falling);
		Assert.All(falling, c => Assert.True(c.transform.position.y < 5f));
		// Three points of damage kill the car; 5.5 seconds later no crate may be left.
		run.car.ApplyDamage(3);
		UnityHost.StepSeconds(5.5f);
		Assert.Empty(Object.FindObjectsOfType(typeof(CrateDestroy)));
	}

	[Fact]
	public void ATipPlaysItsFramesAndGoesBackToThePool()
	{
		Run run = RunTests.Streets();
		GameObject tip;
		using (UnityHost.Assets())
		{
			tip = new GameObject("Tip");
			tip.AddComponent<GUITexture>();
			var anim = tip.AddComponent<AnimTip>();
			anim.frames = new[] { new Texture2D(1, 1) { name = "a" }, new Texture2D(1, 1) { name = "b" } };
		}
		using (UnityHost.Scene())
		{
			var trigger = new GameObject("TipZone");
			trigger.transform.position = new Vector3(0f, 1f, 20f);
			trigger.AddComponent<BoxCollider>().isTrigger = true;
			// The trigger at z = 20 is given the tip prefab to instantiate when the car reaches
			// it.
			trigger.AddComponent<TipTrigger>().TipToInstantiate = tip;
		}
		run.Start();
		Assert.True(UnityHost.StepUntil(() => Object.FindObjectOfType(typeof(AnimTip)) != null));
		GUITexture shown = ((AnimTip)Object.FindObjectOfType(typeof(AnimTip))).guiTexture;
		UnityHost.Step();
		// The first frame shows one step after the tip appears, the second 0.3 seconds later, and
		// 1.3 more seconds switch the tip off.
		Assert.Equal("a", shown.texture.name);
		UnityHost.StepSeconds(0.3f);
		Assert.Equal("b", shown.texture.name);
		UnityHost.StepSeconds(1.3f);
		Assert.False(shown.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheDebugPanelOverwritesTheSavedChargesStockAndLevelsWhenSwitchedOn(bool on)
	{
		using (UnityHost.Scene())
		{
			var panel = new GameObject("Debug").AddComponent<DebugPanel>();
			panel.UseThisInformation = on;
			panel.PowerUpsQuantity = new PowerUpsValues();
			panel.PowerUpsLevels = new PowerUpsValues { nHealth = 5, nGhost = 4 };
		}
		GameplayData data = GameController.Instance.GPlayData;
		// Switched on, the saved charges, magnet stock and health and ghost levels read back as 3,
		// 10, 2 and 4; switched off, all four stay 0.
		Assert.Equal(on ? new[] { 3, 10, 2, 4 } : new[] { 0, 0, 0, 0 }, new[] { data.GetNumberOfCharges(), data.GetStockForPowerUp(PowerUpType.Magnet), data.GetLevelForPowerUp(PowerUpType.GainHealth), data.GetLevelForPowerUp(PowerUpType.Ghost) });
		// Cables are owned only when the panel is on.
		Assert.Equal(on, data.PlayerHasCables());
	}
}

/*
 * Tests pausing a run, the continue offers after the car loses its health, and the results screen.
 * Runs are placed with RunTests.Streets and driven through Run: Start taps the start screen,
 * StepUntil waits for the car to pass z 60, and TapHud and TapGui tap through the 2D camera. The
 * continue tests call Run.Offers before the run, so the lost run has the offer prefabs to
 * instantiate. The results tests stop the run and untag its camera before building the results
 * screen over it. Assertions read Time.timeScale, the recording state, saved player data and text
 * meshes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PauseTests : GameTest
{
	/// <summary>
	/// The pause overlay is built before Start, as in every pause test here, so it exists when
	/// PauseButton is tapped after the car passes z 60.
	/// </summary>
	static Run Paused(out PauseMenu pause)
	{
		Run run = RunTests.Streets();
		pause = run.Pause();
		run.Start();
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 60f));
		run.TapHud("PauseButton");
		return run;
	}

	[Fact]
	public void PauseFreezesTheRunShowsCoinsAndTasksAndResumeGoesOn()
	{
		// The backend balance is what the pause screen's coin text must show, here 75.
		Welderex.Backend.mainBalance = 75;
		Run run = RunTests.Streets();
		PauseMenu pause = run.Pause();
		// The top bars are placed at y 900 on the plane of the 2D camera's HUD (z -9990). They get
		// their two bars as children and an empty holder for the power-up bars.
		BarsAnimation bars;
		using (UnityHost.Scene())
		{
			bars = new GameObject("TopBars").AddComponent<BarsAnimation>();
			bars.transform.position = new Vector3(0f, 900f, -9990f);
			bars.cam2D = run.gui;
			bars.ChargesBar = Prefabs.Child<MeshRenderer>(bars.gameObject, "ChargesBar").transform;
			bars.BananasBar = Prefabs.Child<MeshRenderer>(bars.gameObject, "BananasBar").transform;
			bars.PowerUpsLateralBars = new GameObject("PowerUpBars").transform;
		}
		// This starting y is the reference: pausing raises the bars by 400, and resuming returns
		// them here.
		float barsY = bars.transform.position.y;
		run.Start();
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 60f));
		run.TapHud("PauseButton");
		UnityHost.StepSeconds(0.1f);
		// While paused, the banana bar sits at the mirror x of the charges bar.
		Assert.Equal(-bars.ChargesBar.position.x, bars.BananasBar.position.x);
		// With a time scale of 0 the run freezes. The car's z stays exactly the same across one
		// second of steps.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Everyplay.SharedInstance.paused);
		Assert.True(pause.pauseScreen.gameObject.activeSelf);
		Assert.False(pause.pauseButton.gameObject.activeSelf);
		Assert.Equal("75", pause.coinsMesh.text);
		UITaskManager tasks = pause.pauseScreen.GetComponentInChildren<UITaskManager>();
		Assert.Equal(GameController.Instance.TaskAdmin.GetDailyChallengeText(), tasks.ChallengeTextMesh.text);
		Assert.Equal(GameController.Instance.TaskAdmin.GetMissionTextAt(1), tasks.missionMessage_B.text);
		float z = run.car.transform.position.z;
		UnityHost.StepSeconds(1f);
		Assert.Equal(z, run.car.transform.position.z);

		// The y values are compared to one decimal place, because the bars move over several
		// frames.
		Assert.Equal(barsY + 400f, bars.transform.position.y, 1);
		Assert.False(bars.ChargesBar.gameObject.activeSelf);

		// Resume restores time scale 1, resumes recording and hides the overlay. After 1.1 seconds
		// the car has moved more than 5 units, and the bars are back in place.
		run.TapGui(pause.pauseScreen.Find("Resume"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Everyplay.SharedInstance.paused);
		Assert.False(pause.pauseScreen.gameObject.activeSelf);
		UnityHost.StepSeconds(1.1f);
		Assert.True(run.car.transform.position.z > z + 5f);
		Assert.Equal(barsY, bars.transform.position.y, 1);
		Assert.True(bars.ChargesBar.gameObject.activeSelf);
	}

	[Theory]
	[InlineData("Restart", "game")]
	[InlineData("Menu", "menu")]
	[InlineData("Store", "store")]
	[InlineData("More", "missions")]
	public void ALeavingButtonLoadsItsSceneAndStopsTheRecording(string button, string scene)
	{
		// The run's bananas are read before the tap, so the test can compare them with what
		// PauseMenu hands over.
		Run run = Paused(out PauseMenu pause);
		int bananas = BananaCount.GetBananas();
		run.TapGui(pause.pauseScreen.Find(button));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Everyplay.SharedInstance.recording);
		Assert.True(UnityHost.StepUntil(() => Application.loadedLevelName == scene));
		// Only Menu sets fromPause and carries the bananas: with 2 bananas, Menu leaves
		// PauseMenu.bananas at 2, while the other buttons leave it at 0.
		Assert.Equal(button == "Menu", PauseMenu.fromPause);
		Assert.Equal(button == "Menu" ? bananas : 0, PauseMenu.bananas);
	}

	[Fact]
	public void InATournamentOnlyResumeWorks()
	{
		// The static inChallenge flag marks a tournament run.
		Challenges.inChallenge = true;
		Run run = Paused(out PauseMenu pause);
		// Every button except Resume is tapped. Five frames later no level has loaded and time is
		// still frozen.
		foreach (string button in new[] { "Menu", "Restart", "Store", "More", "Replay" }) run.TapGui(pause.pauseScreen.Find(button));
		UnityHost.Step(5);
		Assert.Equal("", Application.loadedLevelName);
		Assert.Equal(0f, Time.timeScale);
		run.TapGui(pause.pauseScreen.Find("Resume"));
		Assert.Equal(1f, Time.timeScale);
	}
}

public class ContinueTests : GameTest
{
	/// <summary>
	/// Registers the offer prefabs, sets the cables and the charges, and starts a streets run. Once
	/// the car passes z 60 it takes 3 damage, and half a second lets the offer appear. The tests
	/// below expect RechargeEnergy with cables and charges, CablesAndRecharge without cables, and
	/// ChargesOver with cables and no charges.
	/// </summary>
	static Run Lost(bool cables, int charges)
	{
		Run.Offers();
		if (cables) GameController.Instance.GPlayData.PlayerBoughtCables();
		GameController.Instance.GPlayData.SetNumberOfCharges(charges);
		Run run = RunTests.Streets();
		run.Start();
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 60f));
		// In ContinueTests, 3 is the damage that ends the run and brings up an offer.
		run.car.ApplyDamage(3);
		UnityHost.StepSeconds(0.5f);
		return run;
	}

	/// <summary>
	/// Taps a GUITexture at the centre of its screen rectangle, not through a camera. Single fails
	/// the test if no texture, or more than one, has the name.
	/// </summary>
	static void TapTexture(string name)
	{
		GUITexture texture = Object.FindObjectsOfType(typeof(GUITexture)).Cast<GUITexture>().Single(t => t.name == name);
		Rect r = texture.GetScreenRect();
		UnityHost.Tap(r.center.x, r.center.y);
		UnityHost.Step(2);
	}

	[Fact]
	public void PayingAChargeRefillsHealthAndTheRunGoesOn()
	{
		// The offer shows 2 charges. Paying uses one, leaving 1, refills health to 3 and destroys
		// the offer. The car then returns to normal, controllable driving and covers more than 5
		// units in a second.
		Run run = Lost(true, 2);
		var offer = (RechargeEnergy)Object.FindObjectOfType(typeof(RechargeEnergy));
		Assert.Equal("2", offer.nCharges.text);
		run.TapGui(offer.transform.Find("Pay"));
		Assert.Equal(1, GameController.Instance.GPlayData.GetNumberOfCharges());
		Assert.Equal(3, HealthBar.GetHealthPoints());
		Assert.True(offer == null);
		Assert.True(UnityHost.StepUntil(() => run.car.IsInState(CarStateType.normal) && run.car.controller.IsControllable()));
		Assert.Equal(3, run.car.GetHealthPoints());
		float z = run.car.transform.position.z;
		UnityHost.StepSeconds(1f);
		Assert.True(run.car.transform.position.z > z + 5f);
	}

	[Fact]
	public void CablesAreBoughtWithEnoughBananasAndGrantTheBonusChargesWhileTooFewDoNothing()
	{
		// The run picked up 2 bananas, and the price mesh shows 3. So Pay leaves the offer up and
		// buys no cables.
		Run run = Lost(false, 0);
		Assert.Equal(2, BananaCount.GetBananas());
		TapTexture("Pay");
		Assert.NotNull(Object.FindObjectOfType(typeof(CablesAndRecharge)));
		Assert.False(GameController.Instance.GPlayData.PlayerHasCables());

		// With 2 more bananas (4 in all), Pay buys the cables and grants 3 charges. That leaves 4
		// - 3 = 1 banana, and the run goes on recording.
		BananaCount.Instance.AddBananas(2);
		TapTexture("Pay");
		Assert.Null(Object.FindObjectOfType(typeof(CablesAndRecharge)));
		Assert.True(GameController.Instance.GPlayData.PlayerHasCables());
		Assert.Equal(3, GameController.Instance.GPlayData.GetNumberOfCharges());
		Assert.Equal(1, BananaCount.GetBananas());
		Assert.True(Everyplay.SharedInstance.recording && !Everyplay.SharedInstance.paused);
		Assert.True(UnityHost.StepUntil(() => run.car.IsInState(CarStateType.normal)));
	}

	[Fact]
	public void NotNowGoesToTheResults()
	{
		// NotNow loads the results within TapTexture's two frames.
		Lost(false, 0);
		TapTexture("NotNow");
		Assert.Equal("results", Application.loadedLevelName);
	}

	[Fact]
	public void WithNoChargesPayingGivesTheRunsBananasCountsTheRunAndOpensTheStore()
	{
		// Pay on ChargesOver credits the run's 2 bananas as coins and counts one run before the
		// store loads.
		Run run = Lost(true, 0);
		run.TapGui(((ChargesOver)Object.FindObjectOfType(typeof(ChargesOver))).transform.Find("Pay"));
		Assert.Equal(2, GameController.Instance.GPlayData.GetNumberOfCoins());
		Assert.Equal(1, GameController.Instance.GPlayData.GetNRuns());
		Assert.True(UnityHost.StepUntil(() => Application.loadedLevelName == "store"));
	}

	[Fact]
	public void TheCountdownMovesOnEachSecondATapElsewhereSpeedsItAndItsEndShowsTheResults()
	{
		// The countdown shows its digit by shifting the material's x texture offset in steps of
		// 0.111111, a ninth. It starts at 8 steps, drops one step per second, and a tap elsewhere
		// drops it one more step at once.
		Lost(true, 1);
		var offer = (RechargeEnergy)Object.FindObjectOfType(typeof(RechargeEnergy));
		Material counter = offer.timeCounter.counterMat;
		Assert.Equal(8 * 0.111111f, counter.GetTextureOffset("_MainTex").x, 3);
		UnityHost.StepSeconds(1f);
		Assert.Equal(7 * 0.111111f, counter.GetTextureOffset("_MainTex").x, 3);
		UnityHost.Tap(600f, 900f);
		UnityHost.Step(2);
		Assert.Equal(6 * 0.111111f, counter.GetTextureOffset("_MainTex").x, 3);
		// A frame limit of 500 is passed so the countdown can run out. When it ends the results
		// load and recording stops.
		Assert.True(UnityHost.StepUntil(() => Application.loadedLevelName == "results", 500));
		Assert.False(Everyplay.SharedInstance.recording);
	}
}

public class ResultsTests : GameTest
{
	/// <summary>A run that picked its two bananas and stopped; then the results screen over it.</summary>
	static ResultsGUI AfterARun(out Camera cam, out int kms)
	{
		// The run reaches z 60, past the sector's two bananas and before its red car, counting
		// relative to the sector's start.
		Run run = RunTests.Streets();
		run.Start();
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 60f));
		// Deactivating the car ends the run, so the kms counter holds still before it is read.
		run.car.gameObject.SetActive(false);
		UnityHost.Step(2);
		kms = KMSCounter.GetKMS();
		Camera main = run.cam;
		// Untagging the run's camera leaves the MainCamera tag to the camera the results screen
		// creates.
		main.tag = "Untagged";
		ResultsGUI results = Screens.Results(out cam, false);
		// These definitions set the rule that the first test below checks, through the total it
		// computes.
		results.ScoreDefs = new TotalScoreDefs { bananasPercent = 50f, kmsInRow = 30, kmsExtra = 1, scoreForExtraKms = 2 };
		return results;
	}

	[Fact]
	public void TheCountsRunUpTheTotalFollowsTheDefinitionsANewBestIsStampedAndTheBananasAreGivenOnce()
	{
		ResultsGUI results = AfterARun(out Camera cam, out int kms);
		UnityHost.StepSeconds(6f);
		Assert.Equal("0000" + kms, results.KMSScore.text);
		// The total is floor(0.01 × (50 × 2 + 10 × kms)) + 50 + 2 × (kms - 30). For example, kms
		// 40 gives floor(5) + 50 + 20 = 75.
		int total = Mathf.FloorToInt(0.01f * (50f * 2 + 10f * kms)) + 50 + (kms - 30) * 2;
		Assert.Equal(total.ToString(), results.TotalScore.text);
		// The banana score is the 2 bananas plus 100 for each full hundred of the total. A total
		// of 75 gives 2, and a total of 250 gives 202.
		Assert.Equal((2 + 100 * (total / 100)).ToString(), results.BananaScore.text);
		// The score becomes the best, so the stamp shows. The 2 bananas and one run are saved
		// exactly once: going to the menu afterwards adds neither again.
		Assert.Equal(total, GameController.Instance.GPlayData.GetBestScore());
		Assert.True(results.Sello.gameObject.activeSelf);
		Assert.Equal(2, GameController.Instance.GPlayData.GetNumberOfCoins());
		Assert.Equal(1, GameController.Instance.GPlayData.GetNRuns());

		Scene.Tap(cam, GameObject.Find("Menu").transform);
		Assert.True(UnityHost.StepUntil(() => Application.loadedLevelName == "menu"));
		Assert.Equal(2, GameController.Instance.GPlayData.GetNumberOfCoins());
		Assert.Equal(1, GameController.Instance.GPlayData.GetNRuns());
	}

	[Fact]
	public void TheResultsLoadedAfterARunCountItsDistanceAndABonusForEveryHundredPoints()
	{
		ResultsGUI results = null;
		// SetScene runs its builder when results loads, so the screen is the one the run's own
		// LoadLevel opens.
		UnityHost.SetScene("results", () =>
		{
			results = Screens.Results(out _, false);
			// The zero percentages and zero extra score fix the total at 2100, whatever the
			// distance. That adds 21 × 100 to the banana score.
			results.ScoreDefs = new TotalScoreDefs { bananasPercent = 0f, kmsPercent = 0f, kmsInRow = 1, scoreForKmsInRow = 2100, scoreForExtraKms = 0 };
		});
		Run run = RunTests.Streets();
		run.Start();
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 60f));
		GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.results));
		Assert.True(UnityHost.StepUntil(() => results != null));
		UnityHost.StepSeconds(8f);
		Assert.Equal("2100", results.TotalScore.text);
		Assert.Equal((BananaCount.GetBananas() + 2100).ToString(), results.BananaScore.text);
	}

	[Fact]
	public void ATapSkipsEachCountToItsEndAndAScoreUnderTheBestIsNotStamped()
	{
		// With a best of 100000, this run's score stays under it.
		GameController.Instance.GPlayData.UpdateBestScoreTo(100000);
		ResultsGUI results = AfterARun(out Camera cam, out int kms);
		// No count runs at 1.05 seconds, but one has started by 1.15. Each of the three taps then
		// skips the current count to its end.
		UnityHost.StepSeconds(1.05f);
		Assert.Equal(ScoreType.none, results.animScoreType);
		UnityHost.StepSeconds(0.1f);
		// After the third tap every count is finished: the kms text is final, no count is active,
		// the best score is unchanged and there is no stamp.
		for (int i = 0; i < 3; i++)
		{
			UnityHost.Tap(10f, 10f);
			UnityHost.Step(3);
		}
		Assert.Equal("0000" + kms, results.KMSScore.text);
		Assert.Equal(ScoreType.none, results.animScoreType);
		Assert.Equal(100000, GameController.Instance.GPlayData.GetBestScore());
		Assert.False(results.Sello.gameObject.activeSelf);
	}

	[Theory]
	[InlineData("Restart", "game")]
	[InlineData("Store", "store")]
	public void RestartAndStoreLeaveAfterGivingTheBananas(string button, string scene)
	{
		// Two frames let the screen settle. The tapped button must credit the 2 bananas before its
		// scene loads.
		AfterARun(out Camera cam, out int kms);
		UnityHost.Step(2);
		Scene.Tap(cam, GameObject.Find(button).transform);
		UnityHost.Step(2);
		Assert.Equal(2, GameController.Instance.GPlayData.GetNumberOfCoins());
		Assert.True(UnityHost.StepUntil(() => Application.loadedLevelName == scene));
	}

	[Fact]
	public void ASharedVideoPaysAndCompletesTheVideoChallenge()
	{
		// Saves 3 under tm_cchallenge, the challenge number this test expects the task admin to
		// complete.
		PlayerPrefs.SetInt("tm_cchallenge", 3);
		Screens.Results(out _);
		Application.LoadLevel("menu");
		UnityHost.Step(2);
		// Results is opened once and left before the count is read, so the assertion counts the
		// ads from the second opening only.
		int ads = ApplifierImpactMobile.shown;
		Screens.Results(out Camera cam);
		UnityHost.Step(2);
		Everyplay.SharedInstance.StartRecording();
		Everyplay.SharedInstance.StopRecording();
		// A full record, stop and share completes challenge 3, brings the coins to 10 + 200 and
		// shows one more ad.
		Everyplay.SharedInstance.Share();
		Assert.True(GameController.Instance.TaskAdmin.IsCompleted(taskType.challenge, 3));
		Assert.Equal(10 + 200, GameController.Instance.GPlayData.GetNumberOfCoins());
		Assert.Equal(ads + 1, ApplifierImpactMobile.shown);
	}
}

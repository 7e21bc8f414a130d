/*
 * Drives the game through its scenes to check its outside-service paths. These cover a tournament
 * run started from the menu and submitted from the results screen, sharing and inviting from the
 * tournament screen, the social connect and friends leaderboard, posting and tweeting a run, the
 * analytics example button, the first-entry video, and child-mesh combining. Each test taps scene
 * objects or makes calls directly, steps the host frames, and then asserts on the recorded calls
 * and the saved state.
 */
using System.Linq;
using Facebook;
using UnityEngine;
using Xunit;

public class TournamentTests : GameTest
{
	[Fact]
	public void AMatchFromTheMenuStartsATournamentRunWhoseResultIsSubmittedAndTheCountReachesTheMenu()
	{
		// Seeds the saved challenge value with 4. The later check expects challenge task 4 to be
		// complete once the match starts from the menu.
		PlayerPrefs.SetInt("tm_cchallenge", 4);
		IntroToMainMenu.ShowChallenge = true;
		MenuGUI menu = Screens.Menu(out Camera cam);
		UnityHost.Step(3);
		Assert.Equal("1", menu.counter.text);

		// Tapping VS must enter the challenge and set the tournament flag before the game scene
		// has loaded. The load itself is awaited afterwards.
		Scene.Tap(cam, GameObject.Find("VS").transform);
		UnityHost.Step(2);
		Assert.True(Challenges.inChallenge);
		Assert.True(GameController.Instance.GPlayData.IsOnTournament());
		Assert.True(GameController.Instance.TaskAdmin.IsCompleted(taskType.challenge, 4));
		Assert.True(UnityHost.StepUntil(() => Application.loadedLevelName == "game"));

		Screens.Results(out cam);
		UnityHost.StepSeconds(1.5f);
		// Exactly one result must reach the tournament service within 1.5 seconds of the results
		// screen. It carries the tournament id, the match id and the run's score of 0, all as
		// strings.
		var result = PropellerSDK.results.Single();
		Assert.Equal(new[] { "tournament-1", "match-1", "0" }, new[] { result["tournamentID"], result["matchID"], result["score"] });
		// Submitting the result clears the challenge state and the tournament flag together.
		Assert.False(Challenges.inChallenge);
		Assert.False(GameController.Instance.GPlayData.IsOnTournament());
		// The menu counter drops to 0 only after time passes, so a minute is stepped before it is
		// checked.
		UnityHost.StepSeconds(60f);
		Assert.Equal("0", Challenges.counterText);
	}

	[Fact]
	public void SharingAndInvitingFromTheTournamentCompleteTheirAchievements()
	{
		GameController game = GameController.Instance;
		UnityHost.Step();
		// The tournament screen must be launched before share and invite are reported. Each of
		// them completes its own achievement, 5 and 6.
		Challenges.Instance.goLaunch();
		PropellerSDK.Share();
		PropellerSDK.Invite();
		Assert.True(game.TaskAdmin.IsCompleted(taskType.achievement, 5));
		Assert.True(game.TaskAdmin.IsCompleted(taskType.achievement, 6));
	}
}

public class FacebookTests : GameTest
{
	[Fact]
	public void ConnectingPaysAndFillsTheFriendsLeaderboardOnce()
	{
		// The two friends are added out of score order. The leaderboard must sort them, rank them
		// from 1 and show the 2500000 score capped as 999999. Only the first friend has a picture
		// address that can load.
		FB.friends.Add(new FBFriend { id = "7", name = "Ana", score = 1200, picture = "https://example.com/ana.png" });
		FB.friends.Add(new FBFriend { id = "8", name = "Beto", score = 2500000, picture = "no-address" });
		MenuGUI menu = Screens.Menu(out Camera cam);
		UnityHost.Step(3);

		Scene.Tap(cam, GameObject.Find("Facebook").transform);
		UnityHost.Step(3);
		Assert.True(menu.FBGUI.activeSelf);
		// Opening the panel logs an analytics event before any connect happens.
		Assert.Contains("Menu to FB", FlurryAgent.Instance.LoggedEvents);
		Scene.Tap(cam, menu.FBConnectGUI.transform);
		UnityHost.Step(3);

		// Connecting pays 200 coins and hides the connect button.
		Assert.Equal(200, GameController.Instance.GPlayData.GetNumberOfCoins());
		Assert.False(menu.FBConnectGUI.activeSelf);
		FBFriendItem[] rows = menu.FBFriendsGUI.GetComponentsInChildren<FBFriendItem>();
		Assert.Equal(new[] { "1 Beto 999999", "2 Ana 1200" }, rows.Select(r => r.Number.text + " " + r.Name.text + " " + r.Score.text));
		// Rows are in score order, so the second row belongs to the friend with the loadable
		// picture and gets a texture. The unloadable address leaves the first row without one.
		Assert.NotNull(rows[1].Image.material.mainTexture);
		Assert.Null(rows[0].Image.material.mainTexture);

		// Closing and reconnecting must not add duplicate rows or pay the 200 coins a second time.
		Scene.Tap(cam, GameObject.Find("FBExit").transform);
		UnityHost.Step(3);
		Scene.Tap(cam, GameObject.Find("Facebook").transform);
		UnityHost.Step(3);
		Scene.Tap(cam, menu.FBConnectGUI.transform);
		UnityHost.Step(3);
		Assert.Equal(2, menu.FBFriendsGUI.GetComponentsInChildren<FBFriendItem>().Length);
		Assert.Equal(200, GameController.Instance.GPlayData.GetNumberOfCoins());
	}

	[Fact]
	public void PostingTheRunAndTweetingItPayAndCompleteTheirAchievements()
	{
		Screens.Results(out Camera cam);
		// Three seconds are stepped so the results screen is ready before its buttons are tapped
		// and before the starting coin count is read.
		UnityHost.StepSeconds(3f);
		int coins = GameController.Instance.GPlayData.GetNumberOfCoins();

		Scene.Tap(cam, GameObject.Find("Facebook").transform);
		UnityHost.Step(2);
		// The post text is the run's distance, here 0 kms.
		Assert.Equal(new[] { "0 kms" }, FB.posts);
		Assert.True(GameController.Instance.TaskAdmin.IsCompleted(taskType.achievement, 2));

		Scene.Tap(cam, GameObject.Find("Twitter").transform);
		UnityHost.Step(2);
		// The tweet opens the intent address with the same text percent-encoded, so the space
		// becomes %20.
		Assert.Equal("https://twitter.com/intent/tweet?text=0%20kms", UnityHost.OpenedUrls.Single());
		Assert.True(GameController.Instance.TaskAdmin.IsCompleted(taskType.achievement, 4));
		// The expected gain is written as four separate amounts, 30 + 200 + 20 + 200 = 450 coins.
		// They cover the two shares and the two achievements those shares complete.
		Assert.Equal(coins + 30 + 200 + 20 + 200, GameController.Instance.GPlayData.GetNumberOfCoins());
	}
}

public class AnalyticsVideoAndMeshTests : GameTest
{
	[Fact]
	public void TheExampleButtonWarnsOffTheDeviceAndReportsOnIt()
	{
		// Off the device, the example button only prints a warning. The warning is caught by
		// redirecting standard output around the tap and the two frames after it.
		UnityHost.SetPlatform(RuntimePlatform.Android);
		using (UnityHost.Scene()) new GameObject("Flurry").AddComponent<FlurryIOSUseexample>();
		var log = new System.IO.StringWriter();
		System.IO.TextWriter console = System.Console.Out;
		System.Console.SetOut(log);
		UnityHost.Step();
		UnityHost.Tap(320f, 480f);
		UnityHost.Step(2);
		// Standard output is restored before asserting, so later output goes to the real console
		// again.
		System.Console.SetOut(console);
		Assert.Contains("events will be reported only from device", log.ToString());
		Assert.DoesNotContain("Report Events", FlurryAgent.Instance.LoggedEvents);

		// Switching to the iPhone player platform lets the same tap log the event.
		UnityHost.SetPlatform(RuntimePlatform.IPhonePlayer);
		UnityHost.Tap(320f, 480f);
		UnityHost.Step(2);
		Assert.Contains("Report Events", FlurryAgent.Instance.LoggedEvents);
	}

	[Fact]
	public void TheFirstEntryIntoTheGamePlaysTheVideoOnce()
	{
		GameController game = GameController.Instance;
		// The game scene is entered twice from the menu, yet the played-movie list must hold a
		// single entry.
		for (int i = 0; i < 2; i++)
		{
			game.StartCoroutine(game.LoadLevel(sceneType.game));
			Assert.True(UnityHost.StepUntil(() => Application.loadedLevelName == "game"));
			Application.LoadLevel("menu");
			UnityHost.Step();
		}
		Assert.Equal(new[] { "DMB_IN_GAME_VIDEO.mp4" }, Handheld.moviesPlayed);
	}

	[Fact]
	public void CombiningGivesOneMeshWithTheChildrensTrianglesInTheParentsSpace()
	{
		var material = new Material(Shader.Find("Diffuse"));
		// Both children share this single triangle, so the combined mesh should hold two copies.
		// That gives six indices, with the second copy's indices shifted by the first copy's three
		// vertices.
		var quad = new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.up }, triangles = new[] { 0, 1, 2 } };
		CombineChildren_old combiner;
		using (UnityHost.Scene())
		{
			combiner = new GameObject("Street").AddComponent<CombineChildren_old>();
			combiner.transform.position = new Vector3(10f, 0f, 0f);
			for (int i = 0; i < 2; i++)
			{
				var child = Prefabs.Child<MeshFilter>(combiner.gameObject, "Piece" + i);
				child.sharedMesh = quad;
				child.gameObject.AddComponent<MeshRenderer>().sharedMaterial = material;
				// The parent sits at x 10 and each child at x 10 with z 0 or 5. In the parent's
				// space the children are therefore offset by z 0 and z 5.
				child.transform.position = new Vector3(10f, 0f, 5f * i);
			}
		}
		UnityHost.Step();

		Mesh combined = combiner.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, combined.triangles);
		// Vertex 4 is the second child's Vector3.right, (1, 0, 0), moved by that child's z 5
		// offset, which gives (1, 0, 5). World coordinates would have given (11, 0, 5).
		Assert.Equal(new Vector3(1f, 0f, 5f), combined.vertices[4]);
		// The shared material moves to the parent's renderer, and the source children's renderers
		// are switched off.
		Assert.Same(material, combiner.renderer.sharedMaterial);
		Assert.False(combiner.transform.Find("Piece0").renderer.enabled);
	}
}

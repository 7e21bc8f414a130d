/*
 * Builds an intro scene with its bar and the analytics starter. It then checks that the analytics
 * session starts on the first frame, the intro fills its bar, destroys itself and loads the menu,
 * and quitting ends the session.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void IntroFillsItsBarRequestsTheMenuAndRunsTheAnalyticsSession()
	{
		Transform bar;
		IntroToMainMenu intro;
		using (UnityHost.Scene())
		{
			bar = new GameObject("bar").transform;
			intro = new GameObject("Intro").AddComponent<IntroToMainMenu>();
			intro.bar = bar;
			new GameObject("Flurry").AddComponent<main>();
		}
		IntroToMainMenu.ShowChallenge = false;
		bool menuLoaded = false;
		UnityHost.SetScene("menu", () => menuLoaded = true);

		UnityHost.Step();
		Assert.True(FlurryAgent.Instance.SessionActive);
		Assert.True(UnityHost.StepUntil(() => IntroToMainMenu.ShowChallenge, 3000));
		Assert.Equal(663f, bar.localScale.x, 2);
		Assert.True(intro == null);
		Assert.True(menuLoaded);

		UnityHost.Quit();
		Assert.False(FlurryAgent.Instance.SessionActive);
	}
}

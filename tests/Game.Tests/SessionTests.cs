/*
 * Checks that the backend session ignores a pause before login, starts on login and shows the
 * first promotion. After that it must mirror host pause, resume and quit as session states.
 */
using UnityEngine;
using Welderex;
using Xunit;

public class SessionTests : GameTest
{
	[Fact]
	public void LoginStartsTheSessionShowsTheFirstPromotionThenPauseResumeAndQuitAreForwarded()
	{
		AppSession session = AppSession.Instance;
		UnityHost.Pause(true);
		Assert.Equal("none", Backend.sessionState);

		session.Initialize();
		UnityHost.Step(2);
		Assert.True(session.IsConnected());
		Assert.Equal("started", Backend.sessionState);
		Assert.Equal(new[] { "welcome" }, Backend.promotionsShown);

		UnityHost.Pause(true);
		Assert.Equal("paused", Backend.sessionState);
		UnityHost.Pause(false);
		Assert.Equal("resumed", Backend.sessionState);
		UnityHost.Quit();
		Assert.Equal("ended", Backend.sessionState);
	}
}

using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts in a new engine world, with the game's build list and a phone screen.</summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		UnityHost.Reset();
		UnityHost.SetBuildList("intro", "menu", "loading", "game", "store", "results", "settings", "credits", "about", "missions", "achievements");
		UnityHost.SetScreen(640, 960);
		System.IO.File.Delete(App.PrefsFile);
		UnityHost.SetPrefsFile(App.PrefsFile);
		Prefabs.Trophy();
		UnityHost.Register("Materials/blackAlphaBack", new Material(Shader.Find("Transparent/Diffuse")));
		Welderex.Backend.Reset();
		Everyplay.Reset();
		PropellerSDK.Reset();
		Facebook.FB.Reset();
		Challenges.inChallenge = false;
		IntroToMainMenu.ShowChallenge = false;
		typeof(AppSession).GetField("isConnected", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
	}

	public void Dispose()
	{
		Assert.Empty(UnityHost.Exceptions);
	}
}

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
		UnityHost.SetBuildList("intro", "menu", "loading", "game", "store", "results", "settings", "credits", "about", "about2", "missions", "achievements");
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
		HookReward.goOff = false;
		PauseMenu.fromPause = false;
		PauseMenu.bananas = 0;
		Fresh(typeof(PauseMenu), "replay", false);
		Fresh(typeof(AppSession), "isConnected", false);
		Fresh(typeof(GameAudioControl), "INSTANCEID", -1);
		Fresh(typeof(GameAudioControl), "SoundON", true);
		Fresh(typeof(ResolutionHelper), "inner_instance", null);
		Fresh(typeof(ResolutionManager), "m_hasBeenSet", false);
		Fresh(typeof(Welderex.TrialPayAction), "javaUnityWelderexTrialPayAction", null);
		UnityHost.SetScene("game", () =>
		{
			var kms = new GameObject("KMSCounter").AddComponent<KMSCounter>();
			kms.counter = Prefabs.Child<TextMesh>(kms.gameObject, "Counter");
		});
	}

	/// <summary>A static the game keeps for the life of its process starts as a new process has it.</summary>
	static void Fresh(Type type, string field, object value)
	{
		type.GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, value);
	}

	public void Dispose()
	{
		Assert.Empty(UnityHost.Exceptions);
	}
}

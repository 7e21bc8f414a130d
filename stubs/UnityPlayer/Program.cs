// Stand-in for the Unity engine's player: the start. It plays the player's part for the first scene: the build
// list, the screen and the PlayerPrefs file, the intro's objects (IntroToMainMenu with its bar, `main` for the
// analytics session), frames until the intro has filled its bar and asked for the next level, then quit.
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static int Main()
	{
		UnityHost.SetBuildList("intro", "menu", "loading", "game", "store", "results", "settings", "credits", "about", "about2", "missions", "achievements");
		UnityHost.SetScreen(640, 960);
		UnityHost.SetPrefsFile(Path.Combine(Path.GetTempPath(), "game-playerprefs.json"));
		UnityHost.SetScene("intro", () =>
		{
			Transform bar = new GameObject("bar").transform;
			new GameObject("Intro").AddComponent<IntroToMainMenu>().bar = bar;
			new GameObject("Flurry").AddComponent<main>();
		});
		Application.LoadLevel("intro");
		UnityHost.Step();

		Transform shown = GameObject.Find("bar").transform;
		float lastReported = -1f;
		bool done = UnityHost.StepUntil(() =>
		{
			float filled = shown.localScale.x / 663f;
			if (filled - lastReported >= 0.25f || (filled >= 1f && lastReported < 1f))
			{
				lastReported = filled;
				Debug.Log(string.Format("Intro bar at {0:P0}", Mathf.Min(filled, 1f)));
			}
			return IntroToMainMenu.ShowChallenge;
		}, 3000);
		Debug.Log("Intro finished: " + done + ", level loaded: " + Application.loadedLevelName);
		Application.Quit();
		return done && UnityHost.Exceptions.Count == 0 ? 0 : 1;
	}
}

// The host's side of the Unity engine stand-in: what the engine's player does around the scripts. The start
// (stubs/UnityPlayer) and the tests use it to set the build list and the screen, register assets and scenes,
// feed touches and keyboard text, step frames, quit, and reset the world.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class UnityHost
	{
		internal static int assetScope;
		internal static readonly List<Exception> exceptions = new List<Exception>();
		internal static readonly List<string> openedUrls = new List<string>();

		/// <summary>Exceptions the scripts threw (the engine logs them and goes on).</summary>
		public static IReadOnlyList<Exception> Exceptions { get { return exceptions; } }
		/// <summary>Addresses the game opened with Application.OpenURL.</summary>
		public static IReadOnlyList<string> OpenedUrls { get { return openedUrls; } }

		public static void SetBuildList(params string[] sceneNames)
		{
			Application.buildList.Clear();
			Application.buildList.AddRange(sceneNames);
		}
		/// <summary>What the host builds when a level of that name loads (the scene's objects).</summary>
		public static void SetScene(string sceneName, Action build) { Application.scenes[sceneName] = build; }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void SetPlatform(RuntimePlatform platform) { Application.platform = platform; }
		/// <summary>Sets the PlayerPrefs file and reads what it holds.</summary>
		public static void SetPrefsFile(string path) { PlayerPrefs.Load(path); }

		/// <summary>Registers an asset that Resources.Load returns under the path.</summary>
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject go) MarkAsset(go);
			Resources.assets[path] = asset;
		}
		/// <summary>GameObjects made inside this scope are assets (prefabs): not in the scene, not woken.</summary>
		public static IDisposable Assets() { assetScope++; return new Scope(() => assetScope--); }
		/// <summary>GameObjects made inside this scope are a scene's objects: as when a level loads, they are
		/// woken (Awake, OnEnable) once the scope ends, with the fields the host set on them.</summary>
		public static IDisposable Scene()
		{
			sceneScope++;
			return new Scope(() =>
			{
				if (--sceneScope > 0) return;
				GameObject[] placed = pendingScene.ToArray();
				pendingScene.Clear();
				foreach (GameObject go in placed) { go.isAsset = false; World.objects.Add(go); }
				foreach (GameObject go in placed) if (go.transform.parent == null || Array.IndexOf(placed, go.transform.parent.gameObject) < 0) go.WakeTree();
			});
		}
		internal static int sceneScope;
		internal static readonly List<GameObject> pendingScene = new List<GameObject>();
		sealed class Scope : IDisposable
		{
			Action end;
			public Scope(Action end) { this.end = end; }
			public void Dispose() { end?.Invoke(); end = null; }
		}
		internal static void MarkAsset(GameObject go)
		{
			go.isAsset = true;
			World.objects.Remove(go);
			foreach (Transform child in go.transform.children) MarkAsset(child.gameObject);
		}

		/// <summary>Touches the next frame reads, one array a frame.</summary>
		public static void Touch(params Touch[] touches) { Input.fed.Enqueue(touches); }
		/// <summary>A tap at a screen point: a frame with the touch beginning, then one with it ending.</summary>
		public static void Tap(float x, float y)
		{
			Touch(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began, tapCount = 1 });
			Touch(new Touch { position = new Vector2(x, y), phase = TouchPhase.Ended, tapCount = 1 });
		}
		/// <summary>A swipe over the given frames: began, moved by equal steps, ended.</summary>
		public static void Swipe(Vector2 from, Vector2 to, int frames = 4)
		{
			Touch(new Touch { position = from, phase = TouchPhase.Began });
			Vector2 last = from;
			for (int i = 1; i <= frames; i++)
			{
				Vector2 p = Vector2.Lerp(from, to, (float)i / frames);
				Touch(new Touch { position = p, deltaPosition = p - last, phase = TouchPhase.Moved, deltaTime = Time.frameStep });
				last = p;
			}
			Touch(new Touch { position = to, phase = TouchPhase.Ended });
		}
		/// <summary>What the user types on the open on-screen keyboard, then closes it.</summary>
		public static void Type(string text) { TouchScreenKeyboard.Feed(text); }

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames && !Application.quitting; i++) { Input.BeginFrame(); World.Frame(); }
		}
		public static void StepSeconds(float seconds) { Step(Mathf.CeilToInt(seconds / Time.frameStep)); }
		/// <summary>Steps until the condition holds or the frames run out; answers whether it held.</summary>
		public static bool StepUntil(Func<bool> condition, int maxFrames = 5000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				if (Application.quitting) return false;
				Step();
			}
			return condition();
		}

		/// <summary>The player quits: OnApplicationQuit to every script, then PlayerPrefs are saved.</summary>
		public static void Quit()
		{
			if (Application.quitting) return;
			Application.quitting = true;
			World.Broadcast("OnApplicationQuit");
			World.Clear();
			PlayerPrefs.Save();
		}
		/// <summary>The app goes to the background (true) or comes back (false).</summary>
		public static void Pause(bool paused) { World.Broadcast("OnApplicationPause", paused); }

		/// <summary>A new world: quit messages to what is there, every object destroyed, prefs, assets, input and time cleared.</summary>
		public static void Reset()
		{
			World.Broadcast("OnApplicationQuit");
			World.Clear();
			PlayerPrefs.DeleteAll();
			PlayerPrefs.file = null;
			Resources.assets.Clear();
			Application.Reset();
			Application.quitting = false;
			Input.Reset();
			Time.Reset();
			TouchScreenKeyboard.Reset();
			Social.Reset();
			Handheld.moviesPlayed.Clear();
			Physics.Reset();
			exceptions.Clear();
			openedUrls.Clear();
		}
	}
}

// Stand-in for the Unity engine's Application: levels of the host's build list loaded by name or index
// (at the end of the frame, or over a frame when asynchronous), OpenURL (logged), Quit, platform.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		class Load { public int index; public bool additive; public AsyncOperation op; public bool wait; }

		internal static readonly List<string> buildList = new List<string>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Load> loads = new List<Load>();
		internal static float levelLoadTime;
		internal static bool quitting;

		public static string loadedLevelName { get; private set; } = "";
		public static int loadedLevel { get; private set; }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
		public static bool isLoadingLevel { get { return loads.Count > 0; } }
		public static int levelCount { get { return buildList.Count; } }

		public static void LoadLevel(string name) { Request(name, false, false); }
		public static void LoadLevel(int index) { Request(index, false, false); }
		public static void LoadLevelAdditive(string name) { Request(name, true, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Request(name, false, true); }
		public static AsyncOperation LoadLevelAsync(int index) { return Request(index, false, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Request(name, true, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Request(index, true, true); }

		static AsyncOperation Request(string name, bool additive, bool async)
		{
			int index = buildList.IndexOf(name);
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return new AsyncOperation();
			}
			return Request(index, additive, async);
		}

		static AsyncOperation Request(int index, bool additive, bool async)
		{
			var op = new AsyncOperation();
			if (index < 0 || index >= buildList.Count)
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return op;
			}
			Debug.Log("Loading level " + index + " '" + buildList[index] + "'" + (additive ? " (additive)" : ""));
			loads.Add(new Load { index = index, additive = additive, op = op, wait = async });
			return op;
		}

		// An asynchronous load finishes at the end of the frame after the one that asked for it.
		internal static void ProcessLoads()
		{
			foreach (Load load in loads.ToArray())
			{
				if (load.wait) { load.wait = false; continue; }
				loads.Remove(load);
				string name = buildList[load.index];
				if (!load.additive)
				{
					World.Unload();
					loadedLevelName = name;
					loadedLevel = load.index;
					levelLoadTime = Time.time;
				}
				if (scenes.TryGetValue(name, out Action build)) using (UnityHost.Scene()) build();
				load.op.done = true;
				if (!load.additive) World.Broadcast("OnLevelWasLoaded", load.index);
			}
		}

		/// <summary>
		/// Records and logs the address instead of opening it, as Unity does.
		/// </summary>
		public static void OpenURL(string url)
		{
			UnityHost.openedUrls.Add(url);
			Debug.Log("OpenURL: " + url);
		}

		public static void Quit() { UnityHost.Quit(); }

		internal static void Reset()
		{
			buildList.Clear();
			scenes.Clear();
			loads.Clear();
			loadedLevelName = "";
			loadedLevel = 0;
			levelLoadTime = 0f;
		}
	}
}

// Stand-in for the Unity engine's device services: Social with its local user (a sign-in stand-in: it signs the
// user in and records the reported progress), GameCenterPlatform, Handheld (the movie is logged), WWW (a blank
// texture from a well-formed web address, an error otherwise; nothing goes on the network) and the on-screen
// keyboard (it returns the text the host types).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static void ResetAllAchievements(Action<bool> callback)
		{
			Social.reports.Clear();
			callback(true);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }
			public string userName { get { return authenticated ? "Player" : ""; } }
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				callback(true);
			}
		}

		static LocalUser user = new LocalUser();
		/// <summary>The progress reported for each achievement id, in order.</summary>
		internal static readonly List<KeyValuePair<string, double>> reports = new List<KeyValuePair<string, double>>();

		public static ILocalUser localUser { get { return user; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok) reports.Add(new KeyValuePair<string, double>(achievementID, progress));
			callback?.Invoke(ok);
		}
		internal static void Reset() { user = new LocalUser(); reports.Clear(); }
	}

	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }

	public static class Handheld
	{
		internal static readonly List<string> moviesPlayed = new List<string>();
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			moviesPlayed.Add(path);
			Debug.Log("Handheld: playing movie " + path);
			return true;
		}
		/// <summary>
		/// Vibrate does nothing here, whereas Unity vibrates the device.
		/// </summary>
		public static void Vibrate() { }
	}

	public sealed class WWW : IDisposable
	{
		readonly int readyFrame;
		readonly bool reachable;
		public WWW(string url)
		{
			this.url = url;
			readyFrame = Time.frameCount + 1;
			reachable = Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && (uri.Scheme == "http" || uri.Scheme == "https") && uri.Host.Length > 0;
		}
		public string url { get; }
		public bool isDone { get { return Time.frameCount >= readyFrame; } }
		public string error { get { return !isDone ? null : reachable ? null : "Couldn't resolve host name"; } }
		public Texture2D texture { get { return new Texture2D(reachable ? 1 : 8, reachable ? 1 : 8); } }
		/// <summary>
		/// bytes and text are always empty, unlike Unity, which gives the downloaded content.
		/// </summary>
		public byte[] bytes { get { return new byte[0]; } }
		public string text { get { return ""; } }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public void Dispose() { }
	}

	public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }

	public class TouchScreenKeyboard
	{
		static TouchScreenKeyboard open;
		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; private set; }
		public bool wasCanceled { get; private set; }
		internal TouchScreenKeyboardType type;

		public static TouchScreenKeyboard Open(string text) { return Open(text, TouchScreenKeyboardType.Default); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			open = new TouchScreenKeyboard { text = text ?? "", active = true, type = keyboardType };
			return open;
		}
		/// <summary>
		/// The autocorrection argument is ignored.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection) { return Open(text, keyboardType); }

		internal static void Feed(string typed)
		{
			if (open == null || !open.active) return;
			open.text = typed;
			open.done = true;
			open.active = false;
			open = null;
		}
		internal static void Reset() { open = null; }
	}
}

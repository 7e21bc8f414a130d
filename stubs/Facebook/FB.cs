// Stand-in for the Facebook SDK (a sign-in service): nothing reaches Facebook. Sign-in succeeds at once, the
// friends' scores are the ones the host gives it (best first), and feed posts are kept.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook
{
	public class FBFriend
	{
		public string id;
		public string name;
		public int score;
		public string picture;
	}

	public static class FB
	{
		internal static bool loggedIn;
		internal static readonly List<FBFriend> friends = new List<FBFriend>();
		internal static readonly List<string> posts = new List<string>();

		public static void Login(Action<bool> onLogin)
		{
			loggedIn = true;
			onLogin(true);
		}

		public static void GetFriendScores(Action<FBFriend[]> onScores)
		{
			onScores(loggedIn ? friends.OrderByDescending(f => f.score).ToArray() : new FBFriend[0]);
		}

		public static void Feed(string caption, Action<bool> onPosted)
		{
			posts.Add(caption);
			onPosted(true);
		}

		internal static void Reset()
		{
			loggedIn = false;
			friends.Clear();
			posts.Clear();
		}
	}
}

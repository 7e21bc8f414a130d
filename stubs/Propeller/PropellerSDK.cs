// Stand-in for the Propeller SDK (tournaments, a game server): plain. Launch starts a match through the listener,
// LaunchWithMatchResult takes the submitted result and ends back in the SDK, and SyncChallengeCounts sends the
// number of open challenges to the game objects that listen for it (OnPropellerSDKChallengeCountUpdated).
// The host's Share and Invite stand for the player sharing or inviting from the SDK's screens.
using System.Collections.Generic;
using UnityEngine;

public abstract class PropellerSDKListener
{
	public abstract void SdkCompletedWithMatch(Dictionary<string, string> matchResult);
	public abstract void SdkCompletedWithExit();
	public abstract void SdkFailed(string reason);
	public abstract void SdkSocialLogin(bool allowCache);
	public abstract void SdkSocialInvite(string subject, string longMessage, string shortMessage, string linkUrl);
	public abstract void SdkSocialShare(string subject, string longMessage, string shortMessage, string linkUrl);
}

public class PropellerSDK
{
	internal static int openChallenges = 1;
	internal static int matches;
	internal static readonly List<Dictionary<string, string>> results = new List<Dictionary<string, string>>();
	static PropellerSDKListener shown;

	public static void Launch(PropellerSDKListener listener)
	{
		if (listener == null) { Debug.Log("Propeller: no listener"); return; }
		shown = listener;
		matches++;
		Debug.Log("Propeller: match " + matches + " starts");
		listener.SdkCompletedWithMatch(new Dictionary<string, string> { { "tournamentID", "tournament-1" }, { "matchID", "match-" + matches } });
	}

	public static void LaunchWithMatchResult(Dictionary<string, string> matchResult, PropellerSDKListener listener)
	{
		results.Add(matchResult);
		if (openChallenges > 0) openChallenges--;
		Debug.Log("Propeller: result of " + matchResult["matchID"] + " submitted, score " + matchResult["score"]);
		if (listener != null) listener.SdkCompletedWithExit();
	}

	public static void SyncChallengeCounts()
	{
		foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
			go.SendMessage("OnPropellerSDKChallengeCountUpdated", openChallenges.ToString(), SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The player shares the score or invites a friend from the SDK's screens.</summary>
	internal static void Share() { shown.SdkSocialShare("score", "", "", ""); }
	internal static void Invite() { shown.SdkSocialInvite("invite", "", "", ""); }

	internal static void Reset() { openChallenges = 1; matches = 0; results.Clear(); shown = null; }
}

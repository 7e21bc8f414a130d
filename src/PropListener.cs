/*
 * Handles Propeller SDK callbacks: Start initializes GameController, a completed match starts a
 * tournament game, exit clears the challenge state, and invites and shares raise game events.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropListener : PropellerSDKListener {


	void Start(){

		GameController.Instance.Initialize();
	}

	public override void SdkCompletedWithMatch(Dictionary<string, string> matchResult) {
		Challenges.inChallenge = true;
		// A missing tournamentID or matchID key throws here, after inChallenge is already true.
		Challenges.m_tournamentID = matchResult["tournamentID"];
		Challenges.m_matchID = matchResult["matchID"];
		
		GameController.Instance.GPlayData.EnterTournament();	
		// The load coroutine runs on GameController, so it is tied to that object rather than this
		// listener.
		GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.game));
		GameEventsManager<BGMType>.InvokeCallback(GameEvents.PlayBGM, BGMType.inGame);
		GameEventsManager.InvokeCallback(GameEvents.TournamentStarted);

	}
	
	public override void SdkCompletedWithExit() {
		
		Challenges.inChallenge = false;
		Challenges.rollover = true;
		Debug.Log("PropellerExample - SdkCompletedWithExit");
		
	}
	
	/// <summary>
	/// Failures and logins are only logged; no game state changes.
	/// </summary>
	public override void SdkFailed(string reason) {
		
		Debug.Log("PropellerExample - SdkFailed - " + reason);
		
	}
	
	public override void SdkSocialLogin(bool allowCache) {
		
		Debug.Log("PropellerExample - SdkSocialLogin - " + allowCache);
		
	}
	public override void SdkSocialInvite(string subject, string longMessage, string shortMessage, string linkUrl) {
		
		Debug.Log("PropellerExample - SdkSocialInvite - ");
		Debug.Log("(" + subject + "," + longMessage + "," + shortMessage + "," + linkUrl + ")");
		// The invite arguments are only logged; listeners get no payload.
		GameEventsManager.InvokeCallback(GameEvents.InviteFriend);
	}
	public override void SdkSocialShare(string subject, string longMessage, string shortMessage, string linkUrl) {
		
		Debug.Log("PropellerExample - SdkSocialShare - ");
		Debug.Log("(" + subject + "," + longMessage + "," + shortMessage + "," + linkUrl + ")");
		GameEventsManager.InvokeCallback(GameEvents.SharedScore);
	}
}

/*
 * Holds the string names used as event keys with GameEventsManager. A raiser and its listeners
 * meet only when they pass the same string, so the assigned value is the key and the field name is
 * not. PlayerData raises PupUpgraded and OnPUPStockChange this way.
 */
using UnityEngine;

public class GameEvents{
	//add all new events names here
	public static string GameStart = "GameStart";
	public static string GamePaused = "GamePaused";
	public static string GameUnPaused = "GameUnPaused";
	/// <summary>
	/// The key is "Continue", not the field's name. Several other entries below also differ from
	/// their field names.
	/// </summary>
	public static string ContinuePlay = "Continue";
	public static string PlayerHitObs = "PlayerHit";//if player hits with an obstacle
	public static string PupUpgraded = "Pupgraded";
	public static string PCornerTurn = "PCornerTurn";
	public static string SharedWithEP = "Shrevplay";
	public static string TournamentStarted = "TStarted";
	public static string PMorphed = "PMorphed";
	public static string PMorphedSuccess = "PMorphedSuccess";
	public static string PUsedPowerUp = "PUsedPowerUp";
	public static string PGotSBananas = "PGotSBananas";
	public static string SceneLoaded = "SceneLoaded";
	public static string SomeBuyed = "SomePurchased";//if something in store was bought
	public static string FBPost = "FBPost";
	public static string TwitterPost = "TwitterPost";
	public static string SharedScore = "SharedScore";
	public static string InviteFriend = "InviteFriend";
	public static string OnPUPStockChange = "PUPStockChange";
	public static string PlaySound = "PlaySound";
	public static string PlayBGM = "PlayBGM";
	public static string SoundBPressed = "SoundButtonP";
	public static string SoundON = "SoundWentON";
	public static string SoundOFF = "SoundWentOff";
    public static string WelderexVGResponse = "OnVGResponse";
    public static string WelderexGetImageResponse = "OnImageResponse";
}

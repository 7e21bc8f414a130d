/*
 * Lazily created singleton that connects the game to PropellerSDK challenges: first access to
 * Instance builds a "CHALLENGES" GameObject carrying it, Awake makes the listener, and Start
 * requests a challenge count sync. The counts arrive as text through
 * OnPropellerSDKChallengeCountUpdated. goLaunch and goDone open the SDK with the shared listener.
 */
using UnityEngine;
using System.Collections.Generic;

public class Challenges : MonoBehaviour {
    bool m_bInitialized = false;
    PropellerSDKListener m_listener;

    public static bool inChallenge = false;

    public static string m_tournamentID;
	public static string m_matchID;
    public static int m_Challenges;
    public static bool rollover;
    /// <summary>
    /// Holds the last count received as text, "0" until the first update.
    /// </summary>
    public static string counterText = "0";

    void Start ()
    {
        PropellerSDK.SyncChallengeCounts ();
    }

    private static Challenges inner_instance;

    public static Challenges Instance {
        get {

            if (inner_instance == null) {
                GameObject _ref = new GameObject("CHALLENGES");
                inner_instance = _ref.AddComponent<Challenges>();
            }

            return inner_instance;
        }

    }

    public void Initialize() {
    }

    void Awake ()
    {

        if (!m_bInitialized)
        {
            if (!Application.isEditor)
            {
                // In the editor m_listener stays null, so goLaunch and goDone pass null there.
                m_listener = new PropListener();
            }
            m_bInitialized = true;
        }

    }

    // Update is called once per frame
    void Update ()
    {

    }

    public void OnPropellerSDKChallengeCountUpdated(string count) {
        counterText = count;
    }

    public void goLaunch() {
        PropellerSDK.Launch (m_listener);
    }

    public void goDone(Dictionary<string, string> matchResult){
        // The tournament is exited before the SDK is relaunched with the match result.
        GameController.Instance.GPlayData.ExitTournament();

        PropellerSDK.LaunchWithMatchResult(matchResult, m_listener);

    }
    public void checkCha(){
        PropellerSDK.SyncChallengeCounts();
    }

}

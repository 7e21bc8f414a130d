/*
 * Fills this TextMesh with a mission description, using missionToLoad as a 1-based index into the
 * mission table.
 */
using System;
using UnityEngine;

public class MissionItem : MonoBehaviour {

    public int missionToLoad;

    void Awake() {
        GetComponent<TextMesh>().text =  GetFormattedMissionText( TASKSDATA.MissionsData.MDATA[ missionToLoad - 1 ] );

    }

    private static string GetFormattedMissionText(string fullMissionDesc) {
        // Keeps only the text between the first and second '-' and starts a new line at each '/':
        // "3-Run far/now" becomes "Run far" and "now".
        string[] lines = fullMissionDesc.Split( '-' )[ 1 ].Split( '/' );

        string formattedMissionDesc = lines[ 0 ];
        for (int i = 1 ; i < lines.Length; i++) {
            formattedMissionDesc = formattedMissionDesc + Environment.NewLine + lines[ i ];
        }

        return formattedMissionDesc;

    }
}

/*
 * Serializable fields: a coin count plus mission and achievement ID arrays.
 */
using UnityEngine;

[System.Serializable]
public class DebugData {
    public int nCoins;
    public int[] MissionsYouWantCompleted;
    public int[] GlobalAchievementsYouWantCompleted;
}

/*
 * Serializable tuning values for the total score: percentages, distance and banana steps, and the
 * score each step earns.
 */
using UnityEngine;

[System.Serializable]
public class TotalScoreDefs
{
	public float bananasPercent = 5f;
	public float kmsPercent = 10f;
	public int kmsInRow = 6000;
	public int scoreForKmsInRow = 50;
	public int kmsExtra = 600;
	public int scoreForExtraKms = 20;
	public int scoreForIncrementingBanana = 100;
	public int bananaIncrementForExtraScore = 100;
}

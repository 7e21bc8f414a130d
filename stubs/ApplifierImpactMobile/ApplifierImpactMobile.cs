// Stand-in for the Applifier Impact SDK (video ads): plain. It reports its campaigns as available as soon as the
// game listens for them, and a shown video completes at once, not skipped. Nothing is shown.
using UnityEngine;

public class ApplifierImpactMobile
{
	public delegate void ApplifierImpactCampaignsAvailable();
	public delegate void ApplifierImpactVideoCompleted(string rewardItemKey, bool skipped);

	static ApplifierImpactVideoCompleted videoCompleted;
	internal static int shown;

	public static void setCampaignsAvailableDelegate(ApplifierImpactCampaignsAvailable callback)
	{
		if (callback != null) callback();
	}

	public static void setVideoCompletedDelegate(ApplifierImpactVideoCompleted callback) { videoCompleted = callback; }

	public static void showImpact()
	{
		shown++;
		Debug.Log("Applifier: video ad shown");
		if (videoCompleted != null) videoCompleted("reward", false);
	}
}

/*
 * Serializable daily reward tables, each day a list of items with a type, a power-up and an
 * amount. The holder destroys its own object in Awake.
 */
using UnityEngine;

[System.Serializable]
public class RewardUnit
{
	public RewardType type;
	public PowerUpType puptype = PowerUpType.Magnet;
	public int quantity_or_level = 1;
}

[System.Serializable]
public class DayReward
{
	public RewardUnit[] items;
}

public class RewardsDefinition : MonoBehaviour {
	
	public DayReward[] Days;
	
	void Awake()
	{
		Destroy(gameObject);
	}
}

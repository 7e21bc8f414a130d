/// <summary>
/// Names the three reward kinds; POWERUP is first and so is the default.
/// </summary>
public enum RewardType { POWERUP, BANANAS, UPGRADE }

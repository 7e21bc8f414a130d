/// <summary>
/// Lists the power-up kinds with explicit values; None is zero, so an unset field means no
/// power-up.
/// </summary>
public enum PowerUpType { None = 0, SlowDown = 1, GainHealth = 2, TurboBumper = 3, Ghost = 4, Magnet = 5, Horn = 6, AvoidObs = 7 }

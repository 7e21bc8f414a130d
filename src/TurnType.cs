/// <summary>
/// Gives a turn direction; left is the default value, and none is listed last.
/// </summary>
public enum TurnType { left, right, none }

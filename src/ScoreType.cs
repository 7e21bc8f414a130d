/// <summary>
/// Picks which score a value refers to; bananas is zero, so none is not the default.
/// </summary>
public enum ScoreType { bananas, kms, totalscore, none }

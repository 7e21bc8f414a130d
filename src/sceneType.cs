/// <summary>
/// Names the scenes; achievements is zero and so the default.
/// </summary>
public enum sceneType { achievements, credits, loading, logo, menu, missions, settings, store, game, results, about, about2}

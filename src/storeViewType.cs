	/// <summary>
	/// Chooses among the three store views; shop is first and so the default.
	/// </summary>
	public enum storeViewType{shop, coins, charges};

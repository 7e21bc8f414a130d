	/// <summary>
	/// challenge is 0 and is the default task type.
	/// </summary>
	public enum taskType {challenge,achievement,mission};

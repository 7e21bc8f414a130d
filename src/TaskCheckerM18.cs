/// <summary>
/// Completes after six obstacles passed in the skinny state in the same run.
/// </summary>
public class TaskCheckerM18 : TaskCheckerMorpher {
	
	public TaskCheckerM18(taskType tType, int id) : base(tType, id, MorphStateType.morphSkinny, 6, false, true, true){}
	
}

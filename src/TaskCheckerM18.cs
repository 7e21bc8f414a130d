/// <summary>
/// Completes after six morphs into the skinny state; the meaning of the final flag is set by the
/// base class.
/// </summary>
public class TaskCheckerM18 : TaskCheckerMorpher {
	
	public TaskCheckerM18(taskType tType, int id) : base(tType, id, MorphStateType.morphSkinny, 6, false){}
	
}

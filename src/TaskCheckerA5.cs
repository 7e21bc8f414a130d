/// <summary>
/// Checker whose single-event base watches the SharedScore event for this task.
/// </summary>
public class TaskCheckerA5 : TaskCheckerSingleEvent {

	public TaskCheckerA5(taskType tType, int id) : base(tType, id, GameEvents.SharedScore){}
}

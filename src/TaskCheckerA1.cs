/// <summary>
/// Checker whose single-event base watches the SomeBuyed event for this task.
/// </summary>
public class TaskCheckerA1 : TaskCheckerSingleEvent {
	
	public TaskCheckerA1(taskType tType, int id) : 
		base(tType, id, GameEvents.SomeBuyed){}
	
	
}

/*
 * Checker whose single-event base watches the FBPost event for this task.
 */
using UnityEngine;

public class TaskCheckerA2 : TaskCheckerSingleEvent {

	public TaskCheckerA2(taskType tType, int id) : base(tType, id, GameEvents.FBPost){}
	
}

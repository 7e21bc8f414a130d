/*
 * Checker whose single-event base watches the InviteFriend event for this task.
 */
using UnityEngine;

public class TaskCheckerA6 : TaskCheckerSingleEvent {
	
	public TaskCheckerA6(taskType tType, int id) : 
		base(tType, id, GameEvents.InviteFriend){}
}

/*
 * Checker whose single-event base watches the TwitterPost event for this task.
 */
using UnityEngine;

public class TaskCheckerA4 : TaskCheckerSingleEvent {

	public TaskCheckerA4(taskType tType, int id) : base(tType, id, GameEvents.TwitterPost){}
}

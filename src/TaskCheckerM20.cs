/*
 * Checker whose upgrade base watches the Ghost power-up with the value 5 for this task.
 */
using UnityEngine;

public class TaskCheckerM20 : TaskCheckerPUpgrader {

	public TaskCheckerM20(taskType tType, int id) : 
		base(tType, id, PowerUpType.Ghost, 5){}
	
}

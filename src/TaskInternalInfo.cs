/*
 * Declares the task enums and the PlayerPrefs key prefixes for task state, plus a lazily created
 * singleton factory that turns a task type and 1-based ID into a new checker. Unknown types or IDs
 * log an error and return null, so callers must check the result.
 */
using UnityEngine;

/// <summary>
/// ENUMS AND OTHER SMALL DATA
/// </summary>


public enum taskType { challenge, mission, achievement };
public enum missiontype { crasher, compound, event_Rack };

#region Internal Data that maps the missions and challenges lines
public partial class TASKSDATA
{
	//PLAYER PREFS DEFAULT STRINGS FOR TASK MANAGER. THIS MEANS ONLY 1 GET MANAGER AND 1 SAVE MANAGER SO IT IS EASIER TO CONTROL
	public const string TaskIDKeySave = "tm_hasTask_";
	public const string TaskCompleteValSave = "_iscompleted_";
	public const string AnyTaskTypeKeySave = "tm_taskType_";
	public const string AnyTaskRewardKeySave = "task_reward_";
	
}
#endregion


#region TaskChecker Factory
public class TaskCheckerFactory
{
	#region Singleton
	public TaskCheckerFactory() { }
	public static TaskCheckerFactory Instance
	{
		// Built on first access; the public constructor still lets other instances be made.
		get { if (inner_instance == null) { inner_instance = new TaskCheckerFactory(); } return inner_instance; }
	} 
	private static TaskCheckerFactory inner_instance = null;
	#endregion

	/// <summary>
	/// Each call builds a new checker with fresh counters, which the caller still has to start.
	/// Valid IDs are 1 to 5 for challenges, 1 to 20 for missions and 1 to 6 for achievements.
	/// </summary>
	public TaskCheckerBase GetTaskChecker(taskType tType, int ID)
	{
		switch(tType)
		{
		case taskType.challenge: 
			// Every case returns, so no break is needed before the next type.
			switch(ID)
			{
			case 1:
				return new TaskCheckerC1(tType, ID); 
			case 2:
				return new TaskCheckerC2(tType, ID);
			case 3:
				return new TaskCheckerC3(tType, ID);
			case 4:
				return new TaskCheckerC4(tType, ID);
			case 5:
				return new TaskCheckerC5(tType, ID);
			// For example, challenge ID 6 lands here and yields null.
			default:
				Debug.LogError("GetTaskCheckerBase: ERROR, ID NOT VALID " + ID);
				return null;
			} 
			
		case taskType.mission:
			switch(ID)
			{
			case 1:
				return new TaskCheckerM1(tType, ID); 
			case 2:
				return new TaskCheckerM2(tType, ID);
			case 3:
				return new TaskCheckerM3(tType, ID);
			case 4:
				return new TaskCheckerM4(tType, ID);
			case 5:
				return new TaskCheckerM5(tType, ID);
			case 6:
				return new TaskCheckerM6(tType, ID);
			case 7:
				return new TaskCheckerM7(tType, ID);
			case 8:
				return new TaskCheckerM8(tType, ID);
			case 9:
				return new TaskCheckerM9(tType, ID);
			case 10:
				return new TaskCheckerM10(tType, ID);
			case 11:
				return new TaskCheckerM11(tType, ID);
			case 12:
				return new TaskCheckerM12(tType, ID);
			case 13:
				return new TaskCheckerM13(tType, ID);
			case 14:
				return new TaskCheckerM14(tType, ID);
			case 15:
				return new TaskCheckerM15(tType, ID);
			case 16:
				return new TaskCheckerM16(tType, ID);
			case 17:
				return new TaskCheckerM17(tType, ID);
			case 18:
				return new TaskCheckerM18(tType, ID);
			case 19:
				return new TaskCheckerM19(tType, ID);
			case 20:
				return new TaskCheckerM20(tType, ID);
			default:
				Debug.LogError("GetTaskCheckerBase: ERROR, ID NOT VALID " + ID);
				return null;
			} 
			
		case taskType.achievement:
			switch(ID)
			{
			case 1:
				return new TaskCheckerA1(tType, ID); 
			case 2:
				return new TaskCheckerA2(tType, ID);
			case 3:
				return new TaskCheckerA3(tType, ID);
			case 4:
				return new TaskCheckerA4(tType, ID);
			case 5:
				return new TaskCheckerA5(tType, ID);
			case 6:
				return new TaskCheckerA6(tType, ID);
			default:
				Debug.LogError("GetTaskCheckerBase: ERROR, ID NOT VALID " + ID);
				return null;
			} 
			
		default:
			Debug.LogError("GetTaskCheckerBase: ERROR, TYPE NOT VALID "+ tType);
			return null;
		} 


	}
}
#endregion

/*
 * Owns the challenge, mission, achievement, trophy and GameCenterManager objects and routes task
 * events to them. Start launches every manager's checkers and then calls LogIn, StopAndSaveStates
 * stops them, and MarkTaskCompleted dispatches by type. It also keeps five integer PlayerPrefs
 * slots that checkers use to carry progress between sessions.
 */
using UnityEngine;

/// <summary>
/// MAIN TASK MANAGER
/// </summary>

public class TaskManager
{
	const string IntSaveSlotKey = "tm_intSaveSlot_";
	const int MaxIntSlots = 5;


	#region Public Interface

	ChallengeManager mChallenges;
	MissionManager mMissions;
	AchievementManager mAchievements;
	TrophieManager mTrophies;
	GameCenterManager mGCAdmin;
	
	public TaskManager()
	{
		mChallenges = new ChallengeManager();
		mMissions = new MissionManager();
		mAchievements = new AchievementManager();
		mTrophies = new TrophieManager();
		mGCAdmin = new GameCenterManager();
	}
	public void Start()
	{
		mChallenges.LaunchTaskChecker();
		mMissions.LaunchTaskCheckers();
		mAchievements.LaunchTaskCheckers();
		mGCAdmin.LogIn();
	
	}
	public void StopAndSaveStates()
	{
		// Stopping checkers triggers SaveState in those whose Stop calls it, such as C1, the crash
		// counter, M5 and M6.
		mChallenges.StopTaskChecker();
		mMissions.StopTaskCheckers();
		mAchievements.StopTaskCheckers();
	}
	public void MarkTaskCompleted(taskType tType, int taskID)
	{
		switch (tType)
		{
			case taskType.challenge:
				mChallenges.TaskCompleted(taskID);
				break;
			case taskType.mission:
				mMissions.TaskCompleted(taskID);
				// Only missions also go to the GameCenterManager; for example, mission 7 is
				// reported as "TaskM7".
				mGCAdmin.ReportAchievementCompleted("TaskM" + taskID.ToString());
				break;
			case taskType.achievement:
				mAchievements.TaskCompleted(taskID);
				break;
		}
	}
	public string GetDailyChallengeText()
	{
		return mChallenges.GetTextOfActiveChallenge();
	}
	public bool GetDailyChallengeCompletedState()
	{
		return mChallenges.GetCompletedStateOfActiveChallenge();
	}
	public string GetMissionTextAt(int idx)
	{
		return mMissions.GetMissionTextAt(idx);
	}
	public bool GetPauseMissionCompletedAt(int idx)
	{
		return mMissions.IsPauseMissionCompletedAt(idx);
	}
	public bool IsCompleted(taskType t, int ID)
	{
		switch(t)
		{
		case taskType.achievement:
			return mAchievements.IsAchievementCompleted(ID);
		case taskType.mission:
			return mMissions.IsMissionCompleted(ID);
		case taskType.challenge:
			return mChallenges.IsChallengeCompleted(ID);
		default:
			Debug.Log("TASK MANAGER IsCompleted, EXCEPTION TYPE UNKNOW? " + t);
			return false;
		}
	}
	public void GotTrophie(TrophieInfo t)
	{
		mTrophies.GotTrophie(t);
	}
	public void ResetGameCenter()
	{
		mGCAdmin.ResetAchievements();
	}

	//Generic Methods to save to slot. USED MAILY FOR Save to Player Prefs SNAPSHOT work
	public void SaveIntOnSlot(int slotid, int val)
	{
		// Slots 1 to 5 are valid; any other slot logs an error and stores nothing. Slot 1 holds
		// C1's distance or the challenge crash count, and slots 2 and 3 hold the M5 and M6 counts.
		if(slotid <= 0 || slotid > MaxIntSlots)
		{
			Debug.LogError("SaveIntOnSlot: Exception INVALID SLOTID = " + slotid);
			return;
		}

		PlayerPrefs.SetInt(IntSaveSlotKey + slotid.ToString(), val);
	}
	public int GetIntFromSlot(int slotid)
	{
		if(slotid <= 0 || slotid > MaxIntSlots)
		{
			Debug.LogError("GetIntFromSlot: Exception INVALID SLOTID = " + slotid);
			return 0;
		}
		
		// The key is the prefix plus the slot number, for example "tm_intSaveSlot_2". Unset keys
		// and invalid slots both read as 0.
		return PlayerPrefs.GetInt(IntSaveSlotKey + slotid.ToString(), 0);
	}


	#endregion
}

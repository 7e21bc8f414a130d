/*
 * Holds one challenge, mission or achievement by type and ID, filling its text and coin reward
 * from that type's TASKSDATA table when constructed. SetToComplete marks it done, pays the reward
 * through GPlayData and passes a TrophieInfo with the same text and reward to TaskAdmin.
 */
using UnityEngine;
using System;

/// <summary>
/// Class that represents any of the 3 types of Tasks
/// </summary>

public class ActiveTask {
	taskType mTaskType;
	bool mTaskCompleted;
	int mTaskID;

	int mTaskReward;
	string mTaskText;


	#region Public Interface
	public ActiveTask(taskType type, int ID, bool complete)
	{
		mTaskCompleted = complete;
		mTaskID = ID;
		mTaskType = type;

		LoadTaskTextAndReward();
	}
	public int GetActiveReward()
	{
		return mTaskReward;
	}
	public string GetTaskText()
	{
		return mTaskText;
	}
	public bool IsCompleted()
	{
		return mTaskCompleted;
	}
	public int GetID()
	{
		return mTaskID;
	}
	public taskType GetTaskType()
	{
		return mTaskType;
	}
	public void SetToComplete()
	{
		mTaskCompleted = true;
		GameController.Instance.GPlayData.GiveNumberOfCoins(mTaskReward);
		//send the player a trophie with the task text and reward
		GameController.Instance.TaskAdmin.GotTrophie(new TrophieInfo(this.mTaskText, this.mTaskReward) );
	}

	public void LoadTaskTextAndReward()
	{
		string taskline = String.Empty;
		switch (mTaskType)
		{
		case taskType.challenge:
			taskline = TASKSDATA.ChallengesData.CDATA[mTaskID-1];
			break;
		case taskType.mission:
			taskline = TASKSDATA.MissionsData.MDATA[mTaskID-1];
			break;
		case taskType.achievement:
			taskline = TASKSDATA.AchievementData.ADATA[mTaskID-1];
			break;
		}

		// IDs are 1-based, so ID 1 reads element 0. The line is split on '-': field 1 holds the
		// text, with '/' marking line breaks, and field 2 holds the reward. For example, "a-Hit
		// two/cows-50" gives "Hit two", a newline, "cows" and a reward of 50. A reward that does
		// not parse becomes 0.
		string[] textreward = taskline.Split('-');  
		int.TryParse(textreward[2], out mTaskReward);
		string[] textlines = textreward[1].Split('/');    

		mTaskText = textlines[0];
		for (int i = 1; i < textlines.Length; i++)
		{
			mTaskText += Environment.NewLine + textlines[i];
		}
	}
	#endregion
}

/*
 * Tracks which numbered achievements are still open and runs one task checker for each. The
 * constructor scans IDs 1 to TASKSDATA.AchievementData.nAchievements, and each ID without a
 * completion key in PlayerPrefs gets a checker from TaskCheckerFactory. LaunchTaskCheckers starts
 * every held checker as a coroutine on GameController.Instance, and StopTaskCheckers stops them.
 * TaskCompleted stops and drops one checker, then writes its completion key so that the next load
 * skips that ID.
 */
using UnityEngine;

public class AchievementManager {
    //Remove keys
    const string AchievementCompletedKey = "tm_achiCompleted_";//+text
    //local
    System.Collections.Generic.Dictionary<int, TaskCheckerBase> mAchievements;

    public AchievementManager()
    {
        mAchievements = new System.Collections.Generic.Dictionary<int, TaskCheckerBase>();
        LoadAchievements();
    }

    private void LoadAchievements()
    {
        int nAchs = TASKSDATA.AchievementData.nAchievements;
        for (int i = 1; i <= nAchs; i++)
        {
            if (!IsAchievementCompleted(i))
            {
                TaskCheckerBase mtask = TaskCheckerFactory.Instance.GetTaskChecker(taskType.achievement, i);
                mAchievements.Add(i, mtask);
            }
        }
    }
    public void LaunchTaskCheckers() {
        
        System.Collections.Generic.Dictionary<int, TaskCheckerBase>.KeyCollection myKeys = mAchievements.Keys;
        foreach (int key in myKeys)
        {
            GameController.Instance.StartCoroutine(mAchievements[key].Start());
        }
        
    }
    public void StopTaskCheckers() {
        
        System.Collections.Generic.Dictionary<int, TaskCheckerBase>.KeyCollection myKeys = mAchievements.Keys;
        foreach (int key in myKeys)
        {
            mAchievements[key].Stop();
        }
    }
    public void TaskCompleted(int TaskID)
    {
        // TaskID must still be in mAchievements; the indexer throws for an ID already removed or
        // completed before load.
        mAchievements[TaskID].Stop();
        mAchievements.Remove(TaskID);
        ActiveTask actTask = new ActiveTask(taskType.achievement, TaskID, false);//active task 
        actTask.SetToComplete();
        SaveAchievementToCompleted(TaskID);
    }

    public bool IsAchievementCompleted(int achiID)
    {
        // Only the key's presence counts. For ID 4 the key is the prefix followed by "4".
        return PlayerPrefs.HasKey(AchievementCompletedKey + achiID.ToString());
    }
    private void SaveAchievementToCompleted(int achiID)
    {
        PlayerPrefs.SetInt(AchievementCompletedKey + achiID.ToString(), 1);
    }
}

/*
 * Tracks open missions and which three of them are displayed. The constructor scans IDs 1 to
 * nMissions. Every ID without a completion key in PlayerPrefs gets a checker in mMissions, and the
 * first three such IDs also get an ActiveTask in mMissionsInfo. Display slots left empty are
 * filled with completed ActiveTasks. The index getters read mMissionsInfo by enumeration position.
 * TaskCompleted stops and drops the checker, marks any displayed entry done so it stays visible,
 * and saves the completion key.
 */
using System;
using UnityEngine;

public class MissionManager {
//Remove keys
    const string MissionCompletedKey = "tm_msCompleted_";//+text
    //local
    private System.Collections.Generic.Dictionary<int, ActiveTask> mMissionsInfo;
    /// <summary>
    /// This map holds checkers for every open mission, while mMissionsInfo holds up to three
    /// displayed entries. Their key sets can therefore differ.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, TaskCheckerBase> mMissions;
    //constructor
    public MissionManager() {
        mMissions = new System.Collections.Generic.Dictionary<int, TaskCheckerBase>();
        mMissionsInfo = new System.Collections.Generic.Dictionary<int, ActiveTask>();
        LoadMissions();
    }
    /*
 * Launch and stop task checker methods
 */
    public void LaunchTaskCheckers(){
        System.Collections.Generic.Dictionary<int, TaskCheckerBase>.KeyCollection myKeys = mMissions.Keys;
        foreach (int key in myKeys)
        {
            GameController.Instance.StartCoroutine(mMissions[key].Start());
        }
    }
    public void StopTaskCheckers() {
        System.Collections.Generic.Dictionary<int, TaskCheckerBase>.KeyCollection myKeys = mMissions.Keys;
        foreach (int key in myKeys)
        {
            mMissions[key].Stop();
        }
    }
    /*
     * Methods for User questions mission
    */
    public string GetMissionTextAt(int idx) {
        System.Collections.Generic.Dictionary<int, ActiveTask>.KeyCollection mKeys = mMissionsInfo.Keys;
        int iter = 0;
        // Counts positions in the dictionary's enumeration order. An idx outside 0 to Count-1 logs
        // an error and returns an empty string.
        foreach (int key in mKeys)
        {
            if (idx == iter)
            {
                return mMissionsInfo[key].GetTaskText();        
            }
            iter++;
        }
        Debug.LogError("GetMissionTextAt: EXCEPTION for idx = " + idx);
        return String.Empty;
    }

    public bool IsPauseMissionCompletedAt(int idx) {
        System.Collections.Generic.Dictionary<int, ActiveTask>.KeyCollection mKeys = mMissionsInfo.Keys;
        int iter = 0;
        // Uses the same positional lookup; an out-of-range idx logs an error and returns false.
        foreach (int key in mKeys)
        {
            if (idx == iter)
            {
                return mMissionsInfo[key].IsCompleted();
            }
            iter++;
        }
        Debug.LogError("IsMissionCompletedAt: EXCEPTION for idx = " + idx);
        return false;
    }
    /*
	 * event saying one task has been completed 
	 */
    public void TaskCompleted(int TaskID) {
        // TaskID must still be in mMissions, or the indexer throws before anything is saved.
        mMissions[TaskID].Stop();
        mMissions.Remove(TaskID);
        //Mission complted         
        if (mMissionsInfo.ContainsKey(TaskID))
        {
            // A displayed mission keeps its slot and now shows as done. An undisplayed one only
            // gets a local ActiveTask marked complete.
            mMissionsInfo[TaskID].SetToComplete();
        }
        else
        {
            ActiveTask actTask = new ActiveTask(taskType.mission, TaskID, false);//active task 
            actTask.SetToComplete();
        }
        SaveMissionToCompleted(TaskID);
    }

    private void LoadMissions() {

        int i1 = 0;//literallly idx 1
        int i2 = 0;//literallly idx 2
        //load missions checkers
        int mnMissions = TASKSDATA.MissionsData.nMissions;
        for (int i = 1; i <= mnMissions; i++) {
            if (!IsMissionCompleted(i)) {
                TaskCheckerBase mtask = TaskCheckerFactory.Instance.GetTaskChecker(taskType.mission, i);                
                mMissions.Add(i, mtask);
                // Only the first three open IDs in ascending order are displayed. Later open IDs
                // still get checkers.
                if (mMissionsInfo.Count < 3)
                {
                    ActiveTask mactask = new ActiveTask(taskType.mission, i, false);//active task 
                    mMissionsInfo.Add(i, mactask);
                }
            }
        }
        int nOnGoingMissions = mMissionsInfo.Count;
        // Fewer than three entries means every open mission is already displayed, so any ID not in
        // mMissionsInfo is a completed one.
        if( nOnGoingMissions < 3 )
        {
            if(nOnGoingMissions == 0)//all missions are completed, show the first 3 as done
            {
                // IDs 1 to 3 are added directly, so they are expected to exist in the mission
                // data.
                mMissionsInfo.Add(1, new ActiveTask(taskType.mission, 1, true));
                mMissionsInfo.Add(2, new ActiveTask(taskType.mission, 2, true));
                mMissionsInfo.Add(3, new ActiveTask(taskType.mission, 3, true));                
            }else{//fill the free slots with completed missions
                // Scans downward from the highest ID and skips displayed ones. The first hit
                // becomes i1 and the next becomes i2, which ends the loop. Example: nMissions 10
                // with only 4 and 9 open and displayed gives i1 = 10 and i2 = 8.
                for (int i = mnMissions; i >= 1 && i2 == 0; i--) {
                    if (mMissionsInfo.ContainsKey(i)) continue;
                    if (i1 == 0) i1 = i; else i2 = i;
                }
                mMissionsInfo.Add(i1, new ActiveTask(taskType.mission,i1, true));
                // One open mission needs two fillers. With two open, i1 alone brings the count to
                // three.
                if(nOnGoingMissions == 1)
                    mMissionsInfo.Add(i2, new ActiveTask(taskType.mission, i2, true));
            }
        }
    }

    public bool IsMissionCompleted(int missID) {
        // Only the key's presence counts; the stored value is not checked.
        return PlayerPrefs.HasKey(MissionCompletedKey + missID.ToString());
    }
    private void SaveMissionToCompleted(int missID) {
        PlayerPrefs.SetInt(MissionCompletedKey + missID.ToString(), 1);
    }
    /// <summary>
    /// Removing the key makes the mission count as open again on the next load.
    /// </summary>
    private void DeleteMissionCompleted(int missID) {
        if (IsMissionCompleted(missID))
        {
            PlayerPrefs.DeleteKey(MissionCompletedKey + missID.ToString());
        }
    }
}

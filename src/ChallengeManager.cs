using System;
using UnityEngine;

/// <summary>
/// One challenge per day, chosen in sequence from ids 1..nChallenges and stored in PlayerPrefs.
/// </summary>
public class ChallengeManager {
    //Remove keys
    const string LastDatePlayedKey = "tm_LDatePlayed";//last day you played, ndayofyear
    const string CurrentChallengeKey = "tm_cchallenge";//current challenge
    //challenges in story
    const string ChallCompletedKey = "tm_ccompleted_";//+text    
    //local
    private ActiveTask mDayChallengeInfo;
    private TaskCheckerBase mDayChallenge;

    public ChallengeManager() {   
        LoadDailyChallenge();
    }    
    /*
     * Launch and stop task checker methods    
     */
    public void LaunchTaskChecker() {
        // Throws NullReferenceException if the loaded challenge was already complete, as no
        // checker is created then.
        if (mDayChallengeInfo.IsCompleted() == false)
        {
            if (mDayChallenge.IsRunning() == false)
            {
                GameController.Instance.StartCoroutine(mDayChallenge.Start());
            }
        }
    }
    public void StopTaskChecker() {
        if (mDayChallengeInfo.IsCompleted() == false)
        {
            if (mDayChallenge != null)
            {
                mDayChallenge.Stop();
            }
            else
            {
                Debug.LogWarning("StopTaskChecker: EXCEPTION checker is NULL, id = " + mDayChallengeInfo.GetID() + " Type = challenge");
            }
        }        
    }
    /*
	 * event saying one task has been completed 
	*/
    public void TaskCompleted(int ID) {        
        //challenge done        
        mDayChallengeInfo.SetToComplete();
        // The checker is not stopped here; StopTaskChecker skips it once info reports complete.
        SaveChallengeToCompleted(ID);
    }
    /*
	 * Loading Challenge functions     
	 * */
    public string GetTextOfActiveChallenge() {
        return mDayChallengeInfo.GetTaskText();
    }
    
    public bool GetCompletedStateOfActiveChallenge() {
        return mDayChallengeInfo.IsCompleted();
    }

    private void LoadDailyChallenge() {
	
        DateTime Now = DateTime.Now;
        int LastDatePlayed = GetLastDatePlayed( );
        //if the last day played is not the day now, load a new task (the day of the year starts again each year)
        if( LastDatePlayed != Now.DayOfYear ){
            int ncomps = 0;
            int nextChallenge =  GetCurrentChallengeID();
            bool found = false;
            // Scans at most nChallenges ids after the current one, e.g. current 4 of 5 checks
            // 5,1,2,3,4.
            while(ncomps < TASKSDATA.ChallengesData.nChallenges) {//look for a non compleated challenge for search of nchallenges
                nextChallenge ++;//it will be 1 at the first assignation
                // Wraps 6 back to 1 when nChallenges is 5.
                if(nextChallenge == TASKSDATA.ChallengesData.nChallenges + 1){//restart
                    nextChallenge = 1;
                }

                if(!IsChallengeCompleted(nextChallenge)) {//challenge not completed                    
                    SaveCurrentChallengeID(nextChallenge);
                    SetLastDatePlayed(Now.DayOfYear);
                    LoadChallengeInfo(nextChallenge, false, false);
                    found = true;
                    break;
                }
                ncomps ++;
            }//end while
            // Every challenge done: clears all completion marks and restarts from 1.
            if(!found){//all are completed, reset and load first
                for(int i = 1; i <= TASKSDATA.ChallengesData.nChallenges; i++){
                    DeleteChallengeCompleted(i);
                }
                SetLastDatePlayed(Now.DayOfYear);
                SaveCurrentChallengeID(1);
                LoadChallengeInfo(1, false, false);
            }
        }else{//we already played today, continue with the non completed ones
            int mchallnow = GetCurrentChallengeID();
            bool mcomplete = IsChallengeCompleted(mchallnow);
            LoadChallengeInfo(mchallnow, mcomplete, true);
        }
    }

    private void LoadChallengeInfo(int ID, bool complete, bool LoadSerializedState) {
        mDayChallengeInfo = new ActiveTask(taskType.challenge, ID, complete);
        if( !complete ){//add checker
            mDayChallenge = TaskCheckerFactory.Instance.GetTaskChecker(taskType.challenge, ID );
            // Restores checker progress only when continuing the same day's challenge.
            if(LoadSerializedState) {
                mDayChallenge.LoadStateOnStart();
            }
        }
    }

	/*
	 * Save, finished challenges area     
	 */
    private void SetLastDatePlayed(int ndayofyear){
		PlayerPrefs.SetInt(LastDatePlayedKey, ndayofyear);
	}

    private int GetLastDatePlayed() {
        if ( !PlayerPrefs.HasKey(LastDatePlayedKey) ) {
            DateTime mNow = DateTime.Now;
            SetLastDatePlayed(mNow.DayOfYear);
			return mNow.DayOfYear;
		}else{
			return PlayerPrefs.GetInt(LastDatePlayedKey);
		}        
    }

    private void SaveCurrentChallengeID(int cID){
		PlayerPrefs.SetInt(CurrentChallengeKey, cID);
	}

    private int GetCurrentChallengeID() {
        if (!PlayerPrefs.HasKey(CurrentChallengeKey)) {
            SaveCurrentChallengeID(1);
			return 1;
		}else{
			return PlayerPrefs.GetInt(CurrentChallengeKey);
		}
	}

    public bool IsChallengeCompleted(int challID)
    {
        return PlayerPrefs.HasKey(ChallCompletedKey + challID.ToString());
    }
    private void SaveChallengeToCompleted(int challID)
    {
        PlayerPrefs.SetInt(ChallCompletedKey + challID.ToString(), 1);
    }

    private void DeleteChallengeCompleted(int challID) {
        if (IsChallengeCompleted(challID))
        {
            PlayerPrefs.DeleteKey(ChallCompletedKey + challID.ToString());
        }
    }
}

/*
 * Reusable checkers set up by constructor arguments: a crash counter, a power-up upgrade check, a
 * morph counter and a single named event. Start subscribes handlers to GameEventsManager events
 * and Stop removes the same ones. A handler calls TaskCompleted when its goal is met, which
 * reports to TaskAdmin and then runs Stop. Only the crash counter saves state, only for
 * challenges, and only in TaskAdmin slot 1.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// TASK CHECKERS SHARED CLASSES
/// </summary>

#region TASK CHECKER CRASHER. Used in TaskCheckerC2, C5, M1, M2, M4
public class TaskCheckerCrasher : TaskCheckerBase
{
	ObsCrashType mNeededType;
	int mnCrashesNeeded;
	int mCrasherCounter;

	public TaskCheckerCrasher(taskType tType, int id, ObsCrashType typeOfObs, int nCrashesNeeded) : base(tType,id)
	{
		mNeededType = typeOfObs;
		mnCrashesNeeded = nCrashesNeeded;
		mCrasherCounter = 0;
	}


	/// <summary>
	/// Start is an iterator, so nothing here runs until the caller enumerates it, for example with
	/// StartCoroutine. The mRunning guard makes a repeated Start or Stop do nothing.
	/// </summary>
	public override IEnumerator Start() 
	{
		if(mRunning) { yield break;}
		mRunning = true;
		
		// The saved count is read only if LoadStateOnStart was called beforehand; otherwise
		// counting begins at 0.
		if (mLoadStateOnStart) { LoadState(); }
		
		
		GameEventsManager<ObsCrashType>.addListener(GameEvents.PlayerHitObs, this.OnPlayerHit);
		
	}

	public override void Stop()
	{
		if(!mRunning){ return; }
		mRunning = false;
		
		GameEventsManager<ObsCrashType>.removeListener(GameEvents.PlayerHitObs, this.OnPlayerHit);
		
		// Stop also runs from TaskCompleted, so the count reached is written on completion too.
		SaveState();
	}
	
	public override void LoadState()
	{
		if (mtType != taskType.challenge){ return; } //only challenges save/load their state
		
		mCrasherCounter = GameController.Instance.TaskAdmin.GetIntFromSlot(1);
	}
	
	public override void SaveState()
	{
		if (mtType != taskType.challenge){ return; } //only challenges save/load their state
		
		GameController.Instance.TaskAdmin.SaveIntOnSlot(1, mCrasherCounter);
	}
	
	protected void OnPlayerHit(ObsCrashType type)
	{
		if(type == mNeededType)
		{
			mCrasherCounter++;
			
			// For example, with 5 needed, the fifth matching crash completes the task; crashes
			// into other obstacle types are ignored.
			if(mCrasherCounter >= mnCrashesNeeded) { TaskCompleted(); }
		}
	}
}
#endregion

#region TASK CHECKER UPGRADER. USED IN M8, M10
public class TaskCheckerPUpgrader : TaskCheckerBase
{
	PowerUpType mNeededPup;
	int mLevelNeeded;
	
	public TaskCheckerPUpgrader(taskType tType, int id, PowerUpType typeOfpup, int nlevelNeeded) : base(tType,id)
	{
		mNeededPup = typeOfpup;
		mLevelNeeded = nlevelNeeded;
	}


	public override IEnumerator Start() 
	{
		if(mRunning) { yield break;}
		mRunning = true;
		
		GameEventsManager<PowerUpType, int>.addListener(GameEvents.PupUpgraded, this.OnPowerUpUpgraded);
		
	}

	public override void Stop()
	{
		if(!mRunning){ return; }
		mRunning = false;
		
		GameEventsManager<PowerUpType, int>.removeListener(GameEvents.PupUpgraded, this.OnPowerUpUpgraded);

	}

	protected void OnPowerUpUpgraded(PowerUpType ptypeupgraded, int levelReached)
	{
		// A single upgrade to the required level or higher completes the task; nothing is counted
		// or saved.
		if(ptypeupgraded == mNeededPup && levelReached >= mLevelNeeded) { TaskCompleted(); }
	}
}
#endregion

#region Task Checker Morpher: USED IN  M9, M11, M12
public class TaskCheckerMorpher : TaskCheckerBase
{
	MorphStateType mNeededState;
	int mNMorphsNeeded;
	int mNMorphsDone;
	bool mInSequence;
	bool mOnSuccess;
	bool mOnSameRun;	// TAKE IN ACCOUNT THAT THE PLAYER MIGHT NOT DO A SINGLE DEATH (LOOPING) AND LETS SAY THIS IN A SINGLE RUN.


	public TaskCheckerMorpher(taskType tType, int id, MorphStateType typeOfMorph, int nMorphsNeeded, bool inSequence, bool OnSuccess, bool OnSameRun) : base(tType,id)
	{
		mNeededState = typeOfMorph;
		mNMorphsNeeded = nMorphsNeeded;
		mInSequence = inSequence;
		mOnSuccess = OnSuccess;
		mOnSameRun = OnSameRun;
	}
	
	public override IEnumerator Start() 
	{
		if(mRunning) { yield break;}
		mRunning = true;

		// With mOnSameRun set, each GameStart zeroes the count, so all the morphs must happen in
		// one run.
		if(mOnSameRun) { GameEventsManager.addListener(GameEvents.GameStart,this.ResetCounter); } 
		if(mOnSuccess)
		{
			GameEventsManager<MorphStateType>.addListener(GameEvents.PMorphedSuccess, this.CheckForCompletion);
			// In success mode, any obstacle hit clears the count.
			GameEventsManager<ObsCrashType>.addListener(GameEvents.PlayerHitObs, this.ResetCounter);
		}
		else
			GameEventsManager<MorphStateType>.addListener(GameEvents.PMorphed, this.CheckForCompletion);

		// No state is loaded, so the count always begins at 0.
		ResetCounter();
	}

	public override void Stop()
	{
		if(!mRunning){ return; }
		mRunning = false;

		if(mOnSameRun) { GameEventsManager.removeListener(GameEvents.GameStart,this.ResetCounter); } 
		if(mOnSuccess) 
		{ 
			GameEventsManager<MorphStateType>.removeListener(GameEvents.PMorphedSuccess, this.CheckForCompletion);
			GameEventsManager<ObsCrashType>.removeListener(GameEvents.PlayerHitObs, this.ResetCounter);
		}
		else
			GameEventsManager<MorphStateType>.removeListener(GameEvents.PMorphed, this.CheckForCompletion);
	}

	/// <summary>
	/// This overload matches the argument-less GameStart handler; the one below matches
	/// PlayerHitObs and ignores its crash type.
	/// </summary>
	protected void ResetCounter() { ResetCounter(ObsCrashType.anyother); }

	protected void ResetCounter(ObsCrashType type = ObsCrashType.anyother)
	{
		mNMorphsDone = 0;
	}

	protected void CheckForCompletion(MorphStateType pMorph)
	{
		// A matching morph adds one. With mInSequence set, a morph into any other state restarts
		// the count, so the needed morphs must be consecutive; without it, other morphs are
		// ignored.
		if(pMorph == mNeededState)
		{
			mNMorphsDone++;
			if(mNMorphsDone >= mNMorphsNeeded) { TaskCompleted(); }
		}
		else if (mInSequence)
		{
			ResetCounter();
		}
	}

}
#endregion

#region TASK CHECKER SINGLE EVENT: USED IN ACHIEVEMENTS
public class TaskCheckerSingleEvent : TaskCheckerBase
{
	string mEventName;
	
	public TaskCheckerSingleEvent(taskType tType, int id, string EventName) : base(tType,id)
	{
		mEventName = EventName;
	}


	public override IEnumerator Start() 
	{
		if(mRunning) { yield break;}
		mRunning = true;

		// The event name is set per instance, and the first firing of that event completes the
		// task.
		GameEventsManager.addListener(mEventName,TaskCompleted);
	}

	public override void Stop()
	{
		if(!mRunning){ return; }
		mRunning = false;
		
		GameEventsManager.removeListener(mEventName,TaskCompleted);
	}
}
#endregion

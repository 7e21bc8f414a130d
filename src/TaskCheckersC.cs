/*
 * Checkers for the five challenges. C2 and C5 configure the shared crash counter, and C3 and C4
 * complete on the first SharedWithEP or TournamentStarted event. C1 builds a distance total that a
 * coroutine on GameController refreshes from KMSCounter every three seconds while the game scene
 * runs, and saves the total to slot 1 on Stop.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// TASK CHECKERS FOR CHALLENGES 
/// </summary>

#region C1 WebUpdater. 
public class TaskCheckerC1 : TaskCheckerBase
{	
	const int MetersNeeded = 3000;
	int DayMeters;
	int RefMetersCount; //TO CHECK FOR CHANGES IN THE METERS
	bool cycleRunning;
	
	public TaskCheckerC1(taskType tType, int id) : base(tType,id) { DayMeters = 0; RefMetersCount = 0; cycleRunning = false;
	}
	
	
	public override IEnumerator Start() 
	{
		if(mRunning) { yield break;}
		mRunning = true;
		
		// C1 persists its distance, but the saved value is restored only if LoadStateOnStart was
		// called first.
		if (mLoadStateOnStart) { LoadState(); }
		
		GameEventsManager.addListener(GameEvents.GameStart, this.OnCounterStartingAgain);
		GameEventsManager<sceneType>.addListener(GameEvents.SceneLoaded, this.SceneLoaded);

	}
	
	IEnumerator CheckCycle() //While running, I check every 3 secs. And when the game is Paused I check very very fast
	{
		while(cycleRunning)
		{
			while (PauseMenu.isGamePaused()) {  yield return new WaitForFixedUpdate(); }

			// Completion is tested before each 3 second wait, so crossing 3000 is noticed on the
			// following pass. Pausing freezes both the test and the update.
			if(DayMeters >= MetersNeeded) { TaskCompleted(); break; }

			yield return new WaitForSeconds(3); 
			// For example, with 1200 loaded as the base and GetKMS returning 900, DayMeters
			// becomes 2100, and the next GameStart makes 2100 the new base.
			DayMeters = RefMetersCount + KMSCounter.GetKMS();
		}
	}
	
	public override void Stop()
	{
		if(!mRunning){ return; }
		mRunning = false;

		GameEventsManager.removeListener(GameEvents.GameStart, this.OnCounterStartingAgain);
		GameEventsManager<sceneType>.removeListener(GameEvents.SceneLoaded, this.SceneLoaded);

		SaveState();
	}

	public override void LoadState()
	{
		DayMeters = GameController.Instance.TaskAdmin.GetIntFromSlot(1);
		RefMetersCount = DayMeters;
	}
	
	public override void SaveState()
	{
		GameController.Instance.TaskAdmin.SaveIntOnSlot(1, DayMeters);
	}

	void OnCounterStartingAgain() 
	{ 	
		RefMetersCount = DayMeters;

		// Only one cycle runs at a time; a GameStart while it is running only moves the base.
		if(!cycleRunning) { cycleRunning = true; GameController.Instance.StartCoroutine(CheckCycle()); }
	}

	void SceneLoaded(sceneType scene)
	{
		// Leaving the game scene clears cycleRunning, so the loop ends after its current wait and
		// the next GameStart starts a fresh one.
		if(scene != sceneType.game)
			cycleRunning = false;
	}
}
#endregion

#region C2 Cromulon Cheat
public class TaskCheckerC2 : TaskCheckerCrasher
{
	
	public TaskCheckerC2(taskType tType, int id) : base(tType,id, ObsCrashType.blueTrucks, 5)
	{

	}
}
#endregion

#region C3 Eve On Par
public class TaskCheckerC3 : TaskCheckerBase
{
	public TaskCheckerC3(taskType tType, int id) : base(tType,id) { }

	public override IEnumerator Start() 
	{
		if(mRunning) { yield break;}
		mRunning = true;

		GameEventsManager.addListener(GameEvents.SharedWithEP,this.OnSharingWithEveryPlay);
	}

	public override void Stop()
	{
		if(!mRunning){ return; }
		mRunning = false;
		
		GameEventsManager.removeListener(GameEvents.SharedWithEP,this.OnSharingWithEveryPlay);
	}

	void OnSharingWithEveryPlay()
	{
		TaskCompleted(); //TASK COMPLETED, GIVE PRIZE TO PLAYER
	}
}
#endregion

#region C4 Tourney Tournament

public class TaskCheckerC4 : TaskCheckerBase 
{
	public TaskCheckerC4(taskType tType, int id) : base(tType,id){ }

	public override IEnumerator Start() 
	{
		if(mRunning) { yield break;}
		mRunning = true;
		
		GameEventsManager.addListener(GameEvents.TournamentStarted,this.OnStartingTournament);
	}

	public override void Stop()
	{
		if(!mRunning){ return; }
		mRunning = false;
		
		GameEventsManager.removeListener(GameEvents.TournamentStarted,this.OnStartingTournament);
	}
	
	void OnStartingTournament()
	{
		TaskCompleted(); //TASK COMPLETED, GIVE PRIZE TO PLAYER
	}
	
}
#endregion

#region C5 Flock 5 Trollies
public class TaskCheckerC5 : TaskCheckerCrasher
{
	public TaskCheckerC5(taskType tType, int id) : base(tType,id, ObsCrashType.trollie, 5)
	{ }
}
#endregion

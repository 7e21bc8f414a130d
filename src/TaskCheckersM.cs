/*
 * Mission checkers. Several only pass settings to the shared crash, upgrade or morph checkers. The
 * others subscribe their own GameEventsManager handlers in Start, remove them in Stop, and call
 * TaskCompleted when a count, timer or sequence reaches its goal. M7 and M13 to M15 clear progress
 * on GameStart, so it must be made in one run. M5 and M6 keep their counts between sessions in
 * TaskAdmin slots 2 and 3.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 
///	MISSIONS TASK CHECKERS   
/// 
/// </summary>


#region Task Checker M1 Jade Crasher

public class TaskCheckerM1 : TaskCheckerCrasher
{	
	public TaskCheckerM1(taskType tType, int id) : base(tType,id, ObsCrashType.greenCar, 1)
	{ }
}
#endregion

#region Task Checker M2 Marathon Mako
public class TaskCheckerM2 : TaskCheckerCrasher
{	
	/// <summary>
	/// The crash counter loads and saves only for challenges, so for missions each new instance
	/// starts at 0. M2 therefore needs three delivery-truck crashes within one instance's lifetime.
	/// </summary>
	public TaskCheckerM2(taskType tType, int id) : base(tType,id, ObsCrashType.deliveryTruck, 3)
	{ }
}
#endregion

#region Task Checker M3 Banana Binge
public class TaskCheckerM3 : TaskCheckerBase
{
	const int nBananasNeeded = 3000;
	
	public TaskCheckerM3(taskType tType, int id) : base(tType,id) { }
	
	public override IEnumerator Start() 
	{
		if(mRunning) { yield break;}
		mRunning = true;	
		
		// Coins are compared only at GameStart and ContinuePlay, so reaching 3000 mid-run
		// completes the task at the next start or continue.
		GameEventsManager.addListener(GameEvents.GameStart,CheckForBananas);
		GameEventsManager.addListener(GameEvents.ContinuePlay,CheckForBananas);
	}
	
	public override void Stop()
	{
		if(!mRunning){ return; }
		mRunning = false;
		
		GameEventsManager.removeListener(GameEvents.GameStart, CheckForBananas);
		GameEventsManager.removeListener(GameEvents.ContinuePlay,CheckForBananas);
	}
	
	void CheckForBananas()
	{
		if(GameController.Instance.GPlayData.GetNumberOfCoins() >= nBananasNeeded) { TaskCompleted(); }
 	}
}
#endregion

#region Task Checker M4 Mavis Moo
public class TaskCheckerM4 : TaskCheckerCrasher
{	
	public TaskCheckerM4(taskType tType, int id) : base(tType,id, ObsCrashType.cow, 5)
	{ }
}
#endregion

#region Task Checker M5 Silver Shower
public class TaskCheckerM5 : TaskCheckerBase
{
	const int nBNeeded = 15;
	int sbananascounter;
	
	public TaskCheckerM5(taskType tType, int id) : base(tType,id) { }

	public override IEnumerator Start() 
	{
		if(mRunning) { yield break;}
		mRunning = true;	
		
		GameEventsManager.addListener(GameEvents.PGotSBananas,GotSBananas);
		// LoadState runs on every Start without needing LoadStateOnStart, so the count carries
		// over through slot 2, and Stop saves it back.
		LoadState();
	}
	
	public override void Stop()
	{
		if(!mRunning){ return; }
		mRunning = false;
		
		GameEventsManager.removeListener(GameEvents.PGotSBananas,GotSBananas);
		SaveState();
	}
	public override void LoadState()
	{
		sbananascounter =GameController.Instance.TaskAdmin.GetIntFromSlot(2);
	}
	public override void SaveState()
	{
		GameController.Instance.TaskAdmin.SaveIntOnSlot(2, sbananascounter);
	}
	void GotSBananas()
	{
		sbananascounter++;
		
		// For example, 10 saved plus 5 new events reaches 15 and completes the task.
		if(sbananascounter >= nBNeeded) { TaskCompleted(); }
	}
}
#endregion

#region Task Checker M6  Cyclone Convention
public class TaskCheckerM6 : TaskCheckerBase
{
	const int nBNeeded = 3;
	int sbananascounter;
	
	public TaskCheckerM6(taskType tType, int id) : base(tType,id) { }

	public override IEnumerator Start() 
	{
		if(mRunning) { yield break;}
		mRunning = true;	
		
		GameEventsManager.addListener(GameEvents.PGotSBananas,GotSBananas);
		LoadState();
	}
	
	public override void Stop()
	{
		if(!mRunning){ return; }
		mRunning = false;
		
		GameEventsManager.removeListener(GameEvents.PGotSBananas,GotSBananas);
		SaveState();
	}
	public override void LoadState()
	{
		sbananascounter =GameController.Instance.TaskAdmin.GetIntFromSlot(3);
	}
	public override void SaveState()
	{
		GameController.Instance.TaskAdmin.SaveIntOnSlot(3, sbananascounter);
	}
	void GotSBananas()
	{
		// Only PGotSBananas events that arrive while FlatMorphCar is morphing to up or is up add
		// to the slot 3 count.
		MorphStateType state = FlatMorphCar.Instance.controller.GetCurrentMorphState();
		if( state== MorphStateType.morphingToUp || state == MorphStateType.morphUp)
		{
			sbananascounter++;
			
			if(sbananascounter >= nBNeeded) { TaskCompleted(); }
		}
	}
}
#endregion

#region Task Checker M7 Marathon Mako
public class TaskCheckerM7 : TaskCheckerBase
{
	const int nSecondsNeeded = 240;
	int mSecondsCounter;
	
	public TaskCheckerM7(taskType tType, int id) : base(tType,id)
	{
	}
	
	
	/// <summary>
	/// The timer lives in this iterator, so Start must be run as a coroutine for time to be
	/// counted.
	/// </summary>
	public override IEnumerator Start() 
	{
		if(mRunning) { yield break;}
		mRunning = true;
		
		// Each GameStart sets the count back to 0, so the 240 seconds must come within one run.
		GameEventsManager.addListener(GameEvents.GameStart, Reset);
		Reset ();

		while (mRunning) 
		{
			// The loop waits here while the game scene is not loaded and only counts time inside it.
			while((Application.loadedLevelName != "game")) { yield return new WaitForSeconds(3); } //If loaded level is not game, we wait a lot, (very quick check)

			// Paused time and time spent outside the game scene add nothing.
			while (PauseMenu.isGamePaused()) {  yield return new WaitForFixedUpdate(); }

			// This is tested before each 10 second wait. The 24th increment reaches 240, and the
			// next pass completes the task and breaks out of the loop.
			if(mSecondsCounter >= nSecondsNeeded) { TaskCompleted(); break; }
			
			yield return new WaitForSeconds(10);
			mSecondsCounter+=10; //Controlling false positives, it could happen that we are a bit late

		}
	}
	
	public override void Stop()
	{
		if(!mRunning){ return; }
		mRunning = false;
		
		GameEventsManager.removeListener(GameEvents.GameStart, Reset);
	}

	void Reset() { mSecondsCounter = 0; }
	
}
#endregion

#region Task Checker M8
public class TaskCheckerM8 : TaskCheckerPUpgrader 
{	
	/// <summary>
	/// Completes when a TurboBumper upgrade reports level 3 or more; M10 does the same for Horn.
	/// </summary>
	public TaskCheckerM8(taskType tType, int id) : base(tType,id, PowerUpType.TurboBumper, 3)
	{ }
}
#endregion

#region Task Checker M9
public class TaskCheckerM9 : TaskCheckerMorpher
{
	/// <summary>
	/// Needs five successful morphs up, with any obstacle hit clearing the count; M11 needs four
	/// morphs down in the same way.
	/// </summary>
	public TaskCheckerM9(taskType tType, int id) : base(tType,id, MorphStateType.morphUp, 5, false, true, false)
	{ }
}
#endregion

#region Task Checker M10
public class TaskCheckerM10 : TaskCheckerPUpgrader 
{	
	public TaskCheckerM10(taskType tType, int id) : base(tType,id, PowerUpType.Horn, 3)
	{ }
}
#endregion

#region Task Checker M11
public class TaskCheckerM11 : TaskCheckerMorpher 
{
	public TaskCheckerM11(taskType tType, int id) : base(tType,id, MorphStateType.morphDown, 4, false, true, false)
	{}
}
#endregion

#region Task Checker M12
public class TaskCheckerM12 : TaskCheckerMorpher
{
	/// <summary>
	/// Needs twenty consecutive PMorphed events into morphUp; a morph into any other state, or a
	/// GameStart, clears the count.
	/// </summary>
	public TaskCheckerM12(taskType tType, int id) : base(tType,id, MorphStateType.morphUp, 20, true, false, true)
	{ }
}
#endregion

#region Task Checker M13 
public class TaskCheckerM13 : TaskCheckerBase
{
	const int nTurnsNeeded = 5;
	int mTurnCounter;
	
	public TaskCheckerM13(taskType tType, int id) : base(tType,id) { }
	
	
	public override IEnumerator Start() 
	{
		if(mRunning) { yield break;}
		mRunning = true;
		
		GameEventsManager.addListener(GameEvents.GameStart, Reset);
		GameEventsManager.addListener(GameEvents.ContinuePlay, Reset);
		GameEventsManager<TurnType>.addListener(GameEvents.PCornerTurn, this.OnPlayerTurn);
		
		Reset();
	}
	
	public override void Stop()
	{
		if(!mRunning){ return; }
		mRunning = false;
		
		GameEventsManager.removeListener(GameEvents.GameStart, Reset);
		GameEventsManager.removeListener(GameEvents.ContinuePlay, Reset);
		GameEventsManager<TurnType>.removeListener(GameEvents.PCornerTurn, this.OnPlayerTurn);
	}
	
	/// <summary>
	/// Any corner turn counts, whatever its direction. GameStart and ContinuePlay clear the count,
	/// so the five turns must come between them.
	/// </summary>
	void OnPlayerTurn(TurnType t) { mTurnCounter++; if(mTurnCounter >= nTurnsNeeded) { TaskCompleted(); } }
	
	void Reset() { mTurnCounter = 0; }
}
#endregion

#region Task Checker M14
public class TaskCheckerM14 : TaskCheckerBase
{
	TurnType[] sequenceNeeded = { TurnType.right, TurnType.right, TurnType.left, TurnType.left };
	int mCurrIdx;
	
	public TaskCheckerM14(taskType tType, int id) : base(tType,id) { }
	
	
	public override IEnumerator Start() 
	{
		if(mRunning) { yield break;}
		mRunning = true;
		
		GameEventsManager.addListener(GameEvents.GameStart, Reset);
		GameEventsManager<TurnType>.addListener(GameEvents.PCornerTurn, this.OnPlayerTurn);
		
		Reset();
	}
	
	public override void Stop()
	{
		if(!mRunning){ return; }
		mRunning = false;
		
		GameEventsManager.removeListener(GameEvents.GameStart, Reset);
		GameEventsManager<TurnType>.removeListener(GameEvents.PCornerTurn, this.OnPlayerTurn);
	}
	
	void OnPlayerTurn(TurnType t)
	{
		// A turn that does not match is ignored and progress is kept; only GameStart resets it.
		// For example, right, left, right, left, left completes on the last turn.
		if (t == sequenceNeeded[mCurrIdx])
		{
			mCurrIdx++;
			if(mCurrIdx == sequenceNeeded.Length) { TaskCompleted(); }
		}
	}
	void Reset() { mCurrIdx = 0; }
}
#endregion

#region Task Checker M15 Power Pack
public class TaskCheckerM15 : TaskCheckerBase
{
	const int nPowerUps = 7;
	/// <summary>
	/// Used as a set of the power-up types seen this game; a repeated type changes nothing.
	/// </summary>
	Hashtable mPowerupsUsed;
	
	public TaskCheckerM15(taskType tType, int id) : base(tType,id) { mPowerupsUsed = new Hashtable(); }
	
	
	public override IEnumerator Start() 
	{
		if(mRunning) { yield break;}
		mRunning = true;
		
		GameEventsManager.addListener(GameEvents.GameStart, Reset);
		GameEventsManager<PowerUpType>.addListener(GameEvents.PUsedPowerUp, this.OnPowerUpUsed);

		Reset();
	}
	
	public override void Stop()
	{
		if(!mRunning){ return; }
		mRunning = false;
		
		GameEventsManager.removeListener(GameEvents.GameStart, Reset);
		GameEventsManager<PowerUpType>.removeListener(GameEvents.PUsedPowerUp, this.OnPowerUpUsed);
	}
	
	void OnPowerUpUsed(PowerUpType t)
	{
		// Each power-up type counts once per game, so 7 different types must be used.
		if(!mPowerupsUsed.ContainsKey(t))
		{
			mPowerupsUsed.Add(t, true);
			// Fires when the seventh distinct type is added; GameStart empties the table.
			if(mPowerupsUsed.Count == nPowerUps) { TaskCompleted(); }
		}
	}

	void Reset() { mPowerupsUsed.Clear(); }
}
#endregion

#region Task Checker M16

public class TaskCheckerM16 : TaskCheckerBase
{
	MorphStateType[] sequenceNeeded = { MorphStateType.morphDown, MorphStateType.morphSkinny, MorphStateType.morphUp};
	int mCurrIdx;
	
	public TaskCheckerM16(taskType tType, int id) : base(tType,id) { }
	
	
	public override IEnumerator Start() 
	{
		if(mRunning) { yield break;}
		mRunning = true;

		GameEventsManager<ObsCrashType>.addListener(GameEvents.PlayerHitObs, this.Reset);
		GameEventsManager<MorphStateType>.addListener(GameEvents.PMorphed, this.OnPlayerMorphed);

		Reset(); 
	}
	
	public override void Stop()
	{
		if(!mRunning){ return; }
		mRunning = false;

		GameEventsManager<ObsCrashType>.removeListener(GameEvents.PlayerHitObs, this.Reset);
		GameEventsManager<MorphStateType>.removeListener(GameEvents.PMorphed, this.OnPlayerMorphed);
	}
	
	void OnPlayerMorphed(MorphStateType t)
	{
		// A wrong morph resets the index to 0 without being checked as a new first step. For
		// example, after down then down the index is 0, so skinny and up alone won't complete the
		// sequence.
		if (t == sequenceNeeded[mCurrIdx])
		{
			mCurrIdx++;
			if(mCurrIdx == sequenceNeeded.Length) { TaskCompleted(); }
		}
		else { Reset(); }
	}
	
	/// <summary>
	/// The optional crash type lets this method handle PlayerHitObs, so any hit also restarts the
	/// sequence.
	/// </summary>
	void Reset(ObsCrashType obs = ObsCrashType.anyother) { mCurrIdx = 0; }
}

#endregion

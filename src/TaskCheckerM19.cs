/*
 * Completes its task when the player covers 500 distance units without the banana count rising. A
 * loop started on entering the game scene polls every two fixed time steps. It records the
 * distance at each rise in bananas and measures the distance covered since then. GameStart resets
 * the baseline.
 */
using UnityEngine;
using System.Collections;

public class TaskCheckerM19 : TaskCheckerBase {

	private const int MetersNeeded = 500;
	private int mMetersCounter;
	private int mMetersOnLastBananaPickUp;
	private int mPrevBananas;
	private bool OnCycle;
	
	public TaskCheckerM19(taskType tType, int id) : base(tType, id){}
	
	public override IEnumerator Start(){
		if(mRunning)
			yield break;
		
		mRunning = true;
		OnCycle = false;
		GameEventsManager.addListener(GameEvents.GameStart, Reset);
		GameEventsManager<sceneType>.addListener(GameEvents.SceneLoaded, OnLoadedScene);
	}
	
	private IEnumerator Cycle(){
		while(OnCycle){
			
			while(PauseMenu.isGamePaused())
				yield return new WaitForFixedUpdate();
			
			// The check runs before the update, so completion is seen on the pass after the
			// counter reaches 500.
			if(mMetersCounter >= MetersNeeded){
				TaskCompleted();
				break;
			}
			yield return new WaitForSeconds(Time.fixedDeltaTime * 2f);
			UpdateMetersOnBananaPickUp();
			// With the last pickup at 1200 and the counter now at 1750, this gives 550, which
			// completes on the next pass.
			mMetersCounter = KMSCounter.GetKMS() - mMetersOnLastBananaPickUp;
		}
	}
	
	public override void Stop ()
	{
		if(!mRunning) return;
		
		mRunning = false;
		OnCycle = false;
		GameEventsManager.removeListener(GameEvents.GameStart, Reset);
		GameEventsManager<sceneType>.removeListener(GameEvents.SceneLoaded, OnLoadedScene);
	}
	
	protected void Reset(){
		mMetersCounter = 0;
		mMetersOnLastBananaPickUp = 0;
		mPrevBananas = BananaCount.GetBananas();
	}
	
	private void UpdateMetersOnBananaPickUp(){
		int tBananas = BananaCount.GetBananas();
		// Only a rise counts as a pickup; a drop in the count leaves both fields unchanged.
		if(tBananas > mPrevBananas){
			mMetersOnLastBananaPickUp = KMSCounter.GetKMS();
			mPrevBananas = tBananas;
		}
	}
	
	private void OnLoadedScene(sceneType t){
		if(t == sceneType.game){
			if(!OnCycle){
				OnCycle = true;
				GameController.Instance.StartCoroutine(Cycle());
			}
		}
		else{
			OnCycle = false;
		}
	}
}

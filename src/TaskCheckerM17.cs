/*
 * Completes its task once the distance counter reaches 3000 during a game scene. Loading the game
 * scene starts a polling coroutine on GameController. Loading any other scene clears OnCycle,
 * which ends the loop.
 */
using UnityEngine;
using System.Collections;

public class TaskCheckerM17 : TaskCheckerBase {

	private const int MetersNeeded = 3000;
	
	private bool OnCycle;
	
	public TaskCheckerM17(taskType tType, int id) : base(tType, id){}
	
	public override IEnumerator Start(){
		
		if(mRunning)
			yield break;
		mRunning = true;
		OnCycle = false;
		GameEventsManager<sceneType>.addListener(GameEvents.SceneLoaded, OnSceneLoaded);
	}
	
	public override void Stop ()
	{
		if(!mRunning) return;
		
		mRunning = false;
		OnCycle = false;
		GameEventsManager<sceneType>.removeListener(GameEvents.SceneLoaded, OnSceneLoaded);
	}
	
	private IEnumerator CheckingCycle(){
		while(OnCycle){
			
			// Waits while paused; otherwise the distance is checked at most once per second.
			while(PauseMenu.isGamePaused())
				yield return new WaitForFixedUpdate();
		
			if(KMSCounter.GetKMS() >= MetersNeeded){
				TaskCompleted();
				break;
			}
			yield return new WaitForSeconds(1f);
		}
	}
	
	private void OnSceneLoaded(sceneType t){
		if(t == sceneType.game){
			// This guard keeps a reload of the game scene from starting a second loop while one is
			// still running.
			if(!OnCycle){
				OnCycle = true;
				GameController.Instance.StartCoroutine(CheckingCycle());
			}
		}
		else{
			OnCycle = false;
		}
	}
}

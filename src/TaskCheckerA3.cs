/*
 * Completes its task when a SceneLoaded event reports the credits scene. Listening begins in Start
 * and ends in Stop, and each returns early if already in that state.
 */
using UnityEngine;
using System.Collections;

public class TaskCheckerA3 : TaskCheckerBase {
	
	public TaskCheckerA3(taskType tType, int id) : base(tType, id){}
	
	public override IEnumerator Start(){
		if(mRunning)
			yield break;
		
		mRunning = true;
		
		GameEventsManager<sceneType>.addListener(GameEvents.SceneLoaded, EnteredScene);
	}
	
	public override void Stop (){
		if(!mRunning) return;
		
		mRunning = false;
		
		GameEventsManager<sceneType>.removeListener(GameEvents.SceneLoaded, EnteredScene);
	}
	
	private void EnteredScene(sceneType scene){
		if(scene == sceneType.credits){			
			TaskCompleted();
		}
	}
}

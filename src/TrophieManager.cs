/*
 * Queues trophy notifications and shows them one at a time on one pooled banner. The first trophy
 * starts a coroutine on GameController that creates the banner once, shows each queued entry with
 * 5 seconds between them, and returns the banner to the pool when the queue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrophieManager {
	
	private const string TrophiePrefabPath = "Prefabs/GenericTrophie";
	
	private Queue<TrophieInfo> TrophiesQueue;
	private bool OnQueue;
	
	public TrophieManager(){
		TrophiesQueue = new Queue<TrophieInfo>();
		OnQueue = false;
	}
	
	public void GotTrophie(TrophieInfo tInfo){
		lock(TrophiesQueue){
			TrophiesQueue.Enqueue(tInfo);
		}
		// Trophies that arrive while the loop runs are only enqueued, and the running loop picks
		// them up.
		if(!OnQueue)
			GameController.Instance.StartCoroutine(TrophieQueueInstantiation());
	}		
	
	private IEnumerator TrophieQueueInstantiation(){
		OnQueue = true;
		
		GameObject trophieObj = null;
		TrophieAnimation tComp = null;
		
		while(TrophiesQueue.Count > 0){
				
			TrophieInfo t = TrophiesQueue.Dequeue();
			
			// The banner is created only for the first entry, so later entries reuse it.
			if(trophieObj == null){				
				GameObject trop = Resources.Load(TrophiePrefabPath) as GameObject;
				trophieObj = ObjectPoolManager.CreatePooled(trop, 
					trop.transform.position, 
					trop.transform.rotation);
				tComp = trophieObj.GetComponent<TrophieAnimation>();
			}
			tComp.SetInfo(ref t);
			
			tComp.Show();
			yield return new WaitForSeconds(5f);
		}
		OnQueue = false;
		
		ObjectPoolManager.DestroyPooled(trophieObj);
	}
	
}

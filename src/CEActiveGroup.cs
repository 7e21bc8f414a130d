/*
 * Holds one environment group: its prefabs loaded from Resources, and a bag of unused env/sector
 * pairs that placement draws from. The constructor starts LoadGroup on the game controller, and
 * Unity runs a coroutine up to its first yield at once. The collections therefore exist when the
 * constructor returns, and with delayed false the whole group is loaded by then. Each placed piece
 * takes its pair out of the bag, and when the bag empties it is refilled from each prefab's sector
 * list. UnloadGroup sends every prefab's pool to the trash and empties all state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CEActiveGroup {
	
	public GroupOfEnvironments m_G;
	public Dictionary<int, GameObject>  m_LoadedPrefabs;
	public Dictionary<int, List<int> >  m_BagOfActiveEnv;
	public List<int>  				  	m_ids;
	
	private bool mIsReady;
	
	public CEActiveGroup(GroupOfEnvironments inspector_env, bool delayed = true){
		m_G = inspector_env;
		
		GameController.Instance.StartCoroutine(LoadGroup(delayed));		
	}
	
	public EnvGroupType GetEType(){
		return m_G.GroupType;
	}
	
	/// <summary>
	/// An env whose last sector is taken leaves both the bag and m_ids, so it can't be drawn again.
	/// When the last env leaves, the refill starts. An envID not in the bag makes the dictionary
	/// indexer throw.
	/// </summary>
	public void CheckAndRemoveIDs(int envID, int sectorID){
		m_BagOfActiveEnv[envID].Remove(sectorID);
		
		if(m_BagOfActiveEnv[envID].Count == 0){
			m_BagOfActiveEnv.Remove(envID);
			m_ids.Remove(envID);
			
			if(m_BagOfActiveEnv.Count == 0)
				LevelLoader.Instance.StartCoroutine(ReloadGroupInfo());
		}
	}
	
	IEnumerator LoadGroup(bool delayed){
		mIsReady = false;
		
		string typename = m_G.GroupType.ToString();
		// Assets are named "Environments/<type>/<type>_<n>"; for type subways with nEnv 3 this
		// loads subways_1 through subways_3.
		string m_AssetName = "Environments/" + typename + "/" + typename + "_";
		
		m_LoadedPrefabs = new Dictionary<int, GameObject>();
		m_BagOfActiveEnv = new Dictionary<int, List<int> >();
		m_ids = new List<int>();
		
		// Env ids run from 1 to nEnv, and the instantiators use the same numbering.
		for(int i = 1; i <= m_G.nEnv; i++){
			m_LoadedPrefabs.Add(i, Resources.Load(m_AssetName + i) as GameObject);
			
			// With delayed loading, each env costs 0.4 s of waits, so the work is spread over many
			// frames.
			if(delayed)
				yield return new WaitForSeconds(0.2f);
			
			ESpecification e = m_LoadedPrefabs[i].GetComponent<ESpecification>();
			
			m_BagOfActiveEnv.Add(i, new List<int>());
			m_ids.Add(i);
			
			foreach(int j in e.sectorsAssociated){
				m_BagOfActiveEnv[i].Add(j);
			}
			
			if(delayed)
				yield return new WaitForSeconds(0.2f);
			
			// A subways group counts as ready after its first env, so placement can begin while
			// the rest are still loading.
			if(m_G.GroupType == EnvGroupType.subways)
				mIsReady = true;
		}
		
		mIsReady = true;
	}
	
	public bool IsReady(){
		return mIsReady;
	}
	
	public IEnumerator UnloadGroup(){
		
		if(m_LoadedPrefabs.Count == 0){
			yield break;
		}
		
		for(int i = 1; i <= m_G.nEnv; i++){
			if(!m_LoadedPrefabs.ContainsKey(i)){continue;}
			
			// Waits until the pool for this prefab has been sent to the trash before dropping the
			// prefab's key.
			yield return ObjectPoolManager.Instance.StartCoroutine(ObjectPoolManager.Instance.SendPoolToTrash(m_LoadedPrefabs[i]));	
			yield return new WaitForSeconds(0.3f);
				
			m_LoadedPrefabs.Remove(i);
			
			if(m_BagOfActiveEnv.ContainsKey(i)){
				m_BagOfActiveEnv[i].Clear();
			}
		}
		
		m_LoadedPrefabs.Clear();
		m_BagOfActiveEnv.Clear();
		m_ids.Clear();
		
		// Runs only after every prefab reference has been dropped, so the unloaded prefabs can be
		// released.
		Resources.UnloadUnusedAssets();
	}
	
	IEnumerator ReloadGroupInfo(){
		for(int i = 1; i <= m_G.nEnv; i++){
				
			// Reads m_LoadedPrefabs for each id from 1 to nEnv, so every prefab must still be
			// loaded.
			ESpecification e = m_LoadedPrefabs[i].GetComponent<ESpecification>();
			
			// Set, not added: a piece placed meanwhile can use the refilled pairs up and start
			// another refill.
			m_BagOfActiveEnv[i] = new List<int>();
			
			foreach(int j in e.sectorsAssociated){
				m_BagOfActiveEnv[i].Add(j);
			}
			
			// The ids follow the bag as it refills, so a piece placed before the refill ends picks
			// among the envs already back.
			m_ids = new List<int>(m_BagOfActiveEnv.Keys);
			
			yield return new WaitForSeconds(0.2f);
		}
	}
}

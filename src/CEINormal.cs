/*
 * Places environments during normal play. It picks an env/sector pair from the active group's bag
 * and spawns the pooled env prefab, either at the origin or at an anchor of the previous piece. It
 * then starts that piece's sector, tags its entry trigger with the pair, and takes the pair out of
 * the bag.
 */
using UnityEngine;

public class CEINormal : CEInstantiatorBase {
	
	// One generator for every pick: new ones made within the same clock tick share a seed.
	static System.Random Rand = new System.Random();
	
	public override GameObject InstantiateNextEnvironment(ERotType srtype, Transform relativeEnvironment, ref CEActiveGroup Group, bool isNewGroup){
		
		// With no pairs left, no piece is placed and null is returned.
		if(Group.m_BagOfActiveEnv.Count == 0) return null;
		
		int instance_env;
		int instance_sector;
		
		if(isNewGroup){
			// A new group starts on env 1 and the first sector still listed for it.
			instance_env = 1;
		
			instance_sector = Group.m_BagOfActiveEnv[instance_env][0];
		}
		else{
			// The env is drawn evenly from m_ids, then a sector evenly from that env's remaining
			// sectors. For example, with ids {1,3} and sectors {2} and {4,5}, env 3 comes up half
			// the time, and then sector 4 or 5.
			instance_env = Group.m_ids[Rand.Next(Group.m_ids.Count)];
		
			instance_sector = Group.m_BagOfActiveEnv[instance_env][Rand.Next(Group.m_BagOfActiveEnv[instance_env].Count)];
		}
		
		return InstantiateNextEnvironment_Specific(srtype, relativeEnvironment, ref Group, isNewGroup, instance_env, instance_sector);
	}
	
	public override GameObject InstantiateNextEnvironment_Specific(ERotType srtype, Transform relativeEnvironment, ref CEActiveGroup Group, bool isNewGroup, int EnvID, int SectorID){
		
		GameObject NextEnvironment;
		
		if(relativeEnvironment == null){
			NextEnvironment = ObjectPoolManager.CreatePooled(Group.m_LoadedPrefabs[EnvID], Vector3.zero, Quaternion.identity);
			
			// The part of the spawned name before the first underscore is compared with the
			// subways group name, and a match clears BoostHook.noSubway.
			string[] typ = NextEnvironment.name.Split('_');
			
			if(typ[0] == "subways"){
				BoostHook.noSubway = false;
			}
			
			// The first piece, placed at the origin, passes false to InstantiateSector, while
			// anchored pieces pass true.
			GameController.Instance.StartCoroutine(LevelLoader.Instance.OManager.InstantiateSector(SectorID, NextEnvironment.transform, false));
		}
		else{
			// The anchor is found by the path AnchorPoints/<rotation type name>, so the previous
			// piece needs a child for each ERotType it is joined by.
			Transform anchor = relativeEnvironment.Find("AnchorPoints/" + srtype.ToString());
			
			NextEnvironment = ObjectPoolManager.CreatePooled(Group.m_LoadedPrefabs[EnvID], anchor.position, anchor.rotation);
			
			string[] typ = NextEnvironment.name.Split('_');
			
			if(typ[0] == "subways"){
				BoostHook.noSubway = false;
			}
			
			GameController.Instance.StartCoroutine(LevelLoader.Instance.OManager.InstantiateSector(SectorID, NextEnvironment.transform, true));
		}
		
		NextEnvironment.transform.parent = LevelLoader.Instance.transform;
		
		// The LevelEnter trigger keeps the group type, env and sector, and hands them to
		// EnvManager when the player enters.
		NextEnvironment.transform.Find("Triggers/LevelEnter").GetComponent<EnteringLevel>().Set_Env_And_Sector(Group.GetEType().ToString(), EnvID, SectorID);
	
		// Removal happens after spawning and may start the group's refill.
		Group.CheckAndRemoveIDs(EnvID, SectorID);	
	
		return NextEnvironment;
	}
	
}

/*
 * Places tutorial environments in a fixed order. Each call takes the next env id and that env's
 * first listed sector, spawns it the same way normal play does, and tags the piece "Tutorial".
 * Nothing is taken out of the bag here, so the pairs stay until the group is unloaded.
 */
using UnityEngine;

public class CEITutorial : CEInstantiatorBase {
	
	private int mlastLoaded;
	
	public override GameObject InstantiateNextEnvironment(ERotType srtype, Transform relativeEnvironment, ref CEActiveGroup Group, bool isNewGroup){
		if(Group.m_BagOfActiveEnv.Count == 0) return null;
		
		// The counter starts at 0, so the first call uses env 1, then 2, and so on; each new
		// instance made by Init starts over.
		mlastLoaded ++;
		
		int instance_env = mlastLoaded;		
		int instance_sector = Group.m_BagOfActiveEnv[instance_env][0];
		
		return InstantiateNextEnvironment_Specific(srtype, relativeEnvironment, ref Group, isNewGroup, instance_env, instance_sector);
	}
	
	public override GameObject InstantiateNextEnvironment_Specific(ERotType srtype, Transform relativeEnvironment, ref CEActiveGroup Group, bool isNewGroup, int EnvID, int SectorID){
		GameObject NextEnvironment;
		
		if(relativeEnvironment == null){
			NextEnvironment = ObjectPoolManager.CreatePooled(Group.m_LoadedPrefabs[EnvID], Vector3.zero, Quaternion.identity);
		}
		else{
			Transform anchor = relativeEnvironment.Find("AnchorPoints/" + srtype.ToString());
			NextEnvironment = ObjectPoolManager.CreatePooled(Group.m_LoadedPrefabs[EnvID], anchor.position, anchor.rotation);
		}
		
		NextEnvironment.transform.parent = LevelLoader.Instance.transform;
		
		// Unlike normal placement, this passes false to InstantiateSector whether or not the piece
		// is anchored.
		GameController.Instance.StartCoroutine(LevelLoader.Instance.OManager.InstantiateSector(SectorID, NextEnvironment.transform, false));
		
		// Since "Tutorial" isn't "subways", EnteringLevel sets BoostHook.yesSubway for each
		// tutorial piece.
		NextEnvironment.transform.Find("Triggers/LevelEnter").GetComponent<EnteringLevel>().Set_Env_And_Sector("Tutorial", EnvID, SectorID);
		
		return NextEnvironment;
	}
}

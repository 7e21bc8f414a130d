/*
 * Trigger on each placed piece. On player entry it starts LevelLoader.PlayerEnterEnvironment, sets
 * the camera far distance from the ESpecification two levels up, and records the piece's
 * env/sector pair.
 */
using UnityEngine;

public class EnteringLevel : MonoBehaviour {
	
	public bool Is_T_Environment;
	
	private int instance_sector;
	private int instance_env;
	
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player")
		{
			// Turning the collider off makes each entry count only once.
			collider.enabled = false;
			LevelLoader.Instance.StartCoroutine(LevelLoader.Instance.PlayerEnterEnvironment(Is_T_Environment));
			
			FlatMorphCar.Instance.cam.SetCameraTargetFar(transform.parent.parent.GetComponent<ESpecification>().cameraFar);
			LevelLoader.Instance.EnvironmentAdmin.SetCurrentSectorAndEnvironmentTo(instance_sector, instance_env);
		}
	}
	
	public void Set_Env_And_Sector(string group_name, int env, int sector){
		string[] typ = group_name.Split('_');
			
		if(typ[0] != "subways"){
			BoostHook.yesSubway = true;
		}
		
		instance_env = env;
		instance_sector= sector;
	}
	
}

using UnityEngine;

public class CameraFollowTrigger : MonoBehaviour {
	/// static reference to the camera
	private static CameraControl cam;
	
	/// public vars
	public CamFollowType followType;

	/// get the camera
	void Start(){
		// Static, so the lookup runs once for all triggers.
		if (cam == null){
			cam = Camera.main.GetComponent<CameraControl>();
		}
	}
	
	void OnTriggerEnter (Collider other) {
		// see if you hit the car
		if ( other.tag == "Player"){
			cam.ChangeToFollow(followType,10.0f,false);
			// Each trigger fires once; its collider stays off afterwards.
			collider.enabled=false;
		}
	}
}

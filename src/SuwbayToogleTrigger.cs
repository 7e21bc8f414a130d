/*
 * When a Player-tagged collider enters, switches the car into or out of the subway by toogleType,
 * ignoring the car while flying or landing.
 */
using UnityEngine;

public class SuwbayToogleTrigger : MonoBehaviour {
	public SubwayToogleType toogleType;
	
	void OnTriggerEnter(Collider other){
		if (FlatMorphCar.Instance.IsInState(CarStateType.flying) || 
			FlatMorphCar.Instance.IsInState(CarStateType.landing)) return;		
		
		if (other.CompareTag("Player")) {
			if (toogleType == SubwayToogleType.EnterTrigger){
				LevelLoader.Instance.GroundToSubway();
			}else {
				FlatMorphCar.Instance.physics.ExitFromSubway();
			}
		}
	}
}

using UnityEngine;
using GlobalSettings;

/// <summary>
/// Continue screen shown when charges run out: paying goes to the store, otherwise a countdown
/// leads to results.
/// </summary>
public class ChargesOver : ContinueObjControl {

	private Camera cam2D;
	public ChargesCountdown timeCounter;
	
	public override void OnAwake(){
		cam2D = GameObject.Find ("GUICamera").camera;
	}
	
	private void OnEnable(){
		ChargesCountdown.OnCounterFinish += LoadResults;
	}
	
	private void OnDisable(){
		ChargesCountdown.OnCounterFinish -= LoadResults;
	}
	
	public override void ProcessGUITouch(Vector2 userPos){
		RaycastHit hit;
		Ray ray = cam2D.ScreenPointToRay(userPos);
		// Only colliders on the GUI layer count as buttons; any touch elsewhere speeds the countdown.
		if (Physics.Raycast(ray, out hit, 100f, 1 << Layers.lGuiLayer)){
			if(hit.transform.name == "Pay"){
				timeCounter.stopCountDown = true;
				Recharge();
			}
		}
		else {
			timeCounter.DecreaseCounter();
		}
	}
	
	private void Recharge(){
		FlurryAgent.Instance.logEvent("No more charges go to store");
		// The run's bananas are handed to the saved data before leaving for the store.
		GameController.Instance.GPlayData.GiveNumberOfCoins(BananaCount.GetBananas());
		GameController.Instance.GPlayData.AddRun();//	So that the player don't stuck to recharge on a big penalization
		GameController.Instance.TurnOffRestoriationOfData();
		GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.store));
		GameEventsManager<BGMType>.InvokeCallback(GameEvents.PlayBGM, BGMType.screens);
	}
}

/*
 * Continue offer shown at the end of a run. Paying the banana price parsed from the Price text
 * resumes the run with health restored and bonus charges added. NotNow dims its button and goes to
 * the results screen.
 */
using UnityEngine;

public class CablesAndRecharge : ContinueObjControl {
	public GUIText Price;
	private int intPrice;
	public int nChargesAsBonus = 3;

	public override void OnAwake(){
		// Price.text must hold a plain integer, or int.Parse throws during Awake.
		intPrice = int.Parse(Price.text);
	}

	public override void ProcessGUITouch(Vector2 userPos){
		if(cameraLayer.HitTest(userPos) != null){
			GUIElement hit = cameraLayer.HitTest(userPos);
			if(hit.name == "Pay"){
				// With too few bananas only a log line is written, so the offer stays open.
				if(BananaCount.GetBananas() >= intPrice){
					PaymentSuccess();
				}
				else PaymentNotSuccess();
			}
			else if (hit.name == "NotNow"){
				hit.guiTexture.color = new Color (0.25f,0.25f,0.25f,0.25f);
				LoadResults();
			}
		}
	}
	
	private void PaymentSuccess(){
		FlurryAgent.Instance.logEvent("Free recharge used");
		//	Reset of bonuses taken
		GameController.Instance.GPlayData.PlayerBoughtCables();
		//	Add bonus: charges amount
		GameController.Instance.GPlayData.SetNumberOfCharges(nChargesAsBonus);
		//	Give back health
		HealthBar.Re_set();
		
		// Bananas are taken only after the run state is restored and play resumes, and the object
		// destroys itself last, which ends its touch handling.
		GameEventsManager.InvokeCallback(GameEvents.ContinuePlay);
		//	Reactivate timer
		Timer.UnPause();
		//	Take bananas
		BananaCount.Instance.SubtractBananas(intPrice);
		//	Resume the recording paused for the offer
		Everyplay.SharedInstance.ResumeRecording();
		//	Destroy object
		Destroy(gameObject);
	}
	
	private void PaymentNotSuccess(){
		Debug.Log("Payment not succeeded");
	}
}

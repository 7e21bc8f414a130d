/*
 * Builds the daily streak reward screen. Awake shows today's reward from the definition for the
 * current streak day and previews tomorrow's reward at DayCenter; on the last day it hides the
 * preview and marks the reward run as finished instead. A first touch on the object named ok
 * grants today's items, hands control back to the main menu and destroys the screen. The static
 * goOff flag then makes any later copy of this screen close itself at once, and it makes banana
 * units remove themselves.
 */
using UnityEngine;

public class HookReward : MonoBehaviour {
	
	public RewardsDefinition defs;
	public Transform DayCenter;

	const string BananaUnitPrefab = @"Hook/BananaRewardUnit";
	const string PUPUnitPrefab = @"Hook/PowerUpRewardUnit";

	DayReward mReward;
	Vector3 SeparationBetweenItems = new Vector3( 350f, 0, 0);

	public static bool goOff = false;

	void Awake () {

		if( goOff ) {
			Camera.main.SendMessage("ActivateMainMenuControls");
			Destroy( gameObject );
			return;
		}

		int NDaysPlayedInRow = GameController.Instance.GPlayData.GetNDaysPlayedInRow();

		// Streak days count from 1, so day 1 uses Days[0], and the day count must lie between 1
		// and Days.Length.
		mReward = defs.Days[NDaysPlayedInRow-1];
		InstantiateReward( mReward, false );

		if( NDaysPlayedInRow < defs.Days.Length ) {
			InstantiateReward ( defs.Days[ NDaysPlayedInRow ], true );
		} else {
			DayCenter.gameObject.SetActiveRecursively(false);
			GameController.Instance.GPlayData.SetRewardCompleted();
		}

	}

	void InstantiateReward( DayReward D, bool TomorrowReward )  {

		int nItems = D.items.Length;
		// Today's items are laid out around a point 65 units below the origin, while tomorrow's
		// items run to the right from DayCenter.
		Vector3 origin = TomorrowReward? DayCenter.position : -65f*Vector3.up;

		for( int n = 0; n < nItems; n++ ) {

			RewardUnit item = D.items[n];

			RewardType itemType = item.type;
			Vector3 pos = origin;
			// Today's items are centred: one item sits at the origin point, two sit at -175 and
			// +175, and three or more sit at (n - 0.5) * 350, which gives -175, 175 and 525.
			if( TomorrowReward )	{
				pos += n * SeparationBetweenItems;
			} else {

				if( nItems == 2 ) 		// ugly! pero no tendre tiempo a hacer algo mejor!!!
					pos += ( n == 0? -1 : 1) * SeparationBetweenItems *0.5f;
				else if( nItems >= 3)
					pos += ( n- 0.5f ) * SeparationBetweenItems;
			} 


			if( itemType == RewardType.BANANAS ) {

				GameObject bananaUnitObject = Instantiate( Resources.Load(BananaUnitPrefab) ) as GameObject;
				BananaRewardUnit bananaUnit = bananaUnitObject.GetComponent<BananaRewardUnit>();
				bananaUnit.quantity = item.quantity_or_level;
				bananaUnit.UpdateUI();
				bananaUnit.transform.position = pos;
				// Because the items are children of this object, they are removed along with it
				// when the screen is destroyed.
				bananaUnitObject.transform.parent = transform;

			} else {

				GameObject powerUpUnitObject = Instantiate( Resources.Load(PUPUnitPrefab) ) as GameObject;
				PowerUpRewardUnit powerUpUnit = powerUpUnitObject.GetComponent<PowerUpRewardUnit>();
				powerUpUnit.IsUpgrade = itemType == RewardType.UPGRADE;
				powerUpUnit.quantity_or_level = item.quantity_or_level;
				powerUpUnit.type = item.puptype;
				powerUpUnit.UpdateUI();
				powerUpUnit.transform.position = pos;
				powerUpUnitObject.transform.parent = transform;

			}

		}
	}

	void GiveReward( DayReward D ) {

		int nItems = D.items.Length;
		for( int n = 0; n < nItems; n++ ) {

			RewardUnit item = D.items[n];

			RewardType itemType = item.type;

			if( itemType == RewardType.BANANAS ) {
				GameController.Instance.GPlayData.GiveNumberOfCoins( item.quantity_or_level );
			} else {
				PowerUpType pupType = item.puptype;
				int amount = item.quantity_or_level;

				// Power-up items add to the current stock, while upgrade items set the level
				// outright to the given value.
				if( itemType ==  RewardType.POWERUP ) {
					int currAmount = GameController.Instance.GPlayData.GetStockForPowerUp( pupType );
					GameController.Instance.GPlayData.SetStockForPowerUp( pupType, currAmount + amount );
				} else
					GameController.Instance.GPlayData.SetLevelForPowerUp( pupType, amount );
			}


		}
	}

	void  Update () {

		if (Input.touchCount > 0) {
			// Only the first touch is tested, and only in the frame where it begins.
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Began) {
							// se toca IOS
							ProcessGUITouch(touch.position);
			}
		}


	}

	void ProcessGUITouch(Vector2 userPos){

		RaycastHit hit;

		if(Physics.Raycast( Camera.mainCamera.ScreenPointToRay(userPos), out hit, Camera.main.far)) {
			// A hit on any other object is ignored.
			if( hit.transform.name =="ok" ){

				GiveReward( mReward );
			
				Camera.main.SendMessage("ActivateMainMenuControls");
				// Set before destroying, so any new copy of this screen closes itself instead of
				// offering the reward again.
				goOff = true;
				Destroy(this.gameObject);
			}
		} 
	}

}

/*
 * Turns store touches into one of three gestures, held in mFingerMoveType from touch start until
 * release: a tab switch, a roll-over across buttons, or a scroll forwarded to NavigationHelper.
 * Input is read only between ActivateControl and DeactivateControl, using the latest touch. On
 * release a rolled-over button is selected by name, either leaving the store, switching the store
 * view, or passing the item to the current view. LateUpdate eases this object toward
 * ScrollTargetObj every frame.
 */
using UnityEngine;
public class StoreGUIControl : MonoBehaviour 
{	
	public Transform ScrollTargetObj;
	
	private NavigationHelper	NavControl;
	
	private bool gettingInput = false;

	void Awake()
	{
		NavControl=new NavigationHelper(ScrollTargetObj.gameObject, 0, 2200, true, false);
	}

	
	void Update()
	{
		if(!gettingInput)
			return;
		
		if (Input.touchCount > 0) 
		{
			// Follows the most recent touch, so a second finger takes over the gesture.
			Touch t = Input.touches[Input.touchCount-1];
			
			if(t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved)			
				Process2DSwipe(t.position);
			else if(t.phase == TouchPhase.Ended)
				ProcessTouchUp(t.position);
			
		}
	}
	
	void LateUpdate()
	{
		// Each frame covers deltaTime * 4 of the remaining distance, about 0.067 at 60 fps, giving
		// a smooth follow of the scroll target.
		transform.position=Vector3.Lerp(transform.position, ScrollTargetObj.position, Time.deltaTime*4);	
	}

	private FingerMoveType mFingerMoveType = FingerMoveType.NONE;
	private Transform lastButtonRoll = null;
	void Process2DSwipe( Vector2 userPos) {
		// A tab touch locks the gesture until release, so later moves do nothing.
		if(mFingerMoveType == FingerMoveType.TAB_CHANGE)
			return;

		if(mFingerMoveType == FingerMoveType.NONE|| mFingerMoveType == FingerMoveType.ROLL_OVER)
		{
			RaycastHit hit;
			if(Physics.Raycast(Camera.mainCamera.ScreenPointToRay(userPos), out hit, Camera.main.far))
			{
				// The tab counts only at gesture start; hit during a roll-over, it is tracked like
				// any button, though RollOver sends it no highlight.
				if(mFingerMoveType == FingerMoveType.NONE  &&  hit.transform.name == "tab")
				{
					mFingerMoveType = FingerMoveType.TAB_CHANGE;
					StoreViewsManager.Instance.ChangeTabOnCurrentView();
					return;
				}
				
				// GetInstanceID compares object identity, so the highlight moves only when the
				// finger reaches a different button.
				if(lastButtonRoll == null)
				{
					lastButtonRoll = hit.transform;
					RollOver(lastButtonRoll, "RollOverIn");
					mFingerMoveType = FingerMoveType.ROLL_OVER;
				}
				else if(lastButtonRoll.GetInstanceID() != hit.transform.GetInstanceID())
				{
					RollOver(lastButtonRoll, "RollOverOut");
					lastButtonRoll = hit.transform;
					RollOver(lastButtonRoll, "RollOverIn");
				}
			}
			else
			{
				// Leaving every collider clears the highlight; only a gesture that began off
				// buttons turns into a scroll, while a roll-over stays one and its release selects
				// nothing.
				if(lastButtonRoll != null)
				{
					RollOver(lastButtonRoll, "RollOverOut");
					lastButtonRoll = null;
				}
				
				if(mFingerMoveType == FingerMoveType.NONE)
				{
					mFingerMoveType = FingerMoveType.SCROLL_ITEMS;
					NavControl.processNavigationSwipe(userPos);
				}
			}
		}
		else
		{	
			// Once scrolling, every further point goes straight to the navigation helper without
			// raycasts.
			NavControl.processNavigationSwipe(userPos);
		}
	}
	
	void ProcessTouchUp(Vector2 userPos) 
	{
		if(mFingerMoveType == FingerMoveType.NONE || mFingerMoveType == FingerMoveType.ROLL_OVER)
		{
			if(lastButtonRoll != null)
			{
				Button2DSelected(lastButtonRoll);
				RollOver(lastButtonRoll, "RollOverOut");
				lastButtonRoll = null;
			}
		}
		else if(	mFingerMoveType == FingerMoveType.SCROLL_ITEMS) 
		{
			NavControl.processNavigationTouchUp(userPos);
		}
		// Every release ends the gesture, so the next touch is classified afresh.
		mFingerMoveType = FingerMoveType.NONE;
	}
	
	private	void Button2DSelected(Transform t)
	{
		switch(t.name)
		{

			case "BackButton":

				DeactivateControl();
				StoreViewsManager.Instance.ShutDown();
				// Returns to the game when GameController reports in-game data to restore,
				// otherwise to the menu, each with its music.
				if(GameController.Instance.NeedToRestoreDataToInGame())
				{
					GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.game));
					GameEventsManager<BGMType>.InvokeCallback(GameEvents.PlayBGM, BGMType.inGame);
				}
				else
				{
					GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.menu));
					GameEventsManager<BGMType>.InvokeCallback(GameEvents.PlayBGM, BGMType.menu);
				}
				break;

			case "Charges":
				// The scroll position is reset only when SetViewTo reports a change.
				if(StoreViewsManager.Instance.SetViewTo(storeViewType.charges))
				{
					ResetNavControl();
				}
				break;
			case "Coins":
				if(StoreViewsManager.Instance.SetViewTo(storeViewType.coins))
				{
					ResetNavControl();					
				}
				break;
			case "Shop":
				if(StoreViewsManager.Instance.SetViewTo(storeViewType.shop))
				{
					ResetNavControl();					
				}
				break;
				
			default:
				StoreViewsManager.Instance.ProcessItemTouchInCurrentView(t);
				break;
		}
	}

	void RollOver(Transform t, string RollOverType)
	{
		switch(t.name)
		{
			case "tab":				
				return;
			case "Charges":				
				// Tab buttons are highlighted through their parent with an index (Shop 0, Coins 1,
				// Charges 2); other buttons get the message with no argument.
				t.parent.SendMessage(RollOverType, 2);
				break;
			case "Coins":				
				t.parent.SendMessage(RollOverType, 1);
				break;
			case "Shop":				
				// A literal 0 would bind to the SendMessageOptions overload, since constant 0
				// converts implicitly to any enum, so it is cast to object to be passed as the
				// value.
				t.parent.SendMessage(RollOverType, (object)0);
				break;
			default :
				t.SendMessage(RollOverType);
				break;
		}
	}


	/// <summary>
	/// Activates the control and active input listening
	/// </summary>
	public void ActivateControl()
	{
		gettingInput = true;
	}
	
	/// <summary>
	/// Deactivates the control and desactivate listening to inputs.
	/// </summary>
	public void DeactivateControl()
	{
		gettingInput=false;
	}
	
	public void ResetNavControl()
	{
		NavControl.ResetPosition();
	}

}

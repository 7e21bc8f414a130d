/*
 * Shows the stock of one power-up type as a badge that slides in from the screen edge when stock
 * is above zero and out when it reaches zero. It listens for stock changes, filtered to myType,
 * and for pause and unpause, which move the badge off screen and back. OnGame records that the
 * badge has slid in; after that, only a zero stock changes its visibility.
 */
using UnityEngine;


public class PowerUpCounterGUI : MonoBehaviour {

    public TextMesh counter;
    public PowerUpType myType = PowerUpType.AvoidObs;
    bool OnGame;

    float inGameX;
	// Use this for initialization
	void Awake () {
        // On-screen x: the world x of the default viewport x for -768, plus half the object's
        // width.
        inGameX = ResolutionHelper.Instance.GetWorldX(ResolutionHelper.Instance.GetDefaultViewportX(-768f)) + transform.localScale.x * 0.5f;
	}

    void Start()
    {
        // The initial stock goes through the same path as later changes, so the badge starts out
        // shown or hidden to match it.
        changeStock(myType, GameController.Instance.GPlayData.GetStockForPowerUp(myType));
    }
	
	void OnEnable()
    {
        GameEventsManager<PowerUpType, int>.addListener(GameEvents.OnPUPStockChange, changeStock);
        GameEventsManager.addListener(GameEvents.GamePaused, PauseAnimateOut);
        GameEventsManager.addListener(GameEvents.GameUnPaused, PauseAnimateIn);
    }

    void OnDisable()
    {
        GameEventsManager<PowerUpType, int>.removeListener(GameEvents.OnPUPStockChange, changeStock);
        GameEventsManager.removeListener(GameEvents.GamePaused, PauseAnimateOut);
        GameEventsManager.removeListener(GameEvents.GameUnPaused, PauseAnimateIn);
    }



	void changeStock(PowerUpType pupType, int val)
    {
        if (pupType == myType)
        {
            counter.text = val.ToString();
            // Before sliding in, stock above 0 slides the badge in and 0 switches it off. Once in,
            // only 0 slides it out, and other values just update the text.
            if (!OnGame)
            {
                if (val > 0)
                {
                    AnimateIn();
                }
                else
                {
                    Deactivate();
                }
            }
            else
            {
                if(val == 0)
                {
                    AnimateOut();
                }
            }

        }
    }
    
    void AnimateOut()
    {
        // Badges under a parent named Left leave to x −1000 and all others to x +1000.
        // ignoretimescale lets the move run while the pause menu has time stopped, and Deactivate
        // is called when the move completes.
        float direction = (transform.parent.name == "Left")? -1f : 1f;
        iTween.MoveTo(gameObject, iTween.Hash("oncompletetarget", gameObject, "position", new Vector3(direction * 1000f, transform.position.y, transform.position.z), "oncomplete", "Deactivate",
                                            "ignoretimescale", true, "time", 1f, "easeType", iTween.EaseType.easeOutExpo));
    }

    void Deactivate()
    {
        // Deactivating the object also runs OnDisable, so stock and pause events are no longer
        // heard while it is hidden.
        gameObject.SetActiveRecursively(false);
    }

    void AnimateIn()
    {
        gameObject.SetActiveRecursively(true);
        PauseAnimateIn();
        OnGame = true;
    }

    void PauseAnimateOut()
    {
        float direction = (transform.parent.name == "Left") ? -1f : 1f;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(direction * 1000f, transform.position.y, transform.position.z), 
                                            "ignoretimescale", true, "time", 1f, "easeType", iTween.EaseType.easeOutExpo));
    }

    void PauseAnimateIn()
    {
        float direction = (transform.parent.name == "Left") ? 1f : -1f;
        // The sign is the reverse of the slide-out. The target x is the sign times inGameX plus a
        // margin of 80 on iPhone 5 aspect, 20 otherwise. If inGameX is -300, a Left badge goes to
        // -280 and any other to 280.
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(direction *inGameX + direction *(ResolutionHelper.Instance.GetDeviceAR() == DeviceARType.IPHONE_5 ? 80 : 20) , transform.position.y, transform.position.z),
                                            "ignoretimescale", true, "time", 1f, "easeType", iTween.EaseType.easeOutExpo));
    }
}

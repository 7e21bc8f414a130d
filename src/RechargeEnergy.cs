/*
 * Continue screen that spends one recharge to resume the run. Tapping Pay stops the countdown,
 * stores one charge fewer and restarts play, health, timer and recording before removing itself.
 * Other taps shorten the countdown, and when the countdown finishes it triggers LoadResults.
 */
using UnityEngine;
using GlobalSettings;

public class RechargeEnergy : ContinueObjControl {

    private Camera cam2D;
    public ChargesCountdown timeCounter;
    public TextMesh nCharges;
    private int intNCharges;

    void OnEnable()
    {
        // The static event would keep this object's handler after it is destroyed, so it is
        // removed in OnDisable.
        ChargesCountdown.OnCounterFinish +=  LoadResults;
    }

    void OnDisable()
    {
        ChargesCountdown.OnCounterFinish -=  LoadResults;
    }

    public override void ProcessGUITouch(Vector2 userPos)
    {
        RaycastHit hit;
        // Only the GUI layer is hit: Pay recharges, and a tap on no GUI collider shortens the countdown.
        if (Physics.Raycast(cam2D.ScreenPointToRay(userPos.ToV3()), out hit, 100f, 1 << Layers.lGuiLayer))
        {
            if (hit.transform.name == "Pay")
            {
                timeCounter.stopCountDown = true;
                Recharge();
            }
        }
        else
        {
            timeCounter.DecreaseCounter();
        }
    }

    void Recharge()
    {
        FlurryAgent.Instance.logEvent("Recharge USED");
        // Uses the count read in OnAwake, so 3 charges become 2.
        GameController.Instance.GPlayData.SetNumberOfCharges(intNCharges - 1);
        HealthBar.Re_set();
        GameEventsManager.InvokeCallback(GameEvents.ContinuePlay);
        Timer.UnPause();
        Everyplay.SharedInstance.ResumeRecording();
        Destroy(gameObject);
    }

    public override void OnAwake()
    {
        intNCharges = GameController.Instance.GPlayData.GetNumberOfCharges();
        nCharges.text = intNCharges.ToString();
        // Cached here for the raycast in ProcessGUITouch.
        cam2D = GameObject.Find("GUICamera").camera;
    }
}

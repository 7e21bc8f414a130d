/*
 * Keeps one persistent object that starts the Welderex SDK and, once login succeeds, opens a
 * session and shows promotions. Instance creates the object on first access, and Awake keeps it
 * across scene loads. Initialize starts the login coroutine. OnWelderexLogin sets the static
 * isConnected flag, which gates the forwarding of pause, resume and quit to the session. Promotion
 * lists, whether fetched or pushed as available, only ever have their first entry shown.
 */
using UnityEngine;
using Welderex;

/// <summary>
/// Lazily created singleton that survives scene loads and forwards app pause and quit to the
/// Welderex session.
/// </summary>
public sealed class AppSession : MonoBehaviour {
    /// <summary>
    /// Static so the static callbacks can set it. It stays true once login succeeds, so later
    /// Initialize calls return early and lifecycle events are forwarded.
    /// </summary>
    private static bool isConnected = false;

    private static AppSession inner_instance;
    public static AppSession Instance {
        get {
            // Unity's overloaded == treats a destroyed component as null, so a destroyed instance
            // is replaced by a fresh object here.
            if(inner_instance == null) inner_instance = new GameObject("AppSessionObject").AddComponent<AppSession>();
            return inner_instance;
        }
    }

    void Awake() {
        // Keeps this object, and with it the pause and quit hooks, alive when scenes change.
        DontDestroyOnLoad(gameObject);
    }

    public void Initialize() {
        // The flag is set only in the success callback, so each call made before login completes
        // starts another init coroutine.
        if (isConnected) return;
        StartCoroutine(Welderex.Manager.initWelderex(OnWelderexLogin));
    }

    /// <summary>
    /// Marks the method for callbacks from native code under AOT builds, so it must stay static.
    /// </summary>
    [MonoPInvokeCallback(typeof(Welderex.Manager.CallbackInitialize))]
    public static void OnWelderexLogin(bool loginSuccess, Welderex.Error error)
    {
        if (loginSuccess)
        {
                Debug.Log ("Welderex Has Initialized");
                isConnected = true;
                // The session is started before promotions are requested or registered.
                StartSession();
                // Fetches promotions now and registers PromotionsAvailable for lists that arrive
                // later.
                Promotion.GetPromotions(PromotionCallback);
                Promotion.SetPromotionsAvailable(PromotionsAvailable);
        }
        else
        {
            Debug.Log("Welderex couldnt be initialized: " +error.Id+" - "+error.Message);
        }
    }
    
    public bool IsConnected() {
        return isConnected;
    }    

    #region Session
    /// <summary>
    /// Called once the login succeeds.
    /// </summary>
    private static void StartSession() {
        Session.SessionStart();
        Debug.Log("Welderex Session Started");
    }

    void OnApplicationPause(bool pause) {
        // Before a successful login there is no session to pause, resume or end.
        if (!isConnected) return;
        if (pause) {
            Session.SessionPause();
            Debug.Log("Welderex Session Paused");
        } else {
            Session.SessionResume();
            Debug.Log("Welderex Session Resumed");
        }
    }

    void OnApplicationQuit() {
        if (!isConnected) return;
        Session.SessionEnd();
        Debug.Log("Welderex Session Ended");
    }
    #endregion
    #region Money
    [MonoPInvokeCallback(typeof(Action))]
    public static void GiveMoneyResponse(bool success, Error error, string itemId, Actions action)
    {
        if (success) Debug.Log("GiveMoneyResponse: success!");
        else Debug.Log("GiveMoneyResponse: failed with error:" + error.Message + " ,error id=" + error.Id);
    }

    [MonoPInvokeCallback(typeof(Action))]
    public static void ResetMoneyResponse(bool success, Error error, string itemId, Actions action)
    {
        if (success) Debug.Log("ResetMoneyResponse: success!");
        else Debug.Log("ResetMoneyResponse: failed with error:" + error.Message + " ,error id=" + error.Id);
    }
    #endregion
    #region Promotions
    [MonoPInvokeCallback(typeof(Promotion.GetPromotionArrayFinished))]
    public static void PromotionCallback(bool success, Error error, Promotion.PromotionArray promotionArrayPtr)
    {
        if (success)
        {
            // Converts the returned handle to a managed array. An empty array is only logged.
            Promotion[] promotionArray = Promotion.GetPromotionArray(promotionArrayPtr);
            Debug.Log ("Got " + promotionArray.Length + " promotions");
            if (promotionArray.Length > 0)
            {
                // Only the first promotion is shown, and the rest are ignored.
                promotionArray[0].Show(PromoResult);
            }
        } 
        else 
        {
            Debug.LogError("Couldn't get promotions");
        }
    }

    [MonoPInvokeCallback(typeof(Promotion.PromotionsAvailable))]
    public static void PromotionsAvailable(Promotion.PromotionArray promotionArrayPtr)
    {
        Promotion[] promotionArray = Promotion.GetPromotionArray(promotionArrayPtr);
        Debug.Log ("Got " + promotionArray.Length + " promotions");
        if (promotionArray.Length > 0)
        {
            promotionArray[0].Show(PromoResult);
        }
    }

    [MonoPInvokeCallback(typeof(Promotion.PromotionResultDelegate))]
    public static void PromoResult(PromotionAction promoAction, PromotionResult result, PromotionResultInfo info)
    {
        Debug.Log ("Got Promotion Result");
    }

    #endregion
}

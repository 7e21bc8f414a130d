/*
 * Plays a pooled time pickup icon through a shake, a flight and an inset shrink, as the health
 * icon does. It ends at a lower inset and then returns to the pool. The timer subtraction comes
 * last in the sequence. OnEnable restores the inset captured in Awake for reused instances.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes the icon, flies it to the timer at top left, then takes SecondsToSubtract seconds off the timer.
/// </summary>
public class GainTime : MonoBehaviour {
    const float SecondsToSubtract = 10f;
    Rect DefaultInset;

    /// <summary>
    /// Viewport position near the top-left corner. The z value of 1 is kept from the start
    /// position.
    /// </summary>
    Vector3 PosOfDestiny = new Vector3(0.02f, 0.9f, 1f);

    void Awake() {
        DefaultInset = guiTexture.pixelInset;
    }

    void Start()
    {
        StartCoroutine(Animate());
    }

    void OnEnable() {
        guiTexture.pixelInset = DefaultInset;
    }

    void OnDisable() {
        iTween.Stop(gameObject);
    }

    IEnumerator Animate() {
        yield return new WaitForEndOfFrame();
        // The shake and the following flight each take 0.5 s, matching the two waits.
        iTween.ShakePosition(gameObject, new Vector3(0.005f, 0.005f, 0), 0.5f);
        yield return new WaitForSeconds(0.5f);
        iTween.MoveTo(gameObject, PosOfDestiny, 0.5f);
        iTween.ValueTo(gameObject, iTween.Hash("from", DefaultInset, "to", new Rect(20, -103.5f, 0, 0), "onupdate", "ChangeInset", "time", 0.5f, "easeType", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.5f);
        ObjectPoolManager.DestroyPooled(gameObject);
        // Runs after the pool return and after both half-second waits.
        Timer.SubtractSeconds(SecondsToSubtract);
    }

    void ChangeInset(Rect newInset) {
        guiTexture.pixelInset = newInset;
    }
}

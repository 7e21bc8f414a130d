/*
 * Plays a pooled multiplier icon. It shakes, then flies toward the top-right point while its pixel
 * inset shrinks, returns to the pool, and then subtracts SecondsToSubtract from the timer. Awake
 * captures DefaultInset, and OnEnable restores it so reused instances start unshrunk.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Same flight as GainTime but to the top-right counter, also taking SecondsToSubtract off the timer.
/// </summary>
public class Multiplier : MonoBehaviour {
    const float SecondsToSubtract = 10f;
    Rect DefaultInset;

    /// <summary>
    /// Viewport position near the top-right corner, mirroring GainTime's 0.02.
    /// </summary>
    Vector3 PosOfDestiny = new Vector3(0.98f, 0.9f, 1f);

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
        iTween.ShakePosition(gameObject, new Vector3(0.005f,0.005f,0), 0.5f);
        yield return new WaitForSeconds(0.5f);
        iTween.MoveTo(gameObject, PosOfDestiny, 0.5f);
        // Same inset target as GainTime, so both icons finish at the same size.
        iTween.ValueTo(gameObject, iTween.Hash("from", DefaultInset, "to", new Rect(20,-103.5f,0,0), "onupdate", "ChangeInset", "time", 0.5f, "easeType",iTween.EaseType.linear));
        yield return new WaitForSeconds(0.5f);
        ObjectPoolManager.DestroyPooled(gameObject);
        // Called after the pool return, once both 0.5 s waits have passed.
        Timer.SubtractSeconds(SecondsToSubtract);
    }

    void ChangeInset(Rect newInset) {
        guiTexture.pixelInset = newInset;
    }
}

/*
 * Plays a pooled health pickup icon. One frame after Start it credits health and shakes, then
 * flies toward the top-left point while shrinking its pixel inset, and finally returns to the
 * pool. Awake captures DefaultInset once, and OnEnable restores it so reused icons start at full
 * size. OnDisable stops running tweens.
 */
using UnityEngine;
using System.Collections;

public class GainHealth : MonoBehaviour {
    Rect DefaultInset;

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
        HealthBar.GainHealth();
        iTween.ShakePosition(gameObject, new Vector3(0.005f, 0.005f, 0), 0.5f);
        yield return new WaitForSeconds(0.5f);
        iTween.MoveTo(gameObject, PosOfDestiny, 0.5f);
        // iTween passes each interpolated Rect to ChangeInset, which it finds by name through
        // onupdate.
        iTween.ValueTo(gameObject, iTween.Hash("from", DefaultInset, "to", new Rect(20, 35, 0, 0), "onupdate", "ChangeInset", "time", 0.5f, "easeType", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.5f);
        ObjectPoolManager.DestroyPooled(gameObject);
    }

    void ChangeInset(Rect newInset) {
        guiTexture.pixelInset = newInset;
    }
}

/*
 * Single-banana pickup: it idles on its animation, and when the player touches it, it flies to the
 * banana counter, adds its points and hands itself to DestroyPooled. The counter target, the
 * throttle timer and the stagger flag are static and shared by all Bonus instances. At most one
 * pickup per 0.05 s flies and plays the sound; later ones in that window are counted at once.
 */
using UnityEngine;
using System.Collections;
using GlobalSettings;

public class Bonus : MonoBehaviour
{
    public int points = 1;
    const float AnimationRate = 0.05f;
    Vector3 DirOfMotion;

    static Transform bananaGUIPos;



    static float timer = 0;

    static bool instance_delayed = false;

    void Start()
    {
        if (bananaGUIPos == null) bananaGUIPos = Camera.main.GetComponent<CameraControl>().BananaGUIWorldPos;
        ResetWhenUsingRecycling();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            PickedAnimate();
        }
    }

    void PickedAnimate()
    {
        // Disabling the collider first keeps a second trigger contact from counting the same
        // banana twice.
        collider.enabled = false;

        FlatMorphCar.Instance.animations.ShowCoinsFX();

        if (Time.time > timer)
        {
            StartCoroutine(AnimateToGUI());
            timer = AnimationRate + Time.time;
            GameEventsManager<int>.InvokeCallback(GameEvents.PlaySound, 0);
        }
        else
        {
            CountBananaAndRecycle();
        }
    }

    IEnumerator AnimateToGUI()
    {
        gameObject.layer = Layers.lGuiLayer;
        animation.Stop();

        transform.parent = null;
        transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
        transform.localScale = new Vector3(100.0f, 100.0f, 100.0f);
        transform.rotation = Quaternion.Euler(-90f, 0f, 0f);

        DirOfMotion = (bananaGUIPos.position - transform.position);
        DirOfMotion.z = 0;
        DirOfMotion.Normalize();
        float dForce = 20f;

        while (true)
        {
            transform.position += (DirOfMotion * dForce);
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, 2f * Time.deltaTime);
            yield return new WaitForEndOfFrame();
            // Ends when the horizontal gap is under 15 units. Each step moves at most 20 units in
            // x, so it cannot jump past this 30-unit-wide window.
            if (Mathf.Abs(bananaGUIPos.position.x - transform.position.x) < (dForce - 5)) break;
        }
        CountBananaAndRecycle();
    }

    void CountBananaAndRecycle()
    {
        BananaCount.Instance.AddBananas(points);
        if (points > 1) GameEventsManager.InvokeCallback(GameEvents.PGotSBananas);
        animation.Stop();

        ObjectPoolManager.DestroyPooled(gameObject);
    }

    void ResetWhenUsingRecycling()
    {
        // timer is static, so each reset Bonus clears the throttle for all of them.
        timer = 0f;

        gameObject.layer = Layers.Banana;
        transform.localScale = Vector3.one;
        collider.enabled = true;
        // instance_delayed flips on each reset, so every second banana starts its idle clip half a
        // clip later, keeping neighbours out of step. The clip is BunchBananas when points exceeds
        // 1, otherwise Banana.
        if (instance_delayed)
        {
            Invoke("Animate", animation[points > 1 ? "BunchBananas" : "Banana"].length * 0.5f);
        }
        else
        {
            Animate();
        }
        instance_delayed = !instance_delayed;
    }

    void Animate()
    {
        animation.Play();
    }
}

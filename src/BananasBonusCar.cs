/*
 * Flies a bonus car's banana child toward the on-screen banana counter, then credits the bananas
 * and puts the car back. Animate starts two independent timelines: the flight coroutine and a
 * fixed 4-second timer. The timer counts nBananas, restores the child's saved local pose, layer
 * and parent, zeroes the car's rigidbody motion and hands the car to DestroyPooled. Awake captures
 * that pose once, so each reuse starts from it.
 */
using UnityEngine;
using System.Collections;
using GlobalSettings;

public class BananasBonusCar : MonoBehaviour {

    public int nBananas;
    public Transform BananaChild;


    Vector3 defaultLocalPos;
    Quaternion defaultLocalRot;

    void Awake()
    {
        defaultLocalPos = BananaChild.localPosition;
        defaultLocalRot = BananaChild.localRotation;
    }


    void Animate()
    {
        // The 4 s timer does not wait for the flight to end; it counts and recycles either way.
        Invoke("CountBananaAndRecycle", 4f);
        StartCoroutine(AnimateBananasToGUI());
    }


    IEnumerator AnimateBananasToGUI()
    {
        GameEventsManager<int >.InvokeCallback(GameEvents.PlaySound,0);
        BananaChild.parent = null;
        // The GUI layer is used while the banana flies to the counter, and the banana layer in the
        // world; Bonus uses the same two.
        BananaChild.gameObject.layer = Layers.lGuiLayer;
        if (BananaChild.childCount > 0) BananaChild.GetChild(0).gameObject.layer = Layers.lGuiLayer;
        // Setting z to 0 and scaling by 100 puts the banana in the GUI plane, and the direction
        // below is taken in x and y only.
        BananaChild.position = new Vector3(BananaChild.position.x, BananaChild.position.y, 0f);
        BananaChild.localScale = Vector3.one * 100;

        Transform BananaGUIWorld = Camera.main.GetComponent<CameraControl>().BananaGUIWorldPos;

        yield return new WaitForSeconds(0.5f);

        Vector3 DirOfMotion = (BananaGUIWorld.position - BananaChild.position);
        DirOfMotion.z = 0;
        DirOfMotion.Normalize();
        float dForce = 20f;

        while (true)
        {
            // Moves a fixed 20 units per frame, not scaled by time, and the loop ends once the
            // vertical gap to the counter is under one step.
            BananaChild.position += (DirOfMotion * dForce);
            // With 5 * deltaTime at a 0.02 s frame, each frame keeps 90% of the scale.
            BananaChild.localScale = Vector3.Lerp(BananaChild.localScale, Vector3.zero, 5f * Time.deltaTime);
            yield return new WaitForEndOfFrame();
            if (Mathf.Abs(BananaGUIWorld.position.y - BananaChild.position.y) < dForce) break;
        }
    }


    void CountBananaAndRecycle()
    {
        BananaCount.Instance.AddBananas(nBananas);
        BananaChild.localScale = Vector3.one;
        BananaChild.parent = transform;
        BananaChild.localPosition = defaultLocalPos;
        BananaChild.localRotation = defaultLocalRot;
        BananaChild.gameObject.layer = Layers.Banana;
        if (BananaChild.childCount > 0) BananaChild.GetChild(0).gameObject.layer = Layers.Banana;
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;

        ObjectPoolManager.DestroyPooled(gameObject);
    }
}

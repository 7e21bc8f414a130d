/*
 * Trigger that reports a player hit with its crash type and then disables its collider, so each
 * obstacle reports once. When isComposed is set, every child is detached and given a rigidbody, a
 * box collider and a push along the obstacle's forward direction.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {

    public bool isComposed;
    public ObsCrashType myTypeOfCrash;
    public int collisionForce = 10;

    void Start() {
        // Frozen so physics cannot move it before a hit.
        rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        collider.enabled = true;
    }
    void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            GameEventsManager<ObsCrashType>.InvokeCallback(GameEvents.PlayerHitObs, myTypeOfCrash);
            collider.enabled = false;
            if (animation!=null)
            {
                animation.Stop();
            }
            if (isComposed) {
                int nc = transform.childCount;
                // Walks backward because detaching a child shifts the remaining child indices.
                for (int i = nc - 1; i >= 0; i--) {
                    GameObject obj = transform.GetChild(i).gameObject;
                    obj.transform.parent = null;
                    obj.AddComponent<Rigidbody>();
                    obj.AddComponent<BoxCollider>();
                    obj.rigidbody.AddForce(transform.forward * 100);
                }
            }
            // Only an object named "cow" plays the "hit" clip.
            if (name == "cow") {
                animation.Play("hit");
            }
        }
    }
}

/*
 * Pickup that resets its scale and collider on Start. When collected, it attaches to the main
 * camera and shrinks to zero, then is recycled.
 */
using UnityEngine;

public class PowerUpTrigger : MonoBehaviour {
    public PowerUpType myType;
    Vector3 defaultScale;

    void Awake() {
        defaultScale = transform.localScale;
    }

    void Start() {
        collider.enabled = true;
        transform.localScale = defaultScale;
    }
    	
    public void AnimateInwards() {
        collider.enabled = false;
        transform.parent = Camera.main.transform;
        iTween.ScaleTo(this.gameObject, Vector3.zero, 1.5f);
        // The 1.7 s delay outlasts the 1.5 s shrink. The coroutine runs on LevelLoader, not on
        // this object.
        LevelLoader.Instance.StartCoroutine(LevelLoader.Instance.OManager.SingleRecycleDelayed(1.7f, this.gameObject));
    }
}

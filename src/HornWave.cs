/*
 * Pooled effect that resets its scale on Start and returns itself to the pool through destroy.
 */
using UnityEngine;

public class HornWave : MonoBehaviour {
    /// <summary>
    /// Static, so all instances share it and each Awake overwrites it.
    /// </summary>
    static Vector3 DefaultScale;

    void Awake() {
        DefaultScale = transform.localScale;
    }

    void Start () {
        transform.localScale = DefaultScale;
    }

    void destroy() {
        ObjectPoolManager.DestroyPooled(gameObject);
    }
}

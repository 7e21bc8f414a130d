/*
 * On start, re-enables the collider of each child of Triggers; for children tagged tPath, it
 * re-enables their Joint_0 child's collider instead.
 */
using UnityEngine;

public class SceneReset : MonoBehaviour {

    public Transform Triggers;
	// Use this for initialization
	void Start () {
        foreach (Transform t in Triggers)
        {
            if (t.tag == "tPath")
            {
                t.FindChild("Joint_0").collider.enabled = true;
            }
            else
            {
                t.collider.enabled = true;
            }
        }
	}
}

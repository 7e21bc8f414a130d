/*
 * Shows a banana reward amount on a TextMesh and removes itself once the daily reward screen has
 * been claimed.
 */
using UnityEngine;

public class BananaRewardUnit : MonoBehaviour {

	public TextMesh myMesh;
	public int quantity = 100;

	/// <summary>
	/// Must be called after quantity is set, as the text is not refreshed otherwise.
	/// </summary>
	public void UpdateUI() {
		myMesh.text = quantity.ToString();
	}

	void Update () {
		if( HookReward.goOff ) Destroy(gameObject);
	}

}

/*
 * Shared base for store views: layout settings, an icon-data callback, section-tab switching, and
 * extra objects that are shown and hidden with the view. Derived views override LoadUIItems as a
 * coroutine that polls the static imageData written by HandleImageData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Welderex;

[System.Serializable]
public class StoreViewProperties {
	public Vector3 FirstItemPosition = new Vector3(0, -45, 0);
	public float DistanceBetweenItems = 325;
	public float ExpansionPixelsDistance = 124;
}

public abstract class StoreViewBase : MonoBehaviour {
	public Transform[] ObjectsToActivate;
	public Transform[] SectionRoots;
	public GameObject ItemPrefab;
	protected int mCurrentTab;
	public StoreViewProperties viewProps;
	
	/// <summary>
	/// All views share this slot: null means no reply yet, and an empty array means the fetch
	/// failed.
	/// </summary>
	protected static byte[] imageData = null;
	[MonoPInvokeCallback(typeof (FileCache.GetFileData))]
	protected static void HandleImageData(bool success, Error error, FileCache.ByteArray data) {
		if(success) 
			imageData = FileCache.GetByteArray(data);
		else {
			imageData = new byte[0];
		}
	}
	
	void OnEnable() {
		mCurrentTab = 1; // so we can always switch to zero
		ChangeToTabItems(0);
		foreach(Transform t in ObjectsToActivate) {
			if(t!=null)
				t.gameObject.SetActiveRecursively(true);
		}
	}
	void OnDisable() {
		foreach(Transform t in ObjectsToActivate) {
			if(t!=null)
				t.gameObject.SetActiveRecursively(false);
		}
	}
	
	public virtual IEnumerator LoadUIItems(VirtualGood[] virtualGoods, AppCatType catType) {
		yield break;
	}
	/// <summary>
	/// This does nothing with fewer than two roots or when idx is already current; otherwise it
	/// hides the current root and shows root idx.
	/// </summary>
	public void ChangeToTabItems(int idx) {
		if(SectionRoots.Length <= 1) return;
		if(mCurrentTab==idx) return;
		SectionRoots[mCurrentTab].gameObject.SetActiveRecursively(false);
		mCurrentTab = idx;
		SectionRoots[mCurrentTab].gameObject.SetActiveRecursively(true);
	}
}

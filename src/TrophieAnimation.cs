/*
 * Slides a trophy banner into view, holds it, and slides it back, and it survives scene loads.
 * Awake records the starting spot as the hidden position and a point twice the local Y scale lower
 * as the shown one. SetInfo fills the texts and picks the depth.
 */
using UnityEngine;
using System.Collections;

public class TrophieAnimation : MonoBehaviour {
	
	public TextMesh TextInfo;
	public TextMesh Reward;
	
	private Vector3 outPos;
	private Vector3 inPos;
	
	private void Awake(){
		DontDestroyOnLoad(gameObject);
		outPos = transform.position;
		inPos = outPos - 2f * transform.localScale.y * Vector3.up;
	}
	
	public void SetInfo(ref TrophieInfo tinfo){
		TextInfo.text = tinfo.mTrophie_Info;
		// A reward of 0 shows no text, and a reward of 20 shows "20+".
		Reward.text = (tinfo.mTrophie_reward == 0) ? string.Empty : tinfo.mTrophie_reward + "+";
		if(Application.loadedLevelName == sceneType.store.ToString ()){
			outPos.z = -25f;
			inPos.z = -25f;
		}
		else{
			outPos.z = 0f;
			inPos.z = 0f;
		}
	}
	
	public void Show(){
		StartCoroutine(Animate());
	}
	
	private IEnumerator Animate(){
		iTween.MoveTo(gameObject, iTween.Hash("position", inPos, "time", 1f, 
			"easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds(2f);
		iTween.MoveTo(gameObject, iTween.Hash("position", outPos, "time", 1f, 
			"easetype", iTween.EaseType.linear));
		// The whole animation lasts about 3.5 seconds, within the 5 seconds TrophieManager waits
		// between banners.
		yield return new WaitForSeconds(1.5f);
	}
}

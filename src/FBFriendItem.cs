/*
 * Fills one friend row with its rank, name, id and score, and loads the profile picture from its
 * URL in a coroutine when a URL is given.
 */
using UnityEngine;
using System.Collections;

public class FBFriendItem : MonoBehaviour {
	
	public TextMesh Number;
	public TextMesh Name;
	public TextMesh Score;
	public Renderer Image;
	public string Id;
	
	public void SetInfo(FriendItemInfo info){
		Number.text = info.mNumber.ToString();
		Name.text = info.mName;
		Id = info.mId.ToString();
		// Scores above 999999 are shown as 999999, so the text never exceeds six digits.
		Score.text = (info.mScore > 999999) ? "999999" : info.mScore.ToString();
		if(info.mImgURL != string.Empty)
			StartCoroutine(GetImageFromURL(info.mImgURL));
	}
	
	private IEnumerator GetImageFromURL(string imageURL){
		WWW www  = new WWW(imageURL);
		yield return www;
		// On a failed download the error is logged and the image keeps its current texture.
		if(www.error != null){
			Debug.Log("Error attempting to load profile image: " + www.error);
		}
		else{
			Image.material.mainTexture = www.texture;
		}
	}
}

/*
 * Data for one friend row. The image URL defaults to empty, which FBFriendItem treats as no
 * picture to download.
 */
using UnityEngine;

public class FriendItemInfo{
	
	public int mNumber;
	public string mName;
	public int mScore;
	public Texture2D mImg;
	public string mImgURL;
	public string mId;

	public FriendItemInfo(int itemNumber, string name, int Score, string id, string imageURL = ""){
		mNumber = itemNumber;
		mName = name;
		mScore = Score;
		mImgURL = imageURL;
		mId = id;
	}
}

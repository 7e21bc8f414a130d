/*
 * Instantiates one friend row per entry, stacks them downward from startPos by SpaceBetweenItems,
 * and parents them to this object.
 */
using UnityEngine;

public class FBFriendListGenerator : MonoBehaviour {
	
	public GameObject FriendItemPrefab;
	public Vector3 startPos = new Vector3(0, -35, 0);
	public float SpaceBetweenItems = 265;
	
	public void GenerateFriendList(ref FriendItemInfo[] fItems){
		int fItemsLength = fItems.Length;
		for(int i = 0; i < fItemsLength; i++){
			GameObject item = (GameObject)Instantiate(FriendItemPrefab, startPos - SpaceBetweenItems * i * Vector3.up, Quaternion.identity);
			// Ranks are 1-based list order and are written back into the caller's entries. The
			// third item sits 530 units below startPos.
			fItems[i].mNumber = i+1;
			item.GetComponent<FBFriendItem>().SetInfo(fItems[i]);
			item.transform.parent = transform;
		}
	}
}

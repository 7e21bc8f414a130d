/*
 * Builds one free-gift entry for each Gifts good the player has not yet claimed, stacking them
 * downward under one section root and loading each icon before starting the next. Claiming an
 * entry opens its URL, credits its reward, and marks the gift so later loads skip it.
 */
using System.Collections;
using System.Collections.Generic;
using Welderex;
using UnityEngine;

public class CoinsView : StoreViewBase
{
	/// <summary>
	/// Index into SectionRoots of the section that holds free-gift entries.
	/// </summary>
	private const int FREE_COINS_ROOT_IDX = 1;
	
    private Dictionary<string, FreeCoinGoodUI> FreeCoinItems;
	
    public override IEnumerator LoadUIItems(VirtualGood[] virtualGoods, AppCatType catType)
    {
        if (catType == AppCatType.Gifts)
        {
            // Rebuilt on each load, so the positions below restart from the first slot.
            FreeCoinItems = new Dictionary<string, FreeCoinGoodUI>();
			
			foreach( VirtualGood vg in virtualGoods )
			{
				if ( !GameController.Instance.GPlayData.GetFreeGift( vg.VirtualGoodTitle ) )
				{
					// The entry's index sets its drop: the third entry (Count 2) sits at
					// FirstItemPosition minus 2 × DistanceBetweenItems on y.
					Vector3 itemPos = viewProps.FirstItemPosition - Vector3.up*FreeCoinItems.Count*viewProps.DistanceBetweenItems;
	                FreeCoinGoodUI uivg = ((GameObject)Instantiate( ItemPrefab, itemPos, Quaternion.identity )).GetComponent<FreeCoinGoodUI>();
	               	
					// Keyed by good ID; Add throws if the list repeats an ID.
					FreeCoinItems.Add( vg.VirtualGoodID, uivg );
					
					uivg.transform.localPosition = new Vector3( uivg.transform.localPosition.x, uivg.transform.localPosition.y, 0 ); 
	                uivg.transform.parent = SectionRoots[FREE_COINS_ROOT_IDX];
					
					uivg.fcoinGood = vg;
	              
					FileCache.GetCachedImage( vg.VirtualGoodImageA, HandleImageData );
	                
					// Polls every 0.25 s until the image callback sets imageData; resetting it to
					// null afterwards makes the next entry wait for its own image.
					while ( imageData == null) 
					{
	                    yield return new WaitForSeconds(0.25f);
	                }
					
	                uivg.SetIcon(imageData);
	                imageData = null;
					
					uivg.Init();
				}
			}
		}
	}
	
	public void OpenURLForThisFreeCoin(FreeCoinGoodUI item)
	{
		item.gameObject.SetActive( false );
		
		// Reward is read only for the log line; the credit below reads it again.
		int r = item.GetReward();
		
		Debug.Log ("Money for free: " + r);
		
		Application.OpenURL( item.URL );
		
		GameController.Instance.GPlayData.GiveNumberOfCoins( item.GetReward() );
		// Recording the gift by title makes LoadUIItems skip it from now on.
		GameController.Instance.GPlayData.SetFreeGift( item.GetTitle() );
		
		StoreViewsManager.Instance.UpdateUIMoney();
	}
}

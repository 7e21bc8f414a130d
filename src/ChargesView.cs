/*
 * Store view for charges: LoadUIItems builds no items, and BuyWithBananas trades coins for charges
 * in the player's data.
 */
using System.Collections;
using System.Collections.Generic;
using Welderex;
using UnityEngine;

public class ChargesView :StoreViewBase
{
	private Dictionary<string, BuyCoinsGoodUI> BuyCoinItems;
    public override IEnumerator LoadUIItems(VirtualGood[] virtualGoods, AppCatType catType)
    {
		yield break;
	}
	
	public void BuyWithBananas(BuyChargesGoodUI item)
	{
		int b = GameController.Instance.GPlayData.GetNumberOfCoins();
		
		// An equal balance is enough: with 4000 coins and a 4000 price, the purchase goes through.
		// Below the price, nothing changes.
		if (b >= item.GetPrice()) 
		{
			GameController.Instance.GPlayData.SpendNumberOfCoins( item.GetPrice() );
			int tCharges = GameController.Instance.GPlayData.GetNumberOfCharges();
			
			GameController.Instance.GPlayData.SetNumberOfCharges( tCharges + item.GetNCharges() );
		}
									
	}
}

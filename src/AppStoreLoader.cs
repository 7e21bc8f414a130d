/*
 * Fetches store categories, goods and currencies through the IAP library, then sends the results
 * to the store views and the player data. LoadCategories must finish before LoadItemsForCategory
 * can find a category, because it looks categories up in the tables its callback fills. Loading
 * the Bananas or Charges items must finish in turn before buyCurrency or buyCharges can find a
 * good. Every IAP result arrives in a static callback, so the callbacks reach this object's tables
 * through StoreViewsManager.Instance.storeLoader, which must be the instance that sent the
 * request. Purchases end in the two Handle callbacks, which refresh the coin display or add
 * charges to the player's data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Welderex;


public class AppStoreLoader
{
	/// <summary>
	/// Written in this file only by UpdateVirtualCurrencyBalance, so it stays 0 until a currency
	/// purchase succeeds.
	/// </summary>
	public static int UserVirtualcurrencyBalance = 0;
	
	/// <summary>
	/// Server categories keyed by app category, filled by LoadCategoriesResponse; the Charges
	/// category goes to mChargesTable instead.
	/// </summary>
	private Dictionary< AppCatType, VirtualGoodCategory > mCategoryTable;
	/// <summary>
	/// Picks the store view that shows each category's goods; a category with no entry here is
	/// fetched but never handed to a view.
	/// </summary>
	private Dictionary< AppCatType, storeViewType > mCatToViewMap;
	
	private AppProcessState  currentProcState;
	/// <summary>
	/// Category of the pending goods request, read back by the static callback, which gets no
	/// category argument. A second LoadItemsForCategory call before the first reply overwrites it,
	/// so both replies then go to the second category's view.
	/// </summary>
	private AppCatType queriedCat;
	
	
	
	private Dictionary< AppCurType, VirtualCurrency > mCurrencyTable;
	/// <summary>
	/// Charge good title mapped to good ID, filled by CategoryResponseCharges.
	/// </summary>
	private Dictionary< string, string > mChargesInfo;
	
	
	private Dictionary< AppCatType, VirtualGoodCategory > mChargesTable;
	/// <summary>
	/// Charge goods in the order the service returned them; buyCharges picks from this by index 0
	/// to 3.
	/// </summary>
	private VirtualGood[] virtualGoodsCharges;
		
	public AppStoreLoader()
	{
		mCategoryTable = new Dictionary< AppCatType, VirtualGoodCategory >();
		
		mCatToViewMap = new Dictionary<AppCatType, storeViewType>();
		mCatToViewMap.Add( AppCatType.PowerUps, storeViewType.shop );
		mCatToViewMap.Add( AppCatType.MorphUpgrades, storeViewType.shop );
		mCatToViewMap.Add( AppCatType.Gifts, storeViewType.coins );
		
		mCurrencyTable = new Dictionary< AppCurType, VirtualCurrency >();
		mChargesTable = new Dictionary< AppCatType, VirtualGoodCategory >();
		mChargesInfo = new Dictionary<string, string>();
		
		Debug.Log ("APPSTORE LOADER INITIALIZED");
		
	}
	
	public void LoadCategories()
	{
		// Logs an analytics event each time the store is opened.
		FlurryAgent.Instance.logEvent( "Store open" );
		
		// The request is asynchronous: the tables are filled later in LoadCategoriesResponse, not
		// by the time this returns.
		IAP.GetVirtualGoodCategories( LoadCategoriesResponse );		
		
		
	}
	
	
	/// <summary>
	/// Static and marked MonoPInvokeCallback because the native IAP layer calls it back; on failure
	/// nothing is stored and the error is not logged.
	/// </summary>
	[MonoPInvokeCallback(typeof(VirtualGoodCategory.GetVirtualGoodCategoryArrayFinished))]
	private static void LoadCategoriesResponse(bool success,Welderex.Error error, VirtualGoodCategory.VirtualGoodCategoryArray virtualGoodCategoryArrayPtr)
	{
		if (success) 
		{
			VirtualGoodCategory[] catArray = VirtualGoodCategory.GetVirtualGoodCategoryArray( virtualGoodCategoryArrayPtr );
			
			foreach (VirtualGoodCategory vgc in catArray)
			{				
				// Categories match by exact name only. Dictionary.Add throws on a key that is
				// already present, so a second successful load into the same loader throws at its
				// first known category.
				switch ( vgc.VirtualGoodCategoryName ) 
				{
				case "PowerUps":
					StoreViewsManager.Instance.storeLoader.mCategoryTable.Add( AppCatType.PowerUps, vgc );
					
					break;
				case "Gifts":
					StoreViewsManager.Instance.storeLoader.mCategoryTable.Add( AppCatType.Gifts, vgc );
					
					break;
				case "MorphUpgrades":
					StoreViewsManager.Instance.storeLoader.mCategoryTable.Add( AppCatType.MorphUpgrades, vgc );
					
					break;
				case "Charges":
					StoreViewsManager.Instance.storeLoader.mChargesTable.Add( AppCatType.Charges, vgc );
					
					break;
					
				default:
					Debug.Log ("UNKNOWN CATEGORY = " + vgc.VirtualGoodCategoryName);
					break;
				}
			}
		}
	}
	
	public void LoadItemsForCategory(AppCatType t)
	{
		
		// Currencies do not need a prior LoadCategories call.
		if (t == AppCatType.Bananas) // special case: currencies are still VirtualGoods
		{
			IAP.GetVirtualCurrencies( LoadCurrencyResponse );		
			
		}
		else if (t == AppCatType.Charges) 
		{
				
			if ( !mChargesTable.ContainsKey ( t ) )
			{
				Debug.Log("LoadItemsForCategory: NOT RECOGNIZED CATEGORY = " + t );
				return;
			}
			
			Debug.Log ("show charges");
			
			// The reply goes to CategoryResponseCharges, which stores the goods for buyCharges
			// instead of filling a view.
			IAP.GetVirtualGoods( VirtualGoodType.All, mChargesTable[t] , CategoryResponseCharges );
			
			
		}
		else 
		{
		
			if ( !mCategoryTable.ContainsKey ( t ) )
			{
				Debug.Log("LoadItemsForCategory: NOT RECOGNIZED CATEGORY = " + t );
				return;
			}
		
		
		
			// Set before the request so that the callback can tell which view to fill.
			queriedCat = t;
			
			IAP.GetVirtualGoods( VirtualGoodType.All, mCategoryTable[t] , OnGettingVGFromCategoryResponse );
		
		}
	}
	
	[MonoPInvokeCallback(typeof(VirtualGood.GetVirtualGoodArrayFinished))]
	private static void OnGettingVGFromCategoryResponse(bool success, Welderex.Error error, VirtualGood.VirtualGoodArray virtualGoodArrayPtr)
	{
		if (success) 
		{
			
			AppCatType catType = StoreViewsManager.Instance.storeLoader.queriedCat;
			
			// Gifts maps to the coins view, and PowerUps and MorphUpgrades map to the shop view.
			// The enum's int value indexes m_StoreViews, so storeViewType's order must match that
			// array.
			if ( StoreViewsManager.Instance.storeLoader.mCatToViewMap.ContainsKey( catType ) ) 
			{
				StoreViewBase storeView = StoreViewsManager.Instance.m_StoreViews[ (int)StoreViewsManager.Instance.storeLoader.mCatToViewMap[catType] ].GetComponent<StoreViewBase>();
				
				// Started on GameController because this class is not a MonoBehaviour and cannot
				// run coroutines itself.
				GameController.Instance.StartCoroutine( storeView.LoadUIItems( VirtualGood.GetVirtualGoodArray( virtualGoodArrayPtr ), catType ));
			}
				
		}
	}
	
	[MonoPInvokeCallback(typeof(VirtualGood.GetVirtualGoodArrayFinished))]
	private static void CategoryResponseCharges(bool success, Welderex.Error error, VirtualGood.VirtualGoodArray virtualGoodArrayPtr)
	{
		if (success) 
		{
			VirtualGood[] array = VirtualGood.GetVirtualGoodArray( virtualGoodArrayPtr );
			
			
			
			// Replaced as a whole on each successful reply.
			StoreViewsManager.Instance.storeLoader.virtualGoodsCharges = array;
			
			Debug.Log ("CategoryResponseCharges correct@: " + array.Length );
			
			foreach (VirtualGood vg in array)
			{
				Debug.Log ("Added Charge info of: " + vg.VirtualGoodTitle );
				// Add throws on a repeated title, so a second successful charges load into the
				// same loader throws at its first good.
				StoreViewsManager.Instance.storeLoader.mChargesInfo.Add(vg.VirtualGoodTitle, vg.VirtualGoodID);
				
			}
			
		}
		else 
		{
			Debug.Log ( "CategoryResponseCharges " + System.DateTime.Now.ToShortTimeString() + ": Get virtual good error " + error.Id + "-" + error.Message);
		}
	}
	
	
	
	[MonoPInvokeCallback(typeof(VirtualCurrency.GetVirtualCurrencyArrayFinished))]
	private static void LoadCurrencyResponse(bool success, Welderex.Error error, VirtualCurrency.VirtualCurrencyArray virtualCurrencyArrayPtr)
	{
		if (success) 
		{
			VirtualCurrency[] currencyArray = VirtualCurrency.GetVirtualCurrencyArray( virtualCurrencyArrayPtr );
			
			foreach (VirtualCurrency vcur in currencyArray)
			{				
				// Titles must match exactly; any other currency is logged and cannot be bought
				// through buyCurrency.
				switch ( vcur.VirtualCurrencyTitle ) 
				{
				case "Bananas":
					StoreViewsManager.Instance.storeLoader.mCurrencyTable.Add( AppCurType.Bananas, vcur );
					
					break;
				case "BundleofBananas":
					StoreViewsManager.Instance.storeLoader.mCurrencyTable.Add( AppCurType.BundleofBananas, vcur );
					
					break;
				case "BasketofBananas":
					StoreViewsManager.Instance.storeLoader.mCurrencyTable.Add( AppCurType.BasketofBananas, vcur);
					
					break;
				case "BoxofBananas":
					StoreViewsManager.Instance.storeLoader.mCurrencyTable.Add( AppCurType.BoxofBananas, vcur );
					
					break;
				case "ContainerofBananas":
					StoreViewsManager.Instance.storeLoader.mCurrencyTable.Add( AppCurType.ContainerofBananas, vcur );
					
					break;
				default:
					Debug.Log ("UNKNOWN currency = " + vcur.VirtualCurrencyTitle);
					break;
				}
				
			}
		}
	}
	
	[MonoPInvokeCallback(typeof(Welderex.Action))]
	public static void HandleVirtualCurrencyPurchase(bool success, Welderex.Error error, string itemId,Welderex.Actions action)
    {
        if (success)
        {
			// The display refresh runs before the balance is re-read below, so
			// UserVirtualcurrencyBalance still holds the old value during UpdateUIMoney.
			StoreViewsManager.Instance.UpdateUIMoney();
			// UpdateVirtualCurrencyBalance contains no yield, so it is an ordinary method: this
			// direct call runs its body, and its null result is dropped.
			UpdateVirtualCurrencyBalance();
		}
    }
	
	[MonoPInvokeCallback(typeof(Welderex.Action))]
	public static void HandleVirtualGoodPurchase(bool success, Welderex.Error error, string itemId,Welderex.Actions action)
    {
        if (success)
        {
			Debug.Log ( "LiLog_Unity " + System.DateTime.Now.ToShortTimeString() + ": Store Purchase success" );
			// Each of four item IDs grants a fixed charge count of 30, 130, 350 or 900. With 100
			// charges held, the first ID leaves 130. An unmatched ID grants nothing but has still
			// logged success.
			if (itemId == "528fdae7cdd3b30eb0ab627f" )
			{
				int tCharges = GameController.Instance.GPlayData.GetNumberOfCharges();
				
				GameController.Instance.GPlayData.SetNumberOfCharges( tCharges + 30 );
				
				StoreViewsManager.Instance.UpdateChargesCounter();
			}
			
			
			
			
			if (itemId == "528fdb30cdd3b30eb0ab6281" )
			{
				int tCharges = GameController.Instance.GPlayData.GetNumberOfCharges();
				
				GameController.Instance.GPlayData.SetNumberOfCharges( tCharges + 130 );
				
				StoreViewsManager.Instance.UpdateChargesCounter();
			}
		
			
			if (itemId == "528fdb4ccdd3b30eb0ab6283" )
			{
				int tCharges = GameController.Instance.GPlayData.GetNumberOfCharges();
				
				GameController.Instance.GPlayData.SetNumberOfCharges( tCharges + 350 );
				
				StoreViewsManager.Instance.UpdateChargesCounter();
			}
			
			if (itemId == "528fdb67cdd3b30eb0ab6285" )
			{
				int tCharges = GameController.Instance.GPlayData.GetNumberOfCharges();
				
				GameController.Instance.GPlayData.SetNumberOfCharges( tCharges + 900 );
				
				StoreViewsManager.Instance.UpdateChargesCounter();
			}
		}
        else
        {
			Debug.Log ( "LiLog_Unity " + System.DateTime.Now.ToShortTimeString() + ": Store Purchase error: " + error.Id + "-" + error.Message);
        }
	}
	
	public void buyCurrency(string BuyOption)
	{
		// Reads the table through StoreViewsManager's loader; a currency that LoadCurrencyResponse
		// has not loaded makes the indexer throw KeyNotFoundException.
		switch ( BuyOption ) 
		{
				case "Bananas":
					IAP.BuyVirtualCurrency( StoreViewsManager.Instance.storeLoader.mCurrencyTable[ AppCurType.Bananas ], HandleVirtualCurrencyPurchase);
					
					break;
				case "BundleofBananas":
					IAP.BuyVirtualCurrency( StoreViewsManager.Instance.storeLoader.mCurrencyTable[ AppCurType.BundleofBananas ], HandleVirtualCurrencyPurchase);
					
					break;
				case "BasketofBananas":
					IAP.BuyVirtualCurrency( StoreViewsManager.Instance.storeLoader.mCurrencyTable[ AppCurType.BasketofBananas ], HandleVirtualCurrencyPurchase);
					
					break;
				case "BoxofBananas":
					IAP.BuyVirtualCurrency( StoreViewsManager.Instance.storeLoader.mCurrencyTable[ AppCurType.BoxofBananas ], HandleVirtualCurrencyPurchase);
					
					break;
				case "ContainerofBananas":
					IAP.BuyVirtualCurrency( StoreViewsManager.Instance.storeLoader.mCurrencyTable[ AppCurType.ContainerofBananas ], HandleVirtualCurrencyPurchase);
					
					break;
					
				default:
					Debug.Log ("UNKNOWN wanted currency = " + BuyOption);
					break;
		}
	}
	
	public void buyCurrencyOption(string BuyOption)
	{

			switch ( BuyOption ) 
			{
					case "Bananas":
						
						break;
					case "BundleofBananas":
						
						break;
					case "BasketofBananas":
						
						break;
					case "BoxofBananas":
						
						break;
					case "ContainerofBananas":
						
						break;
						
					default:
						
						break;
			}
		
	}
	
	public void buyCharges(string BuyOption)
	{
		// Picks the good by its position in virtualGoodsCharges, so option names match goods only
		// in the order the service returned them. The charge count granted afterwards is chosen by
		// item ID in HandleVirtualGoodPurchase. Before the charges load, the array is null and
		// indexing it throws.
		switch ( BuyOption ) 
		{
				case "BuyChargesGood30":
					IAP.BuyWithRealMoney( StoreViewsManager.Instance.storeLoader.virtualGoodsCharges[0], HandleVirtualGoodPurchase );
					
					break;
				case "BuyChargesGood130":
					IAP.BuyWithRealMoney( StoreViewsManager.Instance.storeLoader.virtualGoodsCharges[1], HandleVirtualGoodPurchase );
					
					break;
				case "BuyChargesGood350":
					IAP.BuyWithRealMoney( StoreViewsManager.Instance.storeLoader.virtualGoodsCharges[2], HandleVirtualGoodPurchase );
					
					break;
				case "BuyChargesGood900":
					IAP.BuyWithRealMoney( StoreViewsManager.Instance.storeLoader.virtualGoodsCharges[3], HandleVirtualGoodPurchase );
					
					break;
				
				default:
					Debug.Log ("UNKNOWN wanted charges = " + BuyOption);
					break;
		}
	}
	
	/// <summary>
	/// Not an iterator, since it has no yield: the balance read happens when the method is called.
	/// </summary>
	private static IEnumerator  UpdateVirtualCurrencyBalance()
	{
		UserVirtualcurrencyBalance = IAP.GetCurrentUserMainBalance();
		
		return null;
	}
	
	/// <summary>
	/// Callback for IAP initialization; it only logs success, or the error ID and message.
	/// </summary>
	[MonoPInvokeCallback(typeof(Welderex.Manager.CallbackInitializeIAP))]
	public static void vamosStore(bool success, Welderex.Error error)
	{
		if (success)
		{
			Debug.Log ( "LiLog_Unity " + System.DateTime.Now.ToShortTimeString() + ": Store revalidated" );
		}
		else
		{
			Debug.Log ( "LiLog_Unity " + System.DateTime.Now.ToShortTimeString() + ": Store revalidated error: " + error.Id + "-" + error.Message);
		}
	}
}

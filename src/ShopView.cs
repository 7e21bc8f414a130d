/*
 * Builds the shop's item UI from catalog virtual goods and runs purchases from it. LoadUIItems
 * groups goods by the name part of titles of the form Name-Level. It creates one UI item per
 * power-up or morph type, waits for that item's icon, then adds each level's good to the item's
 * levels pack. The item tables and the pending purchase type are static, so the static Buy methods
 * and their callbacks use the items the last load built until ShutDown clears them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopView : StoreViewBase {
	private const int POWERUP_ROOT_IDX = 0;
	private const int MORPH_ROOT_IDX = 1;
	/// <summary>
	/// Later loads add to existing entries instead of rebuilding them, because these tables are
	/// only created while null.
	/// </summary>
	static Dictionary<PowerUpType,PowerUpGoodUI> PowerUpStoreItems = null;
	public GameObject MorphItemPrefab;
	static Dictionary<MorphStateType,MorphGoodUI> MorphStoreItems;
	/// <summary>
	/// The purchase callbacks read the type from here, not from their arguments, so it is set
	/// before Buy is called.
	/// </summary>
	static PowerUpType BUYING_ITEM;
	static MorphStateType BUYING_M_ITEM;
	
	public override IEnumerator LoadUIItems(Welderex.VirtualGood[] virtualGoods, AppCatType catType) {
		if(catType == AppCatType.PowerUps) {
			if(PowerUpStoreItems==null)
				PowerUpStoreItems = new Dictionary<PowerUpType, PowerUpGoodUI>();
			foreach(Welderex.VirtualGood vg in virtualGoods) {
				// A title such as Turbo-2 splits into the name Turbo, which picks the type, and
				// the level text 2.
				string[] vgName_Level = vg.VirtualGoodTitle.Split(new char[]{'-'});
				PowerUpType puptype = GetPowerUpTypeFromName(vgName_Level[0]);
				
				PowerUpGoodUI uivg;
				if(!PowerUpStoreItems.ContainsKey(puptype)) {
					// New items stack downward by count: with Count 2 the item sits 2 × 325 = 650
					// units below FirstItemPosition at default spacing.
					Vector3 itemPos = viewProps.FirstItemPosition - Vector3.up*PowerUpStoreItems.Count*viewProps.DistanceBetweenItems;
					
					uivg = 
						(Instantiate(ItemPrefab, itemPos, Quaternion.identity) as GameObject).
							GetComponent<PowerUpGoodUI>();
					
					uivg.transform.parent = SectionRoots[POWERUP_ROOT_IDX];
					uivg.transform.localPosition = new Vector3(uivg.transform.localPosition.x, uivg.transform.localPosition.y, 0);
					uivg.LevelsPack = new PowerUpLevelsPack(puptype);
					uivg.LevelsPack.SetName(vgName_Level[0]);
					
					// HandleImageData fills the static imageData, and this loop polls every 0.25 s
					// until it is non-null. It is then reset to null so the next icon wait starts
					// fresh. A failed fetch yields an empty array, which still ends the wait.
					Welderex.FileCache.GetCachedImage(vg.VirtualGoodImageA, HandleImageData);
					while(imageData==null) {
						yield return new WaitForSeconds(0.25f);
					}
					uivg.SetIcon(imageData);
					imageData = null;
					PowerUpStoreItems.Add(puptype, uivg);
				}
				
				int level;
				// If the level text is not a number, TryParse leaves level at 0.
				int.TryParse(vgName_Level[1], out level);
				uivg = PowerUpStoreItems[puptype];
				uivg.LevelsPack.AddPowerUpLevel(level, vg);
			}
			
			// Init runs on every stored item, including those from earlier loads, after all goods
			// of this call are added.
			foreach(PowerUpType key in PowerUpStoreItems.Keys) {
				PowerUpStoreItems[key].Init();
			}
		}
		else if(catType == AppCatType.MorphUpgrades) {
			if(MorphStoreItems == null) 
				MorphStoreItems = new Dictionary<MorphStateType, MorphGoodUI>();
			
			foreach(Welderex.VirtualGood vg in virtualGoods) {
				string[] vgName_Level = vg.VirtualGoodTitle.Split(new char[]{'-'});
				MorphStateType morphtype = GetMorphTypeFromName(vgName_Level[0]);
				MorphGoodUI uivg;
				if(!MorphStoreItems.ContainsKey(morphtype)) {
					// Morph items use a fixed 200-unit spacing instead of
					// viewProps.DistanceBetweenItems, and they sit at local z -100 until the final
					// loop sets z to 0.
					Vector3 itemPos = viewProps.FirstItemPosition-Vector3.up*MorphStoreItems.Count*200;
					
					uivg = 
						(Instantiate(MorphItemPrefab, itemPos, Quaternion.identity) as GameObject).
							GetComponent<MorphGoodUI>();
					
					uivg.transform.parent = SectionRoots[MORPH_ROOT_IDX];
					uivg.transform.localPosition = new Vector3(0, uivg.transform.localPosition.y, -100);
					uivg.LevelsPack = new MorphLevelsPack(morphtype);
					uivg.LevelsPack.SetName(vgName_Level[0]);
					
					Welderex.FileCache.GetCachedImage(vg.VirtualGoodImageA, HandleImageData);
					while(imageData==null) {
						yield return new WaitForSeconds(0.25f);
					}
					uivg.SetIcon(imageData);
					imageData = null;
					MorphStoreItems.Add(morphtype, uivg);
				}
				else {
					uivg = MorphStoreItems[morphtype];
				}
				
				int level;
				int.TryParse(vgName_Level[1], out level);
				uivg.LevelsPack.AddMorphLevel(level, vg);
			}
			
			foreach(MorphStateType key in MorphStoreItems.Keys) {
				MorphStoreItems[key].Init();
				// Morph items end up deactivated; showing their section root with
				// SetActiveRecursively(true) activates them again.
				MorphStoreItems[key].gameObject.SetActiveRecursively(false);
				MorphStoreItems[key].transform.localPosition = new Vector3(0, MorphStoreItems[key].transform.localPosition.y, 0);
			}
		}
	}
	
	/// <summary>
	/// Unmatched names give PowerUpType.None, and the name Multiplier maps to AvoidObs.
	/// </summary>
	private PowerUpType GetPowerUpTypeFromName(string name) {
		PowerUpType MYTYPE = PowerUpType.None;
		switch(name) {
		case "Turbo":
			MYTYPE = PowerUpType.TurboBumper;
			break;
		case "Ghost":
			MYTYPE = PowerUpType.Ghost;
			break;		
		case "SlowTime":
			MYTYPE = PowerUpType.SlowDown;
			break;
		case "Multiplier":
			MYTYPE = PowerUpType.AvoidObs;
			break;
		case "Health":
			MYTYPE = PowerUpType.GainHealth;
			break;
		case "Horn":
			MYTYPE = PowerUpType.Horn;
			break;
		case "Magnet":
			MYTYPE = PowerUpType.Magnet;
			break;
		}
		return MYTYPE;
	}
	private MorphStateType GetMorphTypeFromName(string name) {
		MorphStateType MYTYPE = MorphStateType.morphNormal;
		switch(name) {
		case "MorphUp":
			MYTYPE = MorphStateType.morphUp;
			break;
		case "MorphDown":
			MYTYPE = MorphStateType.morphDown;
			break;
		case "MorphSkinny":
			MYTYPE = MorphStateType.morphSkinny;
			break;
		}
		return MYTYPE;
	}
	
	public void ShutDown() {
		PowerUpStoreItems = null;
		MorphStoreItems = null;
	}
	/// <summary>
	/// Buys one unit, in the main currency, of the good stored at the item's current upgrade level;
	/// the result arrives in HandlePowerUpPurchase.
	/// </summary>
	public static void BuyPowerUp(PowerUpType t) {
		BUYING_ITEM = t;
		int curLevel = PowerUpStoreItems[BUYING_ITEM].GetCurrentUpgradeLevel();
		PowerUpStoreItems[BUYING_ITEM].LevelsPack.vgLevels[curLevel].Buy(1, Welderex.Currency.MainCurrency, HandlePowerUpPurchase);
	}
	[MonoPInvokeCallback(typeof (Welderex.Action))]
	private static void HandlePowerUpPurchase(bool success, Welderex.Error error, string itemId, Welderex.Actions action) {
		if(success) {
			GameController.Instance.GPlayData.AddStockForPowerUp(BUYING_ITEM);
			PowerUpStoreItems[BUYING_ITEM].AddStock();
			GameEventsManager.InvokeCallback(GameEvents.SomeBuyed);
		}
		else {
			StoreViewsManager.Instance.SetViewTo(storeViewType.coins);
		}
	}
	public static void BuyMorphLevel(MorphStateType t) {
		BUYING_M_ITEM = t;
		int curLevel = MorphStoreItems[BUYING_M_ITEM].GetCurrentUpgradeLevel();
		// Nothing is bought once the morph is at its max upgrade.
		if(MorphStoreItems[BUYING_M_ITEM].IsOnMaxUpgrade())
			return;
		MorphStoreItems[BUYING_M_ITEM].LevelsPack.vgLevels[curLevel].Buy(1, Welderex.Currency.MainCurrency, HandleMorphLevelPurchase);
	}
	[MonoPInvokeCallback(typeof (Welderex.Action))]
	private static void HandleMorphLevelPurchase(bool success, Welderex.Error error, string itemId, Welderex.Actions action) {
		if(success) {
			MorphStoreItems[BUYING_M_ITEM].UpgradeLevel();
			GameEventsManager.InvokeCallback(GameEvents.SomeBuyed);
		}
		else {
			StoreViewsManager.Instance.SetViewTo(storeViewType.coins);
		}
	}
	public static void BuyUpgradeForPowerUp(PowerUpType t) {
		BUYING_ITEM= t;
		
		if(PowerUpStoreItems[BUYING_ITEM].IsOnMaxUpgrade())
			return;
		
		int coins = GameController.Instance.GPlayData.GetNumberOfCoins();
		int upgradeCost = PowerUpStoreItems[BUYING_ITEM].GetUpgradeCost();
		// The coin cost and the level change happen here locally, with no service call.
		if(upgradeCost <= coins) {
			GameController.Instance.GPlayData.SpendNumberOfCoins(upgradeCost);
			PowerUpStoreItems[BUYING_ITEM].UpgradeLevel();
			GameEventsManager.InvokeCallback(GameEvents.SomeBuyed);
		}
		else {
			StoreViewsManager.Instance.SetViewTo(storeViewType.coins);
		}
	}
}

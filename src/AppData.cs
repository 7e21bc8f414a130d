using UnityEngine;
using Welderex;

/// <summary>
/// Values follow load order: categories, then power-ups, then upgrades, then finished.
/// </summary>
public enum AppProcessState
{
	initializing,			//pre load
	loadingCategories,		//loading app categories
	finishCatLoad,			//finish load app categories
	loadingPowerUps,		//loading powerups
	finishPowerUpsLoad,		//finish load powerups
	loadingUpgrades,		//loading upgrades
	finishUpgradesLoad,		//finish load upgrades
	finished,               //all data loaded
	failed 					//some load failures
}

public enum AppCatType
{
	PowerUps,
	Gifts,
	Bananas,
	MorphUpgrades,
	Charges,
  
}

public enum AppCurType
{
	Bananas,
	BundleofBananas,
	BasketofBananas,
	BoxofBananas,
	ContainerofBananas,
}
/// <summary>
/// Names hold counts, not values: Charges30 is 0, Charges900 is 3.
/// </summary>
public enum AppChargesType
{
	Charges30,
	Charges130,
	Charges350,
	Charges900
}

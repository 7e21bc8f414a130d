/*
 * Opens the store screen and taps its buttons to check how buying power-ups, upgrades, morph
 * levels, free coin gifts, charges and paid packs changes the coin balance, the stock and the
 * levels. It also checks how the views and the scrolling respond. Helpers find rows by their title
 * and buttons by their child name, and each tap is followed by a few frames so the store updates
 * before anything is asserted. A refused purchase shows up as an unchanged balance and the coins
 * view, view 1, opening.
 */
using System.Linq;
using UnityEngine;
using Welderex;
using Xunit;

public class StoreTests : GameTest
{
	static T[] All<T>() { return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	/// <summary>
	/// Row fails when no row, or more than one row, carries the title, so duplicated rows are
	/// caught as well.
	/// </summary>
	static PowerUpGoodUI Row(string title) { return All<PowerUpGoodUI>().Single(r => r.pUpParts.TitleMesh.text == title); }
	internal static Transform Button(Component row, string name) { return row.GetComponentsInChildren<Transform>().Single(t => t.name == name); }

	[Fact]
	public void OpeningTheStoreLoadsTheRowsAndTheCountersAndBuyingAPowerUpTakesItsPrice()
	{
		Backend.mainBalance = 250;
		GameController.Instance.GPlayData.SetNumberOfCharges(7);
		StoreViewsManager store = Screens.Store(out Camera cam);
		UnityHost.Step(3);
		// Rows are compared from top to bottom by their world height, not by object order.
		Assert.Equal(new[] { "Turbo", "Ghost", "SlowTime", "Multiplier", "Health", "Horn", "Magnet" }, All<PowerUpGoodUI>().OrderByDescending(r => r.transform.position.y).Select(r => r.pUpParts.TitleMesh.text));
		Assert.Equal(3, store.m_StoreViews[0].SectionRoots[1].GetComponentsInChildren<MorphGoodUI>(true).Length);
		// The charges counter is padded to three digits, so 7 shows as 007.
		Assert.Equal(new[] { "250", "007" }, new[] { store.CoinsCounter.text, store.ChargesCounter.text });
		Assert.Equal("100", Row("Ghost").pUpParts.PriceMesh.text);

		Scene.Tap(cam, Button(Row("Ghost"), "ItemBuy"));
		UnityHost.Step(3);
		Assert.Equal(1, GameController.Instance.GPlayData.GetStockForPowerUp(PowerUpType.Ghost));
		Assert.Equal("1", Row("Ghost").pUpParts.StockMesh.text);
		Assert.True(GameController.Instance.TaskAdmin.IsCompleted(taskType.achievement, 1));
		// 150 is 250 less the 100 price. The extra 200 comes from achievement 1, which the first
		// purchase completes.
		Assert.Equal((150 + 200).ToString(), store.CoinsCounter.text);

		// With 50 coins the 100 price can't be met, so the stock stays at 1 and the coins view
		// opens instead.
		Backend.mainBalance = 50;
		Scene.Tap(cam, Button(Row("Ghost"), "ItemBuy"));
		UnityHost.Step(3);
		Assert.Equal(1, GameController.Instance.GPlayData.GetStockForPowerUp(PowerUpType.Ghost));
		Assert.True(store.m_StoreViews[1].gameObject.activeSelf);
	}
}

public class StoreRuleTests : GameTest
{
	/// <summary>
	/// Every tap is followed by three frames so the store has handled it before the next assertion.
	/// </summary>
	static void Tap(Camera cam, Transform button) { Scene.Tap(cam, button); UnityHost.Step(3); }
	static Transform Find(string name, string child = null) { Transform t = GameObject.Find(name).transform; return child == null ? t : t.Find(child); }

	[Fact]
	public void AnUpgradeIsBoughtWithExactlyItsCostAndAMorphLevelStopsAtTheTop()
	{
		Backend.mainBalance = 600;
		// Two morph levels are seeded so that a single purchase reaches level 3.
		GameController.Instance.GPlayData.AddLevelForMorph(MorphStateType.morphUp);
		GameController.Instance.GPlayData.AddLevelForMorph(MorphStateType.morphUp);
		StoreViewsManager store = Screens.Store(out Camera cam);
		UnityHost.Step(3);
		PowerUpGoodUI turbo = Object.FindObjectsOfType(typeof(PowerUpGoodUI)).Cast<PowerUpGoodUI>().Single(r => r.LevelsPack.pType == PowerUpType.TurboBumper);

		Tap(cam, StoreTests.Button(turbo, "ItemUpgrade"));
		Assert.Equal(1, GameController.Instance.GPlayData.GetLevelForPowerUp(PowerUpType.TurboBumper));
		// The first upgrade costs 500: 600 less 500 leaves 100, and the first purchase adds 200
		// for achievement 1.
		Assert.Equal(100 + 200, Backend.mainBalance);
		Backend.mainBalance = 1000;
		Tap(cam, StoreTests.Button(turbo, "ItemUpgrade"));
		Assert.Equal(2, GameController.Instance.GPlayData.GetLevelForPowerUp(PowerUpType.TurboBumper));
		// The second upgrade costs exactly 1000 and leaves 0, so an exact balance is enough.
		Assert.Equal(0, Backend.mainBalance);
		Backend.mainBalance = 1499;
		// 1499 doesn't cover the next upgrade, so the level stays at 2 and the coins view opens.
		Tap(cam, StoreTests.Button(turbo, "ItemUpgrade"));
		Assert.Equal(2, GameController.Instance.GPlayData.GetLevelForPowerUp(PowerUpType.TurboBumper));
		Assert.True(store.m_StoreViews[1].gameObject.activeSelf);

		// Tapping Shop and then tab switches to the morph section before its row is looked up.
		Tap(cam, Find("Shop"));
		Tap(cam, Find("tab"));
		Backend.mainBalance = 3000;
		MorphGoodUI morphUp = store.m_StoreViews[0].SectionRoots[1].GetComponentsInChildren<MorphGoodUI>().Single(r => r.GetMyType() == MorphStateType.morphUp);
		Tap(cam, StoreTests.Button(morphUp, "mItemBuy"));
		Assert.Equal(3, GameController.Instance.GPlayData.GetLevelForMorph(MorphStateType.morphUp));
		Assert.Equal(0, Backend.mainBalance);
		Backend.mainBalance = 5000;
		// At level 3 another buy is refused and the 5000 balance is left untouched, so level 3 is
		// the top.
		Tap(cam, StoreTests.Button(morphUp, "mItemBuy"));
		Assert.Equal(3, GameController.Instance.GPlayData.GetLevelForMorph(MorphStateType.morphUp));
		Assert.Equal(5000, Backend.mainBalance);
	}

	[Fact]
	public void AFreeCoinGiftOpensItsLinkPaysAndIsNotOfferedAgainWhileRealMoneyPacksStayUnpaid()
	{
		StoreViewsManager store = Screens.Store(out Camera cam);
		UnityHost.Step(3);
		Tap(cam, Find("Coins"));
		// While no real money has been paid, the coin bundle adds nothing.
		Tap(cam, Find("BuyBundleBananasGood", "Buy"));
		Assert.Equal(0, Backend.mainBalance);

		Tap(cam, Find("tab"));
		FreeCoinGoodUI[] gifts = store.m_StoreViews[1].GetComponentsInChildren<FreeCoinGoodUI>();
		Assert.Equal(new[] { "Like us", "Follow us", "Rate the game" }, gifts.Select(g => g.fCoinParts.TitleMesh.text));
		// The first gift opens its link and pays 150 coins at once, and the counter follows.
		Tap(cam, StoreTests.Button(gifts[0], "ItemBuy"));
		Assert.Equal(new[] { "https://example.com/like" }, UnityHost.OpenedUrls);
		Assert.Equal(150, Backend.mainBalance);
		Assert.Equal("150", store.CoinsCounter.text);

		// After a restart the collected gift is gone, even counting inactive rows, while the other
		// gifts remain in order.
		App.Restart();
		store = Screens.Store(out cam);
		UnityHost.Step(3);
		Tap(cam, Find("Coins"));
		Assert.Equal(new[] { "Follow us", "Rate the game" }, store.m_StoreViews[1].GetComponentsInChildren<FreeCoinGoodUI>(true).Select(g => g.fCoinParts.TitleMesh.text));
	}

	[Fact]
	public void AChargeIsBoughtWithBananasAndAChargePackOnlyWhenPaid()
	{
		Backend.mainBalance = 4000;
		StoreViewsManager store = Screens.Store(out Camera cam);
		UnityHost.Step(3);
		Tap(cam, Find("Charges"));
		// The 130 charge pack is refused while real money is unpaid.
		Tap(cam, Find("BuyChargesGood130", "Buy"));
		Assert.Equal(0, GameController.Instance.GPlayData.GetNumberOfCharges());

		// One charge takes the whole 4000 balance, so the second tap is refused and only one
		// charge is added.
		Tap(cam, Find("OneCharge", "ItemBuy"));
		Tap(cam, Find("OneCharge", "ItemBuy"));
		Assert.Equal(1, GameController.Instance.GPlayData.GetNumberOfCharges());
		Assert.Equal(new[] { "0", "001" }, new[] { store.CoinsCounter.text, store.ChargesCounter.text });

		Backend.realMoneyPaid = true;
		Tap(cam, Find("BuyChargesGood130", "Buy"));
		// Once paid, the pack adds 130 to the charge already bought, giving 131.
		Assert.Equal(131, GameController.Instance.GPlayData.GetNumberOfCharges());
	}

	[Fact]
	public void ADragScrollsTheItemsChangingViewResetsItAndBackReturnsToTheMenu()
	{
		StoreViewsManager store = Screens.Store(out Camera cam);
		UnityHost.Step(3);
		Mesh viewButtons = Find("ViewButtons").GetComponent<MeshButtonRollOver>().M;
		Vector3 shop = cam.WorldToScreenPoint(Find("Shop").position);
		// Pressing the view buttons dims their mesh to alpha 0.2, and releasing them restores full
		// alpha.
		UnityHost.Touch(new Touch { position = shop, phase = TouchPhase.Began });
		UnityHost.Step();
		Assert.Equal(0.2f, viewButtons.colors[0].a);
		UnityHost.Touch(new Touch { position = shop, phase = TouchPhase.Ended });
		UnityHost.Step();
		Assert.Equal(1f, viewButtons.colors[0].a);
		Transform target = store.GUIControl.ScrollTargetObj;
		// An upward swipe, stepped over seven frames, moves both the scroll target and the camera
		// above 0.
		UnityHost.Swipe(new Vector2(320f, 200f), new Vector2(320f, 400f));
		UnityHost.Step(7);
		Assert.True(target.position.y > 0f);
		Assert.True(cam.transform.position.y > 0f);

		// Changing to the charges view puts the scroll target back at 0 and shows only view 2.
		Tap(cam, Find("Charges"));
		Assert.Equal(0f, target.position.y);
		Assert.True(store.m_StoreViews[2].gameObject.activeSelf);
		Assert.False(store.m_StoreViews[0].gameObject.activeSelf);

		UnityHost.StepSeconds(2f);
		Tap(cam, Find("BackButton"));
		Assert.True(UnityHost.StepUntil(() => Application.loadedLevelName == "menu"));
	}
}

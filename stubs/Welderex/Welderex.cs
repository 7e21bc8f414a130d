// Stand-in for the Welderex SDK's game backend and virtual-goods store (a game server and a billing service):
// plain and in memory. Login, the session's state, the main-currency balance, the catalog read from
// catalog.json beside this file, cached images (a blank placeholder), promotions and purchases. Buying with
// virtual currency takes the price from the balance when it covers it; real-money purchases answer unpaid
// unless a test's own call has set them paid. Arrays cross to the game as handles of the engine stand-in's
// Android bridge, as the SDK's native side does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Welderex
{
	/// <summary>The backend's state: what the server and the store would keep.</summary>
	internal static class Backend
	{
		internal static bool loggedIn;
		internal static string sessionState = "none";
		internal static int mainBalance;
		/// <summary>Set only by a test's own call: real-money purchases are then paid.</summary>
		internal static bool realMoneyPaid;
		internal static readonly List<string> promotionsShown = new List<string>();
		internal static Promotion.PromotionsAvailable promotionsAvailable;
		internal static JsonElement catalog = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "catalog.json"))).RootElement;

		internal static IntPtr Handle(object[] items) { return AndroidJavaObject.Handle(items); }
		internal static T[] Items<T>(IntPtr handle, int size) { return handle == IntPtr.Zero ? new T[0] : ((object[])AndroidJavaObject.Resolve(handle)).Cast<T>().Take(size).ToArray(); }
		internal static Error Fail(int id, string message) { return new Error { Id = id, Message = message }; }

		internal static void Reset()
		{
			loggedIn = false;
			sessionState = "none";
			mainBalance = 0;
			realMoneyPaid = false;
			promotionsShown.Clear();
			promotionsAvailable = null;
			com.welderex.Records.Reset();
		}
	}

	public class Manager
	{
		public delegate void CallbackInitialize(bool success, Error error);
		public delegate void CallbackInitializeIAP(bool success, Error error);

		/// <summary>Logs in over a frame, then answers the callback.</summary>
		public static IEnumerator initWelderex(CallbackInitialize callback)
		{
			yield return null;
			Backend.loggedIn = true;
			Debug.Log("Welderex: logged in");
			callback(true, new Error());
		}
	}

	public class Session
	{
		static void To(string state)
		{
			Backend.sessionState = state;
			Debug.Log("Welderex: session " + state);
		}
		public static void SessionStart() { To("started"); }
		public static void SessionPause() { To("paused"); }
		public static void SessionResume() { To("resumed"); }
		public static void SessionEnd() { To("ended"); }
	}

	public class VirtualGoodCategory
	{
		public struct VirtualGoodCategoryArray
		{
			public int ArraySize;
			public IntPtr Array;
		}
		public delegate void GetVirtualGoodCategoryArrayFinished(bool success, Error error, VirtualGoodCategoryArray virtualGoodCategoryArrayPtr);

		public string VirtualGoodCategoryName;

		public static VirtualGoodCategory[] GetVirtualGoodCategoryArray(VirtualGoodCategoryArray array) { return Backend.Items<VirtualGoodCategory>(array.Array, array.ArraySize); }
	}

	public class VirtualGood
	{
		public struct VirtualGoodArray
		{
			public int ArraySize;
			public IntPtr Array;
		}
		public delegate void GetVirtualGoodArrayFinished(bool success, Error error, VirtualGoodArray virtualGoodArrayPtr);

		public string VirtualGoodID;
		public string VirtualGoodTitle;
		public string VirtualGoodDescription;
		public string VirtualGoodImageA;
		public int VirtualGoodMainCurrency;
		public int VirtualGoodSecondaryCurrency;
		public AndroidJavaObject innerVirtualGoodJavaObject;

		internal VirtualGood() { }
		/// <summary>A good that the SDK's Java side hands over (a trial-pay action's good).</summary>
		public VirtualGood(IntPtr virtualGoodPtr, AndroidJavaObject virtualGoodJavaObject)
		{
			innerVirtualGoodJavaObject = virtualGoodJavaObject;
			VirtualGoodID = virtualGoodJavaObject.Call<string>("getId");
			VirtualGoodTitle = virtualGoodJavaObject.Call<string>("getTitle");
			VirtualGoodDescription = virtualGoodJavaObject.Call<string>("getDescription");
			VirtualGoodMainCurrency = virtualGoodJavaObject.Call<int>("getMainCurrency");
		}

		public static VirtualGood[] GetVirtualGoodArray(VirtualGoodArray array) { return Backend.Items<VirtualGood>(array.Array, array.ArraySize); }

		/// <summary>With the main currency, the price comes from the balance when it covers it.</summary>
		public void Buy(int quantity, Currency currency, Action callback)
		{
			int price = VirtualGoodMainCurrency * quantity;
			if (currency == Currency.RealMoney) { IAP.BuyWithRealMoney(this, callback); return; }
			if (currency != Currency.MainCurrency || Backend.mainBalance < price)
			{
				callback(false, Backend.Fail((int)Errors.PurchaseNotApproved, "Not enough currency"), VirtualGoodID, Actions.DoIapAction);
				return;
			}
			Backend.mainBalance -= price;
			Debug.Log("Welderex: bought " + VirtualGoodTitle + " for " + price);
			callback(true, new Error(), VirtualGoodID, Actions.DoIapAction);
		}
	}

	public class VirtualCurrency
	{
		public struct VirtualCurrencyArray
		{
			public int ArraySize;
			public IntPtr Array;
		}
		public delegate void GetVirtualCurrencyArrayFinished(bool success, Error error, VirtualCurrencyArray virtualCurrencyArrayPtr);

		public string VirtualCurrencyID;
		public string VirtualCurrencyTitle;
		public int VirtualCurrencyAmount;

		public static VirtualCurrency[] GetVirtualCurrencyArray(VirtualCurrencyArray array) { return Backend.Items<VirtualCurrency>(array.Array, array.ArraySize); }
	}

	public class IAP
	{
		public static void GetVirtualGoodCategories(VirtualGoodCategory.GetVirtualGoodCategoryArrayFinished callback)
		{
			object[] items = Backend.catalog.GetProperty("categories").EnumerateArray()
				.Select(c => (object)new VirtualGoodCategory { VirtualGoodCategoryName = c.GetProperty("name").GetString() }).ToArray();
			callback(true, new Error(), new VirtualGoodCategory.VirtualGoodCategoryArray { ArraySize = items.Length, Array = Backend.Handle(items) });
		}

		public static void GetVirtualGoods(VirtualGoodType type, VirtualGoodCategory category, VirtualGood.GetVirtualGoodArrayFinished callback)
		{
			object[] items = Backend.catalog.GetProperty("goods").EnumerateArray()
				.Where(g => g.GetProperty("category").GetString() == category.VirtualGoodCategoryName)
				.Select(g => (object)new VirtualGood
				{
					VirtualGoodID = g.GetProperty("id").GetString(),
					VirtualGoodTitle = g.GetProperty("title").GetString(),
					VirtualGoodDescription = g.GetProperty("description").GetString(),
					VirtualGoodImageA = g.GetProperty("image").GetString(),
					VirtualGoodMainCurrency = g.GetProperty("main").GetInt32(),
					VirtualGoodSecondaryCurrency = g.GetProperty("secondary").GetInt32()
				}).ToArray();
			callback(true, new Error(), new VirtualGood.VirtualGoodArray { ArraySize = items.Length, Array = Backend.Handle(items) });
		}

		public static void GetVirtualCurrencies(VirtualCurrency.GetVirtualCurrencyArrayFinished callback)
		{
			object[] items = Backend.catalog.GetProperty("currencies").EnumerateArray()
				.Select(c => (object)new VirtualCurrency
				{
					VirtualCurrencyID = c.GetProperty("id").GetString(),
					VirtualCurrencyTitle = c.GetProperty("title").GetString(),
					VirtualCurrencyAmount = c.GetProperty("amount").GetInt32()
				}).ToArray();
			callback(true, new Error(), new VirtualCurrency.VirtualCurrencyArray { ArraySize = items.Length, Array = Backend.Handle(items) });
		}

		/// <summary>A real-money purchase: unpaid, nothing granted, unless a test set it paid.</summary>
		public static void BuyWithRealMoney(VirtualGood good, Action callback)
		{
			Debug.Log("Welderex: real-money purchase of " + good.VirtualGoodTitle + (Backend.realMoneyPaid ? " paid" : " not paid"));
			if (Backend.realMoneyPaid) callback(true, new Error(), good.VirtualGoodID, Actions.DoIapAction);
			else callback(false, Backend.Fail((int)Errors.PurchaseNotApproved, "Purchase not approved"), good.VirtualGoodID, Actions.DoIapAction);
		}

		public static void BuyVirtualCurrency(VirtualCurrency currency, Action callback)
		{
			Debug.Log("Welderex: real-money purchase of " + currency.VirtualCurrencyTitle + (Backend.realMoneyPaid ? " paid" : " not paid"));
			if (!Backend.realMoneyPaid)
			{
				callback(false, Backend.Fail((int)Errors.PurchaseNotApproved, "Purchase not approved"), currency.VirtualCurrencyID, Actions.DoIapAction);
				return;
			}
			Backend.mainBalance += currency.VirtualCurrencyAmount;
			callback(true, new Error(), currency.VirtualCurrencyID, Actions.DoIapAction);
		}

		public static int GetCurrentUserMainBalance() { return Backend.mainBalance; }

		public static void GiveCurrency(int amount, Currency currency, Action callback)
		{
			if (currency == Currency.MainCurrency) Backend.mainBalance += amount;
			callback(currency == Currency.MainCurrency, new Error(), "", Actions.DoIapAction);
		}

		public static void UseCurrency(int amount, Currency currency, Action callback)
		{
			if (currency != Currency.MainCurrency || Backend.mainBalance < amount)
			{
				callback(false, Backend.Fail((int)Errors.PurchaseNotApproved, "Not enough currency"), "", Actions.DoIapAction);
				return;
			}
			Backend.mainBalance -= amount;
			callback(true, new Error(), "", Actions.DoIapAction);
		}
	}

	public class FileCache
	{
		public struct ByteArray
		{
			public int ArraySize;
			public IntPtr Array;
		}
		public delegate void GetFileData(bool success, Error error, ByteArray data);

		// A 1x1 PNG: the blank placeholder every cached image answers with.
		static readonly byte[] blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");

		public static void GetCachedImage(string url, GetFileData callback)
		{
			callback(true, new Error(), new ByteArray { ArraySize = blank.Length, Array = Backend.Handle(blank.Cast<object>().ToArray()) });
		}
		public static byte[] GetByteArray(ByteArray data) { return Backend.Items<byte>(data.Array, data.ArraySize); }
	}

	public class Promotion
	{
		public struct PromotionArray
		{
			public int ArraySize;
			public IntPtr Array;
		}
		public delegate void GetPromotionArrayFinished(bool success, Error error, PromotionArray promotionArrayPtr);
		public delegate void PromotionsAvailable(PromotionArray promotionArrayPtr);
		public delegate void PromotionResultDelegate(PromotionAction promoAction, PromotionResult result, PromotionResultInfo info);

		public string PromotionID;

		public static Promotion[] GetPromotionArray(PromotionArray array) { return Backend.Items<Promotion>(array.Array, array.ArraySize); }

		/// <summary>Asks the backend for the promotions that are on now.</summary>
		public static void GetPromotions(GetPromotionArrayFinished callback)
		{
			callback(Backend.loggedIn, Backend.loggedIn ? new Error() : Backend.Fail(1, "Not logged in"), Current());
		}
		/// <summary>Gives the backend the callback for promotions that become available later.</summary>
		public static void SetPromotionsAvailable(PromotionsAvailable callback) { Backend.promotionsAvailable = callback; }
		static PromotionArray Current()
		{
			object[] items = { new Promotion { PromotionID = "welcome" } };
			return new PromotionArray { ArraySize = items.Length, Array = Backend.Handle(items) };
		}

		public void Show(PromotionResultDelegate callback)
		{
			Backend.promotionsShown.Add(PromotionID);
			Debug.Log("Welderex: promotion " + PromotionID + " shown");
			callback(PromotionAction.Cancel, PromotionResult.Nothing, new PromotionResultInfo());
		}
	}

	/// <summary>The record fields a binding call can name; the value and the name are passed through.</summary>
	public enum Fields { Reward, Difficulty, TimeSec, TimeMin, Revenue, Quantity, File }

	/// <summary>A query over the backend's records; with no conditions it matches every record of its class.</summary>
	public class Query
	{
		public AndroidJavaObject innerQueryJavaObject = new AndroidJavaObject("com.welderex.Query.Query");
	}
}

// Stand-in for the Java side of the Welderex SDK: the TrialPayAction record class, the offers the backend holds
// (from catalog.json), the virtual good an offer rewards, and the static helpers the binding calls
// (com.welderexunity.Unity.WelderexTrialPayAction and WelderexCore).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using com.welderex;

namespace com.welderex.TrialPayAction
{
	public class TrialPayAction : Record
	{
		public TrialPayAction() { }
		public TrialPayAction(IntPtr raw) : base(raw) { }
		internal TrialPayAction(Dictionary<string, object> values) : base(values) { }
	}
}

namespace com.welderex.VirtualGood
{
	/// <summary>A catalog good as the Java side hands it over.</summary>
	public class VirtualGood
	{
		readonly JsonElement good;
		internal VirtualGood(JsonElement good) { this.good = good; }
		public string getId() { return good.GetProperty("id").GetString(); }
		public string getTitle() { return good.GetProperty("title").GetString(); }
		public string getDescription() { return good.GetProperty("description").GetString(); }
		public int getMainCurrency() { return good.GetProperty("main").GetInt32(); }
	}
}

namespace com.welderexunity.Unity
{
	using T = com.welderex.TrialPayAction.TrialPayAction;

	public static class WelderexTrialPayAction
	{
		static Records Store
		{
			get
			{
				bool seeded = Records.Has("TrialPayAction");
				Records store = Records.Of("TrialPayAction", new[] { "revenue", "currencyKind", "quantity", "promotion", "kind", "date", "virtualGood", "user" }, v => new T(v));
				if (seeded) return store;
				foreach (JsonElement offer in Welderex.Backend.catalog.GetProperty("trialPayActions").EnumerateArray())
				{
					var action = new T();
					foreach (JsonProperty p in offer.EnumerateObject())
						action[p.Name] = p.Value.ValueKind == JsonValueKind.String ? (object)p.Value.GetString() : p.Value.GetDouble();
					store.Seed(action);
				}
				return store;
			}
		}

		public static void WelderexGetTPAction(int callbackId) { Store.GetArray((int)Welderex.QueryKind.FULL, callbackId); }

		public static string WelderexTrialPayActionGetTrialPayActionID(T t) { return (string)t["id"]; }
		public static void WelderexTrialPayActionSetTrialPayActionID(T t, string value) { t["id"] = value; }
		public static double WelderexTrialPayActionGetTrialPayActionLastUpdate(T t) { return Fields.Double(t, "lastUpdate"); }
		public static float WelderexTrialPayActionGetTrialPayActionRevenue(T t) { return Fields.Float(t, "revenue"); }
		public static void WelderexTrialPayActionSetTrialPayActionRevenue(T t, float value) { t["revenue"] = value; }
		public static int WelderexTrialPayActionGetTrialPayActionCurrencyKind(T t) { return Fields.Int(t, "currencyKind"); }
		public static void WelderexTrialPayActionSetTrialPayActionCurrencyKind(T t, int value) { t["currencyKind"] = value; }
		public static int WelderexTrialPayActionGetTrialPayActionQuantity(T t) { return Fields.Int(t, "quantity"); }
		public static void WelderexTrialPayActionSetTrialPayActionQuantity(T t, int value) { t["quantity"] = value; }
		public static string WelderexTrialPayActionGetTrialPayActionPromotion(T t) { return (string)t["promotion"]; }
		public static void WelderexTrialPayActionSetTrialPayActionPromotion(T t, string value) { t["promotion"] = value; }
		public static int WelderexTrialPayActionGetTrialPayActionKind(T t) { return Fields.Int(t, "kind"); }
		public static void WelderexTrialPayActionSetTrialPayActionKind(T t, int value) { t["kind"] = value; }
		public static double WelderexTrialPayActionGetTrialPayActionDate(T t) { return Fields.Double(t, "date"); }
		public static void WelderexTrialPayActionSetTrialPayActionDate(T t, long value) { t["date"] = (double)value; }
		public static string WelderexTrialPayActionGetTrialPayActionUser(T t) { return (string)t["user"]; }
		public static void WelderexTrialPayActionSetTrialPayActionUser(T t, string value) { t["user"] = value; }

		/// <summary>The catalog good the offer rewards.</summary>
		public static com.welderex.VirtualGood.VirtualGood WelderexTrialPayActionGetTrialPayActionVirtualGood(T t)
		{
			JsonElement good = Welderex.Backend.catalog.GetProperty("goods").EnumerateArray().FirstOrDefault(g => g.GetProperty("id").GetString() == (string)t["virtualGood"]);
			return good.ValueKind == JsonValueKind.Undefined ? null : new com.welderex.VirtualGood.VirtualGood(good);
		}
		public static void WelderexTrialPayActionSetTrialPayActionVirtualGood(T t, com.welderex.VirtualGood.VirtualGood value) { t["virtualGood"] = value != null ? value.getId() : null; }
	}

	public static class WelderexCore
	{
		public static long WelderexGetServerTime() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
	}
}

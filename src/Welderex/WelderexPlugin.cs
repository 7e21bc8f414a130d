/*
 * Wraps an Android-side achievement record for Unity. Each Achievement pairs a raw JNI pointer
 * with an AndroidJavaObject, and every property read or write is forwarded to static methods of
 * one shared Java helper class along with that object. Asynchronous calls take the next id from
 * Core.currentCallbackID, keep the delegate in Core.keptCallbacks, register it with the native
 * library under that id, and then start the Java call with the same id. Array results arrive as a
 * JNI array of arrays, which is flattened into one Achievement[]; the coroutine versions do this
 * one inner array at a time and leave the result in the static finalAchievement. A listener
 * MonoBehaviour relays string notifications to a static event, and Core holds the shared callback
 * state and a server-time query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Welderex
{
	public class Achievement
	{
		// Structs

		public struct AchievementArray
		{
			/// <summary>
			/// Must equal the summed length of all inner arrays, because GetAchievementArray
			/// allocates its result with exactly this size before filling it.
			/// </summary>
			public int ArraySize;
			/// <summary>
			/// JNI reference to an outer Java array whose elements are themselves arrays of
			/// achievement objects.
			/// </summary>
			public IntPtr Array;
		}

		// Callbacks

		public delegate void GetAchievementFinished (bool success, Error error, IntPtr achievementPtr);
		public delegate void GetAchievementArrayFinished (bool success, Error error, AchievementArray achievementArrayPtr);

		//setting static callbacks

		[DllImport("Welderex")]
		static public extern void setGetObjectFinished(GetAchievementFinished callback, int uniqueActionID); 

		/// <summary>
		/// Like setGetObjectFinished, this receives the same id the caller then passes to Java,
		/// which ties the native answer to its delegate.
		/// </summary>
		[DllImport("Welderex")]
		static public extern void setGetObjectArrayFinished(GetAchievementArrayFinished callback, int uniqueActionID);

		/// <summary>
		/// Filled only when one of the two coroutines runs to its end, so it keeps the previous
		/// run's value until then and is null when the outer array was empty.
		/// </summary>
		static public Achievement[] finalAchievement;

		// Variables

		private static AndroidJavaClass javaUnityWelderexAchievement;
		/// <summary>
		/// The Java object that every property call hands to the helper class.
		/// </summary>
		public AndroidJavaObject innerAchievementJavaObject;
		/// <summary>
		/// Raw JNI pointer. The no-argument constructor takes it from the Java object, while the
		/// other constructors receive it from the caller.
		/// </summary>
		public IntPtr innerAchievement;

		//Constructors

		public Achievement (IntPtr achievementPtr)
		{
			this.innerAchievement = achievementPtr;
			// The helper class is created lazily and shared by all instances. Static entry points
			// repeat this check because they can run before any constructor has.
			if (javaUnityWelderexAchievement == null) {
				javaUnityWelderexAchievement = new AndroidJavaClass ("com.welderexunity.Unity.WelderexAchievement");
			}
			if (this.innerAchievementJavaObject == null) {
				// In a fresh instance this field is always null, so a new Java Achievement is
				// always built here from the pointer.
				this.innerAchievementJavaObject = new AndroidJavaObject ("com.welderex.Achievement.Achievement", innerAchievement);
			}
		}

		/// <summary>
		/// Wraps an existing pointer and Java object pair without creating anything on the Java
		/// side. The array conversions use this form.
		/// </summary>
		public Achievement (IntPtr achievementPtr, AndroidJavaObject achievementJavaObject)
		{
			this.innerAchievement = achievementPtr;
			this.innerAchievementJavaObject = achievementJavaObject;
			if (javaUnityWelderexAchievement == null) {
				javaUnityWelderexAchievement = new AndroidJavaClass ("com.welderexunity.Unity.WelderexAchievement");
			}
		}

		public Achievement ()
		{
			if (javaUnityWelderexAchievement == null) {
				javaUnityWelderexAchievement = new AndroidJavaClass ("com.welderexunity.Unity.WelderexAchievement");
			}
			// Creates an empty Java achievement and then takes its raw pointer, so both fields
			// refer to the same object.
			this.innerAchievementJavaObject = new AndroidJavaObject ("com.welderex.Achievement.Achievement");
			this.innerAchievement = this.innerAchievementJavaObject.GetRawObject ();
		}

		//Static Methods

		public static Achievement[] GetAchievementArray (AchievementArray achievementArray)
		{
			// count runs on across inner arrays, so order is kept. For example, [[a,b],[c]] with
			// ArraySize 3 gives [a,b,c].
			Achievement[] toReturn = new Achievement[achievementArray.ArraySize];
			var bigArray = AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]> (achievementArray.Array);
			int count = 0;
			foreach (AndroidJavaObject tempJavaObject in bigArray) {
				foreach (AndroidJavaObject tempObj in AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]> (tempJavaObject.GetRawObject())) {
					toReturn [count] = new Achievement (tempObj.GetRawObject (), tempObj);
					count++;
				}
			}
			return toReturn;
		}

		//Properties

		public string AchievementID {
			get {
				// Nothing is cached on the C# side. Each get or set is a separate JNI call to the
				// helper.
				return javaUnityWelderexAchievement.CallStatic<string> ("WelderexAchievementGetAchievementID", innerAchievementJavaObject);
			}
			set {
				javaUnityWelderexAchievement.CallStatic ("WelderexAchievementSetAchievementID", innerAchievementJavaObject, value);
			}
		}

		public DateTime AchievementLastUpdate {
			get {				
				// Java returns milliseconds since the Unix epoch as a double. For example, 1500.0
				// gives 00:00:01.5 UTC on 1 Jan 1970, and the result's Kind is Utc.
				DateTime dt = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				double ret = javaUnityWelderexAchievement.CallStatic<double> ("WelderexAchievementGetAchievementLastUpdate", innerAchievementJavaObject);
				return dt.AddMilliseconds (ret);	
			}
		}

		// Class Properties

		public string AchievementDescription {
			get {
				return javaUnityWelderexAchievement.CallStatic<string> ("WelderexAchievementGetAchievementDescription", innerAchievementJavaObject);
			}
			set {
				javaUnityWelderexAchievement.CallStatic ("WelderexAchievementSetAchievementDescription", innerAchievementJavaObject, value);
			}
		}

		public int AchievementReward {
			get {
				return javaUnityWelderexAchievement.CallStatic<int> ("WelderexAchievementGetAchievementReward", innerAchievementJavaObject);
			}
			set {
				javaUnityWelderexAchievement.CallStatic ("WelderexAchievementSetAchievementReward", innerAchievementJavaObject, value);
			}
		}

		public int AchievementDifficulty {
			get {
				return javaUnityWelderexAchievement.CallStatic<int> ("WelderexAchievementGetAchievementDifficulty", innerAchievementJavaObject);
			}
			set {
				javaUnityWelderexAchievement.CallStatic ("WelderexAchievementSetAchievementDifficulty", innerAchievementJavaObject, value);
			}
		}

		public int AchievementTimeSec {
			get {
				return javaUnityWelderexAchievement.CallStatic<int> ("WelderexAchievementGetAchievementTimeSec", innerAchievementJavaObject);
			}
			set {
				javaUnityWelderexAchievement.CallStatic ("WelderexAchievementSetAchievementTimeSec", innerAchievementJavaObject, value);
			}
		}

		public float AchievementTimeMin {
			get {
				return javaUnityWelderexAchievement.CallStatic<float> ("WelderexAchievementGetAchievementTimeMin", innerAchievementJavaObject);
			}
			set {
				javaUnityWelderexAchievement.CallStatic ("WelderexAchievementSetAchievementTimeMin", innerAchievementJavaObject, value);
			}
		}

		// Methods

		public void Save (Action action)
		{
			if (javaUnityWelderexAchievement == null) {
				javaUnityWelderexAchievement = new AndroidJavaClass ("com.welderexunity.Unity.WelderexAchievement");	
			}
			// The id is reserved and incremented before use, and the delegate is kept and
			// registered before the Java call starts, so the callback is in place when the request
			// begins.
			var id = Core.currentCallbackID;
			Core.currentCallbackID++;
			Core.keptCallbacks [id] = action;
			Core.setActionCallback (action, id);
			javaUnityWelderexAchievement.CallStatic ("WelderexAchievementSaveWithBlock", innerAchievementJavaObject, id);
		}

		public void IncreaseField (Fields field, int val)
		{
			if (javaUnityWelderexAchievement == null) {
				javaUnityWelderexAchievement = new AndroidJavaClass ("com.welderexunity.Unity.WelderexAchievement");	
			}
			// The field goes over as both its number and its name. The C# type of val picks the
			// Java method: IncreaseField(f, 1) calls the Int method, and IncreaseField(f, 1f)
			// calls the Float one.
			javaUnityWelderexAchievement.CallStatic ("WelderexAchievementIncreaseFieldInt", innerAchievementJavaObject, (int)field, field.ToString (), val);
		}

		public void IncreaseField (Fields field, float val)
		{
			if (javaUnityWelderexAchievement == null) {
				javaUnityWelderexAchievement = new AndroidJavaClass ("com.welderexunity.Unity.WelderexAchievement");	
			}
			javaUnityWelderexAchievement.CallStatic ("WelderexAchievementIncreaseFieldFloat", innerAchievementJavaObject, (int)field, field.ToString (), val);
		}

		public void Delete (Action action)
		{
			if (javaUnityWelderexAchievement == null) {
				javaUnityWelderexAchievement = new AndroidJavaClass ("com.welderexunity.Unity.WelderexAchievement");	
			}
			var id = Core.currentCallbackID;
			Core.currentCallbackID++;
			Core.keptCallbacks [id] = action;
			Core.setActionCallback (action, id);
			javaUnityWelderexAchievement.CallStatic ("WelderexAchievementDeleteWithBlock", innerAchievementJavaObject, id);
		}

		public void UploadFile (byte[] data, Fields field, Welderex.AMAZON_FILE_TYPES fileType, string extension, Welderex.Action action)
		{
			if (javaUnityWelderexAchievement == null) {
				javaUnityWelderexAchievement = new AndroidJavaClass ("com.welderexunity.Unity.WelderexAchievement");	
			}
			var id = Core.currentCallbackID;
			Core.currentCallbackID++;
			Core.keptCallbacks [id] = action;
			Core.setActionCallback (action, id);
			// data must not be null, since data.Length is read while the arguments are built,
			// before Java is reached.
			javaUnityWelderexAchievement.CallStatic ("WelderexAchievementUploadFile", innerAchievementJavaObject, (int)field, field.ToString (), data, data.Length, (int)fileType, extension, id);
		}

		//STATIC METHODS

		public static void GetById (string id, QueryKind queryKind, GetAchievementFinished callback)
		{
			if (javaUnityWelderexAchievement == null) {
				javaUnityWelderexAchievement = new AndroidJavaClass ("com.welderexunity.Unity.WelderexAchievement");	
			}
			var cbId = Core.currentCallbackID;
			Core.currentCallbackID++;
			Core.keptCallbacks [cbId] = callback;
			// Registers the typed object callback instead of the plain Action used by the instance
			// methods.
			Achievement.setGetObjectFinished (callback, cbId);
			javaUnityWelderexAchievement.CallStatic ("WelderexAchievementGetById", id, (int)queryKind, cbId);
		}

		public static void GetArrayWithQuery (Query query, Welderex.QueryKind queryKind, GetAchievementArrayFinished callback)
		{
			if (javaUnityWelderexAchievement == null) {
				javaUnityWelderexAchievement = new AndroidJavaClass ("com.welderexunity.Unity.WelderexAchievement");	
			}
			var cbId = Core.currentCallbackID;
			Core.currentCallbackID++;
			Core.keptCallbacks [cbId] = callback;
			Achievement.setGetObjectArrayFinished (callback, cbId);
			// query must be non-null, because its Java object is read while the arguments are
			// built.
			javaUnityWelderexAchievement.CallStatic ("WelderexAchievementGetArrayWithQuery", query.innerQueryJavaObject, (int)queryKind, cbId);
		}

		public static void GetLocalArrayWithRawSqlQuery (string rawQuery, GetAchievementArrayFinished callback)
		{
			if (javaUnityWelderexAchievement == null) {
				javaUnityWelderexAchievement = new AndroidJavaClass ("com.welderexunity.Unity.WelderexAchievement");	
			}
			var cbId = Core.currentCallbackID;
			Core.currentCallbackID++;
			Core.keptCallbacks [cbId] = callback;
			Achievement.setGetObjectArrayFinished (callback, cbId);
			// The query text is passed to Java unchanged.
			javaUnityWelderexAchievement.CallStatic ("WelderexAchievementGetLocalArrayWithRawSqlQuery", rawQuery, cbId);
		}

		public static Achievement[] GetArrayWithQuerySync (Query query, Welderex.QueryKind queryKind)
		{
			if (javaUnityWelderexAchievement == null) {
				javaUnityWelderexAchievement = new AndroidJavaClass ("com.welderexunity.Unity.WelderexAchievement");	
			}
			// A plain JNI call, so it blocks the calling thread until Java returns the outer
			// array.
			var bigArray = javaUnityWelderexAchievement.CallStatic<AndroidJavaObject[]> ("WelderexAchievementGetArrayWithQuerySync", query.innerQueryJavaObject, (int)queryKind);

			// Stays null when the outer array is empty, so callers get null rather than an empty
			// array.
			Achievement[] achievementInner = null;

			foreach (AndroidJavaObject tempJavaObject in bigArray) {
				var InnerArray = AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]> (tempJavaObject.GetRawObject ());
				Achievement[] achievementtemp = new Achievement[InnerArray.Length];
				int i = 0;
				foreach (AndroidJavaObject tempObj in InnerArray) {
					achievementtemp [i] = new Achievement (tempObj.GetRawObject (), tempObj);
					i++;
				}
				if (achievementInner == null) {
					achievementInner = achievementtemp;
				} else {
					// Each inner array is appended by allocating a new array and copying both
					// parts. With inner arrays of sizes 2, 3 and 4, the lengths go 2, then 5, then
					// 9, and the first two elements are copied twice.
					var firstOne = achievementInner;
					achievementInner = new Achievement[firstOne.Length + achievementtemp.Length];
					firstOne.CopyTo (achievementInner, 0);
					achievementtemp.CopyTo (achievementInner, firstOne.Length);
				}
			}
			return achievementInner;
		}

		public static int UpdateLocalStorage (Query query, QueryKind queryKind)
		{
			if (javaUnityWelderexAchievement == null) {
				javaUnityWelderexAchievement = new AndroidJavaClass ("com.welderexunity.Unity.WelderexAchievement");	
			}
			// Returns whatever int the Java method reports, with no further handling here.
			return javaUnityWelderexAchievement.CallStatic<int> ("WelderexAchievementUpdateLocalStorage", query.innerQueryJavaObject, (int)queryKind);
		}

		//MONOBEHAVIOUR METHODS
		public static IEnumerator GetArrayWithQuerySyncIEnumerator (Query query, Welderex.QueryKind queryKind)
		{
			// The Java fetch still happens in one blocking call before the first yield. Only the
			// conversion is spread out, with a 0.2 second pause after each inner array, and this
			// needs StartCoroutine for the waits to take effect.
			if (javaUnityWelderexAchievement == null) {
				javaUnityWelderexAchievement = new AndroidJavaClass ("com.welderexunity.Unity.WelderexAchievement");	
			}
			var bigArray = javaUnityWelderexAchievement.CallStatic<AndroidJavaObject[]> ("WelderexAchievementGetArrayWithQuerySync", query.innerQueryJavaObject, (int)queryKind);
			Achievement[] achievementInner = null;
			for (int i = 0; i < bigArray.Length; i++) {
				var tempJavaObject = bigArray [i];
				var InnerArray = AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]> (tempJavaObject.GetRawObject ());
				Achievement[] achievementtemp = new Achievement[InnerArray.Length];
				int j = 0;
				foreach (AndroidJavaObject tempObj in InnerArray) {
					achievementtemp [j] = new Achievement (tempObj.GetRawObject (), tempObj);
					j++;
				}
				if (achievementInner == null) {
					achievementInner = achievementtemp;
				} else {
					var firstOne = achievementInner;
					achievementInner = new Achievement[firstOne.Length + achievementtemp.Length];
					firstOne.CopyTo (achievementInner, 0);
					achievementtemp.CopyTo (achievementInner, firstOne.Length);
				}
				yield return new WaitForSeconds(0.2f);
			}
			// Set only after the last inner array is processed. With three inner arrays, that is
			// after about 0.6 seconds of waiting.
			finalAchievement = achievementInner;
		}

		public static IEnumerator GetAchievementArrayIEnumerator (Achievement.AchievementArray achievementArray)
		{
			// Same flattening as GetAchievementArray, but the result is allocated from ArraySize
			// up front and filled across several frames.
			Achievement[] achievementInner = new Achievement[achievementArray.ArraySize];
			var bigArray = AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]> (achievementArray.Array);
			int count = 0;
			for (int i = 0; i < bigArray.Length; i++) {
				var tempJavaObject = bigArray [i];

				foreach (AndroidJavaObject tempObj in AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]> (tempJavaObject.GetRawObject())) {
					achievementInner [count] = new Achievement (tempObj.GetRawObject (), tempObj);
					count++;
				}
				yield return new WaitForSeconds(0.2f);
			}
			finalAchievement = achievementInner;
		}
	}
}

//LISTENERS
public class WelderexListener : MonoBehaviour
{
	void Awake ()
	{
		// Keeps the listener's GameObject alive across scene loads, so the event source stays
		// present after scene changes.
		DontDestroyOnLoad (gameObject);
	}

	public delegate void delegateWelderexNotification (string val);

	public static event delegateWelderexNotification WelderexNotificationEvent;

	public void methodWelderexNotification (string val)
	{
		// Without this check, raising the event with no subscribers would throw. In that case the
		// value is simply dropped.
		if (WelderexNotificationEvent != null) {
			WelderexNotificationEvent (val);
		}
	}
}

/// <summary>
/// Unity's AOT builds look for an attribute of this name on methods handed to native code as
/// callbacks. It stores nothing and ignores its Type argument.
/// </summary>
[AttributeUsage (AttributeTargets.Method)]
public sealed class MonoPInvokeCallbackAttribute:System.Attribute
{
	public MonoPInvokeCallbackAttribute (System.Type t)
	{
	}
};

namespace Welderex
{
	public class Core
	{
		//setting static callbacks

		[DllImport("Welderex")]
		static public extern void setActionCallback( Action callback, int uniqueActionID );

		/// <summary>
		/// The callbacks handed to native code, under their request's id. Native code holds only a
		/// pointer, so without this the collector could free a callback before its answer comes.
		/// </summary>
		public static Dictionary<int, Delegate> keptCallbacks = new Dictionary<int, Delegate> ();

		/// <summary>
		/// Starts at 1 and grows by one with each request, so id 0 is never handed out.
		/// </summary>
		public static int currentCallbackID = 1;
		//STATIC METHODS
		public static bool isDoneLoading ()
		{
			// Always reports done. No state is checked.
			return true;
		}

		public static IAP_STATUS IAPStatus ()
		{
			// Always returns SUCCESS, whatever the purchase state.
			return IAP_STATUS.SUCCESS;
		}

		public static IAP_STATUS ReValidateStatus ()
		{
			// Always returns SUCCESS without revalidating anything.
			return IAP_STATUS.SUCCESS;
		}

		public static long GetServerTime() {
			// Unlike the cached helper in Achievement, this Java class is created for each call
			// and disposed by the using block. The long comes back exactly as Java returns it.
			using (AndroidJavaClass javaUnityWelderexCore = new AndroidJavaClass ("com.welderexunity.Unity.WelderexCore")) {
				return javaUnityWelderexCore.CallStatic<long> ("WelderexGetServerTime");
			}
		}
	}
}

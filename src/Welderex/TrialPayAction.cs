/*
 * Wraps a Java-side trial-pay action object for Unity, reading and writing each field through
 * static calls on a Java helper class that take the wrapped Java object. GetTrialPayActions stores
 * the caller's callback in a static field, registers a native handler under a fresh callback
 * number and asks the Java side to start the fetch. Native code later calls HandleResponse, which
 * unpacks the returned nested Java arrays into wrappers and passes them to the stored callback.
 * The helper class handle is shared by all instances and created on first use by either
 * constructor or by the fetch. There is one callback slot, so a second fetch made before the first
 * reply replaces the first caller's callback.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
namespace Welderex
{
	public class TrialPayAction
	{
		public delegate void GetTrialPayActionArrayFinished(bool success, Error error, TrialPayAction[] result);
		/// <summary>
		/// Describes an array handed over by native code: ArraySize is the total number of actions,
		/// and Array is a JNI reference to an outer Java array whose elements are themselves arrays
		/// of action objects.
		/// </summary>
		public struct TrialPayActionArray {
			public int ArraySize;
			public IntPtr Array;
		}
		private delegate void GetTrialPayActionArrayFinishedInner(bool success, Error error, TrialPayActionArray trialPayActionArrayPtr);

		[DllImport("Welderex")]
		private static extern void setGetObjectArrayFinished(GetTrialPayActionArrayFinishedInner callback, int uniqueActionID);
		/// <summary>
		/// Callback of the pending fetch: set by GetTrialPayActions and cleared by HandleResponse
		/// before it is invoked.
		/// </summary>
		private static GetTrialPayActionArrayFinished kCallback;
		/// <summary>
		/// The handler native code calls, kept here so the collector never frees it while native
		/// code holds it.
		/// </summary>
		private static readonly GetTrialPayActionArrayFinishedInner kHandleResponse = new GetTrialPayActionArrayFinishedInner (HandleResponse);

		/// <summary>
		/// Shared handle to the Java helper class that every property accessor calls through; it
		/// stays null until a constructor or GetTrialPayActions creates it.
		/// </summary>
		private static AndroidJavaClass javaUnityWelderexTrialPayAction;
		public AndroidJavaObject innerTrialPayActionJavaObject;
		public IntPtr innerTrialPayAction;
		
		/// <summary>
		/// Wraps an existing Java object; the pointer and the Java object are expected to refer to
		/// the same object, as GetTrialPayActionArray passes them.
		/// </summary>
		public TrialPayAction(IntPtr trialPayActionPtr, AndroidJavaObject trialPayActionJavaObject)
		{
			innerTrialPayAction = trialPayActionPtr;
			innerTrialPayActionJavaObject = trialPayActionJavaObject;
			if (javaUnityWelderexTrialPayAction == null) {
				javaUnityWelderexTrialPayAction = new AndroidJavaClass ("com.welderexunity.Unity.WelderexTrialPayAction");
			}
		}

		public TrialPayAction()
		{
			if (javaUnityWelderexTrialPayAction == null) {
				javaUnityWelderexTrialPayAction = new AndroidJavaClass ("com.welderexunity.Unity.WelderexTrialPayAction");
			}
			innerTrialPayActionJavaObject = new AndroidJavaObject("com.welderex.TrialPayAction.TrialPayAction");
			// The raw pointer is taken from the newly created Java object, so both inner fields
			// refer to it.
			innerTrialPayAction = innerTrialPayActionJavaObject.GetRawObject();
		}

		[MonoPInvokeCallback(typeof(GetTrialPayActionArrayFinishedInner))]
		private static void HandleResponse(bool success, Error error, TrialPayActionArray trialPayActionArrayPtr)
		{
			TrialPayAction[] trialPayActionArray = null;
			// On failure or an empty result the array stays null, so the callback gets null rather
			// than an empty array.
			if (success && (trialPayActionArrayPtr.ArraySize > 0))
			{
				trialPayActionArray = GetTrialPayActionArray(trialPayActionArrayPtr);
			}
			
			// The callback is cleared before it is called, so each request reports once, a late
			// second response reaches no one, and a request made from the callback keeps its own.
			GetTrialPayActionArrayFinished callback = kCallback;
			kCallback = null;
			if (callback != null) {
				callback(success, error, trialPayActionArray);
			}
		}

		/// <summary>
		/// Flattens the two-level array in order, one wrapper per inner element. ArraySize must
		/// equal the sum of the inner lengths: outer arrays holding 2 and 3 actions need ArraySize
		/// 5, and a larger value leaves trailing null entries.
		/// </summary>
		public static TrialPayAction[] GetTrialPayActionArray(TrialPayActionArray trialPayActionsArray) {
			TrialPayAction[] trialPayArray = new TrialPayAction[trialPayActionsArray.ArraySize];
			AndroidJavaObject[] arrayOfTrialPayActionArrays = AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]> (trialPayActionsArray.Array);
			int count = 0;
			foreach (AndroidJavaObject trialPayActionArray in arrayOfTrialPayActionArrays) {
				AndroidJavaObject[] trialPayActionArr = AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]> (trialPayActionArray.GetRawObject ());
				foreach (AndroidJavaObject trialPayActionJavaObject in trialPayActionArr) {
					trialPayArray[count] = new TrialPayAction (trialPayActionJavaObject.GetRawObject(), trialPayActionJavaObject);
					count++;
				}
			}
			return trialPayArray;
		}
		
		public string TrialPayActionID {
			get { return javaUnityWelderexTrialPayAction.CallStatic<string>("WelderexTrialPayActionGetTrialPayActionID", this.innerTrialPayActionJavaObject);}
			set { javaUnityWelderexTrialPayAction.CallStatic("WelderexTrialPayActionSetTrialPayActionID", this.innerTrialPayActionJavaObject, value);}
		}
		public DateTime TrialPayActionLastUpdate {
			// The Java side returns milliseconds since the Unix epoch as a double, added to
			// 1970-01-01 UTC; for example, 86400000 gives 2 January 1970 00:00 UTC. This property
			// has no setter.
			get { return new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds( javaUnityWelderexTrialPayAction.CallStatic<double>("WelderexTrialPayActionGetTrialPayActionLastUpdate", this.innerTrialPayActionJavaObject));}
		}
		public float TrialPayActionRevenue {
			get { return javaUnityWelderexTrialPayAction.CallStatic<float>("WelderexTrialPayActionGetTrialPayActionRevenue", this.innerTrialPayActionJavaObject);}
			set { javaUnityWelderexTrialPayAction.CallStatic("WelderexTrialPayActionSetTrialPayActionRevenue", this.innerTrialPayActionJavaObject, value);}
		}
		public TRIAL_PAY_KIND TrialPayActionCurrencyKind {
			get { return javaUnityWelderexTrialPayAction.CallStatic<TRIAL_PAY_KIND>("WelderexTrialPayActionGetTrialPayActionCurrencyKind", this.innerTrialPayActionJavaObject);}
			set { javaUnityWelderexTrialPayAction.CallStatic("WelderexTrialPayActionSetTrialPayActionCurrencyKind", this.innerTrialPayActionJavaObject, value);}
		}
		public int TrialPayActionQuantity {
			get { return javaUnityWelderexTrialPayAction.CallStatic<int>("WelderexTrialPayActionGetTrialPayActionQuantity", this.innerTrialPayActionJavaObject);}
			set { javaUnityWelderexTrialPayAction.CallStatic("WelderexTrialPayActionSetTrialPayActionQuantity", this.innerTrialPayActionJavaObject, value);}
		}
		public string TrialPayActionPromotion {
			get { return javaUnityWelderexTrialPayAction.CallStatic<string>("WelderexTrialPayActionGetTrialPayActionPromotion", this.innerTrialPayActionJavaObject);}
			set { javaUnityWelderexTrialPayAction.CallStatic("WelderexTrialPayActionSetTrialPayActionPromotion", this.innerTrialPayActionJavaObject, value);}
		}
		public Currency TrialPayActionKind {
			get { return javaUnityWelderexTrialPayAction.CallStatic<Currency>("WelderexTrialPayActionGetTrialPayActionKind", this.innerTrialPayActionJavaObject);}
			set { javaUnityWelderexTrialPayAction.CallStatic("WelderexTrialPayActionSetTrialPayActionKind", this.innerTrialPayActionJavaObject, value);}
		}
		public DateTime TrialPayActionDate {
			get { return new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds( javaUnityWelderexTrialPayAction.CallStatic<double>("WelderexTrialPayActionGetTrialPayActionDate", this.innerTrialPayActionJavaObject));}
			// Reverses the getter: the epoch is subtracted and the cast to long drops fractional
			// milliseconds, so 1970-01-01 00:00:01.5 UTC is sent as 1500. Subtract ignores
			// DateTimeKind, so the value's ticks are read as UTC.
			set { long aTimestamp = (long)(value.Subtract (new System.DateTime (1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc))).TotalMilliseconds; javaUnityWelderexTrialPayAction.CallStatic("WelderexTrialPayActionSetTrialPayActionDate", this.innerTrialPayActionJavaObject, aTimestamp); }
		}
		public VirtualGood TrialPayActionVirtualGood {
			// Wraps the returned Java object together with its raw pointer in a new VirtualGood on
			// every read.
			get { AndroidJavaObject virtualGood = javaUnityWelderexTrialPayAction.CallStatic<AndroidJavaObject>("WelderexTrialPayActionGetTrialPayActionVirtualGood", this.innerTrialPayActionJavaObject); return new VirtualGood(virtualGood.GetRawObject(), virtualGood);}
			// Only the VirtualGood's wrapped Java object is passed to the Java side.
			set { javaUnityWelderexTrialPayAction.CallStatic("WelderexTrialPayActionSetTrialPayActionVirtualGood", this.innerTrialPayActionJavaObject, value.innerVirtualGoodJavaObject);}
		}
		public string TrialPayActionUser {
			get { return javaUnityWelderexTrialPayAction.CallStatic<string>("WelderexTrialPayActionGetTrialPayActionUser", this.innerTrialPayActionJavaObject);}
			set { javaUnityWelderexTrialPayAction.CallStatic("WelderexTrialPayActionSetTrialPayActionUser", this.innerTrialPayActionJavaObject, value);}
		}
		
		public static void GetTrialPayActions(GetTrialPayActionArrayFinished callback)
		{
			if (javaUnityWelderexTrialPayAction == null) {
				javaUnityWelderexTrialPayAction = new AndroidJavaClass ("com.welderexunity.Unity.WelderexTrialPayAction");
			}
			// The callback is stored before the fetch starts, so a reply that arrives during the
			// Java call still finds it.
			kCallback = callback;
			// The callback number comes from Core's shared counter, which is then advanced, so
			// consecutive fetches get distinct numbers.
			int callbackID = Core.currentCallbackID;
			Core.currentCallbackID = Core.currentCallbackID + 1;
			// The handler is registered for this number before the Java fetch begins, so native
			// code knows where to deliver the reply.
			setGetObjectArrayFinished (kHandleResponse, callbackID);
			javaUnityWelderexTrialPayAction.CallStatic ("WelderexGetTPAction", callbackID);
		}
	}
}

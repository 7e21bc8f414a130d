/*
 * Wraps a mission record held on the Java side of an Android Unity build, reaching it through
 * static calls on one Java helper class and through a native library that registers completion
 * callbacks. Each instance pairs a Java object with its raw pointer, and its properties forward
 * every get and set to the helper class. Asynchronous operations take the next
 * Core.currentCallbackID, store the delegate in Core.keptCallbacks, register it under that ID, and
 * then call Java with the same ID. Array results come back as an array of Java arrays and are
 * flattened into one Mission array, either at once or across coroutine frames into finalMission.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections;
using System;
using System.Collections.Generic;
namespace Welderex{
	public class Mission {
		/// <summary>
		/// Written only at the end of the two coroutine methods, so it holds the last completed
		/// result and stays unchanged while a coroutine is still yielding.
		/// </summary>
		public static Mission[] finalMission; 
		/// <summary>
		/// Registers a single-mission callback with the native library under an action ID, so a
		/// later completion can be matched to the Java call that carried the same ID.
		/// </summary>
		[DllImport("Welderex")]
		extern static public void setGetObjectFinished (GetMissionFinished callback,int uniqueActionID);
		
		[DllImport("Welderex")]
		extern static public void setGetObjectArrayFinished (GetMissionArrayFinished callback,int uniqueActionID);
		
		/// <summary>
		/// Shared by all instances and created lazily; every constructor and static entry point
		/// creates it if it is still null, so the property accessors can use it without a check.
		/// </summary>
		private static AndroidJavaClass javaUnityWelderexMission;
		public AndroidJavaObject innerMissionJavaObject;
		/// <summary>
		/// Raw JNI handle of the Java object; the pointer-taking constructors take it as given,
		/// while the parameterless constructor reads it from the newly created Java object.
		/// </summary>
		public IntPtr innerMission;
		
		/// <summary>
		/// Builds a new Java Mission object from an existing raw handle, for callers that hold only
		/// the pointer.
		/// </summary>
		public Mission (IntPtr missionPtr) {
			innerMission = missionPtr;
			if (javaUnityWelderexMission == null) {
				javaUnityWelderexMission = new AndroidJavaClass ("com.welderexunity.Unity.WelderexMission");
			}
			if (innerMissionJavaObject == null) {
				innerMissionJavaObject = new AndroidJavaObject ("com.welderex.Mission.Mission", innerMission);
			}
		}
		
		/// <summary>
		/// Used when flattening query results, where both the handle and its AndroidJavaObject
		/// wrapper are already available, so no new Java object is created.
		/// </summary>
		public Mission (IntPtr missionPtr, AndroidJavaObject missionJavaObject) {
			innerMission = missionPtr;
			innerMissionJavaObject = missionJavaObject;
			if (javaUnityWelderexMission == null) {
				javaUnityWelderexMission = new AndroidJavaClass ("com.welderexunity.Unity.WelderexMission");
			}
		}
		
		/// <summary>
		/// Creates an empty Java Mission and derives innerMission from it, so both representations
		/// refer to the same new object.
		/// </summary>
		public Mission () {
			if (javaUnityWelderexMission == null) {
				javaUnityWelderexMission = new AndroidJavaClass ("com.welderexunity.Unity.WelderexMission");
			}
			innerMissionJavaObject = new AndroidJavaObject ("com.welderex.Mission.Mission");
			innerMission = innerMissionJavaObject.GetRawObject();
		}

		#region Structs
		/// <summary>
		/// ArraySize is the total number of missions, and Array is a raw JNI handle to an outer
		/// array whose elements are themselves arrays of mission objects.
		/// </summary>
		public struct MissionArray {
			public int ArraySize;
			public IntPtr Array;
		}
		#endregion
		
		#region Delegates
		
		/// <summary>
		/// missionPtr is a raw handle that can be passed to the Mission(IntPtr) constructor.
		/// </summary>
		public delegate void GetMissionFinished(bool success, Error error, IntPtr missionPtr);
		
		public delegate void GetMissionArrayFinished(bool success, Error error, MissionArray missionArrayPtr);
		
		/// <summary>
		/// Fills the result in order across all inner arrays; for example, inner arrays of 2 and 3
		/// elements produce indexes 0 to 4. ArraySize must be at least the total element count, or
		/// the index runs past the array and throws.
		/// </summary>
		public static Mission[] GetMissionArray(MissionArray missionArray){ 
			Mission[] unityMissionArrayTemp;
			
			unityMissionArrayTemp = new Mission[missionArray.ArraySize];
			
			AndroidJavaObject[] BigArray = AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]>(missionArray.Array);
			int count=0;
			foreach(AndroidJavaObject innerObj in BigArray){
				// Each outer element is itself a JNI array and must be converted again before its
				// missions can be reached.
				foreach(AndroidJavaObject temp in AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]>(innerObj.GetRawObject())){
					unityMissionArrayTemp[count] = new Mission(temp.GetRawObject(),temp);
					count++;
				}
			}
			return unityMissionArrayTemp;
		}
		
		#endregion 
		public string MissionID {
			get {
				return javaUnityWelderexMission.CallStatic<string>("WelderexMissionGetMissionID",innerMissionJavaObject);
			}
			set {
				javaUnityWelderexMission.CallStatic("WelderexMissionSetMissionID",innerMissionJavaObject,value);
			}
		}
		
		public DateTime MissionLastUpdate {
			get {
				// Java returns milliseconds since the Unix epoch as a double, which is added to
				// midnight 1970-01-01 UTC; for example, 86,400,000 gives 1970-01-02 00:00 UTC.
				return new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddMilliseconds(javaUnityWelderexMission.CallStatic<double>("WelderexMissionGetMissionLastUpdate",innerMissionJavaObject));
			}
		}
		
		public string MissionDescription {
			get {
				return javaUnityWelderexMission.CallStatic<string>("WelderexMissionGetMissionDescription",innerMissionJavaObject);
			}
			set {
				javaUnityWelderexMission.CallStatic("WelderexMissionSetMissionDescription",innerMissionJavaObject,value);
			}
		}
		
		public int MissionReward {
			get {
				return javaUnityWelderexMission.CallStatic<int>("WelderexMissionGetMissionReward",innerMissionJavaObject);
			}
			set {
				javaUnityWelderexMission.CallStatic("WelderexMissionSetMissionReward",innerMissionJavaObject,value);
			}
		}
		
		public int MissionDifficulty {
			get {
				return javaUnityWelderexMission.CallStatic<int>("WelderexMissionGetMissionDifficulty",innerMissionJavaObject);
			}
			set {
				javaUnityWelderexMission.CallStatic("WelderexMissionSetMissionDifficulty",innerMissionJavaObject,value);
			}
		}
		
		public int MissionTimeSec {
			get {
				return javaUnityWelderexMission.CallStatic<int>("WelderexMissionGetMissionTimeSec",innerMissionJavaObject);
			}
			set {
				javaUnityWelderexMission.CallStatic("WelderexMissionSetMissionTimeSec",innerMissionJavaObject,value);
			}
		}
		
		public float MissionTimeMin {
			get {
				return javaUnityWelderexMission.CallStatic<float>("WelderexMissionGetMissionTimeMin",innerMissionJavaObject);
			}
			set {
				javaUnityWelderexMission.CallStatic("WelderexMissionSetMissionTimeMin",innerMissionJavaObject,value);
			}
		}
		
		/// <summary>
		/// Java completes the save later and signals through the registered callback ID; the method
		/// returns as soon as the call is started.
		/// </summary>
		public void Save(Action action){
			if (javaUnityWelderexMission == null) {
				javaUnityWelderexMission = new AndroidJavaClass ("com.welderexunity.Unity.WelderexMission");
			}
			// Reads the ID and then increments the shared counter, so each pending operation gets
			// a distinct ID as long as calls are not interleaved across threads.
			int saveUniqueActionID = Core.currentCallbackID;
			Core.currentCallbackID++;
			// Storing the delegate keeps a managed reference to it while the operation is pending.
			Core.keptCallbacks[saveUniqueActionID] = action;
			Core.setActionCallback(action,saveUniqueActionID);
			javaUnityWelderexMission.CallStatic("WelderexMissionSaveWithBlock",innerMissionJavaObject,saveUniqueActionID);
		}
		
		public  void IncreaseField (Fields field,int val){
			if (javaUnityWelderexMission == null) {
				javaUnityWelderexMission = new AndroidJavaClass ("com.welderexunity.Unity.WelderexMission");
			}
			// Sends both the enum's integer value and its name, so Java receives the field in both
			// forms; the value is added to the current field value rather than replacing it.
			javaUnityWelderexMission.CallStatic ("WelderexMissionIncreaseFieldInt",innerMissionJavaObject, (int)field, field.ToString () ,val);
		}
		
		public  void IncreaseField (Fields field,float val){
			if (javaUnityWelderexMission == null) {
				javaUnityWelderexMission = new AndroidJavaClass ("com.welderexunity.Unity.WelderexMission");
			}
			javaUnityWelderexMission.CallStatic ("WelderexMissionIncreaseFieldFloat",innerMissionJavaObject, (int)field, field.ToString () ,val);
		}
		
		/// <summary>
		/// Follows the same callback-ID protocol as Save, using a different Java entry point.
		/// </summary>
		public void Delete(Action action){
			if (javaUnityWelderexMission == null) {
				javaUnityWelderexMission = new AndroidJavaClass ("com.welderexunity.Unity.WelderexMission");
			}
			int deleteUniqueActionID = Core.currentCallbackID;
			Core.currentCallbackID++;
			Core.keptCallbacks[deleteUniqueActionID] = action;
			Core.setActionCallback(action,deleteUniqueActionID);
			javaUnityWelderexMission.CallStatic("WelderexMissionDeleteWithBlock",innerMissionJavaObject,deleteUniqueActionID);
		}
		
		/// <summary>
		/// data.Length is passed separately alongside the bytes, and fileType is sent as its
		/// integer value; a null data array throws before Java is called.
		/// </summary>
		public void UploadFile (byte[] data , Fields field , AMAZON_FILE_TYPES fileType ,  string extension , Action action){
			if (javaUnityWelderexMission == null) {
				javaUnityWelderexMission = new AndroidJavaClass ("com.welderexunity.Unity.WelderexMission");
			}
			int uploadFileUniqueActionID = Core.currentCallbackID;
			Core.currentCallbackID++;
			Core.keptCallbacks[uploadFileUniqueActionID] = action;
			Core.setActionCallback(action,uploadFileUniqueActionID);
			javaUnityWelderexMission.CallStatic ("WelderexMissionUploadFile",innerMissionJavaObject, (int)field, field.ToString () ,data,data.Length,(int)fileType,extension,uploadFileUniqueActionID);
		}
		
		/// <summary>
		/// Uses the native single-object registration rather than Core.setActionCallback, because
		/// the callback receives a success flag, an error and a mission pointer.
		/// </summary>
		public static void GetById (string id , QueryKind queryKind , GetMissionFinished callback){
			if (javaUnityWelderexMission == null) {
				javaUnityWelderexMission = new AndroidJavaClass ("com.welderexunity.Unity.WelderexMission");
			}
			int getByIdUniqueID = Core.currentCallbackID;
			Core.currentCallbackID++;
			Core.keptCallbacks[getByIdUniqueID] = callback;
			setGetObjectFinished(callback,getByIdUniqueID);
			javaUnityWelderexMission.CallStatic("WelderexMissionGetById",id,(int)queryKind,getByIdUniqueID);
		}
		
		/// <summary>
		/// Results arrive as a MissionArray in the callback, and GetMissionArray or
		/// GetMissionArrayIEnumerator can turn that into Mission objects.
		/// </summary>
		public static void GetArrayWithQuery(Query query, QueryKind queryKind , GetMissionArrayFinished callback){
			if (javaUnityWelderexMission == null) {
				javaUnityWelderexMission = new AndroidJavaClass ("com.welderexunity.Unity.WelderexMission");
			}
			int getArrayWithQueryUniqueID = Core.currentCallbackID;
			Core.currentCallbackID++;
			Core.keptCallbacks[getArrayWithQueryUniqueID] = callback;
			setGetObjectArrayFinished(callback,getArrayWithQueryUniqueID);
			javaUnityWelderexMission.CallStatic("WelderexMissionGetArrayWithQuery",query.innerQueryJavaObject,(int)queryKind,getArrayWithQueryUniqueID);
		}
		
		/// <summary>
		/// The raw SQL string is forwarded unchanged, and no query kind is sent, unlike the other
		/// query methods.
		/// </summary>
		public static void GetLocalArrayWithRawSqlQuery(string rawQuery , GetMissionArrayFinished callback){
			if (javaUnityWelderexMission == null) {
				javaUnityWelderexMission = new AndroidJavaClass ("com.welderexunity.Unity.WelderexMission");
			}
			int getLocalArrayWithRawSqlQueryUniqueActionID = Core.currentCallbackID;
			Core.currentCallbackID++;
			Core.keptCallbacks[getLocalArrayWithRawSqlQueryUniqueActionID] = callback;
			setGetObjectArrayFinished(callback,getLocalArrayWithRawSqlQueryUniqueActionID);
			javaUnityWelderexMission.CallStatic("WelderexMissionGetLocalArrayWithRawSqlQuery",rawQuery,getLocalArrayWithRawSqlQueryUniqueActionID);
		}
		
		/// <summary>
		/// Blocks the calling thread until Java returns and then flattens the nested arrays; if
		/// Java returns an empty outer array, the result is null rather than an empty array.
		/// </summary>
		public static Mission[] GetArrayWithQuerySync(Query query, QueryKind queryKind){
			if (javaUnityWelderexMission == null) {
				javaUnityWelderexMission = new AndroidJavaClass ("com.welderexunity.Unity.WelderexMission");
			}
			AndroidJavaObject[] BigArray = javaUnityWelderexMission.CallStatic<AndroidJavaObject[]>("WelderexMissionGetArrayWithQuerySync",query.innerQueryJavaObject,(int)queryKind);
			Mission[] missionInner = null;
			for(int i = 0;i<BigArray.Length;i++)
			{
				AndroidJavaObject tempJavaObject = BigArray[i];
				AndroidJavaObject[] InnerArray = AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]>(tempJavaObject.GetRawObject());
				Mission[] missiontemp = new Mission[InnerArray.Length];
				for(int j = 0; j< InnerArray.Length;j++){
					AndroidJavaObject tempObj = InnerArray[j];
					missiontemp[j] = new Mission(tempObj.GetRawObject(),tempObj);
				}
				
				// Each later batch is appended by allocating a new array and copying both parts,
				// so the existing results keep their order ahead of the new batch.
				if (missionInner == null){
					missionInner = missiontemp;
				}else{
					Mission[] firstOne = missionInner;
					missionInner = new Mission[firstOne.Length + missiontemp.Length];
					firstOne.CopyTo(missionInner, 0);
					missiontemp.CopyTo(missionInner, firstOne.Length);
				}
			}
			return missionInner;
		}
		
		/// <summary>
		/// Returns whatever integer the Java side reports, with no interpretation in this code.
		/// </summary>
		public static int UpdateLocalStorage(Query query, QueryKind queryKind){
			if (javaUnityWelderexMission == null) {
				javaUnityWelderexMission = new AndroidJavaClass ("com.welderexunity.Unity.WelderexMission");
			}
			return javaUnityWelderexMission.CallStatic<int>("WelderexMissionUpdateLocalStorage",query.innerQueryJavaObject,(int)queryKind);
		}
		
		/// <summary>
		/// Because this is an iterator, the blocking Java call runs only on the first MoveNext, for
		/// example when Unity's StartCoroutine first advances it, not when the method is called.
		/// The caller must read finalMission after the coroutine has finished.
		/// </summary>
		public static IEnumerator GetArrayWithQuerySyncIEnumerator(Query query, QueryKind queryKind){
			if (javaUnityWelderexMission == null) {
				javaUnityWelderexMission = new AndroidJavaClass ("com.welderexunity.Unity.WelderexMission");
			}
			AndroidJavaObject[] BigArray = javaUnityWelderexMission.CallStatic<AndroidJavaObject[]>("WelderexMissionGetArrayWithQuerySync",query.innerQueryJavaObject,(int)queryKind);
			Mission[] missionInner = null;
			for(int i = 0;i<BigArray.Length;i++){
				AndroidJavaObject tempJavaObject = BigArray[i];
				AndroidJavaObject[] InnerArray = AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]>(tempJavaObject.GetRawObject());
				Mission[] missiontemp = new Mission[InnerArray.Length];
				for(int j = 0; j< InnerArray.Length;j++){
					AndroidJavaObject tempObj = InnerArray[j];
					missiontemp[j] = new Mission(tempObj.GetRawObject(),tempObj);
				}
				
				if (missionInner == null){
					missionInner = missiontemp;
				}else{
					Mission[] firstOne = missionInner;
					missionInner = new Mission[firstOne.Length + missiontemp.Length];
					firstOne.CopyTo(missionInner, 0);
					missiontemp.CopyTo(missionInner, firstOne.Length);
				}
				// Pauses 0.2 seconds after each outer batch, so a result with n batches takes at
				// least n × 0.2 seconds to reach finalMission.
				yield return new WaitForSeconds(0.2f);
			}
			// Stays null if the outer array was empty.
			finalMission = missionInner;
		}
		
		
		/// <summary>
		/// Coroutine form of GetMissionArray with the same ArraySize requirement; it converts one
		/// outer element per step and publishes the full array only at the end.
		/// </summary>
		public static IEnumerator GetMissionArrayIEnumerator(Mission.MissionArray missionArray){ 
			Mission[] missionInner = new Mission[missionArray.ArraySize];
			
			AndroidJavaObject[] BigArray = AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]>(missionArray.Array);
			int count=0;
			foreach(AndroidJavaObject tempJavaObject in BigArray){
				foreach(AndroidJavaObject tempObj in AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]>(tempJavaObject.GetRawObject())){
					missionInner[count] = new Mission(tempObj.GetRawObject(),tempObj);
					count++;
				}
				// Yields after each outer batch rather than after each mission, so the size of a
				// batch sets how much work runs in a single frame.
				yield return new WaitForSeconds(0.2f);
			}
			finalMission = missionInner;
		}
		
		
	}
}

// Stand-in for the Java side of the Welderex SDK: the Mission and Achievement record classes and the static
// helpers the binding calls on them (com.welderexunity.Unity.WelderexMission and WelderexAchievement).
using System;
using System.Collections.Generic;
using com.welderex;

namespace com.welderex.Mission
{
	public class Mission : Record
	{
		public Mission() { }
		public Mission(IntPtr raw) : base(raw) { }
		internal Mission(Dictionary<string, object> values) : base(values) { }
	}
}

namespace com.welderex.Achievement
{
	public class Achievement : Record
	{
		public Achievement() { }
		public Achievement(IntPtr raw) : base(raw) { }
		internal Achievement(Dictionary<string, object> values) : base(values) { }
	}
}

namespace com.welderexunity.Unity
{
	using M = com.welderex.Mission.Mission;
	using A = com.welderex.Achievement.Achievement;

	static class Fields
	{
		internal static readonly string[] OfTasks = { "description", "reward", "difficulty", "timeSec", "timeMin" };
		internal static int Int(Record r, string key) { return Convert.ToInt32(r[key] ?? 0); }
		internal static float Float(Record r, string key) { return Convert.ToSingle(r[key] ?? 0f); }
		internal static double Double(Record r, string key) { return Convert.ToDouble(r[key] ?? 0.0); }
	}

	public static class WelderexMission
	{
		static Records Store { get { return Records.Of("Mission", Fields.OfTasks, v => new M(v)); } }

		public static string WelderexMissionGetMissionID(M m) { return (string)m["id"]; }
		public static void WelderexMissionSetMissionID(M m, string value) { m["id"] = value; }
		public static double WelderexMissionGetMissionLastUpdate(M m) { return Fields.Double(m, "lastUpdate"); }
		public static string WelderexMissionGetMissionDescription(M m) { return (string)m["description"]; }
		public static void WelderexMissionSetMissionDescription(M m, string value) { m["description"] = value; }
		public static int WelderexMissionGetMissionReward(M m) { return Fields.Int(m, "reward"); }
		public static void WelderexMissionSetMissionReward(M m, int value) { m["reward"] = value; }
		public static int WelderexMissionGetMissionDifficulty(M m) { return Fields.Int(m, "difficulty"); }
		public static void WelderexMissionSetMissionDifficulty(M m, int value) { m["difficulty"] = value; }
		public static int WelderexMissionGetMissionTimeSec(M m) { return Fields.Int(m, "timeSec"); }
		public static void WelderexMissionSetMissionTimeSec(M m, int value) { m["timeSec"] = value; }
		public static float WelderexMissionGetMissionTimeMin(M m) { return Fields.Float(m, "timeMin"); }
		public static void WelderexMissionSetMissionTimeMin(M m, float value) { m["timeMin"] = value; }

		public static void WelderexMissionSaveWithBlock(M m, int callbackId) { Store.Save(m, callbackId); }
		public static void WelderexMissionDeleteWithBlock(M m, int callbackId) { Store.Delete(m, callbackId); }
		public static void WelderexMissionIncreaseFieldInt(M m, int field, string name, int value) { Store.Increase(m, name, value, true); }
		public static void WelderexMissionIncreaseFieldFloat(M m, int field, string name, float value) { Store.Increase(m, name, value, false); }
		public static void WelderexMissionUploadFile(M m, int field, string name, byte[] data, int length, int fileType, string extension, int callbackId) { Store.Upload(m, name, data, fileType, extension, callbackId); }
		public static void WelderexMissionGetById(string id, int queryKind, int callbackId) { Store.GetById(id, queryKind, callbackId); }
		public static void WelderexMissionGetArrayWithQuery(com.welderex.Query.Query query, int queryKind, int callbackId) { Store.GetArray(queryKind, callbackId); }
		public static void WelderexMissionGetLocalArrayWithRawSqlQuery(string rawQuery, int callbackId) { Store.GetLocalArray(rawQuery, callbackId); }
		public static object[] WelderexMissionGetArrayWithQuerySync(com.welderex.Query.Query query, int queryKind) { return Store.GetArraySync(queryKind); }
		public static int WelderexMissionUpdateLocalStorage(com.welderex.Query.Query query, int queryKind) { return Store.UpdateLocal(queryKind); }
	}

	public static class WelderexAchievement
	{
		static Records Store { get { return Records.Of("Achievement", Fields.OfTasks, v => new A(v)); } }

		public static string WelderexAchievementGetAchievementID(A a) { return (string)a["id"]; }
		public static void WelderexAchievementSetAchievementID(A a, string value) { a["id"] = value; }
		public static double WelderexAchievementGetAchievementLastUpdate(A a) { return Fields.Double(a, "lastUpdate"); }
		public static string WelderexAchievementGetAchievementDescription(A a) { return (string)a["description"]; }
		public static void WelderexAchievementSetAchievementDescription(A a, string value) { a["description"] = value; }
		public static int WelderexAchievementGetAchievementReward(A a) { return Fields.Int(a, "reward"); }
		public static void WelderexAchievementSetAchievementReward(A a, int value) { a["reward"] = value; }
		public static int WelderexAchievementGetAchievementDifficulty(A a) { return Fields.Int(a, "difficulty"); }
		public static void WelderexAchievementSetAchievementDifficulty(A a, int value) { a["difficulty"] = value; }
		public static int WelderexAchievementGetAchievementTimeSec(A a) { return Fields.Int(a, "timeSec"); }
		public static void WelderexAchievementSetAchievementTimeSec(A a, int value) { a["timeSec"] = value; }
		public static float WelderexAchievementGetAchievementTimeMin(A a) { return Fields.Float(a, "timeMin"); }
		public static void WelderexAchievementSetAchievementTimeMin(A a, float value) { a["timeMin"] = value; }

		public static void WelderexAchievementSaveWithBlock(A a, int callbackId) { Store.Save(a, callbackId); }
		public static void WelderexAchievementDeleteWithBlock(A a, int callbackId) { Store.Delete(a, callbackId); }
		public static void WelderexAchievementIncreaseFieldInt(A a, int field, string name, int value) { Store.Increase(a, name, value, true); }
		public static void WelderexAchievementIncreaseFieldFloat(A a, int field, string name, float value) { Store.Increase(a, name, value, false); }
		public static void WelderexAchievementUploadFile(A a, int field, string name, byte[] data, int length, int fileType, string extension, int callbackId) { Store.Upload(a, name, data, fileType, extension, callbackId); }
		public static void WelderexAchievementGetById(string id, int queryKind, int callbackId) { Store.GetById(id, queryKind, callbackId); }
		public static void WelderexAchievementGetArrayWithQuery(com.welderex.Query.Query query, int queryKind, int callbackId) { Store.GetArray(queryKind, callbackId); }
		public static void WelderexAchievementGetLocalArrayWithRawSqlQuery(string rawQuery, int callbackId) { Store.GetLocalArray(rawQuery, callbackId); }
		public static object[] WelderexAchievementGetArrayWithQuerySync(com.welderex.Query.Query query, int queryKind) { return Store.GetArraySync(queryKind); }
		public static int WelderexAchievementUpdateLocalStorage(com.welderex.Query.Query query, int queryKind) { return Store.UpdateLocal(queryKind); }
	}
}

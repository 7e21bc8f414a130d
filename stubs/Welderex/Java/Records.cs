// Stand-in for the Java side of the Welderex SDK's records (the classes the binding in src/Welderex names through
// AndroidJavaClass and AndroidJavaObject). The backend's records are kept in memory; the records held locally are
// rows of an in-memory SQLite database, a table per record class, on which raw SQL runs. Each request is answered
// by firing, once, the callback the binding left with the native side under the request's id.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Welderex;

namespace com.welderex
{
	/// <summary>A Java record object: views made from the same raw object share its values.</summary>
	public abstract class Record
	{
		internal readonly Dictionary<string, object> values;
		protected Record() { values = new Dictionary<string, object>(); }
		protected Record(IntPtr raw) { values = ((Record)AndroidJavaObject.Resolve(raw)).values; }
		internal Record(Dictionary<string, object> values) { this.values = values; }
		internal object this[string key] { get { values.TryGetValue(key, out object v); return v; } set { values[key] = value; } }
	}

	/// <summary>The records of one class: the backend's copies and the local table.</summary>
	internal class Records
	{
		const int ChunkSize = 10;
		static SqliteConnection local;
		static readonly Dictionary<string, Records> kinds = new Dictionary<string, Records>();

		readonly string table;
		readonly string[] columns;
		readonly Func<Dictionary<string, object>, Record> make;
		readonly Dictionary<string, Dictionary<string, object>> server = new Dictionary<string, Dictionary<string, object>>();
		int nextId = 1;

		Records(string table, string[] columns, Func<Dictionary<string, object>, Record> make)
		{
			this.table = table;
			this.columns = new[] { "id", "lastUpdate" }.Concat(columns).ToArray();
			this.make = make;
			Execute("CREATE TABLE " + table + " (" + string.Join(", ", this.columns.Select(c => c == "id" ? "id TEXT PRIMARY KEY" : c)) + ")");
		}

		internal static Records Of(string table, string[] columns, Func<Dictionary<string, object>, Record> make)
		{
			if (local == null)
			{
				local = new SqliteConnection("Data Source=:memory:");
				local.Open();
			}
			if (!kinds.TryGetValue(table, out Records records)) kinds[table] = records = new Records(table, columns, make);
			return records;
		}

		internal static bool Has(string table) { return kinds.ContainsKey(table); }

		void Execute(string sql, params (string, object)[] parameters)
		{
			using (SqliteCommand command = local.CreateCommand())
			{
				command.CommandText = sql;
				foreach (var (name, value) in parameters) command.Parameters.AddWithValue(name, value ?? DBNull.Value);
				command.ExecuteNonQuery();
			}
		}

		Record[] Select(string sql)
		{
			var found = new List<Record>();
			using (SqliteCommand command = local.CreateCommand())
			{
				command.CommandText = sql;
				using (SqliteDataReader reader = command.ExecuteReader())
					while (reader.Read())
					{
						var values = new Dictionary<string, object>();
						for (int i = 0; i < reader.FieldCount; i++) if (!reader.IsDBNull(i)) values[reader.GetName(i)] = reader.GetValue(i);
						found.Add(make(values));
					}
			}
			return found.ToArray();
		}

		static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
		internal static string Key(string field) { return char.ToLowerInvariant(field[0]) + field.Substring(1); }

		// The records a request reaches: the local table for a LOCAL query, else the backend's. A query with no
		// conditions matches every record of its class.
		Record[] Matching(int queryKind)
		{
			if (queryKind == (int)QueryKind.LOCAL) return Select("SELECT * FROM " + table);
			return server.Values.Select(v => make(new Dictionary<string, object>(v))).ToArray();
		}

		internal static object[] Chunks(Record[] records)
		{
			return Enumerable.Range(0, (records.Length + ChunkSize - 1) / ChunkSize)
				.Select(i => (object)records.Skip(i * ChunkSize).Take(ChunkSize).ToArray<object>()).ToArray();
		}

		internal void Save(Record record, int callbackId)
		{
			bool added = record["id"] == null;
			if (added) record["id"] = table + "-" + nextId++;
			record["lastUpdate"] = (double)Now();
			server[(string)record["id"]] = new Dictionary<string, object>(record.values);
			Native.Action(callbackId, true, new Error(), (string)record["id"], added ? Actions.Add : Actions.Update);
		}

		internal void Delete(Record record, int callbackId)
		{
			string id = (string)record["id"];
			if (id == null || !server.Remove(id))
			{
				Native.Action(callbackId, false, new Error { Id = 404, Message = "No " + table + " with id " + id }, id, Actions.Delete);
				return;
			}
			Execute("DELETE FROM " + table + " WHERE id = $id", ("$id", id));
			Native.Action(callbackId, true, new Error(), id, Actions.Delete);
		}

		internal void Increase(Record record, string field, double amount, bool whole)
		{
			string key = Key(field);
			double now = Convert.ToDouble(record[key] ?? 0) + amount;
			record[key] = whole ? (object)(int)now : (float)now;
			string id = (string)record["id"];
			if (id != null && server.TryGetValue(id, out var saved)) saved[key] = record[key];
		}

		internal void Upload(Record record, string field, byte[] data, int fileType, string extension, int callbackId)
		{
			string name = (record["id"] ?? table) + "-" + Key(field) + "." + extension;
			record[Key(field)] = name;
			Native.Action(callbackId, data != null, new Error(), name, Actions.UploadFile);
		}

		internal void GetById(string id, int queryKind, int callbackId)
		{
			Record found = Matching(queryKind).FirstOrDefault(r => (string)r["id"] == id);
			if (found == null) Native.Object(callbackId, false, new Error { Id = 404, Message = "No " + table + " with id " + id }, IntPtr.Zero);
			else Native.Object(callbackId, true, new Error(), AndroidJavaObject.Handle(found));
		}

		internal void GetArray(int queryKind, int callbackId) { Native.Array(callbackId, Matching(queryKind)); }
		internal object[] GetArraySync(int queryKind) { return Chunks(Matching(queryKind)); }
		internal void GetLocalArray(string rawSql, int callbackId) { Native.Array(callbackId, Select(rawSql)); }

		/// <summary>Copies the backend's records into the local table and answers how many there are.</summary>
		internal int UpdateLocal(int queryKind)
		{
			Record[] records = Matching((int)QueryKind.FULL);
			foreach (Record r in records)
				Execute("INSERT OR REPLACE INTO " + table + " (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", columns.Select(c => "$" + c)) + ")",
					columns.Select(c => ("$" + c, r[c])).ToArray());
			return records.Length;
		}

		/// <summary>A new backend with no records.</summary>
		internal static void Reset()
		{
			kinds.Clear();
			if (local != null) local.Dispose();
			local = null;
		}

		/// <summary>A record the backend already holds (offers the game does not create).</summary>
		internal void Seed(Record record)
		{
			record["id"] = table + "-" + nextId++;
			record["lastUpdate"] = (double)Now();
			server[(string)record["id"]] = record.values;
		}
	}

	/// <summary>The native side's entry points that fire a kept callback.</summary>
	internal static class Native
	{
		[DllImport("Welderex")] static extern int fireAction(int uniqueActionID, bool success, Error error, string itemId, int action);
		[DllImport("Welderex")] static extern int fireGetObject(int uniqueActionID, bool success, Error error, IntPtr obj);
		[DllImport("Welderex")] static extern int fireGetObjectArray(int uniqueActionID, bool success, Error error, Welderex.Mission.MissionArray array);

		internal static void Action(int id, bool success, Error error, string itemId, Actions action) { fireAction(id, success, error, itemId, (int)action); }
		internal static void Object(int id, bool success, Error error, IntPtr obj) { fireGetObject(id, success, error, obj); }
		internal static void Array(int id, Record[] records)
		{
			fireGetObjectArray(id, true, new Error(), new Welderex.Mission.MissionArray { ArraySize = records.Length, Array = AndroidJavaObject.Handle(Records.Chunks(records)) });
		}
	}
}

namespace com.welderex.Query
{
	/// <summary>A query with no conditions: it matches every record of its class.</summary>
	public class Query { }
}

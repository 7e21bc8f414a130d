// Stand-in for the Unity engine's messages by name: finds a script's method by its name (any access level,
// with no parameter or one) and calls it, logging what the script throws as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Find gathers the methods of that name with at most one parameter, from the script's type up
	/// to but not including MonoBehaviour, and caches them per type. Pick prefers a one-parameter
	/// method that accepts the value, or else one without parameters. A method that throws is
	/// logged and gives null.
	/// </summary>
	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static MethodInfo[] Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(Flags | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod));
			found = list.ToArray();
			cache[(type, name)] = found;
			return found;
		}

		internal static bool Has(Object target, string name) { return Find(target.GetType(), name).Length > 0; }

		static MethodInfo Pick(Object target, string name, object value, bool withValue)
		{
			MethodInfo[] methods = Find(target.GetType(), name);
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (withValue && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
			}
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) return m;
				if (!withValue && ps.Length == 1 && ps[0].HasDefaultValue) return m;
			}
			return null;
		}

		// Calls the method and, when it is a coroutine message (Start, OnTrigger*, ...), runs it as one.
		internal static bool Send(Object target, string name, object value, bool withValue)
		{
			MethodInfo m = Pick(target, name, value, withValue);
			if (m == null) return false;
			object result = Invoke(target, m, value);
			if (result is IEnumerator routine && target is MonoBehaviour mb && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
			return true;
		}

		internal static object Call(Object target, string name, object value)
		{
			MethodInfo m = Pick(target, name, value, value != null);
			if (m == null) { Debug.LogError("Trying to call method " + target.GetType().Name + "." + name + " which does not exist"); return null; }
			return Invoke(target, m, value);
		}

		static object Invoke(Object target, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}
	}
}

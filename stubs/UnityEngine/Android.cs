// Stand-in for the Unity engine's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJNIHelper). There
// is no Java here: a Java class name stands for the C# class of the same full name (a stand-in of that Java
// class), its static methods answer CallStatic and its constructors `new AndroidJavaObject`. Objects passed in
// reach it unwrapped; raw objects are handles that AndroidJNIHelper turns back into what they stand for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		static readonly Dictionary<IntPtr, object> handles = new Dictionary<IntPtr, object>();
		static readonly Dictionary<object, IntPtr> handleOf = new Dictionary<object, IntPtr>(ReferenceEqualityComparer.Instance);
		static long nextHandle = 1;
		internal readonly Type javaClass;
		internal readonly object target;

		public AndroidJavaObject(string className, params object[] args)
		{
			javaClass = Find(className);
			// An unknown class only logs an error here and leaves an object whose calls all give
			// null or a default value, where Unity throws an AndroidJavaException.
			if (javaClass == null) return;
			object[] unwrapped = Unwrap(args);
			ConstructorInfo ctor = javaClass.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == unwrapped.Length);
			target = ctor != null ? ctor.Invoke(unwrapped) : null;
		}
		internal AndroidJavaObject(object target) { this.target = target; javaClass = target != null ? target.GetType() : null; }

		static Type Find(string className)
		{
			Type found = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
			if (found == null) Debug.LogError("AndroidJavaObject: no class " + className);
			return found;
		}

		static object[] Unwrap(object[] args)
		{
			return (args ?? new object[0]).Select(a => a is AndroidJavaObject o ? o.target : a).ToArray();
		}

		internal static IntPtr Handle(object value)
		{
			if (value == null) return IntPtr.Zero;
			if (handleOf.TryGetValue(value, out IntPtr known)) return known;
			var h = new IntPtr(nextHandle++);
			handles[h] = value;
			handleOf[value] = h;
			return h;
		}
		internal static object Resolve(IntPtr handle) { handles.TryGetValue(handle, out object value); return value; }

		internal static object Convert(object value, Type type)
		{
			if (type == typeof(AndroidJavaObject)) return value == null ? null : value as AndroidJavaObject ?? new AndroidJavaObject(value);
			if (type == typeof(AndroidJavaObject[])) return value == null ? null : ((Array)value).Cast<object>().Select(v => v == null ? null : new AndroidJavaObject(v)).ToArray();
			if (type == typeof(IntPtr)) return Handle(value);
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsEnum) return Enum.ToObject(type, value);
			return type.IsInstanceOfType(value) ? value : System.Convert.ChangeType(value, type);
		}

		object Invoke(Type type, object self, string methodName, object[] args)
		{
			if (type == null) return null;
			object[] unwrapped = Unwrap(args);
			BindingFlags flags = BindingFlags.Public | (self == null ? BindingFlags.Static : BindingFlags.Instance);
			// The method is picked by name and argument count alone, first found, not by Java
			// signature as in Unity; when none fits, the error is only logged and null returned,
			// where Unity throws an AndroidJavaException.
			MethodInfo m = type.GetMethods(flags).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == unwrapped.Length);
			if (m == null) { Debug.LogError("AndroidJavaObject: no method " + type.FullName + "." + methodName); return null; }
			ParameterInfo[] ps = m.GetParameters();
			for (int i = 0; i < ps.Length; i++) unwrapped[i] = Convert(unwrapped[i], ps[i].ParameterType);
			return m.Invoke(self, unwrapped);
		}

		public void CallStatic(string methodName, params object[] args) { Invoke(javaClass, null, methodName, args); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return (ReturnType)Convert(Invoke(javaClass, null, methodName, args), typeof(ReturnType)); }
		public void Call(string methodName, params object[] args) { Invoke(javaClass, target, methodName, args); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return (ReturnType)Convert(Invoke(javaClass, target, methodName, args), typeof(ReturnType)); }
		public IntPtr GetRawObject() { return Handle(target); }
		/// <summary>
		/// Releases nothing in this stub, unlike Unity, whose Dispose frees the Java reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNIHelper
	{
		public static ArrayType ConvertFromJNIArray<ArrayType>(IntPtr array) { return (ArrayType)AndroidJavaObject.Convert(AndroidJavaObject.Resolve(array), typeof(ArrayType)); }
	}
}

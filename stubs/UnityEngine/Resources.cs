// Stand-in for the Unity engine's Resources: Load returns what the host registered under a path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			assets.TryGetValue(path, out Object asset);
			return asset;
		}
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
	}
}

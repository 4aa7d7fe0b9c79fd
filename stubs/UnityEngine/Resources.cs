// Stand-in for Unity's UnityEngine.Resources: serves the assets the project placed under a path
// (host call Resources.Place, made by the scene code instead of a Resources folder).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>Host call: Load(path) returns asset from now on (until Host.Reset).</summary>
		public static void Place(string path, Object asset) { assets[path] = asset; }

		/// <summary>The asset placed under path, or null.</summary>
		public static Object Load(string path)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) && asset != null ? asset : null;
		}

		internal static void Clear() { assets.Clear(); }
	}
}

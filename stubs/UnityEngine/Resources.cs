// Stand-in for UnityEngine's Resources, AssetBundle and AssetBundleRequest: assets are built on the spot (see Prefabs).
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Prefabs.Load(path, typeof(GameObject)); }

		public static Object Load(string path, Type systemTypeInstance) { return Prefabs.Load(path, systemTypeInstance); }

		public static T Load<T>(string path) where T : Object { return (T)Prefabs.Load(path, typeof(T)); }

		// Only finds assets in the editor.
		public static Object LoadAssetAtPath(string assetPath, Type type) { return null; }

		/// <summary>
		/// Unloads nothing in this stub, unlike Unity.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class AssetBundle : Object
	{
		public AssetBundle(string name) { this.name = name; }

		/// <summary>
		/// Any name counts as contained until Unload, unlike Unity, which checks the bundle's
		/// assets.
		/// </summary>
		public bool Contains(string name) { return !m_destroyed; }

		public Object Load(string name) { return Prefabs.Load(name, typeof(GameObject)); }

		public Object Load(string name, Type type) { return Prefabs.Load(name, type); }

		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = Load(name, type) }; }

		public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}

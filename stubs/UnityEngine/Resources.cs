// Stand-in for UnityEngine.Resources: reads the Resources/ folder beside the assembly (root settable): .xml/.txt/... as
// TextAsset, NAME.prefab.json as a prefab GameObject (an asset: no lifecycle until instantiated). Art the game asks for by
// type (AudioClip, Texture, Sprite, Shader, Material, or a component such as an atlas) is a blank placeholder carrying the
// asked name. An untyped Load of a missing file returns null, as Unity does (the prefab callers test for null).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		static readonly string[] textExtensions = { ".xml", ".txt", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };
		static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			if (path == null) return null;
			if (type == null) type = typeof(Object);
			path = path.Replace('\\', '/').Trim('/');
			Object o = LoadFile(path, type);
			if (o != null || type == typeof(Object) || type == typeof(GameObject) || type == typeof(TextAsset)) return o;
			return Placeholder(path, type);
		}

		// Every asset file in the folder and its subfolders, in path order.
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static Object[] LoadAll(string path, Type type)
		{
			path = (path ?? "").Replace('\\', '/').Trim('/');
			List<Object> found = new List<Object>();
			string dir = Path.Combine(root, path);
			if (Directory.Exists(dir))
			{
				List<string> assets = new List<string>();
				foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
				{
					string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
					if (rel.EndsWith(".prefab.json", StringComparison.OrdinalIgnoreCase)) rel = rel.Substring(0, rel.Length - ".prefab.json".Length);
					else if (Array.IndexOf(textExtensions, Path.GetExtension(rel).ToLowerInvariant()) >= 0) rel = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
					else continue;
					if (!assets.Contains(rel)) assets.Add(rel);
				}
				assets.Sort(StringComparer.Ordinal);
				foreach (string a in assets)
				{
					Object o = LoadFile(a, type);
					if (o != null && type.IsInstanceOfType(o)) found.Add(o);
				}
			}
			else
			{
				Object o = LoadFile(path, type);
				if (o != null) found.Add(o);
			}
			return found.ToArray();
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, which unloads the asset's data from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		/// <summary>
		/// Unloads nothing and returns an operation at once, unlike Unity, which frees assets no
		/// longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		// Every object, scene and asset, active or not.
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			foreach (Object o in cache.Values) if (!(o is GameObject) && !(o is Component) && !o.destroyed && type.IsInstanceOfType(o)) found.Add(o);
			Array arr = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}

		internal static void ClearCache() { cache.Clear(); }

		static Object LoadFile(string path, Type type)
		{
			bool wantsPrefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			if (wantsPrefab)
			{
				string file = Path.Combine(root, path + ".prefab.json");
				GameObject go = Cached(path + "|prefab") as GameObject;
				if (go == null && File.Exists(file))
					go = PrefabLoader.Load(File.ReadAllText(file), path, g => { g.name = Path.GetFileName(path); cache[path + "|prefab"] = g; });
				if (go != null) return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
			}
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				TextAsset cached = Cached(path + "|text") as TextAsset;
				if (cached != null) return cached;
				foreach (string ext in textExtensions)
				{
					string file = Path.Combine(root, path + ext);
					if (!File.Exists(file)) continue;
					TextAsset t = new TextAsset();
					t.data = File.ReadAllBytes(file);
					t.name = Path.GetFileName(path);
					cache[path + "|text"] = t;
					return t;
				}
			}
			return null;
		}

		static Object Cached(string key)
		{
			Object o;
			return cache.TryGetValue(key, out o) && !o.destroyed ? o : null;
		}

		static Object Placeholder(string path, Type type)
		{
			string key = path + "|" + type.FullName;
			Object o = Cached(key);
			if (o != null) return o;
			string name = Path.GetFileName(path);
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract) return null;
				bool was = Engine.buildingAsset;
				Engine.buildingAsset = true;
				try { o = new GameObject(name).AddComponent(type); }
				finally { Engine.buildingAsset = was; }
			}
			else if (typeof(Texture2D).IsAssignableFrom(type) || type == typeof(Texture)) o = new Texture2D(64, 64);
			else if (type == typeof(Material)) o = new Material((Shader)null);
			else if (typeof(AudioClip).IsAssignableFrom(type) || typeof(Sprite).IsAssignableFrom(type) || typeof(Shader).IsAssignableFrom(type) || typeof(Mesh).IsAssignableFrom(type))
				o = (Object)Activator.CreateInstance(type, true);
			else return null;
			o.name = name;
			cache[key] = o;
			return o;
		}
	}
}

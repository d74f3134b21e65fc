// Stand-in for UnityEngine.Resources: assets under the resources root, which is the setting UNITY_RESOURCES_PATH
// if set, else the folder "Resources" next to the running program (AppContext.BaseDirectory/Resources).
// - GameObject (or a component type, or Object): `<path>.prefab` in the view format (PrefabReader.cs), read once
//   into a template outside every scene; Load returns the template, as Unity returns the asset, and callers
//   Instantiate it. A component type gives that component of the template's root.
// - TextAsset: `<path>.txt|.xml|.bytes|.json|.csv|.lua`.
// - Art (Texture, Texture2D, AudioClip, Shader, Material ...): the art is not here, so a blank placeholder of the
//   type asked, named after the path's last part, is returned for any path; a Texture2D takes its size from a
//   `<path>.png|.jpg` file if there is one.
// - Type Object: a prefab, else a text asset, else null.
// Returns null when nothing fits the path. File names are matched case-insensitively if no exact match exists.
// The same path gives the same asset until Engine.Reset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] s_TextExtensions = { ".txt", ".xml", ".bytes", ".json", ".csv", ".lua" };
		static readonly string[] s_ImageExtensions = { ".png", ".jpg", ".jpeg" };
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static string s_CacheRoot;

		internal static string RootPath
		{
			get
			{
				string root = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
				if (string.IsNullOrEmpty(root))
					root = Path.Combine(AppContext.BaseDirectory, "Resources");
				return Path.GetFullPath(root);
			}
		}

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			Type type = systemTypeInstance ?? typeof(Object);
			path = path.Replace('\\', '/').Trim().Trim('/');
			string root = RootPath;
			if (s_CacheRoot != root)
			{
				ClearCache();
				s_CacheRoot = root;
			}

			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject template = LoadPrefab(root, path);
				if (template != null)
					return type == typeof(Object) || type == typeof(GameObject) ? template : template.GetComponent(type);
				if (type != typeof(Object)) return null;
				return LoadText(root, path);
			}
			if (type == typeof(TextAsset))
				return LoadText(root, path);
			return LoadPlaceholder(root, path, type);
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest(path, type); }

		// Nothing is held beyond what Load returned: done at once.
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(0, null); }

		static GameObject LoadPrefab(string root, string path)
		{
			string key = "prefab|" + path;
			Object cached;
			if (s_Cache.TryGetValue(key, out cached)) return (GameObject)cached;
			string file = FindFile(root, path, new[] { ".prefab" });
			if (file == null) return null;
			// the same file asked for with other letter cases is the same asset
			if (!s_Cache.TryGetValue(file, out cached))
			{
				cached = PrefabReader.Read(file, Path.GetFileNameWithoutExtension(file));
				s_Cache[file] = cached;
			}
			s_Cache[key] = cached;
			return (GameObject)cached;
		}

		static TextAsset LoadText(string root, string path)
		{
			string key = "text|" + path;
			Object cached;
			if (s_Cache.TryGetValue(key, out cached)) return (TextAsset)cached;
			string file = FindFile(root, path, s_TextExtensions);
			if (file == null) return null;
			if (!s_Cache.TryGetValue(file, out cached))
			{
				cached = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
				s_Cache[file] = cached;
			}
			s_Cache[key] = cached;
			return (TextAsset)cached;
		}

		static Object LoadPlaceholder(string root, string path, Type type)
		{
			string key = type.FullName + "|" + path;
			Object cached;
			if (s_Cache.TryGetValue(key, out cached)) return cached;
			Object asset;
			if (type.IsAssignableFrom(typeof(Texture2D)))
			{
				Texture2D tex = new Texture2D(1, 1);
				string file = FindFile(root, path, s_ImageExtensions);
				if (file != null) tex.LoadImage(File.ReadAllBytes(file));
				asset = tex;
			}
			else if (type == typeof(Material))
			{
				asset = new Material((Shader)null);
			}
			else if (!type.IsAbstract && typeof(Object).IsAssignableFrom(type) && type.GetConstructor(
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
				null, Type.EmptyTypes, null) != null)
			{
				asset = (Object)Activator.CreateInstance(type, true);
			}
			else
			{
				return null;
			}
			asset.m_NoNative = false;   // a loaded asset is real even where `new` gives a fake-null one
			asset.name = LastPart(path);
			s_Cache[key] = asset;
			return asset;
		}

		static string LastPart(string path)
		{
			int slash = path.LastIndexOf('/');
			return slash < 0 ? path : path.Substring(slash + 1);
		}

		// root/path + one of the extensions; exact names first, then ignoring case.
		internal static string FindFile(string root, string path, string[] extensions)
		{
			foreach (string ext in extensions)
			{
				string exact = Path.Combine(root, path + ext);
				if (File.Exists(exact)) return exact;
			}
			string dir = root;
			string[] parts = path.Split('/');
			for (int i = 0; i < parts.Length - 1; i++)
			{
				if (!Directory.Exists(dir)) return null;
				string next = null;
				foreach (string d in Directory.GetDirectories(dir))
					if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) { next = d; break; }
				if (next == null) return null;
				dir = next;
			}
			if (!Directory.Exists(dir)) return null;
			string last = parts[parts.Length - 1];
			foreach (string ext in extensions)
				foreach (string f in Directory.GetFiles(dir))
					if (string.Equals(Path.GetFileName(f), last + ext, StringComparison.OrdinalIgnoreCase))
						return f;
			return null;
		}

		// Forgets what was read (assets already handed out stay valid, as the game may keep them in statics).
		internal static void ClearCache() { s_Cache.Clear(); }
	}
}

// Stand-in for the Unity 4 engine: Resources (views and text files under Engine.ResourcesRoot, paths without case), TextAsset and PlayerPrefs (kept in a file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal string path;
		/// <summary>
		/// Reads the file again on every access, so later edits to it show up, whereas Unity's text
		/// is fixed once the asset is loaded.
		/// </summary>
		public string text => File.ReadAllText(path);
	}

	public static class Resources
	{
		static readonly string[] textExtensions = { ".xml", ".txt", ".json" };
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static List<(string key, string file)> index;
		static string indexedRoot;

		internal static void ClearCache() { cache.Clear(); index = null; }

		// Every loadable file: key = path below the root without extension, '/'-separated.
		static List<(string key, string file)> Index()
		{
			if (index != null && indexedRoot == Engine.ResourcesRoot) return index;
			indexedRoot = Engine.ResourcesRoot;
			index = !Directory.Exists(indexedRoot) ? new List<(string, string)>() :
				Directory.EnumerateFiles(indexedRoot, "*", SearchOption.AllDirectories)
					.Where(f => f.EndsWith(".view", StringComparison.OrdinalIgnoreCase) || textExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
					.Select(f => (Path.ChangeExtension(Path.GetRelativePath(indexedRoot, f), null).Replace('\\', '/'), f))
					.OrderBy(e => e.Item1, StringComparer.OrdinalIgnoreCase).ToList();
			return index;
		}

		static string Norm(string path) => (path ?? "").Replace('\\', '/').Trim('/');

		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type systemTypeInstance)
		{
			string p = Norm(path);
			foreach (var e in Index())
				if (string.Equals(e.key, p, StringComparison.OrdinalIgnoreCase))
				{
					Object o = Asset(e.file, systemTypeInstance);
					if (o != null) return o;
				}
			return null;
		}

		public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string p = Norm(path);
			return Index()
				.Where(e => p == "" || string.Equals(e.key, p, StringComparison.OrdinalIgnoreCase) || e.key.StartsWith(p + "/", StringComparison.OrdinalIgnoreCase))
				.Select(e => Asset(e.file, systemTypeInstance)).Where(o => o != null).ToArray();
		}

		/// <summary>
		/// Unloads nothing, so assets stay in the cache; Unity frees the assets that nothing
		/// references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => AsyncOperation.Done();

		static Object Asset(string file, Type type)
		{
			if (!cache.TryGetValue(file, out Object o))
			{
				if (file.EndsWith(".view", StringComparison.OrdinalIgnoreCase)) o = ViewLoader.LoadPrefab(file);
				else o = new TextAsset { name = Path.GetFileNameWithoutExtension(file), path = file };
				cache[file] = o;
			}
			if (type.IsInstanceOfType(o)) return o;
			if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			return null;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, (char type, string value)> prefs;
		static string FilePath => Path.Combine(Engine.PrefsFolder, "playerprefs.txt");

		// File: one "key<TAB>i|f|s<TAB>value" a line, with \\, \t and \n escaped.
		internal static void Load()
		{
			prefs = new Dictionary<string, (char, string)>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
			{
				string[] p = line.Split('\t');
				if (p.Length == 3 && p[1].Length == 1) prefs[Unescape(p[0])] = (p[1][0], Unescape(p[2]));
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(Engine.PrefsFolder);
			File.WriteAllLines(FilePath, Prefs.Select(kv => Escape(kv.Key) + "\t" + kv.Value.type + "\t" + Escape(kv.Value.value)), Encoding.UTF8);
		}

		static Dictionary<string, (char type, string value)> Prefs { get { if (prefs == null) Load(); return prefs; } }
		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Writes the whole file on every set, whereas Unity only writes prefs on Save or when the
		/// application quits.
		/// </summary>
		static void Set(string key, char type, string value) { Prefs[key] = (type, value); Save(); }
		static string Get(string key, char type) => Prefs.TryGetValue(key, out var v) && v.type == type ? v.value : null;

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => int.TryParse(Get(key, 'i'), out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => Set(key, 'i', value.ToString());
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Get(key, 's') ?? defaultValue;
		public static void SetString(string key, string value) => Set(key, 's', value ?? "");
	}
}

// Stand-in for UnityEngine.PlayerPrefs: typed values (int, float, string) kept in memory and written to
// `<persistentDataPath>/PlayerPrefs.txt` by Save() (and on Application.Quit). Reading a key stored with another
// type gives the default, as in Unity. The file is read on first use, again whenever persistentDataPath changes.
// File format: one line per key, "i|f|s <TAB> key <TAB> value", with \\ \t \n \r escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		/// <summary>
		/// In this stub the lock lets PlayerPrefs be read and written from any thread. Unity throws
		/// a UnityException when PlayerPrefs is called off the main thread.
		/// </summary>
		static readonly object s_Lock = new object();
		static Dictionary<string, object> s_Values;
		static string s_File;

		static Dictionary<string, object> Values
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (s_Values == null || s_File != file)
				{
					s_File = file;
					s_Values = ReadFile(file);
				}
				return s_Values;
			}
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		public static bool HasKey(string key)
		{
			lock (s_Lock) return key != null && Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			lock (s_Lock) if (key != null) Values.Remove(key);
		}

		public static void DeleteAll()
		{
			lock (s_Lock) Values.Clear();
		}

		public static void Save()
		{
			lock (s_Lock)
			{
				Dictionary<string, object> values = Values;
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, object> kv in values)
				{
					string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
					string text = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
					sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
				}
				File.WriteAllText(s_File, sb.ToString(), new UTF8Encoding(false));
			}
		}

		// Engine.Reset: unsaved values are dropped; the file is read again on next use.
		internal static void Forget()
		{
			lock (s_Lock) s_Values = null;
		}

		static void Set(string key, object value)
		{
			if (key == null) throw new ArgumentNullException("key");
			lock (s_Lock) Values[key] = value;
		}

		static T Get<T>(string key, T defaultValue)
		{
			if (key == null) return defaultValue;
			lock (s_Lock)
			{
				object v;
				return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
			}
		}

		static Dictionary<string, object> ReadFile(string file)
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			if (!File.Exists(file)) return values;
			foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), text = Unescape(parts[2]);
				int i;
				float f;
				if (parts[0] == "i" && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) values[key] = i;
				else if (parts[0] == "f" && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) values[key] = f;
				else if (parts[0] == "s") values[key] = text;
			}
			return values;
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}
	}
}

// Stand-in for UnityEngine.PlayerPrefs (the Unity engine is not available here).
// Kept in <persistentDataPath>/PlayerPrefs.txt, one "kind<TAB>key<TAB>value" line a key (kind i, f or s);
// read on first use, written on every change and on Save.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		class Entry
		{
			public char Kind;
			public string Value;
		}

		static Dictionary<string, Entry> s_Entries;
		static string s_File;

		static Dictionary<string, Entry> Entries()
		{
			if (s_Entries != null)
			{
				return s_Entries;
			}
			s_Entries = new Dictionary<string, Entry>();
			s_File = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
			if (File.Exists(s_File))
			{
				foreach (string line in File.ReadAllLines(s_File, Encoding.UTF8))
				{
					string[] parts = line.Split('\t');
					if (parts.Length != 3 || parts[0].Length != 1)
					{
						continue;
					}
					Entry e = new Entry();
					e.Kind = parts[0][0];
					e.Value = Unescape(parts[2]);
					s_Entries[Unescape(parts[1])] = e;
				}
			}
			return s_Entries;
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char ch = s[i];
				if (ch == '\\' && i + 1 < s.Length)
				{
					i++;
					ch = s[i];
					ch = ch == 't' ? '\t' : ch == 'n' ? '\n' : ch == 'r' ? '\r' : ch;
				}
				sb.Append(ch);
			}
			return sb.ToString();
		}

		static void Set(string key, char kind, string value)
		{
			Entry e = new Entry();
			e.Kind = kind;
			e.Value = value;
			Entries()[key] = e;
			Save();
		}

		static Entry Get(string key, char kind)
		{
			Entry e;
			if (key != null && Entries().TryGetValue(key, out e) && e.Kind == kind)
			{
				return e;
			}
			return null;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			Entry e = Get(key, 'i');
			int v;
			return e != null && int.TryParse(e.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			Entry e = Get(key, 'f');
			float v;
			return e != null && float.TryParse(e.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, 's', value ?? string.Empty);
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			Entry e = Get(key, 's');
			return e != null ? e.Value : defaultValue;
		}

		public static void DeleteKey(string key)
		{
			if (key != null && Entries().Remove(key))
			{
				Save();
			}
		}

		public static void DeleteAll()
		{
			Entries().Clear();
			Save();
		}

		public static void Save()
		{
			Dictionary<string, Entry> entries = Entries();
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, Entry> pair in entries)
			{
				sb.Append(pair.Value.Kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value.Value)).Append('\n');
			}
			string tmp = s_File + ".tmp";
			File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
			File.Move(tmp, s_File, true);
		}
	}
}

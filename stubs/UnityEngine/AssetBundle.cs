// Stand-in for UnityEngine.AssetBundle (the Unity engine is not available here).
// A bundle file is the stand-in's plain text: one or more prefab texts (see PrefabLoader), each introduced
// by a line "=== AssetName". "=== AssetName : TextAsset" holds a text asset instead; "=== AssetName : Type"
// (Texture2D, AudioClip, Material...) a blank asset of that type (the art is missing).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		class Section
		{
			public string Name;
			public string Kind;
			public string Text;
			public Object Loaded;
		}

		readonly List<Section> m_Sections = new List<Section>();
		string m_Path;

		AssetBundle()
		{
		}

		public static AssetBundle CreateFromFile(string path)
		{
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
			{
				Debug.LogError("AssetBundle.CreateFromFile: no file " + path);
				return null;
			}
			AssetBundle bundle = new AssetBundle();
			bundle.m_Path = path;
			bundle.name = Path.GetFileName(path);
			Section current = null;
			StringBuilder sb = new StringBuilder();
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				if (line.StartsWith("==="))
				{
					if (current != null)
					{
						current.Text = sb.ToString();
					}
					sb.Length = 0;
					current = new Section();
					string head = line.Substring(3).Trim();
					int sep = head.IndexOf(" : ", StringComparison.Ordinal);
					current.Name = sep < 0 ? head : head.Substring(0, sep).Trim();
					current.Kind = sep < 0 ? null : head.Substring(sep + 3).Trim();
					bundle.m_Sections.Add(current);
					continue;
				}
				sb.Append(line).Append('\n');
			}
			if (current != null)
			{
				current.Text = sb.ToString();
			}
			return bundle;
		}

		Section Find(string name)
		{
			foreach (Section s in m_Sections)
			{
				if (string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase))
				{
					return s;
				}
			}
			return null;
		}

		public bool Contains(string name)
		{
			return Find(name) != null;
		}

		public Object Load(string name)
		{
			return Load(name, typeof(Object));
		}

		public Object Load(string name, Type type)
		{
			Section s = Find(name);
			if (s == null || m_Destroyed)
			{
				return null;
			}
			if (s.Loaded == null)
			{
				s.Loaded = LoadSection(s);
			}
			if (s.Loaded == null || type == null || type.IsInstanceOfType(s.Loaded))
			{
				return s.Loaded;
			}
			if (s.Loaded is GameObject && typeof(Component).IsAssignableFrom(type))
			{
				return ((GameObject)s.Loaded).GetComponent(type);
			}
			return null;
		}

		public T Load<T>(string name) where T : Object
		{
			return Load(name, typeof(T)) as T;
		}

		Object LoadSection(Section s)
		{
			if (string.IsNullOrEmpty(s.Kind) || s.Kind == "GameObject")
			{
				List<GameObject> roots = PrefabLoader.Load(s.Text, m_Path + "#" + s.Name);
				return roots.Count > 0 ? roots[0] : null;
			}
			if (s.Kind == "TextAsset")
			{
				TextAsset t = new TextAsset(s.Text);
				t.name = s.Name;
				return t;
			}
			Type type = typeof(Object).Assembly.GetType("UnityEngine." + s.Kind);
			if (type == null)
			{
				Debug.LogError("AssetBundle " + name + ": unknown asset type " + s.Kind);
				return null;
			}
			return Resources.Placeholder(type, s.Name);
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			foreach (Section s in m_Sections)
			{
				if (unloadAllLoadedObjects && s.Loaded != null)
				{
					Engine.DestroyNow(s.Loaded);
				}
				s.Loaded = null;
			}
			m_Sections.Clear();
		}
	}
}

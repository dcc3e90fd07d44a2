// Stand-in for UnityEngine.Resources and UnityEngine.TextAsset (the Unity engine is not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_Bytes;
		string m_Text;

		public TextAsset() : this(string.Empty)
		{
		}

		public TextAsset(string text)
		{
			m_Text = text ?? string.Empty;
			m_Bytes = Encoding.UTF8.GetBytes(m_Text);
		}

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			m_Bytes = bytes;
		}

		public string text
		{
			get
			{
				if (m_Text == null)
				{
					m_Text = new UTF8Encoding(false).GetString(m_Bytes);
					if (m_Text.Length > 0 && m_Text[0] == '\uFEFF')
					{
						m_Text = m_Text.Substring(1);
					}
				}
				return m_Text;
			}
		}

		public byte[] bytes
		{
			get { return m_Bytes; }
		}

		public override string ToString()
		{
			return text;
		}
	}

	// Every folder named Resources under <AssetsRoot>/001_AdUnionPlugin, 002_Assets and stubs/Assets.
	// path.prefab -> a prefab (a template GameObject), path.txt/.bytes/.csv... -> TextAsset;
	// missing art asked by type (Texture, Material, AudioClip...) -> a blank one; else null.
	public sealed class Resources
	{
		static readonly string[] s_Roots = { "001_AdUnionPlugin", "002_Assets", Path.Combine("stubs", "Assets") };
		static readonly string[] s_TextExtensions = { ".txt", ".bytes", ".csv", ".json", ".xml", ".html", ".htm", ".yaml", ".fnt" };
		static List<string> s_Folders;
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		internal static void ResetCache()
		{
			s_Folders = null;
			s_Cache.Clear();
		}

		static List<string> Folders()
		{
			if (s_Folders == null)
			{
				s_Folders = new List<string>();
				foreach (string root in s_Roots)
				{
					string dir = Path.Combine(Engine.AssetsRoot, root);
					if (!Directory.Exists(dir))
					{
						continue;
					}
					foreach (string d in Directory.GetDirectories(dir, "Resources", SearchOption.AllDirectories))
					{
						if (d.IndexOf(Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar, StringComparison.Ordinal) < 0
							&& d.IndexOf(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar, StringComparison.Ordinal) < 0)
						{
							s_Folders.Add(d);
						}
					}
				}
				s_Folders.Sort(StringComparer.Ordinal);
			}
			return s_Folders;
		}

		static string FindFile(string path, string extension)
		{
			string rel = path.Replace('/', Path.DirectorySeparatorChar) + extension;
			foreach (string folder in Folders())
			{
				string file = Path.Combine(folder, rel);
				if (File.Exists(file))
				{
					return file;
				}
			}
			return null;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			Type type = systemTypeInstance ?? typeof(Object);
			string key = path + "|" + type.FullName;
			Object cached;
			if (s_Cache.TryGetValue(key, out cached) && cached != null)
			{
				return cached;
			}
			Object found = Find(path, type);
			if (found != null)
			{
				s_Cache[key] = found;
			}
			return found;
		}

		static Object Find(string path, Type type)
		{
			string file = FindFile(path, ".prefab");
			if (file != null && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
			{
				GameObject prefab = LoadPrefab(path, file);
				if (prefab == null || type == typeof(Object) || type == typeof(GameObject))
				{
					return prefab;
				}
				return prefab.GetComponent(type);
			}
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				foreach (string ext in s_TextExtensions)
				{
					file = FindFile(path, ext);
					if (file != null)
					{
						return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
					}
				}
			}
			if (IsArt(type))
			{
				int slash = path.LastIndexOf('/');
				return Placeholder(type, slash < 0 ? path : path.Substring(slash + 1));
			}
			return null;
		}

		// A prefab of the same path is loaded once (Unity keeps one asset per path).
		static GameObject LoadPrefab(string path, string file)
		{
			string key = path + "|" + typeof(GameObject).FullName;
			Object cached;
			if (s_Cache.TryGetValue(key, out cached) && cached != null)
			{
				return (GameObject)cached;
			}
			List<GameObject> roots = PrefabLoader.Load(File.ReadAllText(file), file);
			if (roots.Count == 0)
			{
				Debug.LogError("Resources.Load: " + file + " holds no object");
				return null;
			}
			s_Cache[key] = roots[0];
			return roots[0];
		}

		static bool IsArt(Type type)
		{
			return typeof(Texture).IsAssignableFrom(type) || typeof(Material).IsAssignableFrom(type)
				|| typeof(AudioClip).IsAssignableFrom(type);
		}

		// A blank asset of the type (missing art), named so.
		internal static Object Placeholder(Type type, string name)
		{
			Type concrete = PrefabLoader.Concrete(type);
			if (concrete == null || !typeof(Object).IsAssignableFrom(concrete))
			{
				return null;
			}
			Object o = null;
			ConstructorInfo[] ctors = concrete.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Array.Sort(ctors, delegate (ConstructorInfo a, ConstructorInfo b) { return a.GetParameters().Length.CompareTo(b.GetParameters().Length); });
			foreach (ConstructorInfo ci in ctors)
			{
				ParameterInfo[] ps = ci.GetParameters();
				object[] args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
				{
					Type pt = ps[i].ParameterType;
					if (pt == typeof(string))
					{
						args[i] = name;
					}
					else if (pt == typeof(int))
					{
						args[i] = 2;
					}
					else if (pt.IsValueType)
					{
						args[i] = Activator.CreateInstance(pt);
					}
				}
				try
				{
					o = (Object)ci.Invoke(args);
					break;
				}
				catch (Exception)
				{
				}
			}
			if (o != null)
			{
				o.name = name;
			}
			return o;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			Engine.CompleteAtFrameEnd(op);
			return op;
		}
	}
}

// Stand-in for Unity's prefab and scene files: the engine stand-in's own plain text form, and Instantiate's clone.
//
// Text form (prefabs under a Resources folder as <name>.prefab, scenes registered by the host, bundle sections):
//   # comment                                   (a line whose first non-blank character is '#')
//   Name : Comp1, Comp2(field=value, other=value)
//       ChildName : Comp3                       (deeper indentation = child of the line above with less; a tab counts 4)
//       !InactiveChild : Comp4                  ('!' before the name: the object starts inactive)
//   Bare Name                                   (no " : ": an object without components)
// The name is everything before " : " (it may hold spaces). Components are split on top-level commas;
// each is a type's simple name, found in every loaded assembly. Pseudo-components set the object itself:
//   Transform(localPosition=(x,y,z), localEulerAngles=(x,y,z), localScale=(x,y,z))   GameObject(tag=Player, layer=8)
// Values, converted to the field's or property's type (set by reflection at any access level, base classes included):
//   "text" (\" \\ \n escapes)   12  -3.5   true/false   null
//   (a,b[,c[,d]])   -> Vector2/3/4, Color, Rect... by the target's constructor; Quaternion from 3 values = Euler angles
//   [v1, v2]        -> array or List<T>
//   @Name           -> the object of this text so named (first in text order), as GameObject, Transform or its component
//   res:Path/In/Resources -> Resources.Load of that path, converted the same way
//   Word            -> an enum member ("A|B" for flags), or the word itself for a string
// All objects of a text are created and their values set before any Awake runs. Serialized fields of the scripts
// (public, or [SerializeField]) that the text leaves unset: a UnityEngine.Object field gets a blank placeholder
// (a child GameObject named after the field, with the field's component when it is a Component; an asset type
// gets a blank asset), arrays and List<T> come empty, strings "", [Serializable] classes a new instance.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	internal static class PrefabLoader
	{
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		class CompSpec
		{
			public string TypeName;
			public List<KeyValuePair<string, string>> Args = new List<KeyValuePair<string, string>>();
		}

		class Node
		{
			public int Indent;
			public int Line;
			public string Name;
			public bool Inactive;
			public List<CompSpec> Comps = new List<CompSpec>();
			public GameObject Go;
			public List<KeyValuePair<Component, CompSpec>> Made = new List<KeyValuePair<Component, CompSpec>>();
		}

		class Context
		{
			public string Source;
			public Dictionary<string, GameObject> ByName = new Dictionary<string, GameObject>();
			public int Line;
		}

		// ---- loading ----

		// Builds the objects of a text as templates (outside the scene, no messages); returns the roots.
		internal static List<GameObject> Load(string text, string source)
		{
			Context ctx = new Context();
			ctx.Source = source;
			List<Node> nodes = Parse(text, ctx);
			List<GameObject> roots = new List<GameObject>();
			List<Node> stack = new List<Node>();

			// Objects and components first.
			foreach (Node n in nodes)
			{
				ctx.Line = n.Line;
				while (stack.Count > 0 && stack[stack.Count - 1].Indent >= n.Indent)
				{
					stack.RemoveAt(stack.Count - 1);
				}
				n.Go = new GameObject(n.Name, true);
				if (n.Inactive)
				{
					n.Go.m_ActiveSelf = false;
				}
				if (stack.Count > 0)
				{
					Transform parent = stack[stack.Count - 1].Go.m_Transform;
					n.Go.m_Transform.m_Parent = parent;
					parent.m_Children.Add(n.Go.m_Transform);
				}
				else
				{
					roots.Add(n.Go);
				}
				stack.Add(n);
				if (!ctx.ByName.ContainsKey(n.Name))
				{
					ctx.ByName[n.Name] = n.Go;
				}
				foreach (CompSpec spec in n.Comps)
				{
					if (spec.TypeName == "GameObject" || spec.TypeName == "Transform")
					{
						continue;
					}
					Type type = FindComponentType(spec.TypeName);
					if (type == null)
					{
						Error(ctx, "no component type named " + spec.TypeName);
						continue;
					}
					Component c = Engine.AddComponent(n.Go, type, false);
					if (c != null)
					{
						n.Made.Add(new KeyValuePair<Component, CompSpec>(c, spec));
					}
				}
			}

			// Then the values.
			foreach (Node n in nodes)
			{
				ctx.Line = n.Line;
				foreach (CompSpec spec in n.Comps)
				{
					if (spec.TypeName == "GameObject")
					{
						SetValues(n.Go, spec, ctx, null);
					}
					else if (spec.TypeName == "Transform")
					{
						SetValues(n.Go.m_Transform, spec, ctx, null);
					}
				}
				foreach (KeyValuePair<Component, CompSpec> made in n.Made)
				{
					HashSet<string> set = new HashSet<string>();
					SetValues(made.Key, made.Value, ctx, set);
					FillPlaceholders(made.Key, set, 0);
				}
			}
			return roots;
		}

		static List<Node> Parse(string text, Context ctx)
		{
			List<Node> nodes = new List<Node>();
			string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i];
				int indent = 0;
				int p = 0;
				while (p < line.Length && (line[p] == ' ' || line[p] == '\t'))
				{
					indent += line[p] == '\t' ? 4 : 1;
					p++;
				}
				string body = line.Substring(p).TrimEnd();
				if (body.Length == 0 || body[0] == '#')
				{
					continue;
				}
				ctx.Line = i + 1;
				Node n = new Node();
				n.Indent = indent;
				n.Line = i + 1;
				if (body[0] == '!')
				{
					n.Inactive = true;
					body = body.Substring(1).TrimStart();
				}
				string comps = null;
				int sep = body.IndexOf(" : ", StringComparison.Ordinal);
				if (sep >= 0)
				{
					n.Name = body.Substring(0, sep).Trim();
					comps = body.Substring(sep + 3).Trim();
				}
				else if (body.EndsWith(" :") || body.EndsWith(":"))
				{
					n.Name = body.TrimEnd(':').Trim();
				}
				else
				{
					n.Name = body.Trim();
				}
				if (!string.IsNullOrEmpty(comps))
				{
					foreach (string c in SplitTopLevel(comps, ','))
					{
						string cs = c.Trim();
						if (cs.Length == 0)
						{
							continue;
						}
						CompSpec spec = new CompSpec();
						int open = cs.IndexOf('(');
						if (open < 0)
						{
							spec.TypeName = cs;
						}
						else
						{
							spec.TypeName = cs.Substring(0, open).Trim();
							int close = cs.LastIndexOf(')');
							if (close < open)
							{
								Error(ctx, "missing ')' in " + cs);
								close = cs.Length;
							}
							string args = cs.Substring(open + 1, close - open - 1);
							foreach (string a in SplitTopLevel(args, ','))
							{
								if (a.Trim().Length == 0)
								{
									continue;
								}
								int eq = IndexOfTopLevel(a, '=');
								if (eq < 0)
								{
									Error(ctx, "expected field=value, found " + a.Trim());
									continue;
								}
								spec.Args.Add(new KeyValuePair<string, string>(a.Substring(0, eq).Trim(), a.Substring(eq + 1).Trim()));
							}
						}
						n.Comps.Add(spec);
					}
				}
				nodes.Add(n);
			}
			return nodes;
		}

		static void Error(Context ctx, string message)
		{
			Debug.LogError(ctx.Source + ":" + ctx.Line + ": " + message);
		}

		// Splits on a separator outside quotes, () and [].
		internal static List<string> SplitTopLevel(string s, char separator)
		{
			List<string> parts = new List<string>();
			int depth = 0;
			bool quoted = false;
			int start = 0;
			for (int i = 0; i < s.Length; i++)
			{
				char ch = s[i];
				if (quoted)
				{
					if (ch == '\\')
					{
						i++;
					}
					else if (ch == '"')
					{
						quoted = false;
					}
					continue;
				}
				if (ch == '"')
				{
					quoted = true;
				}
				else if (ch == '(' || ch == '[')
				{
					depth++;
				}
				else if (ch == ')' || ch == ']')
				{
					depth--;
				}
				else if (ch == separator && depth == 0)
				{
					parts.Add(s.Substring(start, i - start));
					start = i + 1;
				}
			}
			parts.Add(s.Substring(start));
			return parts;
		}

		static int IndexOfTopLevel(string s, char ch)
		{
			List<string> parts = SplitTopLevel(s, ch);
			return parts.Count > 1 ? parts[0].Length : -1;
		}

		// ---- types ----

		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		static int s_TypesAssemblyCount = -1;

		// A Component type by simple (or full) name, in every loaded assembly.
		internal static Type FindComponentType(string name)
		{
			Type t;
			if (s_Types.TryGetValue(name, out t))
			{
				return t;
			}
			t = Search(name);
			if (t == null)
			{
				LoadGameAssemblies();
				t = Search(name);
			}
			if (t != null)
			{
				s_Types[name] = t;
			}
			return t;
		}

		static Type Search(string name)
		{
			Type best = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = a.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsGenericTypeDefinition)
					{
						continue;
					}
					if (t.Name == name || t.FullName == name)
					{
						if (best == null || (best.IsNested && !t.IsNested))
						{
							best = t;
						}
					}
				}
			}
			return best;
		}

		// The game's assembly is loaded on first use; the loader may need it before.
		static void LoadGameAssemblies()
		{
			int count = AppDomain.CurrentDomain.GetAssemblies().Length;
			if (count == s_TypesAssemblyCount)
			{
				return;
			}
			TryLoad(new AssemblyName("Assembly-CSharp"));
			Assembly entry = Assembly.GetEntryAssembly();
			if (entry != null)
			{
				foreach (AssemblyName an in entry.GetReferencedAssemblies())
				{
					TryLoad(an);
				}
			}
			s_TypesAssemblyCount = AppDomain.CurrentDomain.GetAssemblies().Length;
		}

		static void TryLoad(AssemblyName name)
		{
			try
			{
				Assembly.Load(name);
			}
			catch (Exception)
			{
			}
		}

		// ---- members and values ----

		static MemberInfo FindMember(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Declared);
				if (f != null)
				{
					return f;
				}
				PropertyInfo p = t.GetProperty(name, Declared);
				if (p != null && p.GetSetMethod(true) != null && p.GetIndexParameters().Length == 0)
				{
					return p;
				}
			}
			return null;
		}

		static void SetValues(object target, CompSpec spec, Context ctx, HashSet<string> set)
		{
			foreach (KeyValuePair<string, string> arg in spec.Args)
			{
				MemberInfo m = FindMember(target.GetType(), arg.Key);
				if (m == null)
				{
					Error(ctx, spec.TypeName + " has no field or property " + arg.Key);
					continue;
				}
				FieldInfo f = m as FieldInfo;
				Type type = f != null ? f.FieldType : ((PropertyInfo)m).PropertyType;
				object value;
				try
				{
					value = Convert(arg.Value, type, ctx);
				}
				catch (Exception e)
				{
					Error(ctx, spec.TypeName + "." + arg.Key + ": can't read " + arg.Value + " as " + type.Name + " (" + e.Message + ")");
					continue;
				}
				try
				{
					if (f != null)
					{
						f.SetValue(target, value);
					}
					else
					{
						((PropertyInfo)m).SetValue(target, value, null);
					}
				}
				catch (Exception e)
				{
					Error(ctx, spec.TypeName + "." + arg.Key + ": " + (e.InnerException ?? e).Message);
				}
				if (set != null)
				{
					set.Add(arg.Key);
				}
			}
		}

		static object Convert(string raw, Type target, Context ctx)
		{
			raw = raw.Trim();
			Type under = Nullable.GetUnderlyingType(target);
			if (under != null)
			{
				if (raw == "null")
				{
					return null;
				}
				target = under;
			}
			if (raw == "null")
			{
				return null;
			}
			if (raw.StartsWith("@"))
			{
				string refName = raw.Substring(1).Trim();
				GameObject go;
				if (!ctx.ByName.TryGetValue(refName, out go))
				{
					throw new ArgumentException("no object named " + refName + " in this text");
				}
				return ToTarget(go, target);
			}
			if (raw.StartsWith("res:"))
			{
				string path = raw.Substring(4).Trim();
				Object res;
				if (target == typeof(GameObject) || typeof(Component).IsAssignableFrom(target) || target == typeof(Object))
				{
					res = Resources.Load(path);
				}
				else
				{
					res = Resources.Load(path, target);
				}
				if (res == null)
				{
					throw new ArgumentException("nothing at Resources path " + path);
				}
				return ToTarget(res, target);
			}
			if (raw.StartsWith("("))
			{
				return Tuple(raw, target, ctx);
			}
			if (raw.StartsWith("["))
			{
				return List(raw, target, ctx);
			}
			bool quoted = raw.StartsWith("\"");
			string text = quoted ? Unquote(raw) : raw;
			if (target == typeof(string))
			{
				return text;
			}
			if (target == typeof(bool))
			{
				if (text == "1")
				{
					return true;
				}
				if (text == "0")
				{
					return false;
				}
				return bool.Parse(text);
			}
			if (target.IsEnum)
			{
				return Enum.Parse(target, text.Replace('|', ','), true);
			}
			if (target.IsPrimitive || target == typeof(decimal))
			{
				if (target == typeof(float) || target == typeof(double) || target == typeof(decimal))
				{
					return System.Convert.ChangeType(double.Parse(text, CultureInfo.InvariantCulture), target, CultureInfo.InvariantCulture);
				}
				if (target == typeof(char))
				{
					return text[0];
				}
				return System.Convert.ChangeType(long.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture), target, CultureInfo.InvariantCulture);
			}
			if (target == typeof(object))
			{
				if (quoted)
				{
					return text;
				}
				long l;
				double d;
				if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
				{
					return (int)l;
				}
				if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				{
					return (float)d;
				}
				if (text == "true" || text == "false")
				{
					return text == "true";
				}
				return text;
			}
			// A type with an implicit conversion (LayerMask from int...).
			foreach (Type from in new Type[] { typeof(int), typeof(float), typeof(string) })
			{
				MethodInfo op = FindImplicit(target, from);
				if (op == null)
				{
					continue;
				}
				object v;
				if (from == typeof(string))
				{
					v = text;
				}
				else
				{
					try
					{
						v = Convert(text, from, ctx);
					}
					catch (Exception)
					{
						continue;
					}
				}
				return op.Invoke(null, new object[] { v });
			}
			throw new ArgumentException("no conversion to " + target.Name);
		}

		static MethodInfo FindImplicit(Type target, Type from)
		{
			foreach (MethodInfo m in target.GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				if (m.Name == "op_Implicit" && m.ReturnType == target)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && ps[0].ParameterType == from)
					{
						return m;
					}
				}
			}
			return null;
		}

		static string Unquote(string raw)
		{
			StringBuilder sb = new StringBuilder();
			int end = raw.Length - 1;
			if (end < 1 || raw[end] != '"')
			{
				end = raw.Length;
			}
			for (int i = 1; i < end; i++)
			{
				char ch = raw[i];
				if (ch == '\\' && i + 1 < end)
				{
					i++;
					ch = raw[i];
					if (ch == 'n')
					{
						ch = '\n';
					}
					else if (ch == 't')
					{
						ch = '\t';
					}
				}
				sb.Append(ch);
			}
			return sb.ToString();
		}

		static object Tuple(string raw, Type target, Context ctx)
		{
			string inner = raw.Substring(1, raw.LastIndexOf(')') - 1);
			List<string> parts = SplitTopLevel(inner, ',');
			if (target == typeof(Quaternion) && parts.Count == 3)
			{
				return Quaternion.Euler((float)Convert(parts[0], typeof(float), ctx), (float)Convert(parts[1], typeof(float), ctx), (float)Convert(parts[2], typeof(float), ctx));
			}
			if (target == typeof(object))
			{
				target = parts.Count == 2 ? typeof(Vector2) : parts.Count == 3 ? typeof(Vector3) : typeof(Vector4);
			}
			foreach (ConstructorInfo ci in target.GetConstructors())
			{
				ParameterInfo[] ps = ci.GetParameters();
				if (ps.Length != parts.Count)
				{
					continue;
				}
				object[] args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
				{
					args[i] = Convert(parts[i], ps[i].ParameterType, ctx);
				}
				return ci.Invoke(args);
			}
			throw new ArgumentException(target.Name + " has no constructor of " + parts.Count + " values");
		}

		static object List(string raw, Type target, Context ctx)
		{
			string inner = raw.Substring(1, raw.LastIndexOf(']') - 1);
			List<string> parts = SplitTopLevel(inner, ',');
			if (parts.Count == 1 && parts[0].Trim().Length == 0)
			{
				parts.Clear();
			}
			Type elem = ElementType(target);
			if (elem == null)
			{
				throw new ArgumentException(target.Name + " is not an array or a list");
			}
			if (target.IsArray)
			{
				Array array = Array.CreateInstance(elem, parts.Count);
				for (int i = 0; i < parts.Count; i++)
				{
					array.SetValue(Convert(parts[i], elem, ctx), i);
				}
				return array;
			}
			Type listType = target.IsInterface ? typeof(List<>).MakeGenericType(elem) : target;
			IList list = (IList)Activator.CreateInstance(listType);
			foreach (string part in parts)
			{
				list.Add(Convert(part, elem, ctx));
			}
			return list;
		}

		static Type ElementType(Type t)
		{
			if (t.IsArray)
			{
				return t.GetElementType();
			}
			if (t.IsGenericType)
			{
				Type def = t.GetGenericTypeDefinition();
				if (def == typeof(List<>) || def == typeof(IList<>) || def == typeof(IEnumerable<>) || def == typeof(ICollection<>))
				{
					return t.GetGenericArguments()[0];
				}
			}
			return null;
		}

		// A GameObject or component as the type the field wants.
		internal static object ToTarget(Object src, Type target)
		{
			if (src == null || target.IsInstanceOfType(src))
			{
				return src;
			}
			GameObject go = src as GameObject;
			if (go == null && src is Component)
			{
				go = ((Component)src).gameObject;
			}
			if (go != null)
			{
				if (target == typeof(GameObject))
				{
					return go;
				}
				if (typeof(Component).IsAssignableFrom(target))
				{
					Component c = go.GetComponent(target);
					if (c == null)
					{
						throw new ArgumentException(go.name + " has no " + target.Name);
					}
					return c;
				}
			}
			throw new ArgumentException(src.name + " is not a " + target.Name);
		}

		// ---- placeholders for what the text leaves unset ----

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral)
			{
				return false;
			}
			if (f.IsDefined(typeof(SerializeField), true))
			{
				return true;
			}
			return f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false);
		}

		internal static bool IsSerializableClass(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static void FillPlaceholders(Component comp, HashSet<string> set, int depth)
		{
			if (!(comp is MonoBehaviour))
			{
				return;
			}
			for (Type t = comp.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (!IsSerialized(f) || set.Contains(f.Name))
					{
						continue;
					}
					object v = f.GetValue(comp);
					Type ft = f.FieldType;
					if (typeof(Object).IsAssignableFrom(ft))
					{
						if ((Object)v == null && depth < 2)
						{
							Object ph = MakePlaceholder(comp.gameObject, f.Name, ft, depth);
							if (ph != null)
							{
								f.SetValue(comp, ph);
							}
						}
					}
					else if (v == null)
					{
						object blank = Blank(ft, depth);
						if (blank != null)
						{
							f.SetValue(comp, blank);
						}
					}
				}
			}
		}

		// "" for strings, empty arrays and lists, a new [Serializable] class instance.
		static object Blank(Type ft, int depth)
		{
			if (ft == typeof(string))
			{
				return string.Empty;
			}
			if (ft.IsArray)
			{
				return Array.CreateInstance(ft.GetElementType(), 0);
			}
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
			{
				return Activator.CreateInstance(ft);
			}
			if (ft.IsClass && !ft.IsAbstract && IsSerializableClass(ft) && !typeof(Delegate).IsAssignableFrom(ft)
				&& ft.GetConstructor(Type.EmptyTypes) != null && !Cloner.IsSystemType(ft) && depth < 4)
			{
				object o = Activator.CreateInstance(ft);
				for (Type t = ft; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(Declared))
					{
						if (IsSerialized(f) && !typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(o) == null)
						{
							object b = Blank(f.FieldType, depth + 1);
							if (b != null)
							{
								f.SetValue(o, b);
							}
						}
					}
				}
				return o;
			}
			return null;
		}

		static Object MakePlaceholder(GameObject owner, string name, Type ft, int depth)
		{
			if (ft == typeof(GameObject) || ft == typeof(Object) || typeof(Component).IsAssignableFrom(ft))
			{
				GameObject child = new GameObject(name, owner.m_IsTemplate);
				child.m_Transform.SetParent(owner.m_Transform, false);
				if (ft == typeof(GameObject) || ft == typeof(Object))
				{
					return child;
				}
				if (ft == typeof(Transform))
				{
					return child.m_Transform;
				}
				Type concrete = Concrete(ft);
				if (concrete == null)
				{
					return null;
				}
				Component c = Engine.AddComponent(child, concrete, false);
				if (c != null)
				{
					FillPlaceholders(c, new HashSet<string>(), depth + 1);
				}
				return c;
			}
			return Resources.Placeholder(ft, name);
		}

		// Abstract Collider -> BoxCollider, Renderer -> MeshRenderer, else the first concrete subclass.
		internal static Type Concrete(Type t)
		{
			if (!t.IsAbstract)
			{
				return t;
			}
			if (t == typeof(Collider))
			{
				return typeof(BoxCollider);
			}
			if (t == typeof(Renderer))
			{
				return typeof(MeshRenderer);
			}
			if (t == typeof(Texture))
			{
				return typeof(Texture2D);
			}
			foreach (Type s in t.Assembly.GetTypes())
			{
				if (!s.IsAbstract && t.IsAssignableFrom(s) && !s.IsGenericTypeDefinition)
				{
					return s;
				}
			}
			return null;
		}
	}

	// Instantiate: a deep clone of the hierarchy; references into it are turned to the copies.
	internal static class Cloner
	{
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static readonly Dictionary<Assembly, bool> s_SystemAssemblies = new Dictionary<Assembly, bool>();

		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp != null)
			{
				go = comp.gameObject;
			}
			if (go == null)
			{
				Object copy = original.CloneRaw();
				map[original] = copy;
				CopyFields(original, copy, map, true);
				copy.name = original.name + "(Clone)";
				return copy;
			}

			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = CloneTree(go, null, map, pairs);
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				Type t = pair.Key.GetType();
				CopyFields(pair.Key, pair.Value, map, t.Assembly == typeof(Component).Assembly);
			}
			clone.name = go.name + "(Clone)";
			if (placed)
			{
				clone.m_Transform.position = position;
				clone.m_Transform.rotation = rotation;
			}
			else if (go.m_Transform.m_Parent != null)
			{
				clone.m_Transform.position = go.m_Transform.position;
				clone.m_Transform.rotation = go.m_Transform.rotation;
			}
			Engine.Promote(clone);
			if (clone.IsLiveActive)
			{
				Engine.ActivateHierarchy(clone);
			}
			return comp != null ? (Object)map[comp] : clone;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject c = new GameObject(src.name, true);
			map[src] = c;
			c.tag = src.tag;
			c.layer = src.layer;
			c.hideFlags = src.hideFlags;
			c.m_ActiveSelf = src.m_ActiveSelf;
			Transform st = src.m_Transform;
			Transform ct = c.m_Transform;
			map[st] = ct;
			ct.m_LocalPosition = st.m_LocalPosition;
			ct.m_LocalRotation = st.m_LocalRotation;
			ct.m_LocalScale = st.m_LocalScale;
			if (parent != null)
			{
				ct.m_Parent = parent;
				parent.m_Children.Add(ct);
			}
			foreach (Component sc in src.m_Components)
			{
				if (sc is Transform || sc.m_Destroyed)
				{
					continue;
				}
				Component cc = NewComponent(sc);
				cc.m_GameObject = c;
				cc.hideFlags = sc.hideFlags;
				Behaviour sb = sc as Behaviour;
				if (sb != null)
				{
					((Behaviour)cc).m_Enabled = sb.m_Enabled;
				}
				MonoBehaviour mb = cc as MonoBehaviour;
				if (mb != null)
				{
					mb.m_Awoken = false;
					mb.m_Started = false;
					mb.m_Running = false;
				}
				c.m_Components.Add(cc);
				map[sc] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(sc, cc));
			}
			foreach (Transform child in st.m_Children)
			{
				if (!child.m_Destroyed)
				{
					CloneTree(child.m_GameObject, ct, map, pairs);
				}
			}
			return c;
		}

		// Built-in components: a copy of all fields. Scripts: a new instance (its constructor and field
		// initializers run, as in Unity), then the fields are copied over as CopyFields says.
		static Component NewComponent(Component src)
		{
			Type t = src.GetType();
			if (t.Assembly != typeof(Component).Assembly)
			{
				try
				{
					return (Component)Activator.CreateInstance(t, true);
				}
				catch (Exception)
				{
				}
			}
			return (Component)src.CloneRaw();
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
		}

		// Serialized fields (and every field of a built-in) get a deep copy of the source's value.
		// Other fields: values and strings are copied; a reference the new instance left null gets the
		// source's (copied), except delegates; one its initializer set stays its own.
		static void CopyFields(object src, object dst, Dictionary<object, object> map, bool all)
		{
			for (Type t = src.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					object sv = f.GetValue(src);
					if (all || PrefabLoader.IsSerialized(f))
					{
						f.SetValue(dst, CopyValue(sv, map));
						continue;
					}
					if (f.FieldType.IsValueType || sv is string)
					{
						f.SetValue(dst, sv);
						continue;
					}
					if (f.GetValue(dst) == null && !(sv is Delegate))
					{
						f.SetValue(dst, CopyValue(sv, map));
					}
				}
			}
		}

		internal static bool IsSystemType(Type t)
		{
			Assembly a = t.Assembly;
			bool system;
			if (!s_SystemAssemblies.TryGetValue(a, out system))
			{
				string n = a.GetName().Name;
				system = a == typeof(object).Assembly || n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard";
				s_SystemAssemblies[a] = system;
			}
			return system;
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null)
			{
				return null;
			}
			object mapped;
			if (map.TryGetValue(v, out mapped))
			{
				return mapped;
			}
			if (v is Object || v is string || v is Delegate)
			{
				return v;
			}
			Type t = v.GetType();
			if (t.IsValueType)
			{
				return v;
			}
			Array array = v as Array;
			if (array != null)
			{
				if (t.GetElementType().IsValueType)
				{
					mapped = array.Clone();
					map[v] = mapped;
					return mapped;
				}
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				map[v] = copy;
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (IsSystemType(t))
			{
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || t == typeof(ArrayList))
				{
					IList list = (IList)Activator.CreateInstance(t);
					map[v] = list;
					foreach (object e in (IList)v)
					{
						list.Add(CopyValue(e, map));
					}
					return list;
				}
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>) || t == typeof(Hashtable))
				{
					IDictionary dict = (IDictionary)Activator.CreateInstance(t);
					map[v] = dict;
					foreach (DictionaryEntry e in (IDictionary)v)
					{
						dict[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
					}
					return dict;
				}
				return v;
			}
			// A class of the engine, or a [Serializable] class of the game: copied field by field.
			if (t.Assembly == typeof(Object).Assembly || PrefabLoader.IsSerializableClass(t))
			{
				object copy = s_MemberwiseClone.Invoke(v, null);
				map[v] = copy;
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				{
					foreach (FieldInfo f in bt.GetFields(Declared))
					{
						object fv = f.GetValue(copy);
						object nv = CopyValue(fv, map);
						if (!ReferenceEquals(fv, nv))
						{
							f.SetValue(copy, nv);
						}
					}
				}
				return copy;
			}
			return v;
		}
	}
}

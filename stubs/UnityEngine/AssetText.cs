// Part of the engine stand-in (no Unity counterpart): the reader of the one text format in which
// prefabs, asset bundles, the bundle manifest, scriptable objects and scenes are written (see
// DESIGN.md, "Data"). Unity's serialized files are replaced by this format:
//
//   # a comment (also blank lines)
//   Root                          a GameObject (the whole trimmed line is its name);
//     Child                       two spaces of indent = a child
//     + Type a=1 b="x y" c=(1,2,3)   a component of the GameObject above, fields set by name
//   + GameObject layer=9 tag="Player" active=false   the node's own settings
//   + Transform localPosition=(0,1,0)                the node's transform
//
//   Type: a class name (short or full) looked up over every loaded assembly.
//   Field: a field or property of that name, any visibility, in the class or its bases;
//     a.b names field b of the object held in field a.
//   Values: numbers, true/false, "strings" (\" and \\ escapes), enum names (A|B for flags),
//     vectors and quaternions (x,y[,z[,w]]), colours (r,g,b[,a]) or #RRGGBB[AA], arrays and
//     lists [v, v, ...], null, and references:
//       @path        the GameObject at that path below the asset's root (@ alone: the root),
//                    else the path from a root object, starting with the root's name (as in a
//                    scene); a Transform or component field gets that object's transform /
//                    component of the field's type
//       @path:Type   that object's component of the named type
//       res(Path)    Resources.Load(Path) of the field's type
//       asset(Name)  another asset of the same bundle
//     A "Name" or "Name:seconds" string given to a field of an asset type (AnimationClip,
//     AudioClip, Texture, Mesh, Material...) makes a blank placeholder of that name (and length).
//
//   Standalone assets (scriptable objects, placeholder art): a first line "+ Type fields..." at
//   indent 0 instead of a GameObject.
//
//   Bundle files hold several assets, each after an "asset Name" line, and scenes after a
//   "scene Name" line. The manifest asset is "+ AssetBundleManifest" followed by indented lines
//   "bundle.unity3d: dep1.unity3d dep2.unity3d" (direct dependencies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    internal static class AssetText
    {
        internal sealed class Line
        {
            public int Indent, Number;
            public string Text;
        }

        /// <summary>Lines of a file without comments and blanks, indent counted in spaces.</summary>
        public static List<Line> Lines(string text)
        {
            var list = new List<Line>();
            string[] raw = text.Replace("\r", "").Split('\n');
            for (int i = 0; i < raw.Length; i++)
            {
                string s = raw[i].TrimEnd();
                string t = s.TrimStart(' ');
                if (t.Length == 0 || t[0] == '#') continue;
                list.Add(new Line { Indent = s.Length - t.Length, Text = t, Number = i + 1 });
            }
            return list;
        }

        /// <summary>Splits a bundle into its sections: "asset Name" and "scene Name" headers.</summary>
        public static void Sections(string text, Dictionary<string, List<Line>> assets, Dictionary<string, List<Line>> scenes, List<string> order)
        {
            List<Line> current = null;
            foreach (Line l in Lines(text))
            {
                if (l.Indent == 0 && (l.Text.StartsWith("asset ") || l.Text.StartsWith("scene ")))
                {
                    string name = l.Text.Substring(6).Trim();
                    current = new List<Line>();
                    if (l.Text[0] == 'a') { assets[name] = current; order.Add(name); }
                    else scenes[name] = current;
                    continue;
                }
                if (current != null) current.Add(l);
            }
        }

        // ---- building ---------------------------------------------------------------------------

        sealed class Pending
        {
            public object Target;
            public MemberInfo Member;
            public string Value;
            public Type Type;
        }

        sealed class Context
        {
            public List<GameObject> Roots = new List<GameObject>();
            public List<Pending> Refs = new List<Pending>();
            public Func<string, Type, Object> AssetLookup;
            public string Where;
        }

        /// <summary>
        /// Builds one asset: a GameObject tree (kept outside the scene, as a prefab) or a standalone
        /// object. For a scene, several roots.
        /// </summary>
        public static List<Object> Build(List<Line> lines, string where, Func<string, Type, Object> assetLookup)
        {
            var ctx = new Context { AssetLookup = assetLookup, Where = where };
            var result = new List<Object>();
            var stack = new List<KeyValuePair<int, GameObject>>();
            Object standalone = null;
            int standaloneIndent = -1;
            foreach (Line l in lines)
            {
                if (standalone != null && l.Indent > standaloneIndent)
                {
                    AssetBundleManifest m = standalone as AssetBundleManifest;
                    if (m == null) throw Error(ctx, l, "unexpected line under a standalone asset");
                    m.ReadLine(l.Text);
                    continue;
                }
                while (stack.Count > 0 && stack[stack.Count - 1].Key >= l.Indent) stack.RemoveAt(stack.Count - 1);
                if (l.Text.StartsWith("+ ") || l.Text == "+")
                {
                    string[] head = SplitHead(l.Text.Substring(1).Trim());
                    Type t = FindType(head[0]);
                    if (t == null) throw Error(ctx, l, "unknown type " + head[0]);
                    if (stack.Count == 0 || stack[stack.Count - 1].Key != l.Indent - 2)
                    {
                        if (stack.Count > 0) throw Error(ctx, l, "component line not under a GameObject");
                        if (typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject)) throw Error(ctx, l, "component line without a GameObject");
                        standalone = (Object)Activator.CreateInstance(t, true);
                        standaloneIndent = l.Indent;
                        SetFields(ctx, standalone, head[1], l);
                        result.Add(standalone);
                        continue;
                    }
                    GameObject go = stack[stack.Count - 1].Value;
                    if (t == typeof(GameObject)) { SetGameObject(ctx, go, head[1], l); continue; }
                    if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract) throw Error(ctx, l, head[0] + " is not a component type");
                    Component c = t == typeof(Transform) ? go.transform : go.AddComponentRaw(t);
                    NewSerializable(c);
                    SetFields(ctx, c, head[1], l);
                    continue;
                }
                GameObject node = GameObject.NewAsset(l.Text);
                if (stack.Count == 0)
                {
                    if (l.Indent != 0) throw Error(ctx, l, "a root must not be indented");
                    ctx.Roots.Add(node);
                    result.Add(node);
                }
                else
                {
                    if (l.Indent != stack[stack.Count - 1].Key + 2) throw Error(ctx, l, "indent must grow by two spaces");
                    node.transform.SetParent(stack[stack.Count - 1].Value.transform, false);
                }
                stack.Add(new KeyValuePair<int, GameObject>(l.Indent, node));
            }
            foreach (Pending p in ctx.Refs) Assign(p.Target, p.Member, Convert(ctx, p.Value, p.Type));
            return result;
        }

        /// <summary>
        /// As Unity's serializer leaves it: a field it saves (public or [SerializeField]) of a
        /// [Serializable] plain class is never null.
        /// </summary>
        static void NewSerializable(object target)
        {
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type ft = f.FieldType;
                if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                if (!ft.IsClass || ft.IsAbstract || (ft.Attributes & TypeAttributes.Serializable) == 0 || typeof(Object).IsAssignableFrom(ft) || typeof(IEnumerable).IsAssignableFrom(ft)
                    || typeof(Delegate).IsAssignableFrom(ft) || ft.GetConstructor(Type.EmptyTypes) == null) continue;
                if (f.GetValue(target) == null) f.SetValue(target, Activator.CreateInstance(ft));
            }
        }

        static Exception Error(Context ctx, Line l, string msg)
        {
            return new FormatException(ctx.Where + ":" + l.Number + ": " + msg);
        }

        static string[] SplitHead(string s)
        {
            int sp = s.IndexOf(' ');
            return sp < 0 ? new[] { s, "" } : new[] { s.Substring(0, sp), s.Substring(sp + 1) };
        }

        static void SetGameObject(Context ctx, GameObject go, string fields, Line l)
        {
            foreach (var kv in Pairs(fields, ctx, l))
            {
                switch (kv.Key)
                {
                    case "active": go.m_ActiveSelf = (bool)Convert(ctx, kv.Value, typeof(bool)); break;
                    case "layer":
                        int layer;
                        go.layer = int.TryParse(kv.Value, out layer) ? layer : LayerMask.NameToLayer(Unquote(kv.Value));
                        break;
                    case "tag": go.tag = Unquote(kv.Value); break;
                    default: throw Error(ctx, l, "GameObject has no setting " + kv.Key);
                }
            }
        }

        static void SetFields(Context ctx, object target, string fields, Line l)
        {
            object owner = target;
            foreach (var kv in Pairs(fields, ctx, l))
            {
                // a.b: field b of the serializable object in field a (as Unity's nested classes)
                string key = kv.Key;
                target = owner;
                for (int dot = key.IndexOf('.'); dot > 0 && target != null; dot = key.IndexOf('.'))
                {
                    MemberInfo outer = FindMember(target.GetType(), key.Substring(0, dot));
                    target = outer is FieldInfo ? ((FieldInfo)outer).GetValue(target) : outer is PropertyInfo ? ((PropertyInfo)outer).GetValue(target) : null;
                    key = key.Substring(dot + 1);
                }
                MemberInfo m = target != null ? FindMember(target.GetType(), key) : null;
                if (m == null) throw Error(ctx, l, owner.GetType().Name + " has no field " + kv.Key);
                Type mt = m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
                if (kv.Value.Contains("@") && !kv.Value.StartsWith("\""))
                {
                    // References need the whole tree: assigned once it is built.
                    ctx.Refs.Add(new Pending { Target = target, Member = m, Value = kv.Value, Type = mt });
                    continue;
                }
                try
                {
                    Assign(target, m, Convert(ctx, kv.Value, mt));
                }
                catch (Exception e) when (!(e is FormatException))
                {
                    throw Error(ctx, l, kv.Key + ": " + e.Message);
                }
            }
        }

        static List<KeyValuePair<string, string>> Pairs(string s, Context ctx, Line l)
        {
            var list = new List<KeyValuePair<string, string>>();
            int i = 0;
            while (true)
            {
                while (i < s.Length && s[i] == ' ') i++;
                if (i >= s.Length) break;
                int eq = s.IndexOf('=', i);
                if (eq < 0) throw Error(ctx, l, "expected name=value at: " + s.Substring(i));
                string key = s.Substring(i, eq - i).Trim();
                int end = ValueEnd(s, eq + 1);
                list.Add(new KeyValuePair<string, string>(key, s.Substring(eq + 1, end - eq - 1).Trim()));
                i = end;
            }
            return list;
        }

        /// <summary>End of a value starting at i: up to the next top-level space or separator.</summary>
        static int ValueEnd(string s, int i, bool inList = false)
        {
            int depth = 0;
            bool quoted = false;
            for (; i < s.Length; i++)
            {
                char c = s[i];
                if (quoted)
                {
                    if (c == '\\') i++;
                    else if (c == '"') quoted = false;
                    continue;
                }
                if (c == '"') quoted = true;
                else if (c == '(' || c == '[') depth++;
                else if (c == ')' || c == ']') { if (depth == 0 && inList) return i; depth--; }
                else if (depth == 0 && (inList ? c == ',' : c == ' ')) return i;
            }
            return i;
        }

        static MemberInfo FindMember(Type t, string name)
        {
            const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, F);
                if (f != null && !f.IsInitOnly) return f;
                PropertyInfo p = t.GetProperty(name, F);
                if (p != null && p.GetIndexParameters().Length == 0 && p.GetSetMethod(true) != null) return p;
            }
            return null;
        }

        static void Assign(object target, MemberInfo m, object value)
        {
            FieldInfo f = m as FieldInfo;
            if (f != null) f.SetValue(target, value);
            else ((PropertyInfo)m).GetSetMethod(true).Invoke(target, new[] { value });
        }

        static string Unquote(string v)
        {
            if (v.Length < 2 || v[0] != '"') return v;
            var sb = new StringBuilder();
            for (int i = 1; i < v.Length - 1; i++)
            {
                char c = v[i];
                if (c == '\\' && i + 1 < v.Length - 1)
                {
                    c = v[++i];
                    if (c == 'n') c = '\n';
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        static float F(string s) { return float.Parse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture); }

        static float[] Numbers(string v)
        {
            string inner = v.Substring(1, v.Length - 2);
            string[] parts = inner.Split(',');
            var r = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++) r[i] = F(parts[i]);
            return r;
        }

        /// <summary>Converts a literal to the member's type.</summary>
        static object Convert(Context ctx, string v, Type t)
        {
            if (v == "null") return null;
            if (v.StartsWith("@")) return ResolveRef(ctx, v, t);
            if (v.StartsWith("res(") && v.EndsWith(")")) return Resources.Load(v.Substring(4, v.Length - 5), t);
            if (v.StartsWith("asset(") && v.EndsWith(")"))
            {
                if (ctx.AssetLookup == null) throw new FormatException(ctx.Where + ": asset() outside a bundle");
                return ctx.AssetLookup(v.Substring(6, v.Length - 7), t);
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = new List<object>();
                if (!v.StartsWith("[") || !v.EndsWith("]")) throw new FormatException("expected [..] for " + t.Name);
                string inner = v.Substring(1, v.Length - 2);
                int i = 0;
                while (i < inner.Length)
                {
                    int end = ValueEnd(inner, i, true);
                    string item = inner.Substring(i, end - i).Trim();
                    if (item.Length > 0) items.Add(Convert(ctx, item, et));
                    i = end + 1;
                }
                if (t.IsArray)
                {
                    Array a = Array.CreateInstance(et, items.Count);
                    for (int k = 0; k < items.Count; k++) a.SetValue(items[k], k);
                    return a;
                }
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object o in items) list.Add(o);
                return list;
            }
            if (t == typeof(string)) return Unquote(v);
            if (t == typeof(bool)) return v == "true" || v == "1";
            if (t.IsEnum)
            {
                long bits = 0;
                foreach (string part in Unquote(v).Split('|'))
                {
                    long n;
                    bits |= long.TryParse(part, out n) ? n : System.Convert.ToInt64(Enum.Parse(t, part.Trim()));
                }
                return Enum.ToObject(t, bits);
            }
            if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(double.Parse(v, NumberStyles.Float, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
            if (t == typeof(Vector2)) { float[] n = Numbers(v); return new Vector2(n[0], n[1]); }
            if (t == typeof(Vector3)) { float[] n = Numbers(v); return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0); }
            if (t == typeof(Vector4)) { float[] n = Numbers(v); return new Vector4(n[0], n[1], n.Length > 2 ? n[2] : 0, n.Length > 3 ? n[3] : 0); }
            if (t == typeof(Quaternion))
            {
                float[] n = Numbers(v);
                return n.Length == 3 ? Quaternion.Euler(n[0], n[1], n[2]) : new Quaternion(n[0], n[1], n[2], n[3]);
            }
            if (t == typeof(Color) || t == typeof(Color32))
            {
                Color c;
                if (v.StartsWith("#"))
                {
                    string h = v.Substring(1);
                    Func<int, float> b = k => int.Parse(h.Substring(k, 2), NumberStyles.HexNumber) / 255f;
                    c = new Color(b(0), b(2), b(4), h.Length >= 8 ? b(6) : 1f);
                }
                else { float[] n = Numbers(v); c = new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f); }
                if (t == typeof(Color32)) return new Color32((byte)Mathf.RoundToInt(c.r * 255), (byte)Mathf.RoundToInt(c.g * 255), (byte)Mathf.RoundToInt(c.b * 255), (byte)Mathf.RoundToInt(c.a * 255));
                return c;
            }
            if (t == typeof(LayerMask)) return (LayerMask)int.Parse(v, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject) && v.StartsWith("\""))
                return Placeholder(Unquote(v), t);
            throw new FormatException("cannot read " + v + " as " + t.Name);
        }

        /// <summary>A blank asset of that type and name; "Name:seconds" also sets its length.</summary>
        internal static Object Placeholder(string spec, Type t)
        {
            if (t == typeof(Texture)) t = typeof(Texture2D);
            Object o = (Object)Activator.CreateInstance(t, true);
            int colon = spec.LastIndexOf(':');
            float len;
            if (colon > 0 && float.TryParse(spec.Substring(colon + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out len))
            {
                spec = spec.Substring(0, colon);
                MemberInfo m = FindMember(t, "length");
                if (m != null) Assign(o, m, len);
            }
            o.name = spec;
            return o;
        }

        static object ResolveRef(Context ctx, string v, Type t)
        {
            string path = v.Substring(1), typeName = null;
            int colon = path.LastIndexOf(':');
            if (colon >= 0) { typeName = path.Substring(colon + 1); path = path.Substring(0, colon); }
            GameObject go = FindPath(ctx, path);
            if (go == null) throw new FormatException(ctx.Where + ": no object at " + v);
            if (typeName != null)
            {
                Type ct = FindType(typeName);
                Component c = ct == null ? null : go.GetComponent(ct);
                if (c == null) throw new FormatException(ctx.Where + ": " + v + " has no " + typeName);
                return c;
            }
            if (t == typeof(GameObject) || t == typeof(Object) || t == typeof(object)) return go;
            if (t == typeof(Transform)) return go.transform;
            if (typeof(Component).IsAssignableFrom(t))
            {
                Component c = go.GetComponent(t);
                if (c == null) throw new FormatException(ctx.Where + ": " + v + " has no " + t.Name);
                return c;
            }
            throw new FormatException(ctx.Where + ": cannot put " + v + " in a " + t.Name);
        }

        static GameObject FindPath(Context ctx, string path)
        {
            if (ctx.Roots.Count == 0) return null;
            if (path.Length == 0) return ctx.Roots[0];
            if (ctx.Roots.Count == 1)
            {
                Transform below = ctx.Roots[0].transform.Find(path);
                if (below != null) return below.gameObject;
            }
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject r in ctx.Roots)
            {
                if (r.name != first) continue;
                if (slash < 0) return r;
                Transform found = r.transform.Find(path.Substring(slash + 1));
                if (found != null) return found.gameObject;
            }
            return null;
        }

        // ---- types ------------------------------------------------------------------------------

        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        /// <summary>A class by full or short name over all loaded assemblies (the engine's and the game's first).</summary>
        public static Type FindType(string name)
        {
            Type t;
            if (s_Types.TryGetValue(name, out t)) return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = a.GetType(name, false) ?? a.GetType("UnityEngine." + name, false);
                if (t != null) break;
            }
            if (t == null)
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type c in types)
                        if (c != null && c.Name == name && typeof(Object).IsAssignableFrom(c)) { t = c; break; }
                    if (t != null) break;
                }
            }
            if (t != null) s_Types[name] = t;
            return t;
        }
    }
}

// Stand-in for the Unity engine (not Unity): Resources.Load from src/Resources, layout files (the
// prefabs in their plainest form) and Instantiate's deep copy with references remapped into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    /// <summary>
    /// The min and max given to RangeAttribute are dropped, unlike Unity, which keeps them in the
    /// attribute's min and max fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        /// <summary>The folder of resources: src/Resources, copied beside the app's assembly.</summary>
        public static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void Clear() => loaded.Clear();

        public static T Load<T>(string path) where T : Object => Load(path) as T;
        /// <summary>
        /// Reads files from the Resources folder beside the assembly rather than Unity's built
        /// assets: a .prefab layout is tried first, then .json, then .txt, and only a found asset
        /// is cached by its path.
        /// </summary>
        public static Object Load(string path)
        {
            if (path == null) return null;
            if (loaded.TryGetValue(path, out var asset)) return asset;
            string file = Path.Combine(Root, path);
            if (File.Exists(file + ".prefab")) asset = Layout.Read(path, File.ReadAllLines(file + ".prefab"));
            else if (File.Exists(file + ".json")) asset = new TextAsset(File.ReadAllText(file + ".json"));
            else if (File.Exists(file + ".txt")) asset = new TextAsset(File.ReadAllText(file + ".txt"));
            if (asset != null) { asset.name = Path.GetFileName(path); loaded[path] = asset; }
            return asset;
        }
    }

    /// <summary>
    /// Reads a layout file: one object a line, the first line the root. "path[ -]: Comp Comp(field=value, …)".
    /// "-" saves the object inactive; values are numbers, true/false, "text", space-separated vectors,
    /// enum names, @path (an object of this layout or its component), $path (another layout) or a
    /// texture's name (a blank texture in its place).
    /// </summary>
    internal static class Layout
    {
        internal static GameObject Read(string assetPath, string[] lines)
        {
            GameObject root = null;
            var objects = new Dictionary<string, GameObject>();
            var pending = new List<(Component c, string args)>();
            foreach (var raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int colon = line.IndexOf(':');
                string path = line.Substring(0, colon).Trim();
                string rest = line.Substring(colon + 1).Trim();
                bool inactive = path.EndsWith(" -");
                if (inactive) path = path.Substring(0, path.Length - 2).Trim();
                GameObject go;
                if (root == null) { go = root = new GameObject(path, false, true); objects[""] = root; }
                else go = Make(objects, path);
                if (inactive) go.SetActive(false);
                foreach (var (type, args) in Components(rest))
                {
                    var t = FindType(type) ?? throw new Exception(assetPath + ": no component type " + type);
                    var c = typeof(Transform).IsAssignableFrom(t) ? go.transform : go.GetComponent(t) ?? go.Add(t);
                    if (args != null) pending.Add((c, args));
                }
            }
            foreach (var (c, args) in pending)
                foreach (var arg in Split(args, ','))
                {
                    int eq = arg.IndexOf('=');
                    Set(c, arg.Substring(0, eq).Trim(), arg.Substring(eq + 1).Trim(), objects, assetPath);
                }
            return root;
        }

        static GameObject Make(Dictionary<string, GameObject> objects, string path)
        {
            if (objects.TryGetValue(path, out var go)) return go;
            int slash = path.LastIndexOf('/');
            var parent = slash < 0 ? objects[""] : Make(objects, path.Substring(0, slash));
            go = new GameObject(path.Substring(slash + 1), false, true);
            go.transform.SetParent(parent.transform, false);
            return objects[path] = go;
        }

        static IEnumerable<(string, string)> Components(string s)
        {
            int i = 0;
            while (i < s.Length)
            {
                if (char.IsWhiteSpace(s[i])) { i++; continue; }
                int start = i;
                while (i < s.Length && !char.IsWhiteSpace(s[i]) && s[i] != '(') i++;
                string name = s.Substring(start, i - start);
                string args = null;
                if (i < s.Length && s[i] == '(')
                {
                    int depth = 0, open = i;
                    bool quoted = false;
                    for (; i < s.Length; i++)
                    {
                        if (s[i] == '"' && s[i - 1] != '\\') quoted = !quoted;
                        if (quoted) continue;
                        if (s[i] == '(') depth++;
                        if (s[i] == ')' && --depth == 0) break;
                    }
                    args = s.Substring(open + 1, i - open - 1);
                    i++;
                }
                yield return (name, args);
            }
        }

        static IEnumerable<string> Split(string s, char sep)
        {
            var sb = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '"' && (i == 0 || s[i - 1] != '\\')) quoted = !quoted;
                if (s[i] == sep && !quoted) { yield return sb.ToString(); sb.Clear(); }
                else sb.Append(s[i]);
            }
            if (sb.ToString().Trim().Length > 0) yield return sb.ToString();
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                try
                {
                    t = asm.GetTypes().FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x));
                }
                catch (ReflectionTypeLoadException) { }
                if (t != null) break;
            }
            return types[name] = t;
        }

        static void Set(object c, string member, string value, Dictionary<string, GameObject> objects, string assetPath)
        {
            int dot = member.IndexOf('.');   // "date.day=…": a field of a serializable class the component holds
            for (var type = c.GetType(); type != null; type = type.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var p = type.GetProperty(member, flags);
                if (p != null && p.CanWrite) { p.SetValue(c, Value(p.PropertyType, value, objects, assetPath)); return; }
                var f = type.GetField(dot < 0 ? member : member.Substring(0, dot), flags);
                if (f != null && dot > 0) { Set(f.GetValue(c), member.Substring(dot + 1), value, objects, assetPath); return; }
                if (f != null) { f.SetValue(c, Value(f.FieldType, value, objects, assetPath)); return; }
            }
            throw new Exception(assetPath + ": " + c.GetType().Name + " has no member " + member);
        }

        static object Value(Type type, string v, Dictionary<string, GameObject> objects, string assetPath)
        {
            var inv = CultureInfo.InvariantCulture;
            if (v.StartsWith("@") || v.StartsWith("$"))
            {
                GameObject go;
                if (v[0] == '@')
                {
                    string path = v.Substring(1);
                    if (!objects.TryGetValue(path, out go)) throw new Exception(assetPath + ": no object " + path);
                }
                else go = Resources.Load(v.Substring(1)) as GameObject ?? throw new Exception(assetPath + ": no layout " + v);
                if (type == typeof(GameObject) || type == typeof(Object)) return go;
                return go.GetComponent(type) ?? throw new Exception(assetPath + ": " + v + " has no " + type.Name);
            }
            if (v == "null") return null;
            if (type == typeof(Texture)) return new Texture2D(1, 1) { name = v };
            if (type == typeof(string)) return v.StartsWith("\"") ? Unquote(v) : v;
            if (type == typeof(bool)) return v == "true";
            if (type.IsEnum) return Enum.Parse(type, v);
            var n = v.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => float.Parse(x, inv)).ToArray();
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
            return Convert.ChangeType(v, type, inv);
        }

        static string Unquote(string v) => v.Substring(1, v.Length - 2).Replace("\\n", "\n").Replace("\\\"", "\"");
    }

    /// <summary>Instantiate: copies a tree with its components' serialized fields.</summary>
    internal static class Prefabs
    {
        internal static GameObject Copy(GameObject source, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            else
            {
                SetLive(copy, true);
                Engine.Roots.Add(copy);
                if (copy.activeSelf) Lifecycle.ActivationChanged(copy, true);
            }
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false, source.transform is RectTransform);
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components)
                if (!(c is Transform)) map[c] = go.Add(c.GetType());
            foreach (var child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        internal static void SetLive(GameObject go, bool live)
        {
            go.live = live;
            foreach (var child in go.transform.children) SetLive(child.gameObject, live);
        }

        /// <summary>The fields Unity serializes, for Instantiate and JsonUtility alike.</summary>
        internal static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField))) && SerializableType(f.FieldType);

        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericTypeDefinition;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != null && type != typeof(Object); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) l.Add(CopyValue(item, map));
                    return l;
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            if (t.IsValueType && t.Namespace == "UnityEngine") return v;
            var copy = Activator.CreateInstance(t, true);
            CopyFields(v, copy, map);
            return copy;
        }
    }
}

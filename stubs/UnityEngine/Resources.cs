// Stand-in for Unity's Resources (UnityEngine): loads what src/Resources holds, as copied beside
// the build. A path without its extension gives, by the file found:
//   .json  a prefab or view (a GameObject outside the scene, to Instantiate),
//   .txt   a TextAsset, .wav an AudioClip (length from its header), .png a Sprite.
// Missing means null, as in Unity. A loaded resource is kept and given again.
//
// The prefab format, one JSON object an object:
//   { "name": "Enemy",          the object's name (the root defaults to the file's name)
//     "active": false,          default true
//     "tag": "MainCamera",      default "Untagged"
//     "pos": [x, y, z], "rot": [x, y, z], "scale": [x, y, z]     local; default 0, 0, 1
//     "comp": { "ClassName": { "field": value, ... }, ... },     its components by class name
//     "children": [ { ... }, ... ] }
// Only the public fields (or properties) that differ from the defaults are given. A value is
// read by the member's type: a number, bool, string or enum name; [x, y(, z(, a))] for a vector
// or colour; an array for an array or List; an object for a [Serializable] class. A reference
// to an object is a string: "/" is the prefab's root and "/a/b" the object at that path under
// it; anything else names another resource ("Prefabs/bgChip"). The member's type picks the
// GameObject, its Transform or the component of that type on it. A "RectTransform" entry in
// "comp" makes the object's transform a RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!_cache.TryGetValue(path, out Object o))
            {
                o = Read(path);
                _cache[path] = o;
            }
            return systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        static Object Read(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            if (name.Length == 0) return null;
            if (File.Exists(file + ".json"))
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file + ".json")))
                    return new PrefabReader().Read(doc.RootElement, name);
            }
            if (File.Exists(file + ".txt")) return new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
            if (File.Exists(file + ".wav")) return new AudioClip { name = name, length = WavSeconds(File.ReadAllBytes(file + ".wav")) };
            if (File.Exists(file + ".png")) return new Sprite { name = name };
            return null;
        }

        /// <summary> The data chunk's size over the byte rate of the fmt chunk. </summary>
        static float WavSeconds(byte[] b)
        {
            int byteRate = 0;
            for (int at = 12; at + 8 <= b.Length; at += 8 + BitConverter.ToInt32(b, at + 4))
            {
                string id = System.Text.Encoding.ASCII.GetString(b, at, 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(b, at + 16);
                if (id == "data") return byteRate == 0 ? 0 : BitConverter.ToInt32(b, at + 4) / (float)byteRate;
            }
            return 0;
        }

        internal static Type ComponentType(string name)
        {
            if (!_types.TryGetValue(name, out Type t))
            {
                t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
                _types[name] = t ?? throw new ArgumentException("No component class " + name);
            }
            return t;
        }

        class PrefabReader
        {
            GameObject _root;
            readonly List<(object target, JsonElement fields)> _pending = new List<(object, JsonElement)>();

            public GameObject Read(JsonElement e, string name)
            {
                _root = Build(e, null, name);
                // Fields are set once every object exists, so a path can name any of them.
                foreach (var (target, fields) in _pending) SetMembers(target, fields);
                return _root;
            }

            GameObject Build(JsonElement e, Transform parent, string name)
            {
                JsonElement comp = e.TryGetProperty("comp", out JsonElement c) ? c : default(JsonElement);
                bool rect = comp.ValueKind == JsonValueKind.Object && comp.TryGetProperty("RectTransform", out _);
                GameObject go = new GameObject(e.TryGetProperty("name", out JsonElement n) ? n.GetString() : name, rect, false);
                if (e.TryGetProperty("active", out JsonElement a)) go.activeSelfValue = a.GetBoolean();
                if (e.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
                go.transform.SetLocal(Vec(e, "pos", 0), Vec(e, "rot", 0), Vec(e, "scale", 1));
                if (parent != null)
                {
                    go.transform.parentTransform = parent;
                    parent.children.Add(go.transform);
                }
                if (comp.ValueKind == JsonValueKind.Object)
                    foreach (JsonProperty p in comp.EnumerateObject())
                    {
                        Component added = p.Name == "RectTransform" ? go.transform : Attach(go, ComponentType(p.Name));
                        _pending.Add((added, p.Value));
                    }
                if (e.TryGetProperty("children", out JsonElement kids))
                    foreach (JsonElement k in kids.EnumerateArray()) Build(k, go.transform, "GameObject");
                return go;
            }

            static Component Attach(GameObject go, Type type)
            {
                Component c = (Component)Activator.CreateInstance(type);
                c.gameObject = go;
                go.components.Add(c);
                return c;
            }

            static Vector3 Vec(JsonElement e, string key, float fallback)
            {
                return e.TryGetProperty(key, out JsonElement v) ? (Vector3)Value(v, typeof(Vector3), null) : new Vector3(fallback, fallback, fallback);
            }

            void SetMembers(object target, JsonElement fields)
            {
                foreach (JsonProperty p in fields.EnumerateObject())
                {
                    Type type = target.GetType();
                    FieldInfo f = type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
                    PropertyInfo prop = f == null ? type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public) : null;
                    if (f == null && prop == null) throw new ArgumentException(type.Name + " has no field " + p.Name);
                    if (f != null) f.SetValue(target, Value(p.Value, f.FieldType, this));
                    else prop.SetValue(target, Value(p.Value, prop.PropertyType, this));
                }
            }

            static object Value(JsonElement v, Type type, PrefabReader reader)
            {
                if (v.ValueKind == JsonValueKind.Null) return null;
                if (type == typeof(string)) return v.GetString();
                if (type == typeof(bool)) return v.GetBoolean();
                if (type.IsEnum) return Enum.Parse(type, v.GetString());
                if (type.IsPrimitive) return Convert.ChangeType(v.GetDouble(), type);
                if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color))
                {
                    float[] f = v.EnumerateArray().Select(x => (float)x.GetDouble()).ToArray();
                    float At(int i, float d) { return i < f.Length ? f[i] : d; }
                    if (type == typeof(Color)) return new Color(At(0, 1), At(1, 1), At(2, 1), At(3, 1));
                    if (type == typeof(Vector2)) return new Vector2(At(0, 0), At(1, 0));
                    return new Vector3(At(0, 0), At(1, 0), At(2, 0));
                }
                if (typeof(Object).IsAssignableFrom(type)) return reader.Reference(v.GetString(), type);
                if (type.IsArray)
                {
                    JsonElement[] items = v.EnumerateArray().ToArray();
                    Array a = Array.CreateInstance(type.GetElementType(), items.Length);
                    for (int i = 0; i < items.Length; i++) a.SetValue(Value(items[i], type.GetElementType(), reader), i);
                    return a;
                }
                if (typeof(IList).IsAssignableFrom(type))
                {
                    IList list = (IList)Activator.CreateInstance(type);
                    foreach (JsonElement item in v.EnumerateArray()) list.Add(Value(item, type.GetGenericArguments()[0], reader));
                    return list;
                }
                object o = Activator.CreateInstance(type);
                reader.SetMembers(o, v);
                return o;
            }

            Object Reference(string path, Type type)
            {
                Object o;
                if (path.StartsWith("/"))
                {
                    Transform t = path == "/" ? _root.transform : _root.transform.Find(path.Substring(1));
                    if (t == null) throw new ArgumentException("No object " + path + " in " + _root.name);
                    o = t.gameObject;
                }
                else
                {
                    o = Load(path);
                    if (o == null) throw new ArgumentException("No resource " + path);
                }
                if (type.IsInstanceOfType(o)) return o;
                Component c = o is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
                if (c == null) throw new ArgumentException(path + " has no " + type.Name);
                return c;
            }
        }
    }
}

// Stand-in for the Unity engine's asset side: Resources.Load (prefab files, text assets, blank art),
// Object.Instantiate's cloning, JsonUtility and the serialized-field rules they share.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Art is a blank placeholder.</summary>
    public class Texture : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string propertyName, Color color)
        {
            colors[propertyName] = color;
        }

        public Color GetColor(string propertyName)
        {
            return colors.TryGetValue(propertyName, out Color color) ? color : Color.white;
        }

        /// <summary>
        /// Empty body: the texture is not stored, whereas Unity assigns it to the named property.
        /// </summary>
        public void SetTexture(string propertyName, Texture texture)
        {
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            if (!cache.TryGetValue(key, out Object asset))
            {
                asset = load(typeof(T), path);
                cache[key] = asset;
            }
            return asset as T;
        }

        private static Object load(Type type, string path)
        {
            string file = Path.Combine(Folder, path);
            if (type == typeof(GameObject))
            {
                return File.Exists(file + ".json") ? Prefab.Build(JObject.Parse(File.ReadAllText(file + ".json"))) : null;
            }
            if (type == typeof(TextAsset))
            {
                foreach (string ext in new[] { ".json", ".txt", ".csv" })
                {
                    if (File.Exists(file + ext))
                    {
                        return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ext) };
                    }
                }
                return null;
            }
            // A blank instance is made whether or not any file exists at the path, whereas Unity's
            // Resources.Load gives null for an asset it cannot find.
            Object art = (Object)Activator.CreateInstance(type);
            art.name = Path.GetFileName(path);
            return art;
        }
    }

    /// <summary>Which fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
    internal static class Serialized
    {
        public static IEnumerable<FieldInfo> Fields(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        yield return f;
                    }
                }
            }
        }

        public static FieldInfo Field(Type type, string name)
        {
            return Fields(type, typeof(Component)).FirstOrDefault(f => f.Name == name);
        }

        public static Type ComponentType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type t in assembly.GetTypes())
                {
                    if (t.Name == name && typeof(Component).IsAssignableFrom(t))
                    {
                        return t;
                    }
                }
            }
            throw new InvalidOperationException("No component type " + name);
        }
    }

    /// <summary>
    /// Builds a prefab asset from its file: {"name", "active", "components": {"Type": {"field": value}},
    /// "children": [...]}. A field that holds an object names a path inside the prefab ("" the root);
    /// a Button's "onClick" names the public method, on a component of the root, that its click calls.
    /// </summary>
    internal static class Prefab
    {
        public static GameObject Build(JObject json)
        {
            List<Action> links = new List<Action>();
            GameObject root = node(json, null, links);
            foreach (Action link in links)
            {
                link();
            }
            return root;
        }

        private static GameObject node(JObject json, GameObject root, List<Action> links)
        {
            GameObject go = new GameObject((string)json["name"] ?? "GameObject", true);
            root = root ?? go;
            if (json["active"] != null && !(bool)json["active"])
            {
                go.SetActive(false);
            }
            if (json["position"] is JArray p)
            {
                go.transform.localPosition = new Vector3((float)p[0], (float)p[1], (float)p[2]);
            }
            if (json["components"] is JObject components)
            {
                foreach (JProperty prop in components.Properties())
                {
                    Type type = Serialized.ComponentType(prop.Name);
                    Component c = type == typeof(RectTransform) || type == typeof(Transform) ? go.transform : go.AddComponent(type);
                    GameObject prefabRoot = root;
                    foreach (JProperty field in ((JObject)prop.Value).Properties())
                    {
                        links.Add(() => set(c, field.Name, field.Value, prefabRoot));
                    }
                }
            }
            if (json["children"] is JArray children)
            {
                foreach (JObject child in children)
                {
                    node(child, root, links).transform.SetParent(go.transform, false);
                }
            }
            return go;
        }

        private static void set(Component c, string name, JToken value, GameObject root)
        {
            if (c is UI.Button button && name == "onClick")
            {
                string method = (string)value;
                button.onClick.persistentTarget = root.components.First(x => x.GetType().GetMethod(method) != null);
                button.onClick.persistentMethod = method;
                return;
            }
            FieldInfo field = Serialized.Field(c.GetType(), name);
            if (field == null)
            {
                throw new InvalidOperationException(c.GetType().Name + " has no serialized field " + name);
            }
            field.SetValue(c, convert(field.FieldType, value, root));
        }

        private static object convert(Type type, JToken value, GameObject root)
        {
            if (type.IsArray)
            {
                JArray items = (JArray)value;
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(convert(type.GetElementType(), items[i], root), i);
                }
                return array;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                string path = (string)value;
                Transform t = string.IsNullOrEmpty(path) ? root.transform : root.transform.Find(path);
                if (t == null)
                {
                    throw new InvalidOperationException("No object at " + path + " in prefab " + root.name);
                }
                return type == typeof(GameObject) ? t.gameObject : t.gameObject.GetComponent(type);
            }
            return value.ToObject(type);
        }
    }

    /// <summary>Object.Instantiate: clones a tree and remaps the references inside it to the clones.</summary>
    internal static class Cloner
    {
        public static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = cloneTree(original, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                copyFields(pair.Key, pair.Value, map);
            }
            foreach (Object o in map.Values)
            {
                if (o is GameObject go)
                {
                    go.isAsset = false;
                }
            }
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                if (pair.Value is MonoBehaviour mb)
                {
                    Engine.behaviours.Add(mb);
                }
            }
            Engine.roots.Add(clone);
            if (clone.activeSelf)
            {
                clone.awakeTree();
            }
            return clone;
        }

        private static GameObject cloneTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            // The clone keeps the source's name, whereas Unity adds "(Clone)" to the name of an
            // instantiated object.
            GameObject go = new GameObject(source.name, true);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localEulerAngles = source.transform.localEulerAngles;
            go.transform.localScale = source.transform.localScale;
            if (!source.activeSelf)
            {
                go.SetActive(false);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childClone = cloneTree(child.gameObject, map, pairs);
                childClone.transform.SetParent(go.transform, false);
            }
            return go;
        }

        private static void copyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            if (source is Behaviour b)
            {
                ((Behaviour)target).enabled = b.enabled;
            }
            foreach (FieldInfo f in Serialized.Fields(source.GetType(), typeof(Component)))
            {
                f.SetValue(target, remap(f.GetValue(source), map));
            }
        }

        private static object remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array array && !array.GetType().GetElementType().IsValueType && array.GetType().GetElementType() != typeof(string))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is Events.UnityEventBase e)
            {
                Events.UnityEventBase copy = (Events.UnityEventBase)Activator.CreateInstance(e.GetType());
                copy.persistentTarget = (Object)remap(e.persistentTarget, map);
                copy.persistentMethod = e.persistentMethod;
                return copy;
            }
            return value;
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        /// <summary>Reads and writes the fields that Unity serializes, not properties.</summary>
        private class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                // Nested class types need not be marked [Serializable] here, whereas Unity's
                // JsonUtility skips fields whose class types lack that attribute.
                return Serialized.Fields(objectType, null).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }
}

// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, MonoBehaviour): only what the game's scripts use, written from those uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name = string.Empty;
        internal bool destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Empty body here, whereas Unity marks the object so that it survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// Destruction happens at once in this stub, whereas Unity delays it until after the
        /// current frame's update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.destroyTree();
            }
            else if (obj is Component c && !c.destroyed)
            {
                c.gameObject.removeComponent(c);
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go)
            {
                return Cloner.Clone(go) as T;
            }
            Component c = original as Component;
            GameObject clone = Cloner.Clone(c.gameObject);
            return clone.components[c.gameObject.components.IndexOf(c)] as T;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        private bool _activeSelf = true;
        private readonly Transform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            this.isAsset = isAsset;
            // Every object gets a RectTransform here, whereas Unity gives a plain Transform to
            // objects that are not UI.
            _transform = new RectTransform();
            _transform.gameObject = this;
            components.Add(_transform);
            if (!isAsset)
            {
                Engine.roots.Add(this);
            }
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                return _activeSelf && !destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);
            }
        }

        internal bool isLive
        {
            get { return !isAsset && !destroyed; }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            _activeSelf = value;
            if (!isLive)
            {
                return;
            }
            // Only Awake is sent, and only on first activation; OnEnable and OnDisable, which
            // Unity calls on activation changes, are never sent.
            if (value)
            {
                if (activeInHierarchy)
                {
                    awakeTree();
                }
            }
            else
            {
                stopCoroutinesTree();
            }
        }

        internal void awakeTree()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed)
                {
                    mb.awoken = true;
                    mb.invokeMessage("Awake");
                }
            }
            foreach (Transform child in _transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.awakeTree();
                }
            }
        }

        private void stopCoroutinesTree()
        {
            foreach (Component c in components)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in _transform.children)
            {
                child.gameObject.stopCoroutinesTree();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return AddComponent(typeof(T)) as T;
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && isLive)
            {
                Engine.behaviours.Add(mb);
                // Unity also calls OnEnable after Awake here; this stub sends Awake only.
                if (activeInHierarchy)
                {
                    mb.awoken = true;
                    mb.invokeMessage("Awake");
                }
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        internal void removeComponent(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb.awoken)
                {
                    mb.invokeMessage("OnDestroy");
                }
            }
            components.Remove(c);
        }

        internal void destroyTree()
        {
            if (destroyed)
            {
                return;
            }
            foreach (Transform child in _transform.children.ToArray())
            {
                child.gameObject.destroyTree();
            }
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    removeComponent(mb);
                }
            }
            destroyed = true;
            _transform.destroyed = true;
            if (_transform.parent != null)
            {
                _transform.parent.children.Remove(_transform);
            }
            Engine.roots.Remove(this);
        }

        /// <summary>Sends the message to every component of this object that has a method of that name.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A message that no component handles is silently dropped, whereas Unity's default
            // SendMessage options report an error when there is no receiver.
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    mb.invokeMessage(methodName, value);
                }
            }
        }

        /// <summary>Finds an active object by name, or by a path with '/' from a root object.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject root in Engine.roots.ToArray())
            {
                if (parts.Length > 1)
                {
                    if (root.name == parts[0] && root.activeInHierarchy)
                    {
                        Transform t = root.transform.Find(name.Substring(parts[0].Length + 1));
                        if (t != null && t.gameObject.activeInHierarchy)
                        {
                            return t.gameObject;
                        }
                    }
                }
                else
                {
                    GameObject found = findActive(root, name);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        private static GameObject findActive(GameObject go, string name)
        {
            if (!go.activeInHierarchy)
            {
                return null;
            }
            if (go.name == name)
            {
                return go;
            }
            foreach (Transform child in go.transform.children)
            {
                GameObject found = findActive(child.gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;
        private Vector3 _localEulerAngles;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
        }

        /// <summary>World position is the parent's world position plus the local position.</summary>
        public Vector3 position
        {
            // Parent rotation and scale are ignored, so world position is a plain sum of offsets,
            // whereas Unity transforms the local position through each parent's rotation and
            // scale.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Vector3 localEulerAngles
        {
            get { return _localEulerAngles; }
            set { _localEulerAngles = new Vector3(wrap(value.x), wrap(value.y), wrap(value.z)); }
        }

        private static float wrap(float angle)
        {
            angle %= 360f;
            return angle < 0 ? angle + 360f : angle;
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            // The relativeTo argument is ignored and the angles are simply added, whereas Unity
            // composes the rotation in world or self space.
            localEulerAngles = _localEulerAngles + eulers;
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            bool wasRoot = _parent == null;
            if (_parent != null)
            {
                _parent.children.Remove(this);
            }
            _parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                if (wasRoot)
                {
                    Engine.roots.Remove(gameObject);
                }
            }
            else if (!wasRoot && gameObject.isLive)
            {
                Engine.roots.Add(gameObject);
            }
            // Only the position is kept, whereas Unity also keeps world rotation and scale when
            // worldPositionStays is true.
            if (worldPositionStays)
            {
                position = world;
            }
            if (gameObject.isLive && gameObject.activeInHierarchy)
            {
                gameObject.awakeTree();
            }
        }

        public void SetSiblingIndex(int index)
        {
            if (_parent == null)
            {
                return;
            }
            _parent.children.Remove(this);
            _parent.children.Insert(Mathf.Clamp(index, 0, _parent.children.Count), this);
        }

        /// <summary>Finds a child by name, or by a path with '/', inactive ones included.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Vector2 anchoredPosition
        {
            // Equals the local position in this stub, whereas Unity measures it from the anchors
            // using the pivot.
            get { return (Vector2)localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Calls the method of that name found on the class chain, private ones included.</summary>
        internal void invokeMessage(string methodName, params object[] args)
        {
            for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == methodName && m.GetParameters().Length == args.Length)
                    {
                        object result = m.Invoke(this, args);
                        if (result is IEnumerator routine)
                        {
                            StartCoroutine(routine);
                        }
                        return;
                    }
                }
            }
        }

        internal bool isRunning
        {
            get { return !destroyed && enabled && awoken && gameObject.activeInHierarchy; }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return startCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            for (Type t = GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    return startCoroutine((IEnumerator)m.Invoke(this, null), methodName);
                }
            }
            return null;
        }

        private Coroutine startCoroutine(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy || destroyed)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine, methodName);
            coroutines.Add(co);
            co.step();
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.methodName == methodName)
                {
                    co.stop();
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                co.stop();
            }
        }

        /// <summary>Calls the method of that name after the given seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            // Runs as a coroutine, so StopAllCoroutines and deactivation cancel it, whereas in
            // Unity only CancelInvoke cancels an Invoke.
            startCoroutine(invokeLater(methodName, time), null);
        }

        private IEnumerator invokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            invokeMessage(methodName);
        }
    }
}

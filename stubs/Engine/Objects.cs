// Stand-in for the Unity engine (not Unity): objects, the GameObject/Transform tree, components and
// Instantiate, doing only what the app's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string _name = "";
        public virtual string name { get => _name; set => _name = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        /// <summary>
        /// worldPositionStays is ignored here, because Clone receives only the parent. In Unity,
        /// true keeps the copy's world position under the new parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent);
        public static Object Instantiate(Object original) => Clone(original, null);

        static Object Clone(Object original, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = Prefabs.Copy(source, parent);
            if (original is GameObject) return copy;
            return copy.GetComponents<Component>()[Array.IndexOf(source.GetComponents<Component>(), original)];
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            // Passing a Transform does nothing and logs nothing in this stub. Unity logs an error
            // that a Transform component can't be destroyed.
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c && !(c is Transform)) c.gameObject.RemoveComponent(c);
        }
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Component>(false)).OfType<T>().ToArray();
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool live; // in the scene (prefab templates are not)
        bool _active = true;
        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, true, false) { }
        internal GameObject(string name, bool live, bool rect)
        {
            this.name = name;
            this.live = live;
            transform = rect ? new RectTransform() : new Transform();
            transform.Attach(this);
            components.Add(transform);
            if (live) Engine.Roots.Add(this);
        }

        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_active == value || destroyed) return;
            bool was = activeInHierarchy;
            _active = value;
            if (live && was != activeInHierarchy) Lifecycle.ActivationChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(transform is RectTransform)) return ToRect();
            var c = Add(type);
            if (live && c is Behaviour b) Lifecycle.Created(b);
            return c;
        }
        /// <summary>A UI object's Transform is a RectTransform: on a new object it takes the Transform's place.</summary>
        RectTransform ToRect()
        {
            var rect = new RectTransform();
            rect.Attach(this);
            components[components.IndexOf(transform)] = rect;
            transform = rect;
            return rect;
        }
        /// <summary>A new component, without the engine messages (templates get none; AddComponent sends them).</summary>
        internal Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            return c;
        }
        internal void RemoveComponent(Component c)
        {
            if (live && c is MonoBehaviour mb) Lifecycle.Destroyed(mb);
            components.Remove(c);
            c.destroyed = true;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.components.OfType<T>());
            foreach (var child in go.transform.children.ToArray()) Collect(child.gameObject, includeInactive, list);
        }

        public void SendMessage(string methodName, object value)
        {
            bool found = false;
            // Every MonoBehaviour on the object is called whether or not the object is active.
            // Unity sends no messages to an inactive object.
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
                found |= Lifecycle.Call(mb, methodName, value);
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>Finds an active scene object by name.</summary>
        public static GameObject Find(string name)
        {
            foreach (var root in Engine.Roots.ToArray())
            {
                var found = FindActive(root, name);
                if (found != null) return found;
            }
            return null;
        }
        static GameObject FindActive(GameObject go, string name)
        {
            if (!go.activeSelf) return null;
            // A name containing '/' is compared here as one whole name. Unity treats such a name
            // as a path down the hierarchy.
            if (go.name == name) return go;
            foreach (var child in go.transform.children.ToArray())
            {
                var found = FindActive(child.gameObject, name);
                if (found != null) return found;
            }
            return null;
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            if (live && activeInHierarchy) Lifecycle.ActivationChanged(this, false);
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyTree();
            foreach (var c in components.ToArray())
            {
                if (live && c is MonoBehaviour mb) Lifecycle.Destroyed(mb);
                c.destroyed = true;
            }
            transform.parent?.children.Remove(transform);
            Engine.Roots.Remove(this);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        GameObject _gameObject;
        internal void Attach(GameObject go) => _gameObject = go;
        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?.transform;
        public override string name { get => _gameObject.name; set => _gameObject.name = value; }
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 position
        {
            // World position here is only the sum of local positions up the parent chain, so
            // parent rotation and scale are ignored. In Unity, both of those transform the child's
            // position.
            get => _parent == null ? m_LocalPosition : _parent.position + m_LocalPosition;
            set => m_LocalPosition = _parent == null ? value : value - _parent.position;
        }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent)) return;
            var go = gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 world = position;
            if (_parent != null) _parent.children.Remove(this);
            else Engine.Roots.Remove(go);
            _parent = p;
            if (p != null)
            {
                p.children.Add(this);
                if (go.live != p.gameObject.live) Prefabs.SetLive(go, p.gameObject.live);
            }
            else if (go.live) Engine.Roots.Add(go);
            if (worldPositionStays) position = world;
            if (go.live && wasActive != go.activeInHierarchy) Lifecycle.ActivationChanged(go, !wasActive);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        IList<Transform> Siblings => _parent != null ? _parent.children : null;
        /// <summary>
        /// A root object always reports 0 here. Unity gives a root its index among the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() => Siblings?.IndexOf(this) ?? 0;
        public void SetSiblingIndex(int index)
        {
            var s = Siblings;
            if (s == null) return;
            s.Remove(this);
            s.Insert(Math.Max(0, Math.Min(index, s.Count)), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
    }

    /// <summary>
    /// A rectangle in its parent: stretched between anchorMin and anchorMax of the parent's rect, plus
    /// sizeDelta. No layout engine runs; sizes are what the layout file and the scripts set.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        [SerializeField] Vector2 m_AnchorMin = Vector2.zero;
        [SerializeField] Vector2 m_AnchorMax = Vector2.one;
        [SerializeField] Vector2 m_SizeDelta = Vector2.zero;
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        /// <summary>
        /// anchoredPosition is just localPosition's x and y, so anchors and pivot never shift it.
        /// Unity measures it from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition { get => (Vector2)localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }

        public Rect rect
        {
            get
            {
                Vector2 parentSize = parent is RectTransform p ? p.rect.size : Vector2.zero;
                Vector2 size = Vector2.Scale(parentSize, anchorMax - anchorMin) + sizeDelta;
                return new Rect(-size.x * pivot.x, -size.y * pivot.y, size.x, size.y);
            }
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (gameObject != null && gameObject.live && gameObject.activeInHierarchy && this is MonoBehaviour mb)
                    Lifecycle.EnabledChanged(mb, value);
            }
        }
        public bool isActiveAndEnabled => m_Enabled && gameObject != null && gameObject.activeInHierarchy;
    }
}

// Stand-in for UnityEngine (CoreModule): GameObject, its components, activity and the registry of live objects.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the Transform at index 0 of the component list, with the other components after it in
    /// the order they were added. Live objects sit in a static list behind a cached array snapshot
    /// that every change resets. Lookups skip destroyed components, and activity, going live and
    /// becoming an asset all walk the depth-first subtree.
    /// </summary>
    public class GameObject : Object
    {
        private static readonly List<GameObject> _live = new List<GameObject>();
        private static GameObject[] _liveSnapshot;

        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _isLive;
        internal bool _isAsset;
        internal bool _dontDestroyOnLoad;
        private string _tag = "Untagged";

        /// <summary>
        /// Unity accepts only layers 0 to 31 and reports an error otherwise, but this field takes
        /// any value.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool live)
        {
            _name = name ?? "";
            _components.Add(new Transform { _gameObject = this });
            if (live)
            {
                _isLive = true;
                _live.Add(this);
                _liveSnapshot = null;
            }
        }

        internal static IEnumerable<GameObject> Live => _liveSnapshot ??= _live.ToArray();

        internal List<Component> Components => _components;

        public GameObject gameObject => this;

        public Transform transform => (Transform)_components[0];

        /// <summary>
        /// Unity throws for a tag that is not defined in its tag list. This stub accepts any string
        /// and turns null into Untagged.
        /// </summary>
        public string tag
        {
            get => _tag;
            set => _tag = value ?? "Untagged";
        }

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => _activeSelf && (transform._parent is null || transform._parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => _tag == tag;

        public void SetActive(bool value)
        {
            if (_activeSelf != value)
            {
                _activeSelf = value;
                RefreshTree();
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!type.IsInstanceOfType(transform))
                {
                    ReplaceTransform((Transform)Activator.CreateInstance(type, true));
                }
                return transform;
            }
            for (Type t = type; t != typeof(Component); t = t.BaseType)
            {
                foreach (CustomAttributeData a in t.GetCustomAttributesData())
                {
                    foreach (CustomAttributeTypedArgument arg in a.ConstructorArguments)
                    {
                        if (a.AttributeType.Name == "RequireComponent" && arg.Value is Type req && GetComponent(req) == null)
                        {
                            AddComponent(req);
                        }
                    }
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            if (_isLive && c is MonoBehaviour mb)
            {
                MonoBehaviour.Register(mb);
                mb.Refresh();
            }
            return c;
        }

        internal void ReplaceTransform(Transform next)
        {
            Transform old = transform;
            next._gameObject = this;
            next._localPosition = old._localPosition;
            next._localRotation = old._localRotation;
            next._localScale = old._localScale;
            next._parent = old._parent;
            next._children.AddRange(old._children);
            next._children.ForEach(child => child._parent = next);
            if (old._parent != null)
            {
                old._parent._children[old._parent._children.IndexOf(old)] = next;
            }
            old._destroyed = true;
            _components[0] = next;
        }

        public Component GetComponent(Type type) => _components.Find(c => !c._destroyed && type.IsInstanceOfType(c));

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (!c._destroyed && c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>() => Collect<T>(new List<GameObject> { this }, true);

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = Collect<T>(Subtree(), includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Collect<T>(Subtree(), includeInactive);

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t._parent)
            {
                T found = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent<T>() : default(T);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        private static T[] Collect<T>(List<GameObject> objects, bool includeInactive)
        {
            var result = new List<T>();
            foreach (GameObject go in objects)
            {
                if (includeInactive || go.activeInHierarchy)
                {
                    foreach (Component c in go._components)
                    {
                        if (!c._destroyed && c is T t)
                        {
                            result.Add(t);
                        }
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Unity's Find also takes a slash-separated path through the hierarchy. Here the whole
        /// name is compared, so a path matches only an object with that exact name.
        /// </summary>
        public static GameObject Find(string name) => FindLive(go => go._name == name);

        /// <summary>
        /// Unity throws for a tag that is not defined, but here any tag is simply compared.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindLive(go => go._tag == tag);

        private static GameObject FindLive(Predicate<GameObject> match)
        {
            foreach (GameObject go in Live)
            {
                if (!go._destroyed && match(go) && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        internal void SendEngineMessage(string method, object argument)
        {
            foreach (Component c in _components.ToArray())
            {
                MethodInfo m = c is MonoBehaviour && !c._destroyed ? Lifecycle.Find(c.GetType(), method, 1) : null;
                if (m != null)
                {
                    object[] args = m.GetParameters().Length == 1 ? new[] { argument } : null;
                    m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
                }
            }
        }

        internal List<GameObject> Subtree(List<GameObject> result = null)
        {
            result ??= new List<GameObject>();
            result.Add(this);
            transform._children.ForEach(child => child.gameObject.Subtree(result));
            return result;
        }

        internal void RefreshTree()
        {
            if (_isLive)
            {
                Subtree().ForEach(go => go.RefreshComponents());
            }
        }

        internal void RefreshComponents()
        {
            foreach (Component c in _components.ToArray())
            {
                (c as MonoBehaviour)?.Refresh();
            }
        }

        internal static void RemoveLive(GameObject go)
        {
            _live.Remove(go);
            _liveSnapshot = null;
        }

        internal void MakeLive()
        {
            foreach (GameObject go in Subtree())
            {
                go._isLive = true;
                _live.Add(go);
                _liveSnapshot = null;
                foreach (Component c in go._components)
                {
                    if (c is MonoBehaviour mb)
                    {
                        MonoBehaviour.Register(mb);
                    }
                }
            }
            RefreshTree();
        }

        internal void MakeAsset()
        {
            foreach (GameObject go in Subtree())
            {
                if (go._isLive)
                {
                    RemoveLive(go);
                    go._components.ForEach(c => MonoBehaviour.Unregister(c as MonoBehaviour));
                }
                go._isLive = false;
                go._isAsset = true;
            }
        }
    }
}

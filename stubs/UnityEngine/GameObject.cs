// Stand-in for UnityEngine's GameObject (the Unity engine is not available here).
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    // A node of the scene (or of a prefab asset): a transform, components, an active flag.
    public sealed class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_InScene;   // false for prefab assets: no messages run on them
        internal bool m_Dying;
        string m_Tag = "Untagged";

        public GameObject(string name) : this(name, null)
        {
        }

        // A UI component type in the list gives the object a RectTransform.
        public GameObject(string name, params Type[] components)
            : this(name, components != null && Array.Exists(components, Engine.IsUiType), true)
        {
            if (components != null)
            {
                foreach (Type t in components)
                {
                    AddComponent(t);
                }
            }
        }

        internal GameObject(string name, bool rect, bool inScene)
        {
            this.name = name;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            m_InScene = inScene;
            if (inScene)
            {
                Engine.AddRoot(this);
            }
        }

        public Transform transform => m_Transform;

        public GameObject gameObject => this;

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                Transform p = m_Transform.m_Parent;
                return m_ActiveSelf && (p == null || p.m_GameObject.activeInHierarchy);
            }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is taken here; Unity throws when the tag is not defined in the tag
            // manager.
            set { m_Tag = value; }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            Engine.Refresh(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            Collect(this, list, false, true);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, list, includeInactive, false);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                T c = t.m_GameObject.GetComponent<T>();
                if (c != null && t.m_GameObject.activeInHierarchy)
                {
                    return c;
                }
            }
            return default;
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive, bool selfOnly)
        {
            if (!selfOnly && !includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            if (!selfOnly)
            {
                foreach (Transform child in go.m_Transform.m_Children)
                {
                    Collect(child.m_GameObject, list, includeInactive, false);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Awake and OnEnable run at once when the object is active in the scene.
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return componentType == typeof(RectTransform) ? EnsureRectTransform() : m_Transform;
            }
            if (Engine.IsUiType(componentType))
            {
                EnsureRectTransform();
            }
            Component c = Engine.CreateComponent(componentType);
            if (c == null)
            {
                return null;
            }
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.RefreshComponent(c);
            return c;
        }

        // Unity swaps the Transform for a RectTransform when a UI component is added.
        internal RectTransform EnsureRectTransform()
        {
            if (m_Transform is RectTransform rt)
            {
                return rt;
            }
            RectTransform r = new RectTransform();
            r.m_GameObject = this;
            r.TakeOver(m_Transform);
            m_Transform.m_Destroyed = true;
            m_Transform = r;
            m_Components[0] = r;
            return r;
        }

        // Active scene objects by name, or by a path "a/b/c" ("/a/b" = from a root).
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            bool fromRoot = name.StartsWith("/");
            foreach (GameObject root in Engine.Roots())
            {
                GameObject found = FindIn(root, parts, fromRoot);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static GameObject FindIn(GameObject go, string[] parts, bool fromRoot)
        {
            if (!go.m_ActiveSelf)
            {
                return null;
            }
            if (go.name == parts[parts.Length - 1] && PathMatches(go.m_Transform, parts, fromRoot))
            {
                return go;
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                GameObject found = FindIn(child.m_GameObject, parts, fromRoot);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static bool PathMatches(Transform t, string[] parts, bool fromRoot)
        {
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.m_GameObject.name != parts[i])
                {
                    return false;
                }
                t = t.m_Parent;
            }
            return !fromRoot || t == null;
        }
    }
}

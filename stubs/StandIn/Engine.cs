// Stand-in host side: the frame loop, scene bookkeeping, messages, coroutines, timers, Destroy, Instantiate and blank prefabs
// that the Unity engine would provide (the Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static partial class Engine
    {
        // ---- Public contract ----

        /// <summary>Unscaled seconds per frame.</summary>
        public static float FrameStep = 1f / 30f;

        /// <summary>Elements given to array (and List) fields of blank prefabs.</summary>
        public static int BlankArrayLength = 8;

        /// <summary>Components that every blank child object carries besides its field's type; set by the host.</summary>
        public static Type[] BlankParts = new Type[0];

        /// <summary>(bundle or folder, asset name) -> prefab; set by the host.</summary>
        public static Func<string, string, GameObject> PrefabFactory;

        /// <summary>DOTween ticks here, with the scaled frame time.</summary>
        public static event Action<float> OnTweenTick;

        /// <summary>Raised at the end of Reset, so other stand-ins can clear themselves.</summary>
        public static event Action OnReset;

        /// <summary>Exceptions thrown by messages, coroutines, timers and tween callbacks (logged, as Unity does); cleared by Reset.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<Component> s_PendingStart = new List<Component>();
        static readonly List<Component> s_Behaviours = new List<Component>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeTimer> s_Invokes = new List<InvokeTimer>();
        static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
        static bool s_InFrame;
        static bool s_EndOfFrame;
        const double Eps = 1e-6;

        sealed class InvokeTimer
        {
            public MonoBehaviour Owner;
            public string Name;
            public double Time;
            public float Rate;
            public bool Dead;
        }

        /// <summary>One frame: time, Start, FixedUpdate, Update, coroutines, Invoke timers, tweens, LateUpdate, end-of-frame coroutines, Destroy.</summary>
        public static void Frame()
        {
            s_InFrame = true;
            try
            {
                Time.frameCount++;
                Time.unscaledDeltaTime = FrameStep;
                // Every frame here lasts exactly FrameStep unscaled seconds, whereas Unity
                // measures the real time between frames and caps deltaTime at
                // Time.maximumDeltaTime.
                Time.deltaTime = FrameStep * Time.timeScale;
                Time.s_Unscaled += FrameStep;
                Time.s_Time += Time.deltaTime;
                RunStarts();
                // FixedUpdate runs exactly once per frame here, between Start and Update, with no
                // separate fixed timestep. Unity runs it zero or more times per frame on
                // Time.fixedDeltaTime.
                RunUpdates("FixedUpdate");
                RunUpdates("Update");
                RunCoroutines(false);
                RunInvokes();
                try
                {
                    OnTweenTick?.Invoke(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Report(e);
                }
                RunUpdates("LateUpdate");
                s_EndOfFrame = true;
                RunCoroutines(true);
                s_EndOfFrame = false;
                RunDestroys();
            }
            finally
            {
                s_InFrame = false;
                s_EndOfFrame = false;
            }
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        /// <summary>Runs frames covering that many unscaled seconds.</summary>
        public static void RunSeconds(float s)
        {
            RunFrames((int)Math.Ceiling(s / FrameStep - 1e-4));
        }

        /// <summary>Runs frames until done() is true (checked before each frame); false if maxFrames pass first.</summary>
        public static bool RunUntil(Func<bool> done, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done())
                {
                    return true;
                }
                Frame();
            }
            return done();
        }

        /// <summary>Destroys every scene object at once, clears all queues, sets time back to 0, then raises OnReset.</summary>
        public static void Reset()
        {
            // Again, for objects that OnDestroy handlers create.
            for (int i = 0; i < 5 && s_Roots.Count > 0; i++)
            {
                foreach (GameObject root in s_Roots.ToArray())
                {
                    DestroyNow(root);
                }
            }
            s_Roots.Clear();
            s_PendingStart.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            Exceptions.Clear();
            Time.s_Time = 0;
            Time.s_Unscaled = 0;
            Time.deltaTime = 0;
            Time.unscaledDeltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            OnReset?.Invoke();
        }

        // ---- Scene bookkeeping ----

        internal static void AddRoot(GameObject go)
        {
            if (!s_Roots.Contains(go))
            {
                s_Roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            s_Roots.Remove(go);
        }

        internal static GameObject[] Roots()
        {
            return s_Roots.ToArray();
        }

        internal static void SetInScene(GameObject go, bool inScene)
        {
            go.m_InScene = inScene;
            foreach (Transform child in go.m_Transform.m_Children)
            {
                SetInScene(child.m_GameObject, inScene);
            }
        }

        // Objects carrying these get a RectTransform.
        internal static bool IsUiType(Type t)
        {
            return typeof(RectTransform).IsAssignableFrom(t) || typeof(UIBehaviour).IsAssignableFrom(t)
                || t == typeof(Canvas) || t == typeof(CanvasGroup) || t == typeof(CanvasRenderer)
                || t.Namespace != null && t.Namespace.StartsWith("UnityEngine.UI");
        }

        internal static Component CreateComponent(Type t)
        {
            if (t.IsAbstract || !typeof(Component).IsAssignableFrom(t))
            {
                Debug.LogError("AddComponent: " + t.Name + " cannot be added.");
                return null;
            }
            try
            {
                return (Component)Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return (Component)RuntimeHelpers.GetUninitializedObject(t);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        // Brings an object and its active children to the state their flags call for (Awake, OnEnable, OnDisable).
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                RefreshComponent(c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    Refresh(child.m_GameObject);
                }
            }
        }

        internal static void RefreshComponent(Component c)
        {
            GameObject go = c.m_GameObject;
            if (c.m_Destroyed || go == null || !(c is MonoBehaviour))
            {
                return;
            }
            if (!go.m_InScene || go.m_Dying || !go.activeInHierarchy)
            {
                if (c.m_OnEnabled)
                {
                    c.m_OnEnabled = false;
                    Send(c, "OnDisable");
                }
                // Deactivating an object stops its coroutines.
                StopCoroutines((MonoBehaviour)c, null);
                return;
            }
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Send(c, "Awake");
                if (c.m_Destroyed || go.m_Dying || !go.activeInHierarchy)
                {
                    return;
                }
            }
            bool enabled = ((Behaviour)c).m_Enabled;
            if (enabled && !c.m_OnEnabled)
            {
                c.m_OnEnabled = true;
                if (c.m_Started)
                {
                    List(c);
                }
                else
                {
                    s_PendingStart.Add(c);
                }
                Send(c, "OnEnable");
            }
            else if (!enabled && c.m_OnEnabled)
            {
                c.m_OnEnabled = false;
                Send(c, "OnDisable");
            }
        }

        // ---- Messages ----

        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        // Public or private instance method of that name, declared on the script's class or a base below MonoBehaviour.
        static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc)
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_Methods[key] = found;
            return found;
        }

        // Calls the message if the script declares it; false if it does not.
        static bool Send(Component c, string name, object[] args = null)
        {
            if (!(c is MonoBehaviour))
            {
                return false;
            }
            MethodInfo m = FindMethod(c.GetType(), name, args == null ? 0 : args.Length);
            if (m == null)
            {
                return false;
            }
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
            return true;
        }

        static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        static void List(Component c)
        {
            if (c.m_Listed)
            {
                return;
            }
            Type t = c.GetType();
            if (FindMethod(t, "Update", 0) != null || FindMethod(t, "LateUpdate", 0) != null || FindMethod(t, "FixedUpdate", 0) != null)
            {
                c.m_Listed = true;
                s_Behaviours.Add(c);
            }
        }

        static void RunStarts()
        {
            while (s_PendingStart.Count > 0)
            {
                Component[] batch = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                foreach (Component c in batch)
                {
                    if (!c.m_Started && c.m_OnEnabled && !c.m_Destroyed)
                    {
                        c.m_Started = true;
                        List(c);
                        // The return value is dropped, so a Start declared as IEnumerator never
                        // runs its body here, where Unity starts it as a coroutine.
                        Send(c, "Start");
                    }
                }
            }
        }

        static void RunUpdates(string message)
        {
            s_Behaviours.RemoveAll(c =>
            {
                if (c.m_OnEnabled && !c.m_Destroyed)
                {
                    return false;
                }
                c.m_Listed = false;
                return true;
            });
            foreach (Component c in s_Behaviours.ToArray())
            {
                if (c.m_OnEnabled && !c.m_Destroyed)
                {
                    Send(c, message);
                }
            }
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            GameObject go = owner.m_GameObject;
            if (owner.m_Destroyed || go == null || !go.m_InScene || go.m_Dying || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Routine = routine;
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (ReferenceEquals(co.m_Owner, owner) && (which == null || which(co)))
                {
                    co.m_Done = true;
                }
            }
        }

        // Runs the coroutine to its next wait; a yielded IEnumerator runs nested.
        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0)
                {
                    co.m_Done = true;
                    return;
                }
                IEnumerator e = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (Exception ex)
                {
                    Report(ex);
                    co.m_Done = true;
                    return;
                }
                if (co.m_Done)
                {
                    return;
                }
                if (!more)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = y;
                // Every yielded value not handled below, including null and WaitForFixedUpdate,
                // resumes after Update of the next frame. Unity resumes WaitForFixedUpdate right
                // after the next fixed step, before Update.
                co.m_ResumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w)
                {
                    co.m_ResumeTime = Time.s_Time + w.m_Seconds;
                }
                else if (y is WaitForEndOfFrame && s_InFrame && !s_EndOfFrame)
                {
                    co.m_ResumeFrame = Time.frameCount;
                }
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || (co.m_Wait is WaitForEndOfFrame) != endOfFrame || Time.frameCount < co.m_ResumeFrame)
                {
                    continue;
                }
                if (co.m_Wait is WaitForSeconds && Time.s_Time + Eps < co.m_ResumeTime
                    || co.m_Wait is Coroutine inner && !inner.m_Done
                    || co.m_Wait is AsyncOperation op && !op.isDone)
                {
                    continue;
                }
                Step(co);
            }
            s_Coroutines.RemoveAll(co => co.m_Done);
        }

        // ---- Invoke timers (scaled time) ----

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate)
        {
            s_Invokes.Add(new InvokeTimer { Owner = owner, Name = name, Time = Time.s_Time + delay, Rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            foreach (InvokeTimer t in s_Invokes)
            {
                if (ReferenceEquals(t.Owner, owner) && (name == null || t.Name == name))
                {
                    t.Dead = true;
                }
            }
        }

        static void RunInvokes()
        {
            foreach (InvokeTimer t in s_Invokes.ToArray())
            {
                if (t.Dead || Time.s_Time + Eps < t.Time)
                {
                    continue;
                }
                if (t.Owner.m_Destroyed)
                {
                    t.Dead = true;
                    continue;
                }
                if (t.Rate > 0)
                {
                    t.Time += t.Rate;
                }
                else
                {
                    t.Dead = true;
                }
                if (!Send(t.Owner, t.Name))
                {
                    Debug.LogError("Trying to Invoke method: " + t.Owner.GetType().Name + "." + t.Name + " couldn't be called.");
                }
            }
            s_Invokes.RemoveAll(t => t.Dead);
        }

        // ---- Destroy ----

        internal static void DestroyLater(Object obj, float t)
        {
            if (obj == null)
            {
                return;
            }
            s_Destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
        }

        static void RunDestroys()
        {
            while (true)
            {
                List<Object> due = new List<Object>();
                s_Destroys.RemoveAll(d =>
                {
                    if (Time.s_Time + Eps < d.Value)
                    {
                        return false;
                    }
                    due.Add(d.Key);
                    return true;
                });
                if (due.Count == 0)
                {
                    return;
                }
                foreach (Object obj in due)
                {
                    DestroyNow(obj);
                }
            }
        }

        // OnDisable, then OnDestroy (on what once woke), then the object and its subtree compare equal to null.
        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (!go.m_Dying)
                {
                    DestroyGameObject(go);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                DisableAndDestroy(c);
                c.m_GameObject?.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            CollectTree(go, all);
            foreach (GameObject g in all)
            {
                g.m_Dying = true;
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c.m_OnEnabled)
                    {
                        c.m_OnEnabled = false;
                        Send(c, "OnDisable");
                    }
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    DisableAndDestroy(c);
                }
                g.m_Destroyed = true;
            }
            Transform parent = go.m_Transform.m_Parent;
            if (parent != null)
            {
                parent.m_Children.Remove(go.m_Transform);
            }
            else
            {
                RemoveRoot(go);
            }
        }

        static void DisableAndDestroy(Component c)
        {
            if (c.m_OnEnabled)
            {
                c.m_OnEnabled = false;
                Send(c, "OnDisable");
            }
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, null);
                CancelInvokes(mb, null);
            }
            if (c.m_Awoken)
            {
                Send(c, "OnDestroy");
            }
            c.m_Destroyed = true;
        }

        static void CollectTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                CollectTree(child.m_GameObject, all);
            }
        }

        // ---- Instantiate ----

        // A deep copy: objects, transforms, components and their serialized fields; references inside the copy point at the copies.
        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject src = original as GameObject ?? (original as Component)?.m_GameObject;
            if (src == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(src, map, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                CopyFields(p.Key, p.Value, p.Key.GetType(), map, 0);
            }
            root.name = src.name + "(Clone)";
            bool inScene = parent == null || parent.m_GameObject.m_InScene;
            if (parent != null)
            {
                root.m_Transform.m_Parent = parent;
                parent.m_Children.Add(root.m_Transform);
            }
            if (inScene)
            {
                SetInScene(root, true);
                if (parent == null)
                {
                    AddRoot(root);
                }
                Refresh(root);
            }
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, src.m_Transform is RectTransform, false);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.m_Transform.CopyFrom(src.m_Transform);
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component n = CreateComponent(c.GetType());
                if (n == null)
                {
                    continue;
                }
                n.m_GameObject = go;
                if (c is Behaviour b)
                {
                    ((Behaviour)n).m_Enabled = b.m_Enabled;
                }
                go.m_Components.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                GameObject cg = CloneTree(child.m_GameObject, map, pairs);
                cg.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(cg.m_Transform);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_CopyFields = new Dictionary<Type, FieldInfo[]>();

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            FieldInfo[] fields;
            if (!s_CopyFields.TryGetValue(type, out fields))
            {
                fields = SerializedFields(type, true).ToArray();
                s_CopyFields[type] = fields;
            }
            foreach (FieldInfo f in fields)
            {
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null)
            {
                // A null stays null in the copy, whereas Unity's own copy of a script gives a null
                // serialized string or plain [Serializable] class field an empty string or a new
                // instance.
                return null;
            }
            if (v is Object o)
            {
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsValueType || v is string)
            {
                return v;
            }
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                }
                return n;
            }
            if (v is IList list)
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    n.Add(CopyValue(item, map, depth));
                }
                return n;
            }
            if (depth >= 10)
            {
                return null;
            }
            object copy;
            try
            {
                copy = Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                copy = RuntimeHelpers.GetUninitializedObject(t);
            }
            CopyFields(v, copy, t, map, depth + 1);
            return copy;
        }

        // Fields that Unity serializes. Stand-in classes (this assembly) keep their inspector state in private fields too, so all of theirs count.
        // forCopy: every serialized field of stand-in classes too; otherwise the marked ones of the type (for blank prefabs).
        static List<FieldInfo> SerializedFields(Type type, bool forCopy)
        {
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool marked = f.IsPublic || f.IsDefined(typeof(SerializeField), true);
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerializable(f.FieldType))
                    {
                        continue;
                    }
                    if (forCopy ? !stub && (f.IsInitOnly || !marked) : f.IsInitOnly || !marked)
                    {
                        continue;
                    }
                    list.Add(f);
                }
            }
            return list;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(GameObject) || typeof(Transform).IsAssignableFrom(t);
        }

        // Unity's rules, roughly: primitives, strings, enums, structs, Unity objects, arrays and List<T> of those, [Serializable] classes, UnityEvents.
        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            // Any struct counts here, whereas Unity serializes only its own structs, such as
            // Vector3, and structs marked [Serializable].
            if (t.IsValueType)
            {
                return true;
            }
            if (t.IsArray)
            {
                // An array or List whose elements are themselves arrays or Lists passes these
                // checks, whereas Unity does not serialize such nested collections.
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(t.GetGenericArguments()[0]);
            }
            if (t.IsAbstract || t.IsInterface || t.IsGenericType || t.Namespace != null && t.Namespace.StartsWith("System"))
            {
                return false;
            }
            for (Type b = t; b != null; b = b.BaseType)
            {
                if (b.Namespace == "UnityEngine.Events")
                {
                    return true;
                }
            }
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        // ---- Blank prefabs ----

        const int BlankDepth = 3;

        /// <summary>A prefab asset (not in the scene; no messages run) carrying those components; their serialized
        /// Unity-object fields get blank objects: child objects named after the field (with that component), blank art assets,
        /// arrays of BlankArrayLength; fields of script types get a child with the script, filled the same way, to depth 3.</summary>
        public static GameObject BlankPrefab(string name, params Type[] components)
        {
            GameObject go = new GameObject(name, true, false);
            foreach (Type t in components)
            {
                Component c = go.AddComponent(t);
                if (c != null)
                {
                    FillBlank(c, 0);
                }
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_BlankFields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> s_Fillable = new Dictionary<Type, bool>();

        static void FillBlank(Component c, int depth)
        {
            FieldInfo[] fields;
            if (!s_BlankFields.TryGetValue(c.GetType(), out fields))
            {
                fields = SerializedFields(c.GetType(), false).ToArray();
                s_BlankFields[c.GetType()] = fields;
            }
            foreach (FieldInfo f in fields)
            {
                Type ft = f.FieldType;
                object current = f.GetValue(c);
                if (ft.IsArray && IsFillable(ft.GetElementType()))
                {
                    Array a = current as Array;
                    if (a == null || a.Length == 0)
                    {
                        a = Array.CreateInstance(ft.GetElementType(), BlankArrayLength);
                    }
                    for (int i = 0; i < a.Length; i++)
                    {
                        if (a.GetValue(i) == null)
                        {
                            a.SetValue(MakeBlank(ft.GetElementType(), f.Name + " (" + i + ")", c, depth), i);
                        }
                    }
                    f.SetValue(c, a);
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsFillable(ft.GetGenericArguments()[0]))
                {
                    IList list = current as IList ?? (IList)Activator.CreateInstance(ft);
                    for (int i = list.Count; i < BlankArrayLength; i++)
                    {
                        list.Add(MakeBlank(ft.GetGenericArguments()[0], f.Name + " (" + i + ")", c, depth));
                    }
                    f.SetValue(c, list);
                }
                else if (current == null && IsFillable(ft))
                {
                    f.SetValue(c, MakeBlank(ft, f.Name, c, depth));
                }
                else if (current == null)
                {
                    f.SetValue(c, EmptyValue(ft));
                }
            }
        }

        // What Unity loads for a serialized field with no data: an empty string, array or list, a new plain class, else null.
        static object EmptyValue(Type t)
        {
            if (t == typeof(string))
            {
                return "";
            }
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(t);
            }
            if (t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract)
            {
                try
                {
                    return Activator.CreateInstance(t, true);
                }
                catch (MissingMethodException)
                {
                    return RuntimeHelpers.GetUninitializedObject(t);
                }
            }
            return null;
        }

        // GameObject, a concrete component type, or an art type that BlankAsset makes.
        static bool IsFillable(Type t)
        {
            bool ok;
            if (!s_Fillable.TryGetValue(t, out ok))
            {
                if (t == typeof(GameObject) || typeof(Transform).IsAssignableFrom(t))
                {
                    ok = true;
                }
                else if (typeof(Component).IsAssignableFrom(t))
                {
                    ok = !t.IsAbstract && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
                }
                else
                {
                    ok = typeof(Object).IsAssignableFrom(t) && BlankAsset(t, "") != null;
                }
                s_Fillable[t] = ok;
            }
            return ok;
        }

        static object MakeBlank(Type t, string name, Component owner, int depth)
        {
            if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))
            {
                return BlankAsset(t, name);
            }
            GameObject child = new GameObject(name, true, false);
            child.m_Transform.m_Parent = owner.transform;
            owner.transform.m_Children.Add(child.m_Transform);
            Component c = t == typeof(GameObject) || typeof(Transform).IsAssignableFrom(t) ? null : child.AddComponent(t);
            foreach (Type part in BlankParts)
            {
                if (child.GetComponent(part) == null)
                {
                    child.AddComponent(part);
                }
            }
            if (t == typeof(GameObject))
            {
                return child;
            }
            if (typeof(Transform).IsAssignableFrom(t))
            {
                return child.m_Transform;
            }
            if (c != null && depth + 1 < BlankDepth)
            {
                FillBlank(c, depth + 1);
            }
            return c;
        }
    }
}

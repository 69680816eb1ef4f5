// Stand-in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour and
// coroutines). Only the members that the scripts call; EngineHost runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity's object model with only the members the scripts call. Objects register with
    /// EngineHost when made and leave it when destroyed, and a destroyed object compares equal to
    /// null. Components sit in a list on their GameObject. MonoBehaviour messages and coroutines
    /// are found by reflection and run when EngineHost steps a frame.
    /// </summary>
    public class Object
    {
        private string m_name = string.Empty;
        internal bool destroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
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
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        /// <summary>
        /// Takes effect at once, clearing components and children within this call, whereas Unity
        /// waits until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.DestroyHierarchy();
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                c.gameObject.RemoveComponent(c);
                return;
            }
            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            go.transform.root.gameObject.keepOnLoad = true;
        }

        /// <summary>Clones a GameObject with its children and components; references inside the
        /// copied tree point at the copies.</summary>
        public static Object Instantiate(Object original)
        {
            // Only a GameObject is accepted, and the copy keeps the source's name, unlike Unity,
            // which also clones other objects and adds (Clone) to the name.
            GameObject source = (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneTree(map, null);
            foreach (Object clone in map.Values)
            {
                if (clone is Component component && !(clone is Transform))
                {
                    Remap(component, map);
                }
            }
            // The copy's scripts wake at the next EngineHost.Step, whereas Unity runs Awake on an
            // active copy before Instantiate returns.
            return copy;
        }

        private static void Remap(Component component, Dictionary<Object, Object> map)
        {
            for (Type t = component.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(component);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(component, mapped);
                    }
                    else if (value is Object[] array)
                    {
                        Array copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (array[i] is Object item && map.TryGetValue(item, out Object m))
                            {
                                copy.SetValue(m, i);
                            }
                        }
                        f.SetValue(component, copy);
                    }
                }
            }
        }

        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        private bool m_active = true;

        public Transform transform { get; private set; }

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            transform = rect ? new RectTransform() : new Transform();
            Attach(transform);
            foreach (Type t in components)
            {
                if (t != typeof(RectTransform))
                {
                    AddComponent(t);
                }
            }
            EngineHost.Add(this);
        }

        private GameObject(string name, Transform transform)
        {
            this.name = name;
            this.transform = transform;
        }

        public bool activeSelf
        {
            get { return m_active; }
        }

        public bool activeInHierarchy
        {
            get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Turning an object on calls neither Awake nor OnEnable here, whereas Unity calls them at
        /// once; Awake waits for the next Step.
        /// </summary>
        public void SetActive(bool value)
        {
            if (m_active == value)
            {
                return;
            }
            List<MonoBehaviour> running = value ? null : EngineHost.Behaviours(this, true);
            m_active = value;
            if (running != null)
            {
                foreach (MonoBehaviour b in running)
                {
                    b.routines.Clear();
                    if (b.awoken && b.enabled)
                    {
                        b.Call("OnDisable");
                    }
                }
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// The new script's Awake waits for the next Step, whereas Unity calls it inside
        /// AddComponent when the object is active.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            return c;
        }

        private void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.awoken && b.enabled && activeInHierarchy)
                {
                    b.Call("OnDisable");
                }
                if (b.awoken)
                {
                    b.Call("OnDestroy");
                }
                b.routines.Clear();
            }
            components.Remove(c);
            c.destroyed = true;
        }

        internal void DestroyHierarchy()
        {
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.DestroyHierarchy();
            }
            foreach (Component c in components.ToArray())
            {
                RemoveComponent(c);
            }
            transform.parent = null;
            destroyed = true;
            EngineHost.Remove(this);
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map, Transform parent)
        {
            Transform t = (Transform)transform.ShallowCopy();
            t.children = new List<Transform>();
            t.parentField = null;
            GameObject copy = new GameObject(name, t);
            copy.m_active = m_active;
            t.gameObject = copy;
            map[this] = copy;
            map[transform] = t;
            if (parent != null)
            {
                t.parentField = parent;
                parent.children.Add(t);
            }
            copy.components.Add(t);
            foreach (Component c in components)
            {
                if (c is Transform)
                {
                    continue;
                }
                // Copies every field, private ones included, whereas Unity copies only serialized
                // fields and leaves the others at their defaults.
                Component cc = (Component)c.ShallowCopy();
                if (cc is MonoBehaviour b)
                {
                    b.routines = new List<MonoBehaviour.Routine>();
                    b.awoken = b.started = false;
                }
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            EngineHost.Add(copy);
            foreach (Transform child in transform.children)
            {
                child.gameObject.CloneTree(map, t);
            }
            return copy;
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

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so changing it calls no OnEnable or OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal sealed class Routine
        {
            public IEnumerator iterator;
            public string method;
            public float resumeAt;
            public WWW www;
            public int frame;
        }

        private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

        internal bool awoken;
        internal bool started;
        internal List<Routine> routines = new List<Routine>();

        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>Runs the routine up to its first yield now, then once a frame after Update.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Begin(routine, null);
        }

        /// <summary>Starts the iterator method of that name with the value as its argument.</summary>
        public void StartCoroutine(string methodName, object value)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Begin((IEnumerator)m.Invoke(this, new[] { value }), methodName);
        }

        private void Begin(IEnumerator routine, string method)
        {
            Routine r = new Routine { iterator = routine, method = method, frame = Time.frameCount };
            routines.Add(r);
            Advance(r);
        }

        /// <summary>Stops the running coroutines started by that method name, as in Unity: one
        /// started from an IEnumerator isn't matched.</summary>
        public void StopCoroutine(string methodName)
        {
            routines.RemoveAll(r => r.method == methodName);
        }

        internal void TickRoutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.frame == Time.frameCount || !routines.Contains(r)
                    || (r.www != null && !r.www.isDone) || Time.time < r.resumeAt)
                {
                    continue;
                }
                Advance(r);
            }
        }

        private void Advance(Routine r)
        {
            bool more;
            try
            {
                more = r.iterator.MoveNext();
            }
            catch (Exception e)
            {
                EngineHost.Report(this, "coroutine", e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            object current = r.iterator.Current;
            r.www = current as WWW;
            r.resumeAt = current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }

        /// <summary>Calls a message method (Awake, Start, Update, ...) as the engine does, if the
        /// script has one; an exception is logged and the frame goes on.</summary>
        internal void Call(string method)
        {
            MethodInfo m = Find(GetType(), method);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                EngineHost.Report(this, method, e.InnerException);
            }
        }

        private static MethodInfo Find(Type type, string method)
        {
            string key = type.FullName + ":" + method;
            lock (s_methods)
            {
                if (!s_methods.TryGetValue(key, out MethodInfo found))
                {
                    for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    {
                        found = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    }
                    s_methods[key] = found;
                }
                return found;
            }
        }
    }
}

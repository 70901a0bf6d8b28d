// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour): the hierarchy, the component life cycle, messages and coroutines that
// the game's scripts use, run by the frame loop in Engine.cs.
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
        string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Dead(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) || Dead(b))
            {
                return Dead(a) && Dead(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !Dead(o);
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
        /// Gives the bare name here, where Unity's ToString adds the type in parentheses after the
        /// name.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Destruction takes effect at once in this stub, and no OnDestroy message is ever sent,
        /// whereas Unity waits until after the current Update loop to destroy the object and calls
        /// OnDestroy on its scripts.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.SetActive(false);
                go.transform.SetParent(null);
                Engine.roots.Remove(go);
                foreach (GameObject each in go.Tree())
                {
                    each.destroyed = true;
                    foreach (Component c in each.components)
                    {
                        c.destroyed = true;
                    }
                }
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.Deactivate();
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        /// <summary>
        /// Does nothing in this stub, whereas Unity moves the root object into a scene that is kept
        /// across loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.AllObjects)
            {
                if (go.activeInHierarchy)
                {
                    Component c = go.GetComponent(type);
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectOfType(typeof(T)) as T;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Transform t = new Transform();
            t.go = this;
            components.Add(t);
            transform = t;
            Engine.roots.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy)
            {
                Propagate(value);
            }
        }

        // Runs Awake/OnEnable (or OnDisable) on this object and its children whose activeInHierarchy
        // has just become `now`, depth-first in sibling order.
        internal void Propagate(bool now)
        {
            if (activeInHierarchy != now)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && activeInHierarchy == now)
                {
                    if (now)
                    {
                        mb.Activate();
                    }
                    else
                    {
                        mb.Deactivate();
                    }
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Propagate(now);
                }
            }
        }

        internal List<GameObject> Tree(List<GameObject> list = null)
        {
            list = list ?? new List<GameObject>();
            list.Add(this);
            foreach (Transform child in transform.children)
            {
                child.gameObject.Tree(list);
            }
            return list;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Engine.behaviours.Add(mb);
                if (activeInHierarchy)
                {
                    mb.Activate();
                }
            }
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        /// <summary>
        /// A name that no script on the object defines is silently skipped here, whereas Unity's
        /// default for SendMessage logs an error that the message had no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    mb.Call(methodName, value);
                }
            }
        }

        // A path with "/" names the object and its ancestors; it may start below a root when no
        // root has its first name.
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject root in Engine.roots)
            {
                Transform t = root.name == parts[0] && root.activeSelf ? root.transform : null;
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    t = t.children.FirstOrDefault(c => c.name == parts[i] && c.gameObject.activeSelf);
                }
                if (t != null || root.name == parts[0])
                {
                    return t == null ? null : t.gameObject;
                }
            }
            foreach (GameObject go in Engine.AllObjects)
            {
                if (go.activeInHierarchy && go.name == parts[parts.Length - 1])
                {
                    Transform t = go.transform;
                    int i = parts.Length - 1;
                    while (i > 0 && t.parent != null && t.parent.name == parts[i - 1])
                    {
                        t = t.parent;
                        i--;
                    }
                    if (i == 0 && (!name.StartsWith("/") || t.parent == null))
                    {
                        return go;
                    }
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return go.GetComponent(type);
        }

        public void SendMessage(string methodName, object value = null)
        {
            go.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                if (this is MonoBehaviour mb && go.activeInHierarchy)
                {
                    if (value)
                    {
                        mb.Activate();
                    }
                    else if (mb.onEnabled)
                    {
                        mb.onEnabled = false;
                        mb.Call("OnDisable", null);
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal bool awoken;
        internal bool started;
        internal bool onEnabled;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        // Calls a message method by name, as Unity does, with or without its one argument; an
        // exception is printed and the frame goes on.
        internal object Call(string name, object arg)
        {
            MethodInfo m = Method(GetType(), name);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Engine.Report(e.InnerException);
                return null;
            }
        }

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake", null);
            }
            if (enabled && !onEnabled && !destroyed && go.activeInHierarchy)
            {
                onEnabled = true;
                Call("OnEnable", null);
            }
        }

        internal void Deactivate()
        {
            if (onEnabled)
            {
                onEnabled = false;
                Call("OnDisable", null);
            }
            StopAllCoroutines();
        }

        /// <summary>
        /// Starts and steps the routine even when the object is inactive, whereas Unity refuses to
        /// start a coroutine on an inactive game object and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine, null);
            coroutines.Add(c);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Call(methodName, value) as IEnumerator;
            if (routine == null)
            {
                return null;
            }
            Coroutine c = StartCoroutine(routine);
            c.name = methodName;
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.name == methodName)
                {
                    c.Stop();
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                c.Stop();
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal string name;
        internal bool done;
        internal float wakeTime;
        internal int wakeFrame;
        internal Coroutine waitFor;
        internal bool endOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            this.owner = owner;
            this.routine = routine;
            this.name = name;
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        internal bool Ready(bool atEndOfFrame)
        {
            return !done && endOfFrame == atEndOfFrame && Engine.frame >= wakeFrame && Time.time + 0.0001f >= wakeTime
                && (waitFor == null || waitFor.done);
        }

        // Runs the routine to its next yield and records what it waits for.
        internal void Step()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Engine.Report(e);
                more = false;
            }
            if (!more || done)
            {
                Stop();
                return;
            }
            object current = routine.Current;
            waitFor = current as Coroutine;
            endOfFrame = current is WaitForEndOfFrame;
            // Any other yielded value, WaitForFixedUpdate and AsyncOperation included, resumes on
            // the next frame here, whereas Unity waits for the next fixed step or until the
            // operation has finished.
            wakeFrame = endOfFrame ? Engine.frame : Engine.frame + 1;
            wakeTime = current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }
    }
}

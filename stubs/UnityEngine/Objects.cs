// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        // The engine's truth test: a destroyed object tests false and equals null.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool liveA = a, liveB = b;
            return !liveA || !liveB ? liveA == liveB : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Loop.ScheduleDestroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            // The root of any object passed in is kept here; Unity keeps only root objects and
            // warns when given a child.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.kept = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = (T)Loop.Clone(original, position, rotation);
            return copy;
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type) =>
            Loop.Live().Where(type.IsInstanceOfType).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Loop.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            Loop.ActivationChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
                foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), false))
                    if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Loop.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public T GetComponentInChildren<T>() => (T)(object)FindInChildren(typeof(T));
        Component FindInChildren(Type type)
        {
            if (!activeInHierarchy) return null;
            Component c = GetComponent(type);
            foreach (Transform child in transform.children)
                c = c ?? child.gameObject.FindInChildren(type);
            return c;
        }

        public bool CompareTag(string t) => tag == t;

        /// <summary>
        /// A tag that is not defined just finds nothing here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Loop.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                received |= Loop.Message(b, methodName, value);
            if (!received) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName, null);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) Loop.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Loop.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Loop.Method(GetType(), methodName, 0);
            if (m == null)
            {
                Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
                return null;
            }
            Coroutine c = Loop.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
            if (c != null) c.method = methodName;
            return c;
        }

        public void StopCoroutine(IEnumerator routine) => Loop.StopCoroutines(this, c => c.routine == routine);
        public void StopCoroutine(Coroutine routine) => Loop.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(string methodName) => Loop.StopCoroutines(this, c => c.method == methodName);

        /// <summary>
        /// Runs as a coroutine of this behaviour, so whatever ends its coroutines can end it too;
        /// Unity keeps Invoke calls apart from coroutines and cancels them with CancelInvoke.
        /// </summary>
        public void Invoke(string methodName, float time) => StartCoroutine(Invoked(methodName, time));
        IEnumerator Invoked(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Loop.Call(this, methodName);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal double until;
        internal int yieldFrame;
        internal bool done;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Holds one required type; Unity's attribute also has m_Type1 and m_Type2 and constructors
        /// that take two or three types.
        /// </summary>
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}

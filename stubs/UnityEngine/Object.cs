// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour): objects, components and their hierarchy, with the messages,
// Invoke and coroutines that the player loop (Engine.cs) runs. Only what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            // Uses the type's short name without its namespace, while Unity's Object.ToString
            // shows the full name, as in "(UnityEngine.Camera)".
            return name + " (" + GetType().Name + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Engine.Instantiate(original, parent);
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.persistent = true;
            }
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Component> found = Engine.FindAll(type);
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
            {
                result.SetValue(found[i], i);
            }
            return (Object[])result;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            List<Component> found = Engine.FindAll(typeof(T));
            return found.Count > 0 ? found[0] as T : null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool persistent;
        internal bool prefab;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            transform = new Transform();
            transform.go = this;
            components.Add(transform);
            Engine.Register(this);
        }

        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// This accepts any string, while Unity throws when a tag that is not defined in the
        /// project is assigned.
        /// </summary>
        public string tag { get; set; }
        public int layer { get; set; }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            Engine.SetActive(this, value);
        }

        public bool CompareTag(string tag)
        {
            // This is plain string equality, so an undefined tag just gives false, while Unity
            // also reports an error for a tag that is not defined.
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            return Engine.AddComponent(this, type);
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

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    T found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// Not sent to an inactive object, as in Unity.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    if (value == null)
                    {
                        Engine.Call(mb, methodName);
                    }
                    else
                    {
                        Engine.Call(mb, methodName, value);
                    }
                }
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return go.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return go.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            go.SendMessage(methodName, value);
        }

        /// <summary>
        /// Calls the method on this object and then on each parent that has it.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value = null)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                t.gameObject.SendMessage(methodName, value);
            }
        }

        /// <summary>
        /// Engine components copy their own state when a GameObject is instantiated.
        /// </summary>
        internal virtual Component CloneComponent()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set { Engine.SetEnabled(this, value); }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && go.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enableCalled;
        internal readonly List<Engine.Invocation> invokes = new List<Engine.Invocation>();
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new Engine.Invocation(methodName, Time.time + time, -1f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new Engine.Invocation(methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke()
        {
            invokes.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(i => i.method == methodName);
        }

        public bool IsInvoking()
        {
            return invokes.Count > 0;
        }

        public bool IsInvoking(string methodName)
        {
            return invokes.Exists(i => i.method == methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName));
        }

        public void StopCoroutine(IEnumerator routine)
        {
            coroutines.RemoveAll(c => c.routine == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float waitUntil;
        internal bool realtime;
        internal bool endOfFrame;
        internal int resumeFrame;
        internal Coroutine waitFor;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}

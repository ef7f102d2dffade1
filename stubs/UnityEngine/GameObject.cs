// Stands in for Unity's GameObject, Component, Behaviour, MonoBehaviour and Coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal bool keepOnLoad, prefab;
        Transform tr;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) if (t != typeof(Transform)) AttachNew(t);
            Runtime.ObjectCreated(this);
        }

        internal GameObject(string name, bool rect, bool prefab = false)
        {
            this.prefab = prefab;
            this.name = name;
            Runtime.objects.Add(this);
            AttachNew(rect ? typeof(RectTransform) : typeof(Transform));
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy { get { return selfActive && (tr.parent == null ? !prefab : tr.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            if (value) Runtime.Wake(); else Runtime.StopInactive();
        }

        internal Component AttachNew(Type type)
        {
            if (type == typeof(RectTransform) && tr != null && !(tr is RectTransform))
            {
                var rt = new RectTransform();
                rt.Attach(this);
                rt.TakeOver(tr);
                components[components.IndexOf(tr)] = rt;
                tr = rt;
                return rt;
            }
            if (typeof(Transform).IsAssignableFrom(type) && tr != null) return tr;
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (c is Transform t) tr = t;
            if (c is MonoBehaviour mb) Runtime.behaviours.Add(mb);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            Component c = AttachNew(componentType);
            Runtime.Wake();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Runtime.objects.ToArray())
            {
                if (go.destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go.tr;
                int i = parts.Length - 2;
                while (i >= 0 && t.parent != null && t.parent.name == parts[i]) { t = t.parent; i--; }
                if (i < 0 && (!rooted || t.parent == null)) return go;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            // An unknown tag gives an empty array here, unlike Unity, which throws for a tag that
            // is not defined.
            foreach (GameObject go in Runtime.objects) if (!go.destroyed && go.tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        GameObject owner;

        internal void Attach(GameObject go) { owner = go; }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag here: unlike Unity, setting it calls no OnEnable or OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal int waitFrame;
        internal float waitUntil;
        internal bool finished;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartRoutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            object[] args = value == null ? new object[0] : new[] { value };
            MethodInfo m = Runtime.FindMethod(GetType(), methodName, args);
            if (m == null) { Debug.Log("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Runtime.StartRoutine(this, (IEnumerator)m.Invoke(this, args), methodName);
        }

        public void StopCoroutine(string methodName) { Runtime.StopRoutines(this, c => c.methodName == methodName); }

        public void StopAllCoroutines() { Runtime.StopRoutines(this, c => true); }

        public void Invoke(string methodName, float time) { Runtime.invokes.Add(new Runtime.Invocation { owner = this, method = methodName, due = Runtime.time + time }); }
        public void CancelInvoke(string methodName) { Runtime.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
    }
}

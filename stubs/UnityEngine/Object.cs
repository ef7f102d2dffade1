// Stands in for UnityEngine.Object (Unity's base of all engine objects), YieldInstruction and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get { return objName; } set { objName = value; } }


        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }

        public override int GetHashCode() { return id; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) Runtime.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj)) Runtime.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Unity accepts only root objects here and warns for a child. This stub instead marks
            // the root of whatever hierarchy the target sits in, so passing a child keeps its
            // whole tree across scene loads.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Clone(original, parent, worldPositionStays);
        }

        static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return CloneAsset(original);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src.transform, map).gameObject;
            Transform st = src.transform;
            if (parent != null)
            {
                root.transform.SetParent(parent, false);
                if (worldPositionStays) { root.transform.rotation = st.rotation; root.transform.position = st.position; }
            }
            else { root.transform.localRotation = st.rotation; root.transform.localPosition = st.position; root.transform.localScale = st.lossyScale; }
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map);
            root.name = src.name + "(Clone)";
            Runtime.ObjectCreated(root);
            return (Object)map[original];
        }

        static Transform CopyTree(Transform st, Dictionary<object, object> map)
        {
            GameObject sgo = st.gameObject;
            var go = new GameObject(sgo.name, st is RectTransform);
            go.tag = sgo.tag; go.layer = sgo.layer; go.selfActive = sgo.activeSelf;
            map[sgo] = go;
            Transform t = go.transform;
            map[st] = t;
            t.CopyLocal(st);
            foreach (Component c in sgo.components)
                if (!(c is Transform)) map[c] = go.AttachNew(c.GetType());
            for (int i = 0; i < st.childCount; i++) CopyTree(st.GetChild(i), map).SetParent(t, false);
            return t;
        }

        static Object CloneAsset(Object original)
        {
            Type type = original.GetType();
            ConstructorInfo ctor = type.GetConstructor(new[] { type });
            Object copy = ctor != null ? (Object)ctor.Invoke(new object[] { original }) : CopyObject(original, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), true) as Object;
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static bool Serialized(FieldInfo f, bool all)
        {
            if (f.IsStatic || f.IsInitOnly && !all || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType) && !all) return false;
            return all || f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f, t.Assembly == typeof(Object).Assembly))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v is Delegate || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : v;
            Type type = v.GetType();
            if (type.IsValueType) return v;
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            MethodInfo add = type.GetMethod("Add");
            // Any generic collection from System.Collections.Generic that has an Add method is
            // rebuilt element by element. Unity's serializer copies only List<T>, so a public or
            // [SerializeField] Dictionary or HashSet field is carried into a clone here but is not
            // copied by Unity.
            if (type.IsGenericType && type.Namespace == "System.Collections.Generic" && add != null)
            {
                object n = Activator.CreateInstance(type);
                if (v is IDictionary d) foreach (DictionaryEntry e in d) ((IDictionary)n)[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                else foreach (object e in (IEnumerable)v) add.Invoke(n, new[] { CopyValue(e, map) });
                return n;
            }
            if (type.Assembly == typeof(Object).Assembly || type.IsSerializable && !(type.Namespace ?? "").StartsWith("System")) return CopyObject(v, map, type.Assembly == typeof(Object).Assembly);
            return v;
        }

        static object CopyObject(object v, Dictionary<object, object> map, bool all)
        {
            object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
            map[v] = n;
            for (Type t = v.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(n, Serialized(f, all) || t == typeof(Object) ? CopyValue(f.GetValue(v), map) : null);
            if (n is Object o) o.id = ++nextId;
            return n;
        }
    }

    public class YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float prog;
        public bool isDone { get { return done; } }
        public float progress { get { return prog; } }
    }
}

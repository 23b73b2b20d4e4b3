// Stand-in for Unity's UnityEngine.Object (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        static int lastInstanceId;
        int instanceId = ++lastInstanceId;
        string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && c.attachedTo != null ? c.attachedTo.name : objectName; }
            set
            {
                if (this is Component c && c.attachedTo != null)
                    c.attachedTo.name = value;
                else
                    objectName = value;
            }
        }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other == null ? destroyed : ReferenceEquals(this, other);

        public override int GetHashCode() => instanceId;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj)
                EngineLoop.pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal virtual void DestroyNow(bool messages)
        {
            destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindAll(typeof(T)).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindAll(typeof(T)).Cast<T>().ToArray();

        static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject g in GameObject.all.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy || g.IsAsset)
                    continue;
                if (type.IsInstanceOfType(g))
                    yield return g;
                foreach (Component c in g.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c))
                        yield return c;
            }
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, default, default);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, default, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);

        public static Object Instantiate(Object original) => Clone(original, null, false, default, default);

        static Object Clone(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.attachedTo;
            if (source == null)
            {
                // An Object that is neither a GameObject nor a Component is copied shallowly, so
                // its reference-typed fields, such as lists or arrays, stay shared with the
                // original. Unity's Instantiate duplicates the serialized data instead.
                Object copy = (Object)original.MemberwiseClone();
                copy.instanceId = ++lastInstanceId;
                copy.objectName = original.objectName + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            Transform rt = root.transform, st = source.transform;
            if (parent == null)
            {
                rt.localPosition = st.position;
                rt.localRotation = st.rotation;
                rt.localScale = st.lossyScale;
            }
            else
                rt.SetParent(parent, false);
            if (setPose)
                rt.SetPositionAndRotation(position, rotation);
            root.SetActive(source.activeSelf);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.SetActive(false);
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.transform.CopyLocalFrom(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component cc = copy.AddComponentRaw(c.GetType());
                if (c is Behaviour b)
                    ((Behaviour)cc).enabled = b.enabled;
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.SetParent(copy.transform, false);
                cg.SetActive(child.gameObject.activeSelf);
            }
            return copy;
        }

        static readonly Dictionary<Type, FieldInfo[]> copiedFields = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] FieldsToCopy(Type type)
        {
            if (copiedFields.TryGetValue(type, out FieldInfo[] result))
                return result;
            var list = new List<FieldInfo>();
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    // Unity does not serialize these: the copy keeps the values its own constructor gave it.
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(ft))
                        continue;
                    if (ft.IsGenericType && ft.GetGenericTypeDefinition() != typeof(List<>) && typeof(IEnumerable).IsAssignableFrom(ft))
                        continue;
                    // Every other instance field is kept, including private ones without
                    // SerializeField and auto-property backing fields. Unity copies only
                    // serialized fields. Plain class instances held in fields or List elements are
                    // shared by reference here, whereas Unity duplicates them.
                    list.Add(f);
                }
            return copiedFields[type] = list.ToArray();
        }

        static bool IsUnityEvent(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.Namespace == "UnityEngine.Events" && t.Name.StartsWith("UnityEvent"))
                    return true;
            return false;
        }

        static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in FieldsToCopy(source.GetType()))
            {
                object value = f.GetValue(source);
                // Each UnityEvent field gets a new instance from its type's parameterless
                // constructor, so the persistent listeners of the source are not carried over.
                // Unity copies them.
                if (IsUnityEvent(f.FieldType))
                    value = value == null ? null : Activator.CreateInstance(value.GetType(), true);
                else if (value is Object o)
                    value = Remap(o, map);
                else if (value is Array array)
                {
                    var a = (Array)array.Clone();
                    for (int i = 0; i < a.Length; i++)
                        if (a.GetValue(i) is Object e)
                            a.SetValue(Remap(e, map), i);
                    value = a;
                }
                else if (value is IList list && f.FieldType.IsGenericType)
                {
                    var l = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object e in list)
                        l.Add(e is Object eo ? Remap(eo, map) : e);
                    value = l;
                }
                f.SetValue(copy, value);
            }
        }

        static Object Remap(Object o, Dictionary<Object, Object> map) => map.TryGetValue(o, out Object m) ? m : o;
    }
}

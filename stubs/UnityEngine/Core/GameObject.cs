// Stand-in for Unity's UnityEngine.GameObject (engine not available here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool assetRoot;
        internal bool running = true;
        bool active = true;
        Transform tr;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            tr = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            tr.attachedTo = this;
            this.components.Add(tr);
            all.Add(this);
            foreach (Type t in components)
                if (t != typeof(Transform) && t != typeof(RectTransform))
                    AddComponent(t);
        }

        internal static IEnumerable<GameObject> SceneObjects => all.Where(g => !g.destroyed && !g.IsAsset).ToArray();

        internal bool IsAsset
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parentTransform)
                    if (t.attachedTo.assetRoot)
                        return true;
                return false;
            }
        }

        public Transform transform => tr;
        /// <summary>
        /// Any int is stored here. Unity accepts only layers 0 to 31 and rejects any other value.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is stored here, and CompareTag just compares strings. Unity's tag setter
        /// throws for a tag that is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (tr.parentTransform == null || tr.parentTransform.attachedTo.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            UpdateRunning();
        }

        // Runs the Awake/OnEnable/OnDisable transitions of this subtree after activation, parenting or asset state changed.
        internal void UpdateRunning()
        {
            bool now = !destroyed && activeInHierarchy && !IsAsset;
            if (now == running)
                return;
            running = now;
            foreach (Component c in components.ToArray())
            {
                if (running != now)
                    return;
                if (c is MonoBehaviour mb && !c.destroyed)
                {
                    if (now)
                        mb.Activate();
                    else
                        mb.Deactivate();
                }
            }
            foreach (Transform child in tr.children.ToArray())
                child.attachedTo.UpdateRunning();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
                return tr as RectTransform ?? UseRectTransform();
            // Only m_Type0 of each RequireComponent is added when it is missing. Unity also adds
            // the second and third types that such an attribute can name.
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null)
                    AddComponent(r.m_Type0);
            Component c = AddComponentRaw(componentType);
            if (running && c is MonoBehaviour mb)
                mb.Activate();
            return c;
        }

        internal Component AddComponentRaw(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.attachedTo = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
                EngineLoop.Register(mb);
            return c;
        }

        RectTransform UseRectTransform()
        {
            var rt = new RectTransform { attachedTo = this };
            rt.CopyLocalFrom(tr);
            rt.parentTransform = tr.parentTransform;
            if (rt.parentTransform != null)
                rt.parentTransform.children[rt.parentTransform.children.IndexOf(tr)] = rt;
            rt.children = tr.children;
            foreach (Transform child in rt.children)
                child.parentTransform = rt;
            components[0] = rt;
            tr.destroyed = true;
            tr = rt;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    return t;
            return default(T);
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
                return default(T);
            T found = GetComponent<T>();
            if (found != null)
                return found;
            foreach (Transform child in tr.children)
            {
                found = child.attachedTo.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                    return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            list.AddRange(GetComponents<T>());
            foreach (Transform child in tr.children)
                child.attachedTo.CollectInChildren(list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parentTransform)
            {
                if (!t.attachedTo.activeInHierarchy)
                    continue;
                T found = t.attachedTo.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            bool rootOnly = name.StartsWith("/");
            name = name.TrimStart('/');
            int slash = name.IndexOf('/');
            string first = slash < 0 ? name : name.Substring(0, slash);
            foreach (GameObject g in all)
            {
                if (g.destroyed || g.name != first || (rootOnly && g.tr.parentTransform != null) || !g.activeInHierarchy || g.IsAsset)
                    continue;
                if (slash < 0)
                    return g;
                Transform t = g.tr.Find(name.Substring(slash + 1));
                if (t != null && t.attachedTo.activeInHierarchy)
                    return t.attachedTo;
            }
            return null;
        }

        internal override void DestroyNow(bool messages)
        {
            if (destroyed)
                return;
            var tree = new List<GameObject>();
            Collect(tree);
            if (messages)
            {
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb)
                            mb.Deactivate();
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                            EngineLoop.Call(mb, "OnDestroy");
            }
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                g.running = false;
                foreach (Component c in g.components)
                    c.destroyed = true;
            }
            if (tr.parentTransform != null)
                tr.parentTransform.children.Remove(tr);
        }

        void Collect(List<GameObject> tree)
        {
            tree.Add(this);
            foreach (Transform child in tr.children)
                child.attachedTo.Collect(tree);
        }
    }
}

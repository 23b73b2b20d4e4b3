// Stand-in for Unity's UnityEngine.Component (engine not available here).
using System;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject attachedTo;

        public GameObject gameObject => attachedTo;
        public Transform transform => attachedTo.transform;

        public string tag
        {
            get => attachedTo.tag;
            set => attachedTo.tag = value;
        }

        public bool CompareTag(string tag) => attachedTo.CompareTag(tag);
        public T GetComponent<T>() => attachedTo.GetComponent<T>();
        public Component GetComponent(Type type) => attachedTo.GetComponent(type);
        public T[] GetComponents<T>() => attachedTo.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => attachedTo.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => attachedTo.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => attachedTo.GetComponentInParent<T>();

        internal override void DestroyNow(bool messages)
        {
            if (destroyed)
                return;
            if (this is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            if (messages && this is MonoBehaviour mb)
            {
                mb.Deactivate();
                if (mb.awoken)
                    EngineLoop.Call(mb, "OnDestroy");
            }
            destroyed = true;
            attachedTo.components.Remove(this);
        }
    }
}

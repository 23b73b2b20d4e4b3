// Stand-in for Unity's UnityEngine.Component (engine not available here).
namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject attachedTo;

        public GameObject gameObject => attachedTo;
        public Transform transform => attachedTo.transform;

        public T GetComponent<T>() => attachedTo.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => attachedTo.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => attachedTo.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => attachedTo.GetComponentInParent<T>();

        internal override void DestroyNow(bool messages)
        {
            if (destroyed)
                return;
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

// Stand-in for Unity's UnityEngine.Collider (engine not available here; nothing is simulated): shape for the Physics queries.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        // World AABB of the oriented shape; empty when the collider is disabled or its object inactive, as in Unity.
        public Bounds bounds
        {
            get
            {
                Physics.Shape s = enabled && gameObject.activeInHierarchy ? Shape : null;
                if (s == null)
                {
                    return new Bounds();
                }
                Physics.D3 e = new Physics.D3(s.Radius(new Physics.D3(1, 0, 0)), s.Radius(new Physics.D3(0, 1, 0)), s.Radius(new Physics.D3(0, 0, 1)));
                return new Bounds(s.c.V, (e * 2).V);
            }
        }

        internal virtual Physics.Shape Shape => null;
    }
}

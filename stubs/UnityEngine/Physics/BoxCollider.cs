// Stand-in for Unity's UnityEngine.BoxCollider (engine not available here; nothing is simulated).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override Physics.Shape Shape
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Physics.Shape shape = Physics.Shape.Box(transform.TransformPoint(center), new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) * 0.5f, transform.rotation);
                shape.collider = this;
                return shape;
            }
        }
    }
}

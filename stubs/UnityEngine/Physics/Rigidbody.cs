// Stand-in for Unity's UnityEngine.Rigidbody (engine not available here; nothing is simulated: it keeps its settings).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }

        public void ResetCenterOfMass()
        {
        }

        public void ResetInertiaTensor()
        {
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
        }
    }
}

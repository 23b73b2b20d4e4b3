// Stand-in for Unity's UnityEngine.Joint (engine not available here; nothing is simulated: it keeps its settings).
namespace UnityEngine
{
    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; } = true;
        public bool enableCollision { get; set; }
        public bool enablePreprocessing { get; set; } = true;
        public float breakForce { get; set; } = float.PositiveInfinity;
        public float breakTorque { get; set; } = float.PositiveInfinity;
        public Vector3 anchor { get; set; }
        public Vector3 connectedAnchor { get; set; }
        public Vector3 axis { get; set; } = Vector3.right;
    }
}

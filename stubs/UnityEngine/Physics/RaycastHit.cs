// Stand-in for Unity's UnityEngine.RaycastHit (engine not available here; nothing is simulated).
namespace UnityEngine
{
    /// <summary>
    /// Has no normal, unlike Unity's RaycastHit.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }

        public Transform transform
        {
            get
            {
                if (collider == null)
                {
                    return null;
                }
                Rigidbody body = collider.attachedRigidbody;
                return body != null ? body.transform : collider.transform;
            }
        }
    }
}

// Stand-in for Unity's UnityEngine.SphereCollider (engine not available here; nothing is simulated).
using System;

namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        /// <summary>
        /// Read-only here, unlike Unity, so each sphere keeps these defaults.
        /// </summary>
        public Vector3 center { get; } = Vector3.zero;
        public float radius { get; } = 0.5f;

        internal override Physics.Shape Shape
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float scale = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                return new Physics.Shape { collider = this, c = new Physics.D3(transform.TransformPoint(center)), r = Math.Abs(radius) * scale };
            }
        }
    }
}

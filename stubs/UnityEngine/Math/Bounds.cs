// Stand-in for Unity's UnityEngine.Bounds (engine not available here).
namespace UnityEngine
{
    public struct Bounds
    {
        Vector3 m_Center, m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 center { get => m_Center; set => m_Center = value; }
        /// <summary>
        /// This is read-only here, as are size, min and max, while Unity lets all four be set.
        /// </summary>
        public Vector3 extents => m_Extents;
        public Vector3 size => m_Extents * 2f;
        public Vector3 min => m_Center - m_Extents;
        public Vector3 max => m_Center + m_Extents;

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            m_Extents = (max - min) * 0.5f;
            m_Center = min + m_Extents;
        }

        public void Encapsulate(Vector3 point) => SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));

        public void Encapsulate(Bounds bounds)
        {
            Encapsulate(bounds.center - bounds.extents);
            Encapsulate(bounds.center + bounds.extents);
        }

        public override string ToString() => "Center: " + m_Center + ", Extents: " + m_Extents;
    }
}

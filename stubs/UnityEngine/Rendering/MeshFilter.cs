// Stand-in for Unity's UnityEngine.MeshFilter (engine not available here; nothing is rendered).
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        public Mesh mesh
        {
            get => sharedMesh;
            set => sharedMesh = value;
        }
    }
}

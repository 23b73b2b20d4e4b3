// Stand-in for Unity's UnityEngine.Renderer (engine not available here; nothing is rendered).
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material instance;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }

        // As in Unity, reading material gives this renderer its own copy of a shared material.
        public Material material
        {
            get
            {
                if (sharedMaterial != null && !ReferenceEquals(sharedMaterial, instance))
                {
                    instance = new Material(sharedMaterial);
                    instance.name += " (Instance)";
                    sharedMaterial = instance;
                }
                return sharedMaterial;
            }
            set => sharedMaterial = value;
        }
    }
}

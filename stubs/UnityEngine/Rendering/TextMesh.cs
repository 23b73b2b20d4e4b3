// Stand-in for Unity's UnityEngine.TextMesh (engine not available here; nothing is rendered).
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }
}

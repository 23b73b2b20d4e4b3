// Stand-in for Unity's UnityEngine.MeshRenderer (engine not available here; nothing is rendered).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}

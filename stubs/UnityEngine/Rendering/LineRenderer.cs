// Stand-in for Unity's UnityEngine.LineRenderer (engine not available here; nothing is rendered).
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position)
        {
        }
    }
}

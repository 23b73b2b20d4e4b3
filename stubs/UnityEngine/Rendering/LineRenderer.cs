// Stand-in for Unity's UnityEngine.LineRenderer (engine not available here; nothing is rendered): keeps its points.
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        Vector3[] positions = { Vector3.zero, Vector3.forward };

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index) => positions[index];
    }
}

// Stand-in for Unity's UnityEngine.Canvas (engine not available here; nothing is rendered).
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; }
    }
}

// Stand-in for Unity's UnityEngine.CanvasGroup (engine not available here; nothing is rendered).
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}

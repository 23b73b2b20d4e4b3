// Stand-in for Unity's UnityEngine.UI.Image (engine not available here; nothing is drawn).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }
}

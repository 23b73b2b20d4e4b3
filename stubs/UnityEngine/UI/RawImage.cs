// Stand-in for Unity's UnityEngine.UI.RawImage (engine not available here; nothing is drawn).
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }
}

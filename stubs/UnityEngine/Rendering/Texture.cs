// Stand-in for Unity's UnityEngine.Texture (engine not available here; nothing is rendered).
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
}

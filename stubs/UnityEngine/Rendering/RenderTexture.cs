// Stand-in for Unity's UnityEngine.RenderTexture (engine not available here; nothing is rendered).
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }
    }
}

// Stand-in for Unity's UnityEngine.Texture2D (engine not available here; nothing is rendered): pixels kept in memory, the PNG written is blank.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        Color[] pixels;

        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        // Coordinates wrap (Unity's default Repeat wrap mode).
        int Index(int x, int y) => ((y % height + height) % height) * width + (x % width + width) % width;

        public Color GetPixel(int x, int y) => pixels == null ? new Color(0f, 0f, 0f, 0f) : pixels[Index(x, y)];

        public void SetPixel(int x, int y, Color color)
        {
            if (pixels == null)
            {
                pixels = new Color[width * height];
            }
            pixels[Index(x, y)] = color;
        }

        // Nothing is rendered, so there is nothing to read: the texture keeps its pixels.
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG() => PngFile.Encode(width, height, format == TextureFormat.RGB24 ? 3 : 4);

        // Takes the PNG's size from its header; the image itself is not decoded (the texture is blank).
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!PngFile.ReadSize(data, out w, out h))
            {
                return false;
            }
            width = w;
            height = h;
            format = TextureFormat.RGBA32;
            pixels = null;
            return true;
        }
    }
}

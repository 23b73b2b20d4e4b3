// Stand-in for Unity's UnityEngine.Cursor (engine not available here): keeps the cursor image it is given.
namespace UnityEngine
{
    public static class Cursor
    {
        public static Texture2D CurrentTexture { get; private set; } // host/test only
        public static Vector2 CurrentHotspot { get; private set; } // host/test only

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            CurrentTexture = texture;
            CurrentHotspot = hotspot;
        }
    }
}

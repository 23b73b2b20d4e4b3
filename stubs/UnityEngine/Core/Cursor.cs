// Stand-in for Unity's UnityEngine.Cursor (engine not available here): the cursor image is not shown.
namespace UnityEngine
{
    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
        }
    }
}

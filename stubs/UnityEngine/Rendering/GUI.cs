// Stand-in for Unity's UnityEngine.GUI (engine not available here; nothing is drawn and no text is typed).
namespace UnityEngine
{
    public static class GUI
    {
        public static string TextArea(Rect position, string text) => text;
    }
}

// Stand-in for Unity's UnityEngine.Screen (engine not available here): the window size, set by the host.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; } = 1280;
        public static int height { get; } = 720;
    }
}

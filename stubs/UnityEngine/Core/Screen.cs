// Stand-in for Unity's UnityEngine.Screen (engine not available here): the window size, set by the host.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280; // setter host/test only
        public static int height { get; set; } = 720; // setter host/test only
    }
}

// Stand-in for Unity's UnityEngine.QualitySettings (engine not available here; nothing is rendered).
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
    }
}

// Stand-in for Unity's UnityEngine.RenderSettings (engine not available here; nothing is rendered).
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }
}

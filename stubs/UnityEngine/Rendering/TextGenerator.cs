// Stand-in for Unity's UnityEngine.TextGenerator (engine not available here; nothing is rendered).
namespace UnityEngine
{
    public class TextGenerator
    {
    }
}

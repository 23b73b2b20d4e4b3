// Stand-in for Unity's UnityEngine.Light (engine not available here; nothing is rendered).
namespace UnityEngine
{
    public class Light : Behaviour
    {
    }
}

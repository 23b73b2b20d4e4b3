// Stand-in for Unity's UnityEngine.Sprite (engine not available here; nothing is rendered).
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}

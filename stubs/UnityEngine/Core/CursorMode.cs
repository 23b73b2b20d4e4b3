// Stand-in for Unity's UnityEngine.CursorMode (engine not available here).
namespace UnityEngine
{
    public enum CursorMode { Auto = 0 }
}

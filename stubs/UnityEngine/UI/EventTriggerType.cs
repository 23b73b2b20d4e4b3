// Stand-in for Unity's UnityEngine.EventSystems.EventTriggerType (engine not available here).
namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerDown = 2,
        PointerUp = 3,
        PointerClick = 4,
        Scroll = 7
    }
}

// Stand-in for Unity's UnityEngine.EventSystems.IDragHandler (engine not available here).
namespace UnityEngine.EventSystems
{
    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}

// Stand-in for Unity's UnityEngine.EventSystems.IPointerDownHandler (engine not available here).
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}

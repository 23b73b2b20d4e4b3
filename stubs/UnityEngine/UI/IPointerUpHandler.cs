// Stand-in for Unity's UnityEngine.EventSystems.IPointerUpHandler (engine not available here).
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

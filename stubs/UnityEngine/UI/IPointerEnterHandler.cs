// Stand-in for Unity's UnityEngine.EventSystems.IPointerEnterHandler (engine not available here).
namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }
}

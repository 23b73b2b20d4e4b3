// Stand-in for Unity's UnityEngine.EventSystems.IPointerExitHandler (engine not available here).
namespace UnityEngine.EventSystems
{
    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

// Stand-in for Unity's UnityEngine.EventSystems.IEventSystemHandler (engine not available here).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}

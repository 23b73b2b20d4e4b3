// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (engine not available here).
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;

        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                {
                    s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return s_Current;
            }
        }

        public bool PointerOverUI; // host/test only: true while the pointer is on a UI element

        public GameObject currentSelectedGameObject { get; }

        public bool IsPointerOverGameObject()
        {
            return PointerOverUI;
        }
    }
}

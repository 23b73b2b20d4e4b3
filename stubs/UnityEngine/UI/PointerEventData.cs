// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData (engine not available here).
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        /// <summary>
        /// Unlike Unity, this stub has no Middle button.
        /// </summary>
        public enum InputButton
        {
            Left = 0,
            Right = 1
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }
}

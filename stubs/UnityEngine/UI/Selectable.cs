// Stand-in for Unity's UnityEngine.UI.Selectable (engine not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; } = true;
    }
}

// Stand-in for Unity's UnityEngine.Behaviour (engine not available here).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                EnabledChanged();
            }
        }

        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;

        internal virtual void EnabledChanged()
        {
        }
    }
}

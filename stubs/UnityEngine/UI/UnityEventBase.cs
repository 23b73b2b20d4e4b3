// Stand-in for Unity's UnityEngine.Events.UnityEventBase (engine not available here).
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
    }
}

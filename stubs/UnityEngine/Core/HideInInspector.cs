// Stand-in for Unity's UnityEngine.HideInInspector (engine not available here).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}

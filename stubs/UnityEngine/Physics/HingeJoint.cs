// Stand-in for Unity's UnityEngine.HingeJoint (engine not available here; nothing is simulated).
namespace UnityEngine
{
    public class HingeJoint : Joint
    {
        public bool useLimits { get; set; } // limits keep Unity's default, 0 to 0 degrees
    }
}

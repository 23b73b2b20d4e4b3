// Stand-in for Unity's UnityEngine.FixedJoint (engine not available here; nothing is simulated).
namespace UnityEngine
{
    public class FixedJoint : Joint
    {
    }
}

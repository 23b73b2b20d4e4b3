// Stand-in for Unity's UnityEngine.HingeJoint (engine not available here; nothing is simulated).
namespace UnityEngine
{
    public class HingeJoint : Joint
    {
    }
}

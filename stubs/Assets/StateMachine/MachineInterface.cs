// Stand-in for the ByTheTale.StateMachine asset's MachineInterface.
namespace ByTheTale.StateMachine
{
    public interface MachineInterface
    {
    }
}

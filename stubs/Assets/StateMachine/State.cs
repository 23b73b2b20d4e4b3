// Stand-in for the ByTheTale.StateMachine asset's State.
namespace ByTheTale.StateMachine
{
    public abstract class State
    {
        public MachineInterface machine;

        public T GetMachine<T>() where T : MachineInterface
        {
            return (T)machine;
        }

        public virtual void Initialize() { }
        public virtual void Enter() { }
        public virtual void Execute() { }
        public virtual void PhysicsExecute() { }
        public virtual void Exit() { }
    }
}

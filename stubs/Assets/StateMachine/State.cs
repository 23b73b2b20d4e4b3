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

        // Obfuscator-named virtuals that the project's states override.
        public virtual void onValnueChanged() { }
        public virtual void showAlernt() { }
        public virtual void uSetDefaultColor() { }
        public virtual void GetMatchTexgture2D() { }
        public virtual void remove_onConsolecMessage() { }
        public virtual void CreaeteObjectContract() { }
        public virtual void SetCurvsor() { }
        public virtual void HasfDefinedType() { }
    }
}

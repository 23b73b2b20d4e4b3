// Stand-in for the ByTheTale.StateMachine asset's MachineBehaviour.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ByTheTale.StateMachine
{
    public abstract class MachineBehaviour : MonoBehaviour, MachineInterface
    {
        protected Dictionary<Type, State> states = new Dictionary<Type, State>();
        protected State currentState;
        protected State initialState;

        public abstract void AddStates();

        public virtual void Start()
        {
            AddStates();
            currentState = initialState;
            if (currentState == null)
            {
                throw new Exception("\n" + name + ".initialState is null!\nDid you call SetInitialState<T>()?\n");
            }
            currentState.Enter();
        }

        public virtual void Update()
        {
            currentState?.Execute();
        }

        public virtual void FixedUpdate()
        {
            currentState?.PhysicsExecute();
        }

        public void AddState<T>() where T : State, new()
        {
            if (!ContainsState<T>())
            {
                State item = new T();
                item.machine = this;
                states.Add(typeof(T), item);
                item.Initialize();
            }
        }

        public bool ContainsState<T>() where T : State
        {
            return states.ContainsKey(typeof(T));
        }

        public T GetState<T>() where T : State
        {
            State s;
            return states.TryGetValue(typeof(T), out s) ? (T)s : null;
        }

        public void SetInitialState<T>() where T : State
        {
            initialState = states[typeof(T)];
        }

        public void ChangeState<T>() where T : State
        {
            State next;
            if (!states.TryGetValue(typeof(T), out next))
            {
                throw new Exception("\n" + name + ".ChangeState<" + typeof(T).Name + ">() cannot find the state in the machine!\nDid you add it?\n");
            }
            if (currentState != null)
            {
                currentState.Exit();
            }
            currentState = next;
            currentState.Enter();
        }

        public bool IsCurrentState<T>() where T : State
        {
            return currentState is T;
        }

        public T CurrentState<T>() where T : State
        {
            return currentState as T;
        }
    }
}

// Stand-in for Unity's UnityEngine.MonoBehaviour (engine not available here).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                EngineLoop.Call(this, "Awake");
            }
            if (enabled && !live && attachedTo.running && !destroyed)
            {
                live = true;
                EngineLoop.Call(this, "OnEnable");
            }
        }

        internal void Deactivate()
        {
            if (live)
            {
                live = false;
                EngineLoop.Call(this, "OnDisable");
            }
            StopAllCoroutines();
        }

        internal override void EnabledChanged()
        {
            if (!attachedTo.running || !awoken)
                return;
            if (enabled && !live)
            {
                live = true;
                EngineLoop.Call(this, "OnEnable");
            }
            else if (!enabled && live)
            {
                live = false;
                EngineLoop.Call(this, "OnDisable");
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = EngineLoop.FindMethod(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Begin((IEnumerator)m.Invoke(this, null), methodName);
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (!attachedTo.running)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            EngineLoop.coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in EngineLoop.coroutines)
                if (co.owner == this && co.methodName == methodName)
                    co.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in EngineLoop.coroutines)
                if (co.owner == this)
                    co.done = true;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // No check is made on repeatRate here. Unity refuses a repeat rate of zero or less
            // instead of scheduling the call.
            EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, methodName = methodName, next = Time.time + time, period = repeatRate });
        }
    }
}

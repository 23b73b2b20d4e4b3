// Stand-in for the frame loop of Unity's player (engine not available here): the host and tests step frames with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop // host/test only
    {
        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal float next, period;
            internal bool cancelled;
        }

        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static void Register(MonoBehaviour b)
        {
            behaviours.Add(b);
            pendingStart.Add(b);
        }

        public static void Step(float dt = 1f / 60f) // host/test only
        {
            Time.Advance(dt);
            foreach (MonoBehaviour b in pendingStart.ToArray())
            {
                if (b.destroyed || b.started || !b.live)
                    continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine)
                    b.StartCoroutine(routine);
            }
            pendingStart.RemoveAll(b => b.destroyed || b.started);
            // Every step calls FixedUpdate exactly once, before Update; Unity runs it on a fixed
            // timestep, so a frame may get no call or several.
            Run("FixedUpdate");
            Run("Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.destroyed)
                    co.done = true;
                if (!co.done && co.startFrame != Time.frameCount && co.Ready)
                    co.Advance();
            }
            coroutines.RemoveAll(co => co.done);
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.owner.destroyed)
                    i.cancelled = true;
                if (i.cancelled || Time.time < i.next)
                    continue;
                if (i.period > 0f)
                    i.next += i.period;
                else
                    i.cancelled = true;
                if (FindMethod(i.owner.GetType(), i.methodName) == null)
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.methodName + " couldn't be called.");
                else
                    Call(i.owner, i.methodName);
            }
            invokes.RemoveAll(i => i.cancelled);
            Run("LateUpdate");
            for (List<KeyValuePair<Object, float>> due; (due = pendingDestroy.Where(p => p.Value <= Time.time).ToList()).Count > 0;)
            {
                pendingDestroy.RemoveAll(p => p.Value <= Time.time);
                foreach (KeyValuePair<Object, float> p in due)
                    if (!p.Key.destroyed)
                        p.Key.DestroyNow(true);
            }
            Prune();
            Input.EndFrame();
        }

        public static void Reset() // host/test only
        {
            foreach (GameObject g in GameObject.all.ToArray())
                g.DestroyNow(false);
            GameObject.all.Clear();
            behaviours.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            Resources.Clear();
            Input.Reset();
            Time.Reset();
            Debug.Errors.Clear();
        }

        internal static void Prune()
        {
            GameObject.all.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void Run(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.live && !b.destroyed && FindMethod(b.GetType(), message) != null)
                    Call(b, message);
        }

        // Unity's messages and Invoke targets: a parameterless method of that name, any access, declared below MonoBehaviour.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue(type, out Dictionary<string, MethodInfo> byName))
                methods[type] = byName = new Dictionary<string, MethodInfo>();
            if (byName.TryGetValue(name, out MethodInfo m))
                return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return byName[name] = m;
        }

        internal static object Call(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}

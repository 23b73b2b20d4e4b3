// Stand-in for Unity's UnityEngine.Coroutine (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly int startFrame = Time.frameCount;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        float resumeAt = float.MinValue;
        Coroutine waitingFor;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal bool Ready => Time.time >= resumeAt && (waitingFor == null || waitingFor.done);

        // Runs the routine up to its next yield; nested IEnumerators run inside it, as Unity nests them.
        internal void Advance()
        {
            resumeAt = float.MinValue;
            waitingFor = null;
            while (!done)
            {
                IEnumerator e = stack.Peek();
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    done = true;
                    return;
                }
                if (done)
                    return;
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                // Any other yielded value resumes on the next step here, whereas Unity resumes
                // WaitForEndOfFrame later in the same frame and holds an AsyncOperation until it
                // completes.
                if (y is WaitForSeconds w)
                    resumeAt = Time.time + w.seconds;
                else if (y is Coroutine c)
                    waitingFor = c;
                return;
            }
        }
    }
}

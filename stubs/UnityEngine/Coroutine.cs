// Stand-in for Unity's coroutine machinery: YieldInstruction, WaitForSeconds (on simulated time),
// Coroutine (one running routine of a behaviour, stepped once a frame by EngineHost) and
// CustomYieldWait, the interface a yielded object implements to hold its routine until isDone
// (WWW implements it).
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>A yielded object that keeps its coroutine waiting while isDone is false.</summary>
    public interface CustomYieldWait
    {
        bool isDone { get; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private object waitFor;
        private float until;
        internal bool done;
        internal int lastFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>Runs the routine to its next yield unless what it waits for is not over yet; it
        /// ends when the routine ends or throws, or its behaviour is gone or inactive.</summary>
        internal void Step()
        {
            if (done)
            {
                return;
            }
            if (!Object.Alive(owner) || !owner.gameObject.activeInHierarchy)
            {
                done = true;
                return;
            }
            lastFrame = Time.frameCount;
            if (waitFor is Coroutine inner)
            {
                if (inner.lastFrame < lastFrame)
                {
                    inner.Step(); // the awaited routine goes first, so this one resumes as it ends
                }
                if (!inner.done)
                {
                    return;
                }
            }
            if (waitFor is CustomYieldWait w && !w.isDone)
            {
                return;
            }
            if (waitFor is WaitForSeconds && Time.time + 0.0001f < until)
            {
                return;
            }
            waitFor = null;
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogException(e);
                return;
            }
            object y = routine.Current;
            if (y is WaitForSeconds s)
            {
                until = Time.time + s.seconds;
            }
            else if (y is IEnumerator nested)
            {
                y = owner.StartCoroutine(nested);
            }
            waitFor = y;
        }
    }
}

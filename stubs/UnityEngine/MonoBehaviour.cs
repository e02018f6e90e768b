// Stand-in for Unity's MonoBehaviour: a script component. The engine (EngineHost) calls its
// messages (Awake, OnEnable, Start, Update, ...) by name; it runs coroutines and delayed invokes.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool live;

        internal override void ClearState()
        {
            awoken = false;
            started = false;
            live = false;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartRoutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            EngineHost.StopRoutines(this, null);
        }

        /// <summary>Calls the method of that name (any access, no arguments) after the delay, as a
        /// coroutine of this behaviour (so it is dropped if the object is deactivated or destroyed).</summary>
        public void Invoke(string methodName, float time)
        {
            StartCoroutine(InvokeLater(methodName, time));
        }

        private IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            EngineHost.Call(this, methodName, null);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}

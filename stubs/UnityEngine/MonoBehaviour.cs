// Stand-in for Unity's MonoBehaviour: a script component. The engine (EngineHost) calls its
// messages (Awake, OnEnable, Start, Update, ...) by name; it runs coroutines.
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

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}

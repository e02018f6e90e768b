// Stand-in for KHD's singleton base: Instance finds the live component, or makes a GameObject
// holding it (kept across scene loads) on first use.
using UnityEngine;

namespace KHD
{
    public class SingletonCrossSceneAutoCreate<T> : MonoBehaviour where T : SingletonCrossSceneAutoCreate<T>
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject holder = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(holder);
                    instance = holder.AddComponent<T>();
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            if (instance == null)
            {
                instance = (T)this;
            }
        }
    }
}

// Stand-in for Unity's Component: something attached to a GameObject; forwards name, tag and
// component look-ups to its object.

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return (object)m_gameObject == null ? null : m_gameObject.transform; }
        }

        public override string name
        {
            get { return (object)m_gameObject == null ? base.name : m_gameObject.name; }
            set
            {
                if ((object)m_gameObject == null)
                {
                    base.name = value;
                }
                else
                {
                    m_gameObject.name = value;
                }
            }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return m_gameObject.GetComponents<T>();
        }

        /// <summary>Forgets engine state (life-cycle flags) in a fresh copy made by Instantiate.</summary>
        internal virtual void ClearState()
        {
        }
    }
}

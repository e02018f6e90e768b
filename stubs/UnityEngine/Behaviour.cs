// Stand-in for Unity's Behaviour: a component with its enabled flag (nothing here switches it off).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
        }
    }
}

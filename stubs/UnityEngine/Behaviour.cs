// Stand-in for Unity's Behaviour: a component that can be enabled or disabled; switching a
// MonoBehaviour sends it OnEnable / OnDisable while the scene plays.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                if (this is MonoBehaviour b)
                {
                    EngineHost.Refresh(b);
                }
            }
        }
    }
}

// Stand-in for Unity's Transform: local position, scale and rotation, parent and children.
// position = parent's position + localPosition; rotation and scale are stored only (not applied to
// children), and eulerAngles / rotation are the same values as the local ones.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform m_parent;

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Vector3 localEulerAngles { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 eulerAngles
        {
            get { return localEulerAngles; }
            set { localEulerAngles = value; }
        }

        public Quaternion rotation
        {
            set { localRotation = value; }
        }

        public Vector3 position
        {
            get { return (object)m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = (object)m_parent == null ? value : value - m_parent.position; }
        }

        /// <summary>Setting the parent keeps the world position, as in Unity.</summary>
        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return (object)m_parent == null ? this : m_parent.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>The child of that name; a path "a/b" walks down through children.</summary>
        public Transform Find(string n)
        {
            Transform at = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in at.children)
                {
                    if (c.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if ((object)next == null)
                {
                    return null;
                }
                at = next;
            }
            return at;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Reparent(p, worldPositionStays);
            EngineHost.Refresh(gameObject);
        }

        /// <summary>Moves under p without any life-cycle call.</summary>
        internal void Reparent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if ((object)m_parent != null)
            {
                m_parent.children.Remove(this);
            }
            m_parent = p;
            if ((object)p != null)
            {
                p.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}

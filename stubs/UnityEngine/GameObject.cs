// Stand-in for Unity's GameObject: a named, tagged object holding a Transform and components,
// active or not (SetActive sends OnEnable/OnDisable while the scene plays). A new GameObject is
// part of the scene unless its root is a prefab (EngineHost.MakePrefab).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        private bool m_active = true;
        private readonly Transform m_transform;

        public string tag { get; set; } = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform();
            Attach(m_transform);
            EngineHost.Register(this);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = m_transform.parent;
                return m_active && ((object)p == null || p.gameObject.activeInHierarchy);
            }
        }

        /// <summary>Part of the scene: not destroyed and not under a prefab.</summary>
        internal bool InScene
        {
            get { return !destroyed && !m_transform.root.gameObject.prefab; }
        }

        public void SetActive(bool value)
        {
            if (m_active == value)
            {
                return;
            }
            m_active = value;
            EngineHost.Refresh(this);
        }

        internal void SetActiveQuietly(bool value)
        {
            m_active = value;
        }

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour b)
            {
                EngineHost.Refresh(b);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        /// <summary>Calls the method of that name (any access, no arguments) on every behaviour of
        /// this object, active or not; no receiver is logged as an error.</summary>
        public void SendMessage(string methodName)
        {
            EngineHost.Message(this, methodName, null, true);
        }
    }
}

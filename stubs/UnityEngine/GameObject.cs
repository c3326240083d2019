// Stand-in for Unity's GameObject (not the engine): components, activation (runs the lifecycle), hierarchy queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal readonly Transform m_Transform = new Transform();
        internal bool m_ActiveSelf = true;
        internal bool m_Destroying;

        public GameObject(string name)
        {
            m_Name = name ?? "";
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            PlayerLoopStandIn.RegisterGameObject(this);
        }

        public Transform transform => m_Transform;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && !m_Destroying && ((object)m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (was != activeInHierarchy) PlayerLoopStandIn.HierarchyActivityChanged(this);
        }

        /// <summary>
        /// Unlike Unity's AddComponent, this one ignores [RequireComponent] and
        /// [DisallowMultipleComponent]: no required component is added first, and a second copy of
        /// a disallowed one is added anyway.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is Behaviour b) PlayerLoopStandIn.Refresh(b);
            return c;
        }

        #region GetComponent
        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T t && !c.m_Destroyed) return t;
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(list, true, includeInactive);
            return list.ToArray();
        }

        // Depth first: this object's components, then each child's.
        internal void Collect<T>(List<T> results, bool children, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_Components)
                if (c is T t && !c.m_Destroyed) results.Add(t);
            if (!children) return;
            foreach (Transform child in m_Transform.m_Children) child.m_GameObject.Collect(results, true, includeInactive);
        }
        #endregion
    }
}

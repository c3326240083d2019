// Stand-in for Unity's GameObject (not the engine): components, activation (runs the lifecycle), hierarchy queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_Destroying;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
        {
            m_Name = name ?? "";
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            PlayerLoopStandIn.RegisterGameObject(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        // Builds an empty, inactive shell for Instantiate: no lifecycle runs until the clone is complete.
        internal GameObject(string name, Transform transform)
        {
            m_Name = name;
            m_ActiveSelf = false;
            m_Transform = transform;
            transform.m_GameObject = this;
            m_Components.Add(transform);
            PlayerLoopStandIn.RegisterGameObject(this);
        }

        public GameObject gameObject => this;
        public Transform transform => m_Transform;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && !m_Destroying && ((object)m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (was != activeInHierarchy) PlayerLoopStandIn.HierarchyActivityChanged(this);
        }

        #region AddComponent
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: " + componentType + " is not a concrete Component type.");
                return null;
            }
            if (componentType == typeof(RectTransform)) return m_Transform as RectTransform ?? ReplaceTransform();
            if (typeof(Transform).IsAssignableFrom(componentType)) return null;
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(componentType) != null) return null;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (r != null && GetComponent(r) == null) AddComponent(r);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is Behaviour b) PlayerLoopStandIn.Refresh(b);
            return c;
        }

        RectTransform ReplaceTransform()
        {
            var rt = new RectTransform();
            rt.TakePlaceOf(m_Transform);
            m_Transform.MarkDestroyed();
            m_Transform = rt;
            rt.m_GameObject = this;
            m_Components[0] = rt;
            return rt;
        }
        #endregion

        #region GetComponent
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { var list = new List<T>(); GetComponents(list); return list.ToArray(); }
        public Component[] GetComponents(Type type) { var list = new List<Component>(); Collect(type, list, false, true); return list.ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); Collect(typeof(T), results, false, true); }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(type, list, true, includeInactive);
            return list.Count > 0 ? list[0] : null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var list = new List<T>(); GetComponentsInChildren(includeInactive, list); return list.ToArray(); }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); Collect(typeof(T), results, true, includeInactive); }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
                if (includeInactive || t.m_GameObject.activeInHierarchy)
                {
                    T found = t.m_GameObject.GetComponent<T>();
                    if (found != null) return found;
                }
            return default;
        }

        // Depth first: this object's components, then each child's.
        void Collect<T>(Type type, List<T> results, bool children, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) results.Add((T)(object)c);
            if (!children) return;
            foreach (Transform child in m_Transform.m_Children) child.m_GameObject.Collect(type, results, true, includeInactive);
        }
        #endregion
    }
}

// Stand-in for Unity's Transform (not the engine): the hierarchy (parent, ordered children) and plain position/scale values;
// a RectTransform added to a GameObject stands for its transform in the hierarchy, as Unity's replaces it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        // World position: the parents' positions added up (rotation and scale are not composed).
        public Vector3 position
        {
            get => (object)m_Parent == null ? localPosition : m_Parent.position + localPosition;
            set => localPosition = (object)m_Parent == null ? value : value - m_Parent.position;
        }

        #region Hierarchy
        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public IEnumerator GetEnumerator() => new List<Transform>(Main.m_Children).GetEnumerator();
        public int childCount => Main.m_Children.Count;
        public Transform GetChild(int index) => Main.m_Children[index];

        internal Transform Main => (object)m_GameObject != null ? m_GameObject.m_Transform : this;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            p = p?.Main;
            if ((object)p == m_Parent) return;
            for (Transform t = p; (object)t != null; t = t.m_Parent)
                if (t == this) { Debug.LogError("SetParent: a transform can't be parented under itself."); return; }
            GameObject go = m_GameObject;
            bool was = go.activeInHierarchy;
            Vector3 world = position;
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
            // Only the position is kept in world space; Unity's SetParent also adjusts local
            // rotation and scale.
            if (worldPositionStays) position = world;
            if (was != go.activeInHierarchy) PlayerLoopStandIn.HierarchyActivityChanged(go);
        }

        internal void Detach()
        {
            m_Parent?.m_Children.Remove(this);
            m_Parent = null;
        }

        public void SetAsLastSibling()
        {
            // A root transform is left as it is, whereas in Unity root transforms are siblings
            // within their scene and get reordered.
            if ((object)m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Add(this);
        }
        #endregion
    }
}

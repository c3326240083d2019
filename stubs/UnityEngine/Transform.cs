// Stand-in for Unity's Transform (not the engine): the hierarchy (parent, ordered children) and plain position/scale values.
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
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];
        public IEnumerator GetEnumerator() => new List<Transform>(m_Children).GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == m_Parent) return;
            for (Transform t = p; (object)t != null; t = t.m_Parent)
                if (t == this) { Debug.LogError("SetParent: a transform can't be parented under itself."); return; }
            GameObject go = m_GameObject;
            bool was = go.activeInHierarchy;
            Vector3 world = position;
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
            if (worldPositionStays) position = world;
            if (was != go.activeInHierarchy) PlayerLoopStandIn.HierarchyActivityChanged(go);
        }

        internal void Detach()
        {
            m_Parent?.m_Children.Remove(this);
            m_Parent = null;
        }

        // A name, or a path of names separated by '/', under this transform.
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in current.m_Children)
                    if (c.name == part) { next = c; break; }
                if ((object)next == null) return null;
                current = next;
            }
            return current;
        }

        List<Transform> Siblings => (object)m_Parent != null ? m_Parent.m_Children : null;

        public int GetSiblingIndex() => Siblings?.IndexOf(this) ?? PlayerLoopStandIn.RootIndex(m_GameObject);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void SetSiblingIndex(int index)
        {
            List<Transform> s = Siblings;
            if (s == null) return;
            s.Remove(this);
            s.Insert(index < 0 ? 0 : index > s.Count ? s.Count : index, this);
        }
        #endregion

        internal virtual void CopyValues(Transform other)
        {
            localPosition = other.localPosition;
            localScale = other.localScale;
            localRotation = other.localRotation;
        }

        // Takes the place of another transform in the hierarchy (when a GameObject's Transform becomes a RectTransform).
        internal void TakePlaceOf(Transform other)
        {
            CopyValues(other);
            m_Children.AddRange(other.m_Children);
            foreach (Transform c in m_Children) c.m_Parent = this;
            other.m_Children.Clear();
            if ((object)other.m_Parent == null) return;
            m_Parent = other.m_Parent;
            m_Parent.m_Children[m_Parent.m_Children.IndexOf(other)] = this;
            other.m_Parent = null;
        }
    }
}

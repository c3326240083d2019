using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools
{
    /// <summary>
    /// Stands for an object's look while it moves elsewhere (a weapon flying to its slot): each child made is a stand-in of
    /// this one, placed where it is, that an animation can move; cleared once the move is over.
    /// </summary>
    public class TransformProxy : MonoBehaviour
    {
        private readonly List<TransformProxy> _children = new List<TransformProxy>();

        /// <summary>A stand-in of this object under <paramref name="parent"/> (this one when none), at this object's position.</summary>
        public TransformProxy CreateChild(Transform parent = null)
        {
            var child = new GameObject(name + " (proxy)").AddComponent<TransformProxy>();
            child.transform.SetParent(parent != null ? parent : transform, false);
            child.transform.position = transform.position;
            _children.Add(child);
            return child;
        }

        public void ClearChildren()
        {
            _children.ForEach(c => { if (c != null) Destroy(c.gameObject); });
            _children.Clear();
        }
    }
}

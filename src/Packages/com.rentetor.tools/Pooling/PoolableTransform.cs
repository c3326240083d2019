using UnityEngine;

namespace Rentetor.Tools
{
    /// <summary>Marks a pooled scene object; it comes back to the pool with its local placement reset.</summary>
    public class PoolableTransform : MonoBehaviour, IPoolable
    {
        public void Prepare() => transform.SetAsLastSibling();

        public void ResetElement()
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }
    }
}

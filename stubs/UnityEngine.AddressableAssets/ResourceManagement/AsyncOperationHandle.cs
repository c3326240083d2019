// Stand-in for Addressables' AsyncOperationHandle<T> (not the real package): an operation that is complete when handed out; yielding it goes straight on.
using System.Collections;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<TObject> : IEnumerator
    {
        internal AsyncOperationHandle(TObject result) => Result = result;

        public TObject Result { get; }
        public TObject WaitForCompletion() => Result;

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => false;
        void IEnumerator.Reset() { }
    }
}

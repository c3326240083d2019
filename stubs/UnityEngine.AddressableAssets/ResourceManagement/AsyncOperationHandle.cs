// Stand-in for Addressables' AsyncOperationHandle<T> (not the real package): an operation that is complete when handed out; yielding it goes straight on.
using System.Collections;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    public struct AsyncOperationHandle<TObject> : IEnumerator
    {
        private readonly TObject m_Result;
        private readonly AsyncOperationStatus m_Status;
        internal readonly object m_Key;

        internal AsyncOperationHandle(object key, TObject result, AsyncOperationStatus status)
        {
            m_Key = key;
            m_Result = result;
            m_Status = status;
        }

        public TObject Result => m_Result;
        public AsyncOperationStatus Status => m_Status;
        public bool IsDone => m_Status != AsyncOperationStatus.None;
        public bool IsValid() => IsDone;
        public TObject WaitForCompletion() => m_Result;

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !IsDone;
        void IEnumerator.Reset() { }
    }
}

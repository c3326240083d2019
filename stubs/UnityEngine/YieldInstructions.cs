// Stand-in for Unity's yield instructions (not the engine): what a coroutine may wait on.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    // Polled once a frame by the coroutine that yields it, until keepWaiting is false.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    // Stand-in operations are done when they are returned.
    public class AsyncOperation : YieldInstruction { }
}

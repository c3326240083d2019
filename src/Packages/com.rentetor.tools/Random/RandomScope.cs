using System;

namespace Rentetor.Tools
{
    /// <summary>Seeds UnityEngine.Random for the scope's lifetime (using (new RandomScope(seed)) { ... }), then puts its state back.</summary>
    public readonly struct RandomScope : IDisposable
    {
        private readonly UnityEngine.Random.State _previous;

        public RandomScope(int seed)
        {
            _previous = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);
        }

        public void Dispose() => UnityEngine.Random.state = _previous;
    }
}

using System;
using System.Runtime.CompilerServices;

namespace Rentetor.Tools.GUI
{
    public static class LockableUpdateableExtensions
    {
        private class LockState
        {
            public int locks;
            public bool pending;
        }

        private class Lock : IDisposable
        {
            private ILockableUpdateable _target;

            public Lock(ILockableUpdateable target) => _target = target;

            public void Dispose()
            {
                if (_target == null) return;
                LockState state = States.GetOrCreateValue(_target);
                state.locks--;
                if (state.locks == 0 && state.pending)
                {
                    state.pending = false;
                    _target.CallUpdateCallback();
                }
                _target = null;
            }
        }

        private static readonly ConditionalWeakTable<ILockableUpdateable, LockState> States = new ConditionalWeakTable<ILockableUpdateable, LockState>();

        /// <summary>Holds back the update calls until the returned lock is disposed, then calls them once if any was asked (nothing to hold without an object).</summary>
        public static IDisposable LockUpdate(this ILockableUpdateable updateable)
        {
            if (updateable == null) return new Lock(null);
            States.GetOrCreateValue(updateable).locks++;
            return new Lock(updateable);
        }

        /// <summary>Calls the update callbacks, or, while locked, once the last lock is released.</summary>
        public static void TryCallUpdateCallbackOrDelay(this ILockableUpdateable updateable)
        {
            LockState state = States.GetOrCreateValue(updateable);
            if (state.locks > 0) state.pending = true;
            else updateable.CallUpdateCallback();
        }
    }
}

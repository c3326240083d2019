using System;

namespace Rentetor.Tools
{
    /// <summary>An object a pool hands out again: prepared when taken, reset when given back; disposing it gives it back.</summary>
    public interface IPoolable : IDisposable
    {
        void Prepare();
        void ResetElement();

        /// <summary>By default, back into the static pool of its type; a class with its own Dispose decides.</summary>
        void IDisposable.Dispose() => StaticPooler.FreeAsRuntimeType(this);
    }
}

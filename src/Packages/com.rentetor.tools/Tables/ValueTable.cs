using System.Collections.Generic;

namespace Rentetor.Tools.Tables
{
    /// <summary>A table whose entries its subclass keeps (a serialized dictionary): looks its values up by key.</summary>
    public abstract class ValueTable<TKey, TValue> : RentetorScriptableObject
    {
        protected abstract IDictionary<TKey, TValue> Dictionary { get; }

        public bool TryGetValue(TKey key, out TValue value)
        {
            if (key == null || Dictionary == null)
            {
                value = default;
                return false;
            }

            return Dictionary.TryGetValue(key, out value);
        }
    }
}

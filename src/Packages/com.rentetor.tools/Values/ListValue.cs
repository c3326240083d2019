using System.Collections.Generic;
using Rentetor;

namespace Values
{
    /// <summary>A shared list asset (entries of a selector, the party...); changes made through it call its listeners.</summary>
    public class ListValue<T> : Value<List<T>>
    {
        protected ListValue() => _value = new List<T>();

        public int Count => _value.Count;

        public bool Contains(T item) => _value.Contains(item);

        public void Add(T item)
        {
            _value.Add(item);
            CallUpdate();
        }

        public bool Remove(T item)
        {
            if (!_value.Remove(item)) return false;
            CallUpdate();
            return true;
        }

        public void Clear()
        {
            _value.Clear();
            CallUpdate();
        }

        /// <summary>Empties the list, as a screen's clean-up does.</summary>
        public void Reset() => Clear();

        public void Set(IEnumerable<T> items)
        {
            _value.Synchronize(items);
            CallUpdate();
        }

        /// <summary>Sets the items unless the list already holds the same ones in the same order.</summary>
        public void ReplaceIfNotIdentical(IList<T> items)
        {
            if (items != null && items.Count == _value.Count)
            {
                bool identical = true;
                for (int i = 0; i < items.Count && identical; i++)
                {
                    identical = EqualityComparer<T>.Default.Equals(items[i], _value[i]);
                }
                if (identical) return;
            }
            Set(items);
        }
    }
}

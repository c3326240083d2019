using System.Collections.Generic;

namespace Rentetor.Tools
{
    /// <summary>List changes that give the action taking them back.</summary>
    public static class UndoableListExtensions
    {
        /// <summary>Adds the item (unless <paramref name="noDuplicate"/> and the list holds it); true when added, with the action removing it.</summary>
        public static bool AddUndo<T>(this List<T> list, T item, out IUndoableAction undo, bool noDuplicate = false)
        {
            if (noDuplicate && list.Contains(item))
            {
                undo = null;
                return false;
            }
            list.Add(item);
            undo = new RemoveAction<T>(list, item);
            return true;
        }

        private class RemoveAction<T> : IUndoableAction
        {
            private readonly List<T> _list;
            private readonly T _item;

            public RemoveAction(List<T> list, T item)
            {
                _list = list;
                _item = item;
            }

            public bool Undo() => _list.Remove(_item);
        }
    }
}

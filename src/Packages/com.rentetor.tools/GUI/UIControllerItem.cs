using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.Tools.GUI
{
    /// <summary>A view of a <see cref="ListUIController{TItem,TController}"/>'s item: hands the item to its view of one instance.</summary>
    public class UIControllerItem<T, TReference, TElement, TUI> : MonoBehaviour, IUIControllerItem<T>
        where TReference : Reference<T>
        where TElement : SelectableUiElement<T>
        where TUI : SelectableUI<T, TReference, TElement>
    {
        [SerializeField] private TUI _ui;

        /// <summary>
        /// No check on _ui: each item goes straight to the one view set in the inspector.
        /// </summary>
        public void SetItem(T item) => _ui.SetInstance(item);
    }
}

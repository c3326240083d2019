using System;
using Rentetor.Tools.References;

namespace Rentetor.Tools.GUI
{
    /// <summary>
    /// A list whose item views select: sets its selected-item reference to the item whose view is clicked.
    /// </summary>
    public abstract class Selector<TItem, TSelectorItem> : ListUIController<TItem, TSelectorItem> where TSelectorItem : SelectorItem<TItem>
    {
        private Action<SelectorItem<TItem>> _onSelect;

        protected abstract Reference<TItem> SelectedItem { get; }

        private Action<SelectorItem<TItem>> OnSelect => _onSelect ??= view => SelectedItem.SafeSetObject(view.Item);

        protected virtual void AdditionalSetup(SelectorItem<TItem> selector)
        {
        }

        protected override void SetUp(TSelectorItem view, TItem item)
        {
            view.Bind(item, OnSelect);
            AdditionalSetup(view);
        }
    }
}

using System;
using System.Collections.Generic;
using Rentetor.Tools.References;
using UnityEngine;
using Values;

namespace Rentetor.Tools.GUI
{
    /// <summary>
    /// Shows the items of its data source, one pooled item view each (with optional separators between them), and
    /// sets its selected-item reference to the item whose view is clicked. Rebuilt when the data source changes.
    /// </summary>
    public abstract class Selector<TItem, TSelectorItem> : MonoBehaviour where TSelectorItem : SelectorItem<TItem>
    {
        private readonly List<TSelectorItem> _views = new List<TSelectorItem>();
        private readonly List<PoolableTransform> _separators = new List<PoolableTransform>();

        private Action _onDataChanged;
        private Action<SelectorItem<TItem>> _onSelect;

        protected abstract ListValue<TItem> DataSource { get; }

        protected abstract Reference<TItem> SelectedItem { get; }

        protected abstract Pooler<TSelectorItem> Pooler { get; }

        protected virtual Pooler<PoolableTransform> PoolerSeparator => null;

        protected virtual bool UseSeparator => false;

        private Action OnDataChanged => _onDataChanged ??= () => Spawn(true);

        private Action<SelectorItem<TItem>> OnSelect => _onSelect ??= view => SelectedItem.SafeSetObject(view.Item);

        /// <summary>Shows (spawning a view per item of the data source) or hides the selector.</summary>
        public void Show(bool show)
        {
            if (show) gameObject.SetActive(true);
            Spawn(show);
            DataSource.Safe()?.Listen(this, OnDataChanged, show);
            if (!show) gameObject.SetActive(false);
        }

        protected virtual void AdditionalSetup(SelectorItem<TItem> selector)
        {
        }

        /// <summary>Called once the views are spawned (true) or freed (false).</summary>
        protected virtual void AdditionalSpawns(bool toggle)
        {
        }

        private void Spawn(bool toggle)
        {
            List<TItem> items = toggle ? DataSource.Safe()?.GetValue : null;
            int count = items?.Count ?? 0;
            if (UseSeparator && PoolerSeparator != null)
            {
                Pooler.FreeOrGetCount(_views, count, PoolerSeparator, _separators);
            }
            else
            {
                Pooler.FreeOrGetCount(_views, count);
            }
            for (int i = 0; i < count; i++)
            {
                _views[i].Bind(items[i], OnSelect);
                AdditionalSetup(_views[i]);
            }
            AdditionalSpawns(toggle);
        }
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;
using Values;

namespace Rentetor.Tools.GUI
{
    /// <summary>
    /// Shows the items of its data source (or the items it is given instead), one pooled item view each, with optional
    /// separators between them, while it is enabled. Rebuilt when the data source changes.
    /// </summary>
    public abstract class ListUIController<TItem, TController> : MonoBehaviour, IItemsOverride<TItem> where TController : Component, IUIControllerItem<TItem>
    {
        private readonly List<TController> _views = new List<TController>();
        private readonly List<PoolableTransform> _separators = new List<PoolableTransform>();
        private List<TItem> _overrideItems;
        private Action _onDataChanged;

        /// <summary>The item views spawned.</summary>
        protected IReadOnlyList<TController> Views => _views;

        protected abstract ListValue<TItem> DataSource { get; }

        protected abstract Pooler<TController> Pooler { get; }

        protected virtual Pooler<PoolableTransform> PoolerSeparator => null;

        protected virtual bool UseSeparator => false;

        private Action OnDataChanged => _onDataChanged ??= () => Spawn(true);

        /// <summary>Shows (spawning a view per item) or hides the list.</summary>
        public void Show(bool show)
        {
            if (show && isActiveAndEnabled) Spawn(true);
            gameObject.SetActive(show);
        }

        /// <summary>Shows <paramref name="items"/> instead of the data source's (null: the data source's again).</summary>
        public void OverrideItems(List<TItem> items)
        {
            _overrideItems = items == null ? null : new List<TItem>(items);
            Spawn(true);
        }

        /// <summary>Shows the data source's items again.</summary>
        public void ClearOverrideItems() => OverrideItems(null);

        /// <summary>Adds the items shown (those given instead, else the data source's).</summary>
        public void FillItems(List<TItem> items) => items.AddRange(_overrideItems ?? DataSource?.GetValue ?? new List<TItem>());

        /// <summary>Hands <paramref name="item"/> to its view.</summary>
        protected virtual void SetUp(TController view, TItem item) => view.SetItem(item);

        /// <summary>Called once the views are spawned (true) or freed (false).</summary>
        protected virtual void AdditionalSpawns(bool toggle)
        {
        }

        private void OnEnable() => Toggle(true);

        private void OnDisable() => Toggle(false);

        private void Toggle(bool show)
        {
            Spawn(show);
            DataSource.Safe()?.Listen(this, OnDataChanged, show);
        }

        private void Spawn(bool toggle)
        {
            List<TItem> items = toggle ? _overrideItems ?? DataSource.Safe()?.GetValue : null;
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
                SetUp(_views[i], items[i]);
            }
            AdditionalSpawns(toggle);
        }
    }
}

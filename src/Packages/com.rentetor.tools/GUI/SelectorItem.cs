using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rentetor.Tools.GUI
{
    /// <summary>
    /// The view of one item of a <see cref="Selector{TItem,TSelectorItem}"/>: shows the item's name, hands the item to its
    /// elements and, when its button is clicked, makes the item the selector's selected one. Refreshed when an updateable
    /// item changes.
    /// </summary>
    public class SelectorItem<TItem> : MonoBehaviour, IUIControllerItem<TItem>
    {
        [SerializeField] private Button _button;
        [SerializeField] private TMP_Text _label;
        [SerializeField] private List<SelectableUiElement<TItem>> _elements = new List<SelectableUiElement<TItem>>();

        protected TItem _item;

        private Action<SelectorItem<TItem>> _onSelect;
        private Action _onItemUpdated;
        private Action _onClickAction;

        public TItem Item => _item;

        private Action OnItemUpdated => _onItemUpdated ??= OnUpdated;

        private Action OnClickAction => _onClickAction ??= OnClick;

        private Button Button => _button != null ? _button : _button = GetComponent<Button>();

        internal void Bind(TItem item, Action<SelectorItem<TItem>> onSelect)
        {
            bool registered = isActiveAndEnabled;
            if (registered) Register(false);
            _item = item;
            _onSelect = onSelect;
            if (registered) Register(true);
            OnUpdated();
        }

        public void SetItem(TItem item) => Bind(item, _onSelect);

        protected virtual void Register(bool toggle)
        {
            Button.Listen(OnClickAction, toggle);
            (_item as IUpdateable<Action>)?.RegisterUpdateCallback(OnItemUpdated, toggle);
        }

        protected virtual bool CheckCanBeSelected() => true;

        /// <summary>Refreshes the view from its item.</summary>
        protected virtual void OnUpdated()
        {
            if (_label != null) _label.text = (_item as ISelectable)?.DisplayName ?? _item?.ToString() ?? string.Empty;
            if (Button != null) Button.interactable = CheckCanBeSelected();
            foreach (SelectableUiElement<TItem> element in _elements) element.SetInstance(_item);
        }

        private void OnClick()
        {
            if (CheckCanBeSelected()) _onSelect?.Invoke(this);
        }

        private void OnEnable() => Register(true);

        private void OnDisable() => Register(false);
    }
}

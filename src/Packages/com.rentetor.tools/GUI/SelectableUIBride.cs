using System;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.Tools.GUI
{
    /// <summary>Bridges a reference to a view placed elsewhere: the view shows the reference's object while this one is enabled.</summary>
    public abstract class SelectableUIBride<TInstance, TReference, TElement, TUI> : MonoBehaviour
        where TReference : Reference<TInstance>
        where TElement : SelectableUiElement<TInstance>
        where TUI : SelectableUI<TInstance, TReference, TElement>
    {
        [SerializeField] private TReference _reference;
        [SerializeField] private TUI _ui;

        private Action _onChange;

        private Action OnChange => _onChange ??= () => _ui.Safe()?.SetInstance(_reference.Object);

        private void OnEnable()
        {
            _reference.Listen(this, OnChange, true);
            OnChange();
        }

        private void OnDisable() => _reference.Listen(this, OnChange, false);
    }
}

using System;
using System.Collections.Generic;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.Tools.GUI
{
    /// <summary>
    /// A view of one instance (a character, a kit, a weapon...): hands the instance it is given, or the object of its
    /// reference when it has one, to its elements (those in its children when none is set), and calls its listeners.
    /// </summary>
    public class SelectableUI<TInstance, TReference, TElement> : MonoBehaviour, IUpdateable
        where TReference : Reference<TInstance>
        where TElement : SelectableUiElement<TInstance>
    {
        [SerializeField] private TReference _reference;
        [SerializeField] private List<TElement> _elements = new List<TElement>();

        private TInstance _instance;
        private Action _onUpdate;
        private Action _onReferenceChanged;

        private Action OnReferenceChanged => _onReferenceChanged ??= () => SetInstance(_reference.Object);

        public TInstance GetInstance() => _instance;

        public void SetInstance(TInstance instance)
        {
            _instance = instance;
            if (_elements.Count == 0) GetComponentsInChildren(true, _elements);
            foreach (TElement element in _elements)
            {
                element.SetInstance(instance);
            }
            _onUpdate?.Invoke();
        }

        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            if (toggle) _onUpdate += callback;
            else _onUpdate -= callback;
        }

        private void OnEnable()
        {
            if (_reference.IsNull()) return;
            _reference.Listen(this, OnReferenceChanged, true);
            SetInstance(_reference.Object);
        }

        private void OnDisable() => _reference.Safe()?.Listen(this, OnReferenceChanged, false);
    }
}

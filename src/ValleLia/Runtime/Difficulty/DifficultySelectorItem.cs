/*
 * Marks an entry as locked when the unlocked list lacks its difficulty, and as picked when it
 * equals the reference's object. Each entry listens to that reference, so it refreshes both flags
 * whenever the pick changes.
 */
using System;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.Difficulty
{
    /// <summary>A difficulty of the list: it can be picked only when unlocked, and shows whether it is the picked one.</summary>
    internal class DifficultySelectorItem : SelectorItem<DifficultySetting>
    {
        [SerializeField] private DifficultySettingsList _unlocked;
        [SerializeField] private DifficultySettingReference _picked;
        [SerializeField] private BoolTarget _isLocked;
        [SerializeField] private BoolTarget _isPicked;

        private Action _onPickedChanged;

        /// <summary>
        /// The delegate is created once and reused, so turning registration off passes the same
        /// delegate instance that was registered.
        /// </summary>
        private Action OnPickedChanged => _onPickedChanged ??= OnUpdated;

        protected override void Register(bool toggle)
        {
            base.Register(toggle);
            _picked.Listen(this, OnPickedChanged, toggle);
        }

        protected override bool CheckCanBeSelected() => _unlocked.GetValue.Contains(_item);

        protected override void OnUpdated()
        {
            base.OnUpdated();
            _isLocked.SafeSetValue(!CheckCanBeSelected());
            // An entry with a null item is never shown as picked, even when no difficulty is
            // picked.
            _isPicked.SafeSetValue(_item != null && _picked.Object == _item);
        }
    }
}

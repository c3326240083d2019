/*
 * Story-arc dialog asset that pairs a dialog with an optional unlock condition and holds a runtime
 * played flag. Listeners registered through RegisterUpdateCallback are notified when Restore sets
 * that flag.
 */
using System;
using UnityEngine;
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    public class ConditionalStoryArcDialog : RentetorScriptableObject, ISelectable, IUpdateable, IUpdateable<Action>
    {
        [SerializeField]
        [Header("Status in the Story Arc")]
        internal EDialogType type;
        [SerializeField]
        [Header("Dialog")]
        internal Dialog dialog = null;
        [SerializeField]
        [Header("Condition")]
        internal SavableDialogCondition condition = null;

        private Action _onChange;

        public Sprite Sprite { get; }
        public string DisplayName { get; }

        /// <summary>
        /// A dialog without a condition always counts as valid.
        /// </summary>
        internal bool IsValid => condition == null || condition.IsValid;

        internal bool HasBeenPlayed { get; set; } = false;

        /// <summary>
        /// Playable only when valid and not yet played.
        /// </summary>
        internal bool CanBePlayed() => IsValid && !HasBeenPlayed;

        /// <summary>
        /// Unlike setting HasBeenPlayed directly, this also notifies registered listeners.
        /// </summary>
        internal void Restore(bool dialogPlayed)
        {
            HasBeenPlayed = dialogPlayed;
            CallUpdateCallback();
        }

        /// <summary>
        /// Falls back to the asset name when the dialog is missing or its uniqueId is null or
        /// empty.
        /// </summary>
        public string UniqueId => dialog?.uniqueId is string id && !id.IsNullOrEmpty() ? id : name;

        /// <summary>
        /// A true toggle subscribes the callback; false unsubscribes it.
        /// </summary>
        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            if (toggle)
            {
                _onChange += callback;
            }
            else
            {
                _onChange -= callback;
            }
        }

        private void CallUpdateCallback()
        {
            _onChange?.Invoke();
        }
    }
}

/*
 * Shows the sheet of the first character in a dialog who is not the excluded character. The
 * character is found by going through the dialog's lines in order. The view also refreshes
 * whenever the excluded-character reference changes.
 */
using System;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration 
{
    internal class StoryArcDialogOtherCharacterView : StoryArcDialogUiElement 
    {
        [SerializeField] private CharacterList _sheets;
        [SerializeField] private CharacterReference _exclude;
        [SerializeField] private CharacterSheetUI _other;

        private Action _onChangeCallback;
        /// <summary>
        /// Cached so the same delegate instance is passed when listening and when stopping, which
        /// lets the unregister match the register.
        /// </summary>
        private Action OnChangeCallback => _onChangeCallback ??= OnChange;

        protected override void AdditionnalRegister(bool register) 
        {
            base.AdditionnalRegister(register);
            _exclude.Listen(this, OnChangeCallback, register);
        }

        protected override void SetUp(ConditionalStoryArcDialog instance) 
        {
            var dialog = instance?.dialog;
            if (TryGetOtherCharacter(dialog, out var sheet))
            {
                _other.Safe()?.SetInstance(sheet);
            }
            else
            {
                _other.Safe()?.SetInstance(null);
            }
        }

        private void OnChange() 
            => SetUp(Current);

        /// <summary>
        /// Lines whose speaker has no sheet are skipped, as are lines spoken by the excluded
        /// character. The first remaining speaker wins. With no such speaker, or no dialog, the
        /// sheet is null.
        /// </summary>
        private bool TryGetOtherCharacter(Dialog dialog, out CharacterSheet sheet) 
        {
            if (dialog == null) 
            {
                sheet = null;
                return false;
            }

            var exclude = _exclude.SafeGetObject();
            foreach (var line in dialog.entries)
            {
                if (!TryGetCharacterSheet(line.interlocutorId, out sheet))
                    continue;
                if (sheet == exclude) 
                    continue;
                return true;
            }

            sheet = null;
            return false;
        }
        
        /// <summary>
        /// First tries the list's own id lookup, then falls back to the first sheet whose Prefix
        /// matches the id.
        /// </summary>
        private bool TryGetCharacterSheet(string speakerId, out CharacterSheet sheet)
        {
            if (_sheets.TryGetSheet(speakerId, out sheet))
            {
                return true;
            }

            foreach (var s in _sheets.GetValue)
            {
                if (!Match(speakerId, s))
                    continue;
                sheet = s;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Case-insensitive comparison, so "abc" matches a Prefix of "ABC".
        /// </summary>
        private static bool Match(string speakerId, CharacterSheet sheet) 
            => string.Compare(sheet.Prefix, speakerId, true) == 0;
    }
}

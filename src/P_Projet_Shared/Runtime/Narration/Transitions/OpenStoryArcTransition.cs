/*
 * Transition coroutine that prepares the speakers of the current story-arc dialog. It clears the
 * speaker table, then resolves each interlocutor id to a character sheet. Controllers from
 * _characterController are assigned in order, and the coroutine waits on each controller's SetUp
 * before registering it under the speaker id. Controllers left over are deactivated.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Rentetor.Tools.FSM;
using Rentetor.Tools.Tables;
using Rentetor.Tools;
using Rentetor.ValleLia.Characters;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    internal class OpenStoryArcTransition : TransitionView
    {
        [SerializeField]
        private StoryArcDialogContext _context;
        [SerializeField]
        private DialogCharacterTable _table;
        [SerializeField]
        private CharacterList _sheets;
        /// <summary>
        /// Controllers are used by position, so their count caps how many speakers a dialog can
        /// show.
        /// </summary>
        [SerializeField]
        private List<StoryArcDialogCharacterController> _characterController = null;

        protected override System.Collections.IEnumerator GetRun()
        {
            Debug.Log($"StoryArcDialog : PlayLine[{_context.DialogId}]");
            // Cleared first so controllers from the previous dialog cannot be found under stale
            // ids.
            _table.Clear();

            using (PoolableList<string>.Pool(out var interlocutors))
            {
                int speakerIndex = 0;

                _context.FillInterlocutors(interlocutors);

                foreach (var speakerId in interlocutors)
                {
                    // A speaker without a sheet is logged and skipped and does not use up a
                    // controller.
                    if (TryGetCharacterSheet(speakerId, out var sheet) == false)
                    {
                        Debug.LogError($"Can't found a sheet for the speaker {speakerId} in {_sheets.name}", _sheets);
                        continue;
                    }

                    // Running out of controllers stops the coroutine, which skips the trailing
                    // deactivation loop; the pooled list is still released.
                    if (speakerIndex >= _characterController.Count)
                    {
                        Debug.LogError($"There is no controller available for the speaker {speakerId}[{speakerIndex}]", this);
                        yield break;
                    }

                    var controller = _characterController[speakerIndex++];
                    controller.SafeSetGameobjectActive(true);
                    yield return controller.SetUp(sheet);
                    _table[speakerId] = controller;
                }

                // With 3 controllers and 2 resolved speakers, controllers 0 and 1 stay active and
                // controller 2 is hidden.
                while (speakerIndex < _characterController.Count)
                {
                    _characterController[speakerIndex++].SafeSetGameobjectActive(false);
                }
            }
        }

        /// <summary>
        /// Tries the list's own lookup first, then falls back to the first sheet whose Prefix
        /// equals the id, ignoring case.
        /// </summary>
        private bool TryGetCharacterSheet(string speakerId, out CharacterSheet sheet)
        {
            if (_sheets.TryGetSheet(speakerId, out sheet))
            {
                return true;
            }

            foreach (var characterSheel in _sheets.GetValue)
            {
                if (Match(speakerId, characterSheel))
                {
                    sheet = characterSheel;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// string.Compare with ignoreCase true, using the current culture.
        /// </summary>
        private static bool Match(string speakerId, CharacterSheet sheet)
        {
            return string.Compare(sheet.Prefix, speakerId, true) == 0;
        }
    }
}

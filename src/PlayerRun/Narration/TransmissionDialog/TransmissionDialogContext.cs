/*
 * Keeps the dialog being played together with the team leader chosen to voice it. When a line is
 * marked read, following team leader lines are skipped if they name a player character other than
 * the chosen one, so only the chosen leader's lines play.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Values;


namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "TransmissionDialogContext", menuName = "MetalSlug/PlayerRun/Narration/TransmissionDialogContext")]
    internal class TransmissionDialogContext : DialogContext
    {
        [SerializeField] private CharacterList _playerCharacters;

        internal CharacterSheet Interlocutor => _interlocutor;
        [System.NonSerialized] private CharacterSheet _interlocutor;

        /// <summary>
        /// Interlocutor id that OpenTransmissionTransition treats as the team leader rather than as
        /// a second speaker.
        /// </summary>
        public const string LeaderId = "Leader";

        internal void Set(Dialog dialog, CharacterSheet teamLeader)
        {
            Set(dialog);
            _interlocutor = teamLeader;
        }

        internal void SkipDialog()
        {
            // Skipping also forgets the interlocutor, since Clear resets it.
            Clear();
        }

        internal override void MarkLineAsRead()
        {
            base.MarkLineAsRead();
            while (HasNextLine && CurrentLineInvalid()) base.MarkLineAsRead();
        }

        internal override void Clear()
        {
            base.Clear();
            _interlocutor = null;
        }

        bool CurrentLineInvalid()
        {
            if (CurrentLine.interlocutor != EInterlocutor.TeamLeader) return false;
            // A line whose id matches no player character is kept.
            return TryGetPlayerInterlocutor(out var intr) && intr != _interlocutor;
        }

        bool TryGetPlayerInterlocutor(out CharacterSheet sheet)
        {
            foreach (var character in _playerCharacters.GetValue)
            {
                if (character.UniqueId == CurrentLine.interlocutorId)
                {
                    sheet = character;
                    return true;
                }
            }
            sheet = null;
            return false;
        }
    }
}

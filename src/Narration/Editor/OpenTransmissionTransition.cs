/*
 * Prepares the transmission screen before a dialog plays: it sets the main story background, shows
 * the context's interlocutor on the team leader panel and a second speaker on the other panel,
 * logs the dialog id, and ends at once without waiting.
 */
using System.Collections;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using UnityEngine;
using UnityEngine.UI;
using Values;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    internal class OpenTransmissionTransition : TransitionView
    {
        [SerializeField] private CharacterList _dialogCharacterTable;
        [SerializeField] private TransmissionDialogContext _context;

        [SerializeField] TransmissionDialogCharacterController _teamLeaderController;
        [SerializeField] TransmissionDialogCharacterController _margaretController;

        [SerializeField] Image _dialogBackground;
        [SerializeField] Sprite _mainStoryBackground;

        protected override IEnumerator GetRun()
        {
            // A missing context gives a null sheet, which the controller's SetUp accepts.
            var characterSheet = _context.Safe()?.Interlocutor;
            _dialogBackground.SafeSetSprite(_mainStoryBackground);
            _teamLeaderController.SetUp(characterSheet);
            SetupMargaretController(characterSheet);

            Debug.Log($"TransmissionDialog : PlayLine[{_context.DialogId}]");
            yield break;
        }

        void SetupMargaretController(CharacterSheet interlocutor)
        {
            using (PoolableList<string>.Pool(out var list))
            {
                _context.FillInterlocutors(list);
                foreach (var interlocutorId in list)
                {
                    // The second speaker is the first interlocutor id that is not the leader id,
                    // resolves to a sheet, and differs from the team leader panel's character; if
                    // none qualifies, that panel keeps its previous setup.
                    if (interlocutorId == TransmissionDialogContext.LeaderId ||
                        !TryGetSheet(interlocutorId, out var sheet) ||
                        sheet == interlocutor) continue;

                    _margaretController.SetUp(sheet);
                    break;
                }
            }
        }

        bool TryGetSheet(string characterName, out CharacterSheet sheet)
        {
            return _dialogCharacterTable.TryGetSheetWeakId(characterName, out sheet);
        }
    }
}

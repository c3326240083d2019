/*
 * Plays one step of a transmission dialog. It reads the current line from the shared context and
 * decides whether the team leader or the other speaker talks. When a different character is named,
 * it swaps the other speaker's portrait. Then it crossfades the two controllers, plays the line
 * and marks it read. The coroutine ends at once when the context has no line left.
 */
using System.Collections;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    internal class TransmissionDialogTransition : TransitionView
    {
        [SerializeField] private CharacterList _dialogCharacterTable;
        [SerializeField] private TransmissionDialogCharacterController _margaretController;
        [SerializeField] private TransmissionDialogCharacterController _teamLeaderController;
        [SerializeField] private TransmissionDialogContext _context;
        [SerializeField] private Tools.ValueTarget.BoolTarget _margaretTalking;
        [SerializeField] private Tools.ValueTarget.BoolTarget _teamLeaderTalking;

        protected override IEnumerator GetRun()
        {
            if (!_context.HasNextLine)
                yield break;
            
            var interlocutor = _context.Interlocutor;
            var line = _context.CurrentLine;
            
            var interlocutorId = line.interlocutorId;
            // The leader speaks when the id is blank, contains "leader" in any letter case, or
            // weakly matches the context's interlocutor. For example, "TeamLeader" and "" both
            // count as the leader.
            var isLeaderTalking = interlocutorId.IsNullOrWhitespace()
                                  || interlocutorId.Contains("leader", System.StringComparison.InvariantCultureIgnoreCase)
                                  || interlocutor.TryMatchWeak(interlocutorId, System.StringComparison.InvariantCultureIgnoreCase);

            // The portrait is swapped only when the id resolves to a sheet in the table and that
            // sheet differs from the one shown: fade out, set up, fade in. An id that does not
            // resolve keeps the current character, but the line still goes to the non-leader side.
            if (!isLeaderTalking && _dialogCharacterTable.TryGetSheetWeakId(interlocutorId, out var interlocutorSheet))
            {
                if (_margaretController.Character != interlocutorSheet)
                {
                    yield return _margaretController.Fade(false);
                    _margaretController.SetUp(interlocutorSheet);
                    yield return _margaretController.Fade(true);
                }
            }

            // Each flag is written only when its value changes, and exactly one of the two ends up
            // true.
            _teamLeaderTalking.SafeSetValueIfChange(isLeaderTalking);
            _margaretTalking.SafeSetValueIfChange(!isLeaderTalking);

            var talking = isLeaderTalking ? _teamLeaderController : _margaretController;
            var silent = !isLeaderTalking ? _teamLeaderController : _margaretController;
            
            yield return talking.SetupLine(line);
            
            // Both fades start together and run in parallel. Waiting for both before Clear means
            // the silent controller is cleared only after it is fully hidden.
            var show = Helpers.Coroutines.CoroutineHelper.StartCoroutine(talking.Fade(true));
            var hide = Helpers.Coroutines.CoroutineHelper.StartCoroutine(silent.Fade(false));
            yield return show;
            yield return hide;
            silent.Clear(); 
            
            yield return talking.PlayLine(line);

            // The line is marked read only after PlayLine finishes, so a coroutine stopped earlier
            // leaves it unread.
            _context.MarkLineAsRead();
        }
    }
}

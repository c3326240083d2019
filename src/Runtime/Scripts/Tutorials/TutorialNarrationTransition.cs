/*
 * Plays the current tutorial's narration during a transition. It looks up the tutorial's text in
 * the table and pauses the state machine according to the block-flow flag. The factory then plays
 * the text with the party's first character, and the pause is lifted afterwards.
 */
using System.Collections;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.Localization;
using Rentetor.Tools.Tutorials;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Tutorials
{
    public class TutorialNarrationTransition : TransitionView
    {
        [SerializeField]
        private CharacterParty _playerParty;
        [SerializeField]
        private TutorialReference _currentTutorial;
        [SerializeField]
        private TutorialNarrationTable _table;
        [SerializeField]
        private CharacterNarrationFactory _factory;
        [SerializeField]
        private FsmPause _pause;
        [SerializeField]
        private Values.BoolValueRef _blockFlow = new Values.BoolValueRef(true);

        protected override IEnumerator GetRun()
        {
            // A missing party, factory or tutorial, an empty party, or a tutorial without a table
            // entry skips the narration without pausing.
            if (_playerParty.IsNull() || _playerParty.Instances.IsNullOrEmpty()
                || _factory.IsNull() || _currentTutorial.IsNull() || _table.TryGetEntry(_currentTutorial.Object, out LocalizedStringHandler entry) == false)
                yield break;

            _pause.Pause(_blockFlow);
            CharacterInstance player = _playerParty.Instances[0];
            yield return _factory.PlayMargaretText(player, entry, _blockFlow);
            // Unpausing waits until the narration coroutine has finished, whatever the block-flow
            // value was.
            _pause.Pause(false);
        }
    }
}

/*
 * Plays each party member's XP animation and applies that member's XP when the animation ends.
 * Members are looked up in the character selector. Those whose item carries a
 * GiveXPCharacterTransition get a coroutine, and all such coroutines run side by side until the
 * last one finishes.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Helpers.Coroutines;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class ApplyMissionXPTransition : TransitionView
    {
        #region Fields
        [SerializeField]
        private PartySaveData _playerParty = default;
        [SerializeField]
        private ApplyMissionReward _applyReward = default;
        [SerializeField]
        private CharacterSelector _selector = default;
        #endregion

        #region Main
        protected override IEnumerator GetRun()
        {
            using (PoolableList<WaitForRentetorCoroutine>.Pool(out List<WaitForRentetorCoroutine> routines))
            {
                // Get Transitions
                for (int i = 0; i < _playerParty.Count; i++)
                {
                    CharacterSheet sheet = _playerParty.GetCharacter(i);
                    // Members without a selector item or without the component are skipped, so
                    // this transition applies no XP to them.
                    if (!TryGetXpCharacterTranstion(sheet, out GiveXPCharacterTransition transition)) continue;
                    CoroutineHelper.StartAndAddRoutine(ApplyXpTransition(i, transition), routines);
                }
                // The pooled list is returned when the using block ends, which is after every
                // routine has finished.
                yield return CoroutineHelper.WaitForRoutines(routines);
            }
        }

        private bool TryGetXpCharacterTranstion(CharacterSheet sheet, out GiveXPCharacterTransition transition)
        {
            if (!_selector.TryGetItem(sheet, out CharacterSelectorItem uiItem))
            {
                transition = null;
                return false;
            }
            return uiItem.TryGetComponent(out transition);
        }

        private IEnumerator ApplyXpTransition(int characterIndex, GiveXPCharacterTransition transition)
        {
            // XP is applied only after this member's animation finishes.
            yield return transition.Run();
            _applyReward.ApplyXp(characterIndex);
        }
        #endregion
    }
}

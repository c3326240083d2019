/*
 * After a special action, picks at most one narration reaction and returns it as a coroutine,
 * clearing the heal manager's narration state whether or not a reaction was found. Extra coin
 * reactions are evaluated first as a pool: each one that passes is recorded with the speaker it
 * set, and one is chosen at random. Only if none of them pass are the ordinary reactions tried in
 * list order, where the first match wins. Only if those also fail does the random Margaret
 * selection run. All conditions share the factory's context, reading and writing context.speaker
 * in turn.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.TacticMap.Heal;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.Tools;
using Rentetor.Tools.Localization;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.SpecialActions
{
    [CreateAssetMenu(fileName = "CharacterNarrationReactionSAPostProcessor", menuName = "ValleLia/TacticMap/SpecialActionPostProcess/CharacterNarrationReactionSAPostProcessor")]
    public class CharacterNarrationReactionSAPostProcessor : SpecialActionPostProcessor
    {
        [SerializeField] private HealManager _healManager;
        [SerializeField] private CharacterNarrationFactory _factory;
        [SerializeField] private List<ConditionnalReactionPair> _extraCoinReactions;
        [SerializeField] private List<ConditionnalReactionPair> _reactions;
        [SerializeField] private List<ConditionnalMargaretReactionPair> _margaretReactions;

        protected override bool PostProcess(SAContext action, out IEnumerator postProcess)
        {
            CharacterNarrationContext context = _factory.GetContext();
            if (TryGetCharacterReaction(action, context, out postProcess) || TryGetMargaretReaction(action, context, out postProcess))
            {
                // CleanNarReactHealed is called on both outcomes, so the next special action
                // starts from a cleared state.
                _healManager.CleanNarReactHealed();
                return true;
            }

            _healManager.CleanNarReactHealed();
            postProcess = null;
            return false;
        }

        private bool TryGetCharacterReaction(SAContext action, CharacterNarrationContext context, out IEnumerator postProcess)
        {
            var validExtraCoinReactions = new Dictionary<ConditionnalReactionPair, CharacterInstance>();
            foreach (ConditionnalReactionPair conditionnalReactionPair in _extraCoinReactions)
            {
                if (conditionnalReactionPair.condition.EvaluateCondition(action,context))
                {
                    // Each speaker is snapshotted per pair, since later conditions in the loop may
                    // overwrite context.speaker.
                    validExtraCoinReactions.Add(conditionnalReactionPair,context.speaker);
                }
            }

            if (validExtraCoinReactions.Count > 0)
            {
                using (validExtraCoinReactions.Keys.Pool(out var keys))
                {
                    ConditionnalReactionPair choosenReaction = keys.Random();
                    // The chosen pair's snapshot is restored before triggering. For example, if
                    // pairs A and B both pass, context.speaker holds B's speaker after the loop;
                    // if A is picked, A's own speaker is put back here.
                    context.speaker = validExtraCoinReactions[choosenReaction];
                    postProcess = _factory.TriggerText(context, choosenReaction.texts);
                    return true;
                }
            }
            else
            {
                // Reached only when no extra coin reaction passed. List order is priority, and the
                // first passing condition wins.
                foreach (ConditionnalReactionPair conditionnalReactionPair in _reactions)
                {
                    if (conditionnalReactionPair.condition.EvaluateCondition(action,context))
                    {
                        postProcess = _factory.TriggerText(context,conditionnalReactionPair.texts);
                        return true;
                    }
                }

                postProcess = null;
                return false;
            }
        }

        private bool TryGetMargaretReaction(SAContext action, CharacterNarrationContext context, out IEnumerator postProcess)
        {
            using (PoolableDictionary<ConditionnalMargaretReactionPair, LocalizedStringHandler>.Pool(out var validReactions))
            using (PoolableDictionary<ConditionnalMargaretReactionPair, CharacterInstance>.Pool(out var speakers))
            {
                // Reset before the Margaret pass, so a speaker left by the extra coin or ordinary
                // conditions is not reused.
                context.speaker = null;
                foreach (ConditionnalMargaretReactionPair pair in _margaretReactions)
                {
                    if(pair.condition == null)
                        continue;
                    // A pair counts only if its condition passes and its table also yields a line.
                    if (pair.condition.EvaluateCondition(action, context) && pair.texts.TryGetLine(out var text))
                    {
                        validReactions[pair] = text;
                        // The speaker is stored alongside the line, because the next condition can
                        // overwrite context.speaker.
                        speakers[pair] = context.speaker;
                    }
                }
                if (validReactions.IsNullOrEmpty())
                {
                    postProcess = null;
                    return false;
                }

                using (validReactions.Keys.Pool(out var keys))
                {
                    // One valid pair is drawn with Random from pooled keys. Both pooled
                    // dictionaries are released when the using blocks close, after the coroutine
                    // has been built.
                    ConditionnalMargaretReactionPair chosenPair = keys.Random();
                    var chosenReaction = validReactions[chosenPair];
                    speakers.TryGetValue(chosenPair, out var speaker);
                    postProcess = MargaretReaction(action,speaker, chosenReaction);
                    return true;
                }
            }
        }

        private IEnumerator MargaretReaction(SAContext action,CharacterInstance speaker,LocalizedStringHandler line)
        {
            if (speaker.IsNull())
            {
                // Without a recorded speaker, the line is played through the unit closest to the
                // action's origin, whereas the path version uses the movement target.
                return _factory.PlayMargaretClosestUnit(action.Origin,line, true);
            }

            return _factory.PlayMargaretText(speaker,line, true);
        }

        #region Inner


        /// <summary>
        /// Serialized pairing of a special-action condition with the character text table it
        /// triggers.
        /// </summary>
        [System.Serializable] private class ConditionnalReactionPair
        {
            public CharacterNarrationReactionSACondition condition;
            public CharacterInstanceTextTable texts;
        }

        /// <summary>
        /// Pairs a special-action condition with a MargaretReaction source that may or may not
        /// yield a line when asked.
        /// </summary>
        [System.Serializable] private class ConditionnalMargaretReactionPair
        {
            public CharacterNarrationReactionSACondition condition;
            public MargaretReaction texts;
        }
        #endregion
    }
}

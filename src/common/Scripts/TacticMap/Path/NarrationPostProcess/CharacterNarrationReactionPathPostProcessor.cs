/*
 * After a unit moves, picks at most one narration reaction and returns it as a coroutine to run.
 * Character reactions are tried first, in list order, and the first passing condition plays its
 * text table with whatever speaker that condition left in the shared context. Only when none
 * passes are the Margaret reactions considered. Every Margaret reaction whose condition passes and
 * whose table yields a line is collected, and one is then chosen at random. All conditions receive
 * the single context object obtained from the factory, which is how a condition hands its chosen
 * speaker to the text trigger.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.Tools;
using Rentetor.Tools.Localization;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Path
{
    [CreateAssetMenu(fileName = "CharacterNarrationReactionPathPostProcessor", menuName = "ValleLia/TacticMap/AttackPostProcess/CharacterNarrationReactionPathPostProcessor")]
    public class CharacterNarrationReactionPathPostProcessor : PathPostProcessor
    {
        [SerializeField] private CharacterNarrationFactory _factory;
        [SerializeField] private List<ConditionnalReactionPair> _reactions;
        [SerializeField] private List<ConditionnalMargaretReactionPair> _margaretReactions;

        /// <summary>
        /// Returns false with a null coroutine when neither kind of reaction applies.
        /// </summary>
        protected override bool PostProcess(PathContext movement, out IEnumerator postProcess)
        {
            CharacterNarrationContext context = _factory.GetContext();
            // Because of short-circuit evaluation, Margaret conditions are not called at all once
            // a character reaction has matched.
            if (TryGetCharacterReaction(movement, context, out postProcess) || TryGetMargaretReaction(movement, context, out postProcess))
            {
                return true;
            }

            postProcess = null;
            return false;
        }

        private bool TryGetCharacterReaction(PathContext movement, CharacterNarrationContext context, out IEnumerator postProcess)
        {
            // Serialized list order is priority order. Later entries are never evaluated once one
            // passes.
            foreach (ConditionnalReactionPair conditionnalReactionPair in _reactions)
            {
                if (conditionnalReactionPair.condition.EvaluateCondition(movement, context))
                {
                    postProcess = _factory.TriggerText(context,conditionnalReactionPair.texts);
                    return true;
                }
            }

            postProcess = null;
            return false;
        }

        private bool TryGetMargaretReaction(PathContext movement, CharacterNarrationContext context, out IEnumerator postProcess)
        {
            using (PoolableDictionary<ConditionnalMargaretReactionPair, LocalizedStringHandler>.Pool(out var validReactions))
            using (PoolableDictionary<ConditionnalMargaretReactionPair, CharacterInstance>.Pool(out var speakers))
            {
                // Cleared before the loop, so a speaker set during the character pass is not
                // carried into the Margaret choice.
                context.speaker = null;
                foreach (ConditionnalMargaretReactionPair pair in _margaretReactions)
                {
                    if(pair.condition == null)
                        continue;
                    // A line is fetched only after the condition passes. A pair whose table yields
                    // no line is dropped even though its condition held.
                    if (pair.condition.EvaluateCondition(movement, context) && pair.texts.TryGetLine(out var text))
                    {
                        validReactions[pair] = text;
                        // The speaker is recorded per pair because the next condition may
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
                    // One valid pair is picked with Random from a pooled copy of the keys, and its
                    // line and recorded speaker are kept together.
                    ConditionnalMargaretReactionPair chosenPair = keys.Random();
                    var chosenReaction = validReactions[chosenPair];
                    speakers.TryGetValue(chosenPair, out var speaker);
                    postProcess = MargaretReaction(movement,speaker, chosenReaction);
                    return true;
                }
            }
        }

        /// <summary>
        /// With no recorded speaker, the line is played through the unit closest to the movement's
        /// target. Otherwise, the recorded speaker delivers it.
        /// </summary>
        private IEnumerator MargaretReaction(PathContext movement,CharacterInstance speaker,LocalizedStringHandler line)
        {
            if (speaker.IsNull())
            {
                return _factory.PlayMargaretClosestUnit(movement.Target,line, true);
            }

            return _factory.PlayMargaretText(speaker,line, true);
        }

        /// <summary>
        /// Picks one key at random from a map of pairs to speakers, puts that pair's speaker back
        /// into the context, and triggers its texts. An empty or null map yields false and a null
        /// coroutine.
        /// </summary>
        private bool CheckValidReactions(CharacterNarrationContext context, Dictionary<ConditionnalReactionPair, CharacterInstance> validReactions, out IEnumerator postProcess)
        {
            if (validReactions.IsNullOrEmpty())
            {
                postProcess = null;
                return false;
            }
            using (validReactions.Keys.Pool(out var keys))
            {
                var chosenPair = keys.Random();
                context.speaker = validReactions[chosenPair];
                postProcess = _factory.TriggerText(context,chosenPair.texts);
                return true;
            }
        }
        #region Inner
        /// <summary>
        /// Serialized pairing of a path condition with the character text table played when the
        /// condition passes.
        /// </summary>
        [System.Serializable] private class ConditionnalReactionPair
        {
            public CharacterNarrationReactionPathCondition condition;
            public CharacterInstanceTextTable texts;
        }

        /// <summary>
        /// Pairs a path condition with a MargaretReaction source, whose TryGetLine may or may not
        /// produce a line on a given call.
        /// </summary>
        [System.Serializable] private class ConditionnalMargaretReactionPair
        {
            public CharacterNarrationReactionPathCondition condition;
            public MargaretReaction texts;
        }
        #endregion
    }
}

/*
 * Picks a narration to play at turn end and returns it as a coroutine. PostProcess asks the
 * factory for a context. It tries the character reactions in list order, and only if none apply
 * does it try the Margaret reactions. Conditions both decide and write the speaker into the shared
 * context, so a reaction reads the speaker its own condition just chose. Character reactions take
 * the first match, while Margaret reactions gather every match and pick one at random.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.Localization;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Flow
{
    [CreateAssetMenu(fileName = "CharacterNarrationReactionTurnEndFlowPostProcessor",
        menuName = "MetalSlug/TacticMap/FlowPostProcess/CharacterNarrationReactionTurnEndFlowPostProcessor")]
    public class CharacterNarrationReactionTurnEndFlowPostProcessor : FlowPostProcessor
    {
        [SerializeField] private CharacterNarrationFactory _factory;
        [SerializeField] private List<ConditionnalReactionPair> _reactions;

        [SerializeField] private List<ConditionnalMargaretReactionPair> _margaretReactions;
        [SerializeField] private CharacterParty _playerParty;

        protected override bool PostProcess(out IEnumerator postProcess)
        {
            // Both passes share one context, so a speaker written during the character pass is
            // still there when the Margaret pass starts, until that pass clears it.
            CharacterNarrationContext context = _factory.GetContext();

            // Short-circuit order matters: the Margaret pass runs only when no character reaction
            // matched, and each helper assigns postProcess itself.
            if (TryGetCharacterReaction(context, out postProcess) ||
                TryGetMargaretReaction(context, out postProcess))
            {
                return true;
            }

            postProcess = null;
            return false;
        }

        private bool TryGetCharacterReaction(CharacterNarrationContext context, out IEnumerator postProcess)
        {
            // List order is priority: the first entry whose condition holds wins, and later
            // conditions are not evaluated, so their speaker side effects never happen.
            foreach (ConditionnalReactionPair couple in _reactions)
            {
                if (couple.condition.EvaluateCondition(context))
                {
                    postProcess = _factory.TriggerText(context, couple.texts);
                    return true;
                }
            }

            postProcess = null;
            return false;
        }

        private bool TryGetMargaretReaction(CharacterNarrationContext context, out IEnumerator postProcess)
        {
            using (PoolableDictionary<ConditionnalMargaretReactionPair, LocalizedStringHandler>.Pool(
                       out Dictionary<ConditionnalMargaretReactionPair, LocalizedStringHandler> eligibleConditions))
            using (PoolableDictionary<ConditionnalMargaretReactionPair, CharacterInstance>.Pool(
                       out Dictionary<ConditionnalMargaretReactionPair, CharacterInstance> reactionSpeaker))
            {
                // Cleared so a speaker left in the context by the character pass does not carry
                // into the Margaret pass.
                context.speaker = null;

                foreach (ConditionnalMargaretReactionPair couple in _margaretReactions)
                {
                    // An entry counts only if its condition holds and its texts yield a line, so
                    // an entry with no line available is skipped even when its condition passes.
                    if (couple.condition != null &&
                        couple.condition.EvaluateCondition(context) &&
                        couple.texts.TryGetLine(out LocalizedStringHandler line))
                    {
                        eligibleConditions[couple] = line;
                        // Captures the speaker the context holds right after this condition ran,
                        // because the next condition may overwrite it.
                        reactionSpeaker[couple] = context
                            .speaker; // Allows to pass the character for capsule Reaction
                    }
                }

                // No eligible entry means no Margaret reaction this turn.
                if (eligibleConditions.IsNullOrEmpty())
                {
                    postProcess = null;
                    return false;
                }

                using (eligibleConditions.Keys.Pool(out List<ConditionnalMargaretReactionPair> keys))
                {
                    // One eligible entry is chosen by the Random helper over a pooled copy of the
                    // keys; returning the dictionaries to their pools afterwards is harmless
                    // because MargaretReaction has no yield and calls the factory immediately with
                    // plain values.
                    ConditionnalMargaretReactionPair pair = keys.Random();
                    LocalizedStringHandler line = eligibleConditions[pair];
                    reactionSpeaker.TryGetValue(pair, out CharacterInstance speaker);

                    postProcess = MargaretReaction(speaker, line);
                    return true;
                }
            }
        }

        private IEnumerator MargaretReaction(CharacterInstance speaker, LocalizedStringHandler line)
        {
            // Don't play a narration reaction as a capsule when the speaker is dead
            if (speaker.IsNull())
            {
                // Uses the node of the first player-party instance as the anchor for the
                // closest-unit placement, so the party must hold at least one instance here.
                return _factory.PlayMargaretClosestUnit(_playerParty.AllInstances[0].CurrentNode, line, true);
            }
            else
            {
                return _factory.PlayMargaretText(speaker, line, true);
            }
        }

        /// <summary>
        /// Editor-serialized pairing of a condition with the text table handed to the factory when
        /// that condition is the first to hold.
        /// </summary>
        [System.Serializable]
        class ConditionnalReactionPair
        {
            public CharacterNarrationReactionFlowCondition condition;
            public CharacterInstanceTextTable texts;
        }

        /// <summary>
        /// Pairing used by the Margaret pass; its texts must provide a line through TryGetLine for
        /// the entry to become eligible.
        /// </summary>
        [System.Serializable]
        class ConditionnalMargaretReactionPair
        {
            public CharacterNarrationReactionFlowCondition condition;
            public MargaretReaction texts;
        }
    }
}

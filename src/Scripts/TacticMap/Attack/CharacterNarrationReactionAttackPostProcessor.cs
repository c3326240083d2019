/*
 * Chooses and plays a narration line after an attack by running the attack's conditions in a fixed
 * priority order. Death, synchronized, specific and generic character reactions come first;
 * Margaret reactions are tried only when none of these fires. Conditions share one
 * CharacterNarrationContext from the factory and write the chosen speaker into it, which this
 * class records per matching pair. The heal manager's narration heal list is cleared after every
 * evaluation, whether or not a reaction was found.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.Tools;
using Rentetor.Tools.Localization;
using UnityEngine;
using PoolableExtensions = Rentetor.PoolExtensions;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    [CreateAssetMenu(fileName = "CharacterNarrationReactionAttackPostProcessor", menuName = "MetalSlug/TacticMap/AttackPostProcess/CharacterNarrationReactionAttackPostProcessor")]
    public class CharacterNarrationReactionAttackPostProcessor : AttackPostProcessor
    {
        /// <summary>
        /// Links a condition asset to the text table played when that condition holds for an
        /// attack.
        /// </summary>
        [System.Serializable]
        private class ConditionnalReactionPair
        {
            public CharacterNarrationReactionAttackCondition condition;
            public CharacterInstanceTextTable texts;
        }

        /// <summary>
        /// Same link as ConditionnalReactionPair, but the texts are a MargaretReaction source that
        /// may yield no line.
        /// </summary>
        [System.Serializable]
        private class ConditionnalMargaretReactionPair
        {
            public CharacterNarrationReactionAttackCondition condition;
            public MargaretReaction texts;
        }

        /// <summary>
        /// Provides the healed-unit list that heal conditions read; it is cleared at the end of
        /// each post-process so heals are reported only once.
        /// </summary>
        [SerializeField]
        Heal.HealManager _healManager;
        [SerializeField]
        private CharacterNarrationFactory _factory;
        /// <summary>
        /// Tiers are checked from highest to lowest priority: death, specific synchronized,
        /// specific, then generic reactions.
        /// </summary>
        [SerializeField]
        private List<ConditionnalReactionPair> _deathReactions;
        [SerializeField]
        private List<ConditionnalReactionPair> _specificSyncReactions;
        [SerializeField]
        private List<ConditionnalReactionPair> _specificReactions;
        [SerializeField]
        private List<ConditionnalReactionPair> _reactions;
        [SerializeField]
        private List<ConditionnalMargaretReactionPair> _margaretReactions;

        protected override bool PostProcess(AttackContext attack, out IEnumerator postProcess)
        {
            var context = _factory.GetContext();
            // The || short-circuits, so Margaret conditions are not evaluated at all once a
            // character reaction is found.
            if (TryGetCharacterReaction(attack, context, out postProcess) || TryGetMargaretReaction(attack, context, out postProcess))
            {
                // Cleared only after both lookups, so heal-based conditions evaluated above still
                // see this attack's heals.
                _healManager.CleanNarReactHealed();
                return true;
            }
            _healManager.CleanNarReactHealed();

            postProcess = null;
            return false;
        }

        private bool TryGetCharacterReaction(AttackContext attack, CharacterNarrationContext context, out IEnumerator postProcess)
        {
            // Maps each matching pair to the speaker its condition left in the context; Add throws
            // if one pair object is listed twice in a tier.
            var validReactions = new Dictionary<ConditionnalReactionPair, CharacterInstance>();
            foreach(var pair in _deathReactions)
            {
                // The speaker stored is whatever context.speaker holds after the evaluation, so a
                // condition that returns true without setting it keeps the previous value.
                if(pair.condition.EvaluateAttack(attack, context))
                    validReactions.Add(pair, context.speaker);
            }
            // A tier with any match ends the search with a random pick among that tier's matches;
            // lower tiers only run while the dictionary is still empty.
            if(CheckValidReactions(context, validReactions, out postProcess))
                return true;

            foreach(var pair in _specificSyncReactions)
            {
                if(pair.condition.EvaluateAttack(attack, context))
                    validReactions.Add(pair, context.speaker);
            }
            if(CheckValidReactions(context, validReactions, out postProcess))
                return true;

            foreach(var pair in _specificReactions)
            {
                if(pair.condition.EvaluateAttack(attack, context))
                    validReactions.Add(pair, context.speaker);
            }
            if(CheckValidReactions(context, validReactions, out postProcess))
                return true;

            // The generic tier is not randomized: the first matching pair in list order wins and
            // uses the current context speaker.
            foreach(var pair in _reactions)
            {
                if(pair.condition.EvaluateAttack(attack, context))
                {
                    postProcess = _factory.TriggerText(context, pair.texts);
                    return true;
                }
            }

            postProcess = null;
            return false;
        }

        /// <summary>
        /// Tries to get any reaction from Margret from the defined enumeration
        /// </summary>
        private bool TryGetMargaretReaction(AttackContext attack, CharacterNarrationContext context, out IEnumerator postProcess)
        {
            using(PoolableDictionary<ConditionnalMargaretReactionPair, LocalizedStringHandler>.Pool(out Dictionary<ConditionnalMargaretReactionPair, LocalizedStringHandler> linesDict))
            using(PoolableDictionary<ConditionnalMargaretReactionPair, CharacterInstance>.Pool(out Dictionary<ConditionnalMargaretReactionPair, CharacterInstance> speakerDict))
            {
                // No speaker specified.
                context.speaker = null;
                LocalizedStringHandler line = default;
                foreach(var pair in _margaretReactions)
                {
                    // Pairs without a condition asset are skipped rather than evaluated.
                    if(pair.condition == null) continue;

                    // A pair counts only if its condition holds and a line is available, so a
                    // condition with an exhausted or empty source is ignored.
                    if(pair.condition.EvaluateAttack(attack, context) && pair.texts.TryGetLine(out line))
                    {
                        linesDict[pair] = line;
                        // Stores the speaker set by this condition; it may be null, which later
                        // routes the line to the closest unit.
                        speakerDict[pair] = context.speaker;
                    }
                }

                // The dictionaries are pooled, so they are emptied and returned when the using
                // blocks end, after postProcess has been built.
                if(linesDict.IsNullOrEmpty())
                {
                    postProcess = null;
                    return false;
                }
                // Get a random trigger reaction.
                using(PoolableExtensions.Pool(linesDict.Keys, out var reactions))
                {
                    // Pick a line
                    var reaction = reactions.Random();
                    var dialog = linesDict[reaction];
                    speakerDict.TryGetValue(reaction, out var speaker);
                    postProcess = MargaretReaction(attack, speaker, dialog);
                    return true;
                }
            }
        }

        /// <summary>
        /// Not an iterator: the factory call runs when this method is called and its enumerator is
        /// returned as the post-process.
        /// </summary>
        private IEnumerator MargaretReaction(AttackContext attack, CharacterInstance speaker, LocalizedStringHandler line)
        {
            if(speaker.IsNull())
                // Make the closest speak the reaction line instead
                return _factory.PlayMargaretClosestUnit(attack.Pivot, line, hide: true);
            // Play the reaction
            return _factory.PlayMargaretText(speaker, line, hide: true);
        }

        /// <summary>
        /// Applies the chosen pair's recorded speaker to the shared context before TriggerText,
        /// since TriggerText reads the speaker from the context.
        /// </summary>
        private bool CheckValidReactions(CharacterNarrationContext context, Dictionary<ConditionnalReactionPair, CharacterInstance> validReactions, out IEnumerator postProcess)
        {
            // No valid reactions
            if(validReactions.IsNullOrEmpty())
            {
                postProcess = null;
                return false;
            }
            // Get a random trigger reaction.
            using(PoolableExtensions.Pool(validReactions.Keys, out var reactions))
            {
                // Keys are copied into a pooled collection so one can be picked at random with
                // equal chance per matching pair.
                var reaction = reactions.Random();
                // Use the random speaker
                context.speaker = validReactions[reaction];
                postProcess = _factory.TriggerText(context, reaction.texts);
                return true;
            }
        }
    }
}

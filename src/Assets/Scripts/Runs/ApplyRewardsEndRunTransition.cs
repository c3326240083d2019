/*
 * Plays the end-of-run reward sequence as a transition coroutine. It reads the reward tokens and
 * total credits from the campaign run data, then gives the credits and each token to the macro
 * data one at a time, waiting a configurable duration between steps. It marks the campaign
 * completed at the end only when the victory condition held.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.Helpers.Coroutines;
using System.Collections;
using UnityEngine;
using Values;
using RentetorTransitionView = Rentetor.Tools.FSM.TransitionView;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class ApplyRewardsEndRunTransition : RentetorTransitionView
    {
        [SerializeField] private VictoryEndRunCondition _victoryCondition;
        [SerializeField] private CampaignRunData _campaign;
        [SerializeField] private FloatValueRef _lerpDuration;
        [SerializeField] private MacroData _macro;

        protected override IEnumerator GetRun()
        {
            float duration = _lerpDuration.SafeGetOrDefault();
            // Victory is evaluated once, before any wait, so the completion step at the end uses
            // the outcome as it stood when the transition began.
            bool isVictory = _victoryCondition.IsValid();


            // The pooled dictionary is released when the using block ends, so every token is
            // applied inside it. With a 0.5 s duration and two token kinds there are 1 + 1 + 2 = 4
            // waits, so the sequence takes 2 s.
            using (Tools.PoolableDictionary<string, int> pTokens = Tools.PoolableDictionary<string, int>.Pool())
            {
                var tokens = pTokens.Dictionary;
                _campaign.FillTokenRewards(tokens);
                int totalCredit = _campaign.GetTotalRewardCredits();

                yield return new RentetorWaitForSeconds(duration);


                _macro.AddCredits(totalCredit);
                yield return new RentetorWaitForSeconds(duration);

                foreach (var (id, count) in tokens)
                {
                    _macro.AddToken(id, count);
                    yield return new RentetorWaitForSeconds(duration);
                }

                if (isVictory && _campaign.TryGetCampaign(out var campaign))
                {
                    _macro.SetCampaignCompleted(campaign.UniqueId);
                }
            }
        }
    }
}

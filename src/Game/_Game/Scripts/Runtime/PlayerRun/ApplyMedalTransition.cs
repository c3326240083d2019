/*
 * Totals every medal reward from the current objectives context and credits that total to the
 * selected character in the party save. It then appends a line naming the character and the amount
 * to the text, and clears the selection. All of this happens before the first yield, so the
 * transition finishes in a single step.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.TacticMap.Objectives;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class ApplyMedalTransition : TransitionView
    {
        [SerializeField] private PartySaveData _playerPary = null;
        [SerializeField] private CharacterReference _selectedCharacter = null;
        [SerializeField] private ObjectivesContextReference _objectivesContext = null;
        [SerializeField] private MissionRewardType _medalRewardType = null;
        [SerializeField] private TextMeshProUGUI _text = null;

        protected override IEnumerator GetRun()
        {
            int amount = 0;
            using (PoolableList<MissionReward> rewards = PoolableList<MissionReward>.Pool())
            {
                // The pooled list goes back to the pool when the using block ends, so only the
                // summed amount outlives it.
                _objectivesContext.Object.FillRewards(rewards.List);
                foreach (MissionReward reward in rewards.List)
                {
                    if (reward.RewardType == _medalRewardType)
                    {
                        amount += reward.RewardAmount;
                    }
                }
            }

            _playerPary.AddMedal(_selectedCharacter.Object, amount);
            _text.text += string.Format("{0} got {1} medal!\n", _selectedCharacter.Object.DisplayName, amount);
            // Cleared only after DisplayName was read above; clearing it earlier would leave
            // Object null when the message is built.
            _selectedCharacter.SetObject(null);
            yield break;
        }
    }
}

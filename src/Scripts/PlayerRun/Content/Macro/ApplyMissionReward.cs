/*
 * Applies a finished mission's outcomes to run state and returns a short message for each effect.
 * A reward is matched against four configured reward types and goes to the purse, the party's
 * weapons or the reinforcement context, mostly with a sound. Experience, alert increases and alert
 * level-ups are applied by separate calls, and alert gain is skipped once the campaign is
 * completed.
 */
using Rentetor.ValleLia.Alert;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Reinforcement;
using Rentetor.Tools;
using Rentetor.Tools.Audio;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(
        fileName = "ApplyMissionReward",
        menuName = "MetalSlug/PlayerRun/ApplyMissionReward")]
    internal class ApplyMissionReward : RentetorScriptableObject
    {
        [SerializeField] private PartySaveData _playerParty = default;
        [SerializeField] private XpTable _xpTable = default;
        [SerializeField] private Purse _purse = default;
        [SerializeField] private CampaignRunData _runData = default;
        [SerializeField] private MissionAlertPointsComputer _alertPointsComputer = default;
        [SerializeField] private AlertLevelContext _alertLevel = default;
        [SerializeField] private ReinforcementContext _reinforcement = default;

        [SerializeField] private MissionRewardType _coinsReward = default;
        [SerializeField] private MissionRewardType _medalsReward = default;
        [SerializeField] private MissionRewardType _ammoReward = default;
        [SerializeField] private MissionRewardType _reinforcementReward = default;

        [Header("Audio")]
        [SerializeField] private AudioPlayer _audioPlayer;
        [SerializeField] private AudioEvent _coinsAudio = default;
        [SerializeField] private AudioEvent _medalAudio = default;
        [SerializeField] private AudioEvent _reinforcementAudio = default;
        [SerializeField] private AudioEvent _alertUp = default;
        [SerializeField] private AudioEvent _alertLevelUp = default;

        /// <summary>
        /// Reward types are checked one after another and the first match applies; a type matching
        /// none of them returns an empty string.
        /// </summary>
        internal string ApplyReward(MissionReward reward)
        {
            if (reward.RewardType == _coinsReward)
            {
                _purse.AddCoins(reward.RewardAmount);
                // Listeners are notified only after the add, so they see the same new total that
                // the message reports.
                _purse.CallUpdateCallback();
                _audioPlayer.SafePlay(_coinsAudio);
                return $"KACHING! {_purse.Coins} Coins in purse";
            }

            if (reward.RewardType == _medalsReward)
            {
                _purse.AddMedals(reward.RewardAmount);
                _purse.CallUpdateCallback();
                _audioPlayer.SafePlay(_medalAudio);
                return $"Gain Medals! {_purse.Medals} Medals in purse";
            }

            if (reward.RewardType == _ammoReward)
            {
                // Ammo is reloaded only when the amount is at least the party count. Otherwise the
                // method goes on to the later checks: with an amount of 2 and a party of 3, it
                // ends by returning an empty string.
                if (reward.RewardAmount >= _playerParty.Count)
                {
                    _playerParty.ReloadWeapons(reward.RewardAmount);
                    return $"Reloaded weapons! ({reward.RewardAmount} magazine per weapon)";
                }
            }

            if (reward.RewardType == _reinforcementReward)
            {
                _reinforcement.Add(reward.RewardAmount);
                _audioPlayer.SafePlay(_reinforcementAudio);
                return $"Increase Reinforcement by {reward.RewardAmount}! Current reinforcement level: {_reinforcement.Points} ({_reinforcement.MaxPoints})";
            }

            return string.Empty;
        }

        internal string ApplyXp(int characterIndex)
        {
            // ApplyXpGain returns the XP gained; zero or less means there is nothing to report,
            // and the lookups below are skipped.
            int gained = _playerParty.ApplyXpGain(characterIndex);
            if (gained <= 0) return string.Empty;

            CharacterSheet character = _playerParty.GetCharacter(characterIndex);
            int level = _playerParty.GetLevel(characterIndex);
            int xp = _playerParty.GetTotalXP(characterIndex);
            // CanLevelUp also writes nextLevel and hasNewAbility; nextLevel is shown as the XP
            // target in the progress message.
            bool hasNext = _playerParty.CanLevelUp(characterIndex, _xpTable, out int nextLevel, out bool hasNewAbility);

            // When a new ability comes with the level, no message is returned from here.
            if (hasNewAbility) return string.Empty;

            if (hasNext)
            {
                // The message shows level + 1; a character read at level 3 is reported as lvl 4.
                return $"LEVEL UP! {character.DisplayName} is now lvl {level + 1}";
            }

            return $"{character.DisplayName} gained {gained} XP!  {xp}/{nextLevel} to level {level + 1}";
        }

        internal string ApplyAlert(MissionSheet mission)
        {
            bool isCompleted = _runData.IsCampaignCompleted();
            int alert = _alertPointsComputer.GetAlertIncrease(mission);
            // Returns null here, not an empty string, when the campaign is completed or the
            // mission adds no alert.
            if (isCompleted || alert <= 0)
            {
                return null;
            }

            _alertLevel.Add(alert);
            _audioPlayer.SafePlay(_alertUp);

            return $"Increased Alert by {alert}! Current alert level: {_alertLevel.Level} ({_alertLevel.Points} / {_alertLevel.PointsToNextLevel})";
        }

        /// <summary>
        /// Only attempts the level-up; points come from ApplyAlert, so calling this after it lets
        /// newly added points count. When TryLevelUp fails, result stays null, no sound plays and
        /// false is returned.
        /// </summary>
        internal bool TryLevelUpAlert(out string result)
        {
            result = null;
            if (_alertLevel.TryLevelUp())
            {
                result = $"Alert Level is now {_alertLevel.Level}!";
                _audioPlayer.SafePlay(_alertLevelUp);
                return true;
            }

            return false;
        }
    }
}

/*
 * Decides at the end of a run whether a character dialog applies. It combines six filters: how the
 * run ended, which characters were in the party, how many regions were counted, the true ending,
 * the reinforcement level and banned difficulties. Compute joins the six checks with &&, so the
 * first failing check skips the rest. Each optional check passes when its setting is empty, zero
 * or off.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.Reinforcement;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "CharacterEndRunCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/CharacterEndRunCondition")]
    internal class CharacterEndRunCondition : SavableDialogCondition
    {
        /// <summary>
        /// Chooses whether the dialog needs the run to be won, lost, or either.
        /// </summary>
        private enum EEndRunType
        {
            Victory,
            Defeat,
            Any,
        }

        [Header("Difficulty")]
        [SerializeField] private List<DifficultySetting> _bannedDifficulties;
        [SerializeField] private DifficultySettingReference _difficultySettingReference;
        
        [Header("Victory")]
        [SerializeField] private FsmCondition _endRunCondition;
        [SerializeField] private FsmCondition _victoryCondition;
        [SerializeField] private EEndRunType _victory;
        
        [Header("Team")]
        [SerializeField] private PartySaveData _partySaveData;
        [SerializeField] private List<CharacterSheet> _sheets;
        [SerializeField] private bool _allCharacters;
        [SerializeField] private bool _leader;
        
        [Header("Regions")]
        [SerializeField] private FullRunData _fullRunData;
        [SerializeField] private int _visitedRegions;

        [Header("True Ending")]
        [SerializeField] private bool _requiresTrueEnding;
        [SerializeField] private MacroNarrationStructure _fullRunStructure;
        [SerializeField] private FullRunData _fullRunSave;

        [Header("Reinforcements")]
        [SerializeField] private bool _requiresFullReinforcements;
        [SerializeField] private ReinforcementContext _reinforcements;

        protected override bool Compute()
        {
            return Victory() && Team() && Regions() && TrueEnding() && Reinforcements() && Difficulty();
        }

        private bool Victory()
        {
            // Without a valid end-run condition nothing passes, even when Any is selected.
            if (!_endRunCondition.IsValid())
                return false;
            
            // A valid victory condition counts as a win, and Defeat inverts it.
            var result = _victoryCondition.IsValid();

            switch (_victory)
            {
                case EEndRunType.Victory:
                    return result;
                case EEndRunType.Defeat:
                    return !result;
                case EEndRunType.Any:
                default:
                    return true;
            }
        }
        
        private bool Team()
        {
            // With no sheets configured, any team passes.
            if (_sheets.IsNullOrEmpty())
                return true;
            
            using (PoolableList<CharacterSheet>.Pool(out var playerCharacters))
            {
                _partySaveData.FillPlayerCharacters(playerCharacters);
                // Three modes are checked in this order: all listed sheets present, the leader in
                // the list, or any overlap between the party and the list.
                if (_allCharacters)
                {
                    return playerCharacters.Contains(_sheets);
                }

                if (_leader)
                {
                    // The character at index 0 of the saved party is treated as the leader.
                    var leader = playerCharacters.SafeGet(0);
                    return _sheets.Contains(leader);
                }
                
                return _sheets.ContainsAny(playerCharacters);
            }
        }

        private bool Regions()
        {
            // A value of zero or less turns the region check off.
            if (_visitedRegions <= 0)
                return true;

            var count = _fullRunData.CompletedCampaignCount();
            // A run that did not end in victory adds one to the count. For example, 2 completed
            // campaigns and a defeat give 3, which matches a setting of 3.
            if (!_victoryCondition.IsValid())
                count++;
            
            return count == _visitedRegions;
        }

        private bool TrueEnding()
        {
            if (!_requiresTrueEnding)
                return true;
            
            return _fullRunStructure.EvaluateTrueEndingCompletedCondition(_fullRunSave);
        }
        
        private bool Reinforcements()
        {
            if (!_requiresFullReinforcements)
                return true;
            
            return _reinforcements.IsMaxLevel;
        }
        
        private bool Difficulty()
        {
            // With no banned list or no difficulty reference the check passes. Otherwise the run's
            // difficulty must not be in the list.
            if (_bannedDifficulties.IsNullOrEmpty() || _difficultySettingReference.IsNull())
                return true;
            
            if (_bannedDifficulties.Contains(_difficultySettingReference.Object))
                return false;
            
            return true;
        }
    }
}

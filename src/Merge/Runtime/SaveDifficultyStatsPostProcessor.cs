/*
 * Records a completed run in statistics. This happens only when the victory condition is valid and
 * a difficulty object is selected. One stat is chosen by the number of completed campaigns. That
 * stat is added once for the selected difficulty and once for each character in the party.
 * PostProcess never supplies a coroutine and returns false on every path.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.Stats;
using UnityEngine;

namespace Rentetor.ValleLia.Difficulty
{
    [CreateAssetMenu(fileName = "SaveDifficultyStatsPostProcessor", menuName = "MetalSlug/Difficulty/SaveDifficultyStatsPostProcessor")]
    internal class SaveDifficultyStatsPostProcessor : FlowPostProcessor
    {
        [SerializeField]
        private VictoryCampaignRunCondition _victory;
        [SerializeField]
        private FullRunData                 _fullRunData;
        [SerializeField]
        private PartySaveData               _party;
        [SerializeField]
        private DifficultySettingReference  _selectedDifficulty;
        
        [SerializeField]
        private DifficultyStatTable         _stats;
        [SerializeField]
        private CharacterStatTable          _characterStats;

        [SerializeField]
        private Statistic                   _2Regions;
        [SerializeField]
        private Statistic                   _3Regions;
        [SerializeField]
        private Statistic                   _4Regions;
        
        protected override bool PostProcess(out IEnumerator postProcess)
        {
            postProcess = null;
            
            // Without a valid victory or a selected difficulty, nothing is added and both stat
            // tables stay unchanged.
            if (!_victory.IsValid() || _selectedDifficulty.Object.IsNull())
            {
                return false;
            }

            Statistic stat = GetStat();
            _stats.AddStat(_selectedDifficulty.Object, stat, 1);
            // PoolPlayers fills the character list inside a using block, so the handle it returns
            // is disposed after every character has had the stat added.
            using (_party.PoolPlayers(out List<CharacterSheet> characters))
            {
                foreach (var character in characters)
                {
                    _characterStats.AddStat(character, stat, 1);
                }
            }
            
            return false;
        }

        private Statistic GetStat()
        {
            var campaignsCount = _fullRunData.CompletedCampaignCount();
            switch (campaignsCount)
            {
                case 2: return _2Regions;
                case 3: return _3Regions;
                case 4: return _4Regions;
                // Counts outside 2 to 4 still pick a stat. For example, 5 or more use the
                // four-region stat, while 0, 1 or a negative count fall back to the two-region
                // stat.
                default: return campaignsCount > 4 ? _4Regions : _2Regions;
            }
        }
    }
}

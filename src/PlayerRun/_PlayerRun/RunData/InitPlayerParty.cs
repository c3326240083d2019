/*
 * Fills the player and enemy parties and the available strategic assets when a state transition
 * runs. Normally it loads each saved character's weapons and abilities one after another, builds
 * the player party from them, rebuilds strategic assets and the unlocked-enemy list, and builds
 * the enemy party only when the tactic map context has a mission in progress. In rewind mode it
 * keeps the current party members, overwrites their instance data from the context, then rebuilds
 * enemies and strategic assets without loading anything.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun
{
    /// <summary>
    /// Adds playable characters from the save data to the player party.
    /// </summary>
    internal class InitPlayerParty : TransitionView
    {
        [Header("Save Assets")]
        [SerializeField] private PartySaveData _saveData;
        [SerializeField] private TacticMapContext _tacticMapContext;
        [Header("Parties")]
        [SerializeField] private CharacterParty _playerParty;
        [SerializeField] private CharacterParty _enemyParty;
        [Header("Weapons")]
        [SerializeField] private WeaponsTable _weaponsTable;
        [SerializeField] private WeaponModsTable _weaponModsTable;
        [Header("Abilities")]
        [SerializeField] private AbilitiesTable _abilitiesTable;
        [SerializeField] private AbilitySpecialActionsTable _specialActionsTable;
        [SerializeField] private SpecialActionProxyList _availableStrategicAssets;
        [SerializeField] private AbilityUsesCount _abilityUses;
        [Header("Enemy Unlock")]
        [SerializeField] private UnlockedEnemiesContext _unlockedEnemies;
        [SerializeField] private EnemySheetsTable _enemiesTable;
        /// <summary>
        /// When true, each strategic asset is listed once per use left; when false, at most once.
        /// </summary>
        [SerializeField] private BoolValueRef _duplicateStrategicAsset = new BoolValueRef(true);
        [Header("Rewind")]
        [SerializeField] private bool _isRewind;
        public bool IsRewind => _isRewind;

        protected override IEnumerator GetRun()
        {
            if (_isRewind)
            {
                // Relies on party index i matching the context's player data index i, as
                // SetUpPlayers builds the party in save order.
                for (int i = 0; i < _playerParty.Count; ++i)
                {
                    _playerParty[i].instanceData = _tacticMapContext.GetPlayerCharacterInstanceData(i);
                }
                SetUpEnemies();
                SetUpStrategicAssets();
                // Rewind returns here, so the unlocked-enemy list is not refreshed and the enemy
                // party is set even without an ongoing mission.
                yield break;
            }
            
            yield return SetUpPlayers();
            SetUpStrategicAssets();
            UnlockEnemies();

            // With no ongoing mission the enemy party is left as it was.
            if (!_tacticMapContext.HasOnGoingMission)
            {
                yield break;
            }

            SetUpEnemies();
        }

        private IEnumerator SetUpPlayers()
        {
            var playerUnits = new List<CharacterMissionConfig>(_saveData.Count);

            for (int i = 0; i < _saveData.Count; ++i)
            {
                // Characters load one at a time, each waiting for its weapon and ability loads.
                yield return Override(i, playerUnits);
            }

            // The party is set only after every character is loaded.
            _playerParty.SetParty(playerUnits);
        }

        private IEnumerator Override(int characterIndex, List<CharacterMissionConfig> playerUnits)
        {
            // 5 is only a starting capacity; the list grows to fit.
            var weaponConfigs = new List<WeaponMissionConfig>(5);
            yield return SetWeapons(characterIndex, weaponConfigs);

            var abilities = new List<Ability>(_saveData.AbilitiesCount(characterIndex));
            yield return SetAbilities(characterIndex, abilities);

            var config = new CharacterMissionConfig()
            {
                character = _saveData.GetCharacter(characterIndex),
                weapons = weaponConfigs,
                abilities = abilities
            };

            if (_tacticMapContext.HasOnGoingMission)
            {
                // Without an ongoing mission no instance data is given, so the config keeps its
                // default.
                config.instanceData = _tacticMapContext.GetPlayerCharacterInstanceData(characterIndex);
            }
            
            playerUnits.Add(config);
        }

        private IEnumerator SetWeapons(int characterIndex, List<WeaponMissionConfig> weaponConfigs)
        {
            var weaponsCount = _saveData.WeaponsCount(characterIndex);

            for (int i = 0; i < weaponsCount; ++i)
            {
                var data = _saveData.GetWeaponData(characterIndex, i);

                // Empty slots are skipped, so weapon configs can be fewer than WeaponsCount.
                if (data == null || data.id.IsNullOrWhitespace())
                {
                    continue;
                }

                var id = data.id;
                var slotId = data.slotId;

                var loadWeapon = _weaponsTable.GetWeapon(id);
                yield return loadWeapon;

                // A missing sheet is only logged; a config with a null sheet is still built and
                // added.
                if (loadWeapon.Sheet == null)
                {
                    Debug.LogError("Couldn't find weapon for id " + id + "! Check " + _weaponsTable.name + "!", this);
                }

                using (PoolableList<string>.Pool(out var weaponModsIds))
                {
                    // Mods are found by the weapon's slot id, not by the loop index.
                    _saveData.FillWeaponMod(characterIndex, slotId, weaponModsIds);

                    var weaponMods = new List<WeaponModSheet>(weaponModsIds.Count);
                    _weaponModsTable.FillById(weaponModsIds, weaponMods);

                    var character = new WeaponMissionConfig()
                    {
                        sheet = loadWeapon.Sheet,
                        slot = slotId,
                        mods = weaponMods
                    };

                    // The built config is written back into the save data as well as added to the
                    // list.
                    _saveData.SetCharacterWeaponConfig(character, characterIndex, slotId);
                    weaponConfigs.Add(character);
                }
            }
        }

        private IEnumerator SetAbilities(int characterIndex, List<Ability> abilities)
        {
            var abilitiesCount = _saveData.AbilitiesCount(characterIndex);

            for (int i = 0; i < abilitiesCount; ++i)
            {
                var id = _saveData.GetAbilityId(characterIndex, i);
                var loadAbility = _abilitiesTable.GetAbility(id);
                yield return loadAbility;
                
                // As with weapons, a missing ability is logged and a null entry is still added.
                if (loadAbility.Ability == null)
                {
                    Debug.LogError("Couldn't find ability for id " + id + "! Check " + _abilitiesTable.name + "!", this);
                }

                abilities.Add(loadAbility.Ability);
            }
        }

        private void SetUpStrategicAssets()
        {
            // Both pooled lists are released when the using block ends.
            using (_saveData.PoolStrategicAssets(out var assets))
            using (PoolableList<SpecialActionProxy>.Pool(out var strategicAssets))
            {
                foreach (var a in assets)
                {
                    var ability = _abilitiesTable.GetAbilityImmediate(a);

                    // Ids with no ability, or abilities with no special action, add nothing.
                    if (ability.IsNull())
                    {
                        continue;
                    }
                    
                    if (!_specialActionsTable.TryGetValue(ability, out var action))
                    {
                        continue;
                    }

                    if (!_duplicateStrategicAsset.SafeGetOrDefault())
                    {
                        // Without duplication, the same action from several saved entries appears
                        // once.
                        strategicAssets.AddNotNullNoDuplicate(action);
                    }
                    else
                    {
                        // Example: an asset with 3 uses left is added 3 times, and one with 0 is
                        // not added at all.
                        var count = _saveData.GetStrategicAssetUsesLeft(action, _abilityUses);
                        
                        for (int i = 0; i < count; ++i)
                        {
                            strategicAssets.Add(action);
                        }
                    }
                }

                _availableStrategicAssets.ReplaceIfNotIdentical(strategicAssets);
            }
        }

        private void UnlockEnemies()
        {
            // Cleared first so only enemies unlocked now stay in the list.
            _unlockedEnemies.Clear();
            using (_enemiesTable.PoolSheets(out var enemies))
            {
                foreach (var enemy in enemies)
                {
                    if (enemy.IsUnlocked())
                    {
                        _unlockedEnemies.Unlock(enemy);
                    }
                }
            }
        }

        private void SetUpEnemies()
        {
            // Enemy configs come only from the tactic map context, each carrying its saved
            // instance data and enemy data.
            var enemyUnits = new List<CharacterMissionConfig>();
            var enemiesCount = _tacticMapContext.EnemiesCount;
            
            for (int i = 0; i < enemiesCount; ++i)
            {
                var data = _tacticMapContext.GetEnemyData(i);
                var config = new CharacterMissionConfig()
                {
                    instanceData = data.data,
                    enemyData = data.enemy
                };
                
                enemyUnits.Add(config);
            }
            
            _enemyParty.SetParty(enemyUnits);
        }
    }
}
